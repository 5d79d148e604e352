/// <summary>
/// Maps a column type to its delete singleton. HistoryRecord gets the history deleter; MyCollection
/// and any other value get the collection deleter.
/// </summary>
public static class PersonalCenterDeteleActionFactory
{
    public static BasePersonalCenterDelete GetCurDeleteAction(PersonalCenterColumnType curType)
    {
        switch(curType)
        {
            case PersonalCenterColumnType.MyCollection:
                return PersonalCenterMyCollectionDelete.GetInstance();
            case PersonalCenterColumnType.HistoryRecord:
                return PersonalCenterHistoryRecordDelete.GetInstance();
            default:
                return PersonalCenterMyCollectionDelete.GetInstance();
        }
    }

}

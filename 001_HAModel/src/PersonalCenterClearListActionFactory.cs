/// <summary>
/// Maps a column type to its clear-list singleton. MyCollection gets the collection clearer;
/// HistoryRecord and any other value get the history-record clearer, so every value returns an
/// instance.
/// </summary>
public class PersonalCenterClearListActionFactory
{
    public static BasePersonalCenterClearListAction GetCurClearAction(PersonalCenterColumnType curType)
    {
        switch (curType)
        {
            case PersonalCenterColumnType.MyCollection:
                return PersonalCenterCollectionClearListAction.GetInstance();
            case PersonalCenterColumnType.HistoryRecord:
                return PersonalCenterHistoryRecordClearListAction.GetInstance();
            default:
                return PersonalCenterHistoryRecordClearListAction.GetInstance();
        }
    }
}

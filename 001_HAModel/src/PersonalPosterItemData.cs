/// <summary> 个人中心海报数据模型.
/// </summary>

public class PersonalPosterItemData
{
    /// <summary>
    /// Selects which builder PersonalPosterItem.SetDataByType runs.
    /// </summary>
    public PersonalCenterColumnType itemType;
    /// <summary>
    /// The poster item casts this to AggregationPlayHistory or CollectionListInfo, depending on
    /// itemType.
    /// </summary>
    public object itemData;
    public int dataIndex;
    /// <summary>
    /// Kept in step with the item's checkbox and reset by ClearSelectArrayData.
    /// </summary>
    public bool isSelected;

    public PersonalPosterItemData()
    {
    }

    public PersonalPosterItemData(PersonalCenterColumnType itemType, object itemData)
    {
        this.itemType = itemType;
        this.itemData = itemData;
    }

    public PersonalPosterItemData(PersonalCenterColumnType itemType, object itemData, int dataIndex)
    {
        this.itemType = itemType;
        this.itemData = itemData;
        this.dataIndex = dataIndex;
    }
}

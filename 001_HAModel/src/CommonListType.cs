public enum CommonListType
{
    Horizontal, //横向列表
    /// <summary>
    /// Vertical list.
    /// </summary>
    Erect //纵向列表
}

/// <summary>
/// Clear request, success handling, then the response event, in that order.
/// </summary>
internal interface IPersonalCenterClearListAction
{
    /// <summary>
    ///  清空按钮的逻辑
    /// </summary>
    void Clear();

    /// <summary>
    /// 清空按钮成功之后的逻辑
    /// </summary>
    void ClearAction();

    /// <summary>
    ///清空按钮请求到数据之后的event逻辑
    /// </summary>
    void ClearEndAction();
}

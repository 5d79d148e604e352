/// <summary>
/// Delete request, success handling, then the response event, in that order.
/// </summary>
public interface IPersonalCenterDeleteAction
{
    /// <summary>
    ///  删除按钮的逻辑
    /// </summary>
    void Delete();

    /// <summary>
    /// 删除按钮成功之后的逻辑
    /// </summary>
    void DeleteAction();

    /// <summary>
    ///删除按钮请求到数据之后的event逻辑
    /// </summary>
    void DeleteEndAction();
}

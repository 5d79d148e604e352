/// <summary>
/// Pages with an edit mode for selecting several items.
/// </summary>
public interface IEditorListPage
{
    /// <summary>
    /// 确认编辑
    /// </summary>
    void ConfirmEditor();

    /// <summary>
    /// 取消编辑状态
    /// </summary>
    void CancelEditor();

    /// <summary>
    /// 重置选中状态
    /// </summary>
    void ResetSelectState();
}

public enum DialogType
{
    notice,          //弹窗公告
    confirm,         //确定二选一弹窗
    /// <summary>
    /// A second style of two-choice confirm dialog.
    /// </summary>
    confirmB          //确定二选一弹窗
}

/// <summary>
/// 点击按钮类型
/// </summary>
public enum ClickBtnType
{
    Left,
    Right,
    /// <summary>
    /// Means no button was clicked.
    /// </summary>
    None
}

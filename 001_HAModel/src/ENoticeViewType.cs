/// <summary>
/// Notice view layouts: a loading state, or one or two buttons.
/// </summary>
public enum ENoticeViewType
{
    Loading,
    SingleButton,
    DoubleButton
}

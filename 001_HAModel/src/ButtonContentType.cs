/// <summary>
/// Two choices a dialog button can stand for: cancel or confirm.
/// </summary>
public enum ButtonContentType {
    Cancel,
    Ok
}

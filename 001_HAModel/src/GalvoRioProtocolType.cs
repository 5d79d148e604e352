/// <summary>
/// Protocol type.
/// </summary>
public enum GalvoRioProtocolType
{
    /// <summary>
    /// None means no protocol page is selected.
    /// </summary>
    None,
    /// <summary>
    /// The user protocol.
    /// </summary>
    UserProtocol,
    /// <summary>
    /// The secret privacy.
    /// </summary>
    SecretPrivacy
}

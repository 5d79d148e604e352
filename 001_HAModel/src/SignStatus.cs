/// <summary>
/// 登录状态
/// </summary>
public enum SignStatus
{
    //未登录
    NO_SIGN,
    /// <summary>
    /// 已登录
    /// </summary>
    SIGNED,
    //游客身份
    SKIP_SIGN
}

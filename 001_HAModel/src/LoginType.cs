/// <summary>
/// 登录类型
/// </summary>
public enum LoginType
{
    /// <summary>
    /// ReLogin is used when logging in again.
    /// </summary>
    NormalLogin,       //常规登录
    ReLogin           //重新登录
}

/// <summary>
/// Result of a login request.
/// </summary>
public interface ILoginResult
{
    /// <summary>
    /// 登录成功
    /// </summary>
    void OnLoginSuccess();

    /// <summary>
    /// 登录失败
    /// </summary>
    void OnLoginFailed();
}

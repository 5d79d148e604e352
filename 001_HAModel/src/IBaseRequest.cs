/// <summary>
/// 请求基础接口
/// </summary>
public interface IBaseRequest
{
    /// <summary>
    /// Returns a long, which serves as the request's id.
    /// </summary>
    long Request();
}

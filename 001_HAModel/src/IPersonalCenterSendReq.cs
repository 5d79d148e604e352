/// <summary>
/// A response to SendReq arrives in OnSendReq.
/// </summary>
public interface IPersonalCenterSendReq
{
    /// <summary>
    /// 发送请求
    /// </summary>
    void SendReq();

    /// <summary>
    /// 请求的返回
    /// </summary>
    /// <param name="data"></param>
    void OnSendReq(object data);
}

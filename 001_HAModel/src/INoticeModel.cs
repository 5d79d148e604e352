/// <summary>
/// 公告页Model实现接口
/// </summary>
public interface INoticeModel
{
    /// <summary>
    /// Raised when notice parameters are pushed.
    /// </summary>
    event System.Action<NoticeParams> PushNoticeParamsEventHandler;
}

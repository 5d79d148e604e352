using System;

/// <summary>
/// NoticeModel
/// </summary>
public class NoticeModel : ModelBase, INoticeModel
{
    /// <summary>
    /// NoticeView弹出时 传递数据的事件的Eventhandler
    /// </summary>
    public event Action<NoticeParams> PushNoticeParamsEventHandler;

    /// <summary>
    /// parameter message
    /// </summary>
    private NoticeParams mParams;

    /// <summary>
    /// 从MVP的 VP层 获取参数
    /// </summary>
    public void ReceiveNoticeParams(IEventParams IE)
    {
        //重置
        mParams = null;
        // A parameter object that is not a NoticeParams becomes null, and subscribers receive that
        // null.
        mParams = IE as NoticeParams;
        if (PushNoticeParamsEventHandler != null)
        {
            PushNoticeParamsEventHandler(mParams);
        }
    }

    #region protected or Mono

    protected override void OnAwakeEvent()
    {
        base.OnAwakeEvent();
    }

    #endregion
}

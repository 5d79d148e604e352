/*
 * While the notice view is enabled, its presenter blocks swiping, takes over the back key and
 * makes GlobalMask intercept input. When the view is disabled, the presenter undoes each of these
 * steps in matching order.
 */
using System;

/// <summary>
/// NoticeViewPresenter
/// </summary>
public class NoticeViewPresenter : ViewPresenterBase<INoticeView, INoticeModel>
{
    protected override void OnAwakeEvent()
    {
        base.OnAwakeEvent();
    }

    protected override void OnEnableEvent()
    {
        base.OnEnableEvent();
        //屏蔽滑动事件
        PluginsTools.PluginsHvrInputManager.CanSwipe = false;
        //屏蔽back键
        PluginsTools.PluginsHvrInputManager.PushRegisterOnBack(OnBack);
        //不影响bg_down_collider
        if (GlobalMask.Instance != null)
        {
            GlobalMask.Instance.InterceptAllInput();
        }
    }

    protected override void OnDisableEvent()
    {
        base.OnDisableEvent();
        //恢复滑动事件
        PluginsTools.PluginsHvrInputManager.CanSwipe = true;
        //取消back键
        PluginsTools.PluginsHvrInputManager.PopUnRegisterOnBack(OnBack);
        //恢复bg_down_collider响应
        if (GlobalMask.Instance != null)
        {
            GlobalMask.Instance.RecoverInput();
        }
    }

    /// <summary>
    /// 异常Noitice界面 返回按键处理
    /// </summary>
    private void OnBack()
    {
        // The action comes from the onBackAction of the last NoticeParams passed to InitMsg. When
        // it is null, the back key does nothing here.
        Action ac = UIMgr.Instance.GetViewBaseObj<NoticeView>(AllView.NoticeView).OnBack;
        if (ac!=null)
        {
            ac();
        }
    }
}

/*
 * A button inside NoticeView that tells the view which of its buttons was clicked. Hover enter and
 * exit switch its visual state. A click is ignored while UIMgr reports a view switch in progress.
 */
using UnityEngine;

/// <summary>
/// NoticeView Button Type
/// </summary>
public enum ButtonContentType
{
    /// <summary>取消</summary>
    Cancel = 0,

    /// <summary>确认</summary>
    Ok
}

/// <summary>
/// NoticeView Button
/// </summary>
public class NoticePanel : AudioComponent
{
    /// <summary>
    /// 按键类型
    /// </summary>
    public ButtonContentType mContentType;

    protected override void Awake()
    {
        base.Awake();
    }


    /// <summary>
    /// After the base handling this calls EnterState, and OnExit calls NormalState, so hover
    /// styling follows the pointer.
    /// </summary>
    protected override void OnEnter()
    {
        base.OnEnter();
        EnterState();
    }

    protected override void OnExit()
    {
        base.OnExit();
        NormalState();
    }

    protected override void OnClick()
    {
        base.OnClick();
        // While a view switch is in progress, clicks are dropped and the notice does not act on
        // them.
        if (UIMgr.Instance.isSwitch)
        {
            return;
        }

        // The owning NoticeView is found through the parents each time. mContentType has already
        // been set by the view's OnAwakeEvent and InitAssets.
        NoticeView _tempNV = this.GetComponentInParent<NoticeView>();
        _tempNV.OnClickEvent(mContentType);
    }
}

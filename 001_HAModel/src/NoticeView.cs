/*
 * A modal notice view with four layouts: auto-closing text, loading, one button and two buttons.
 * InitMsg takes NoticeParams and ignores a notice of lower priority than the one showing, or one
 * repeating the text already shown. Otherwise it cuts short any exit animation still running and
 * configures the layout. Button clicks come back through OnClickEvent, which checks an optional
 * close predicate, queues the button's action on OnExitViewEndAction and closes through UIMgr. The
 * end of the exit animation resets the priority and clears the text, which reopens the view to any
 * notice.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Noitce界面样式
/// </summary>
public enum ENoticeViewType
{
    Loading,
    DoubleButton,//双按钮
    SingleButton,//单按钮
    ErrorCode,
    None
}

/// <summary>
/// NoticeView
/// </summary>
public class NoticeView : ViewBase, INoticeView
{
    /// <summary>
    /// noticeview控件弹出时 动画的时间
    /// </summary>
    public static readonly float SimpleAnimTime = 0.15f;

    /// <summary>
    /// 额外的高度
    /// </summary>
    private const float EXTERN_HEIGHT = 84f;

    /// <summary>没有加载的界面需要默认物体变小缩小</summary>
    /// <remarks>目前NoticeView不是直接加载的view</remarks>
    private const float NOTICE_DEPTH = 3.7f;

    //ButtonPanel 
    private Transform bg;
    //取消按钮
    private Transform cancelBtn;
    //取消按钮事件
    public Action cancelBtnAction;
    //取消按钮点击事件之外执行额外执行事件
    private Func<bool> cancelBtnCloseEvent;
    //取消按钮文字
    private Text cancelBtnText;
    /// <summary>
    /// Guards the child lookups in OnAwakeEvent, which InitAssets calls again on every InitMsg.
    /// </summary>
    private bool hasInited;
    //Loading标签
    private GameObject loading;
    private GameObject uiCanvas;
    //NoticeView文字
    private Text mText;
    private Transform okBtn;
    //确定按钮事件
    public Action okBtnAction;
    //确定按钮点击事件之外执行额外执行事件
    private Func<bool> okBtnCloseEvent;
    //确定按钮文字
    private Text okBtnText;

    /// <summary>
    /// 自动关闭
    /// </summary>
    private bool autoClose;

    /// <summary>
    /// 关闭时间
    /// </summary>
    private float closeTime;

    /// <summary>
    /// 关闭状态控制
    /// </summary>
    private bool startListenCloseEvent;

    /// <summary>
    /// 位置动画
    /// </summary>
    private HWTween postween;

    /// <summary>
    /// 透明度动画
    /// </summary>
    private HWTween alphaTween;

    /// <summary>
    /// 界面默认优先级
    /// </summary>
    private readonly int DEFAULT_PRIORITY = -99;

    /// <summary>
    /// 当前优先级
    /// </summary>
    private int curPriority = -99;

    //界面样式
    private ENoticeViewType noticeViewType;
    /// <summary>
    /// 确定按钮初始位置
    /// </summary>
    private readonly Vector3 mOkBtnPos = new Vector3(104, 62, 0);
    /// <summary>
    /// Used only in the single-button layout. The two-button layout uses mOkBtnPos.
    /// </summary>
    private readonly Vector3 mOkBtnPos_Mid = new Vector3(0, 50, 0);//偏移 -2
    /// <summary>
    /// view弹出位置
    /// </summary>
    private readonly Vector3 viewAnimInitPos = new Vector3(0, 0, 5.7f); // because render offset
    private readonly Vector3 defaultPos = new Vector3(0, 0, NOTICE_DEPTH);
    /// <summary>
    /// 弹出界面初始大小
    /// </summary>
    private readonly Vector2 startSize = new Vector2(450, 300);

   

    //Loading界面文字位置
    private readonly Vector3 textPosInLoading = new Vector3(0, -20, 0);

    /// <summary>
    /// 判断界面之前是否在关闭状态
    /// </summary>
    private bool isCloseing;

    /// <summary>
    /// 异常Noitice界面 返回按键处理
    /// </summary>
    private Action onBack;

    /// <summary>
    /// 是否允许Controller外部调用关闭NoticeView
    /// </summary>
    public static bool canCloseFromOut = true;

    private const string TAG = "[NoticeView]:";

    /// <summary>
    /// NoticeView的类型
    /// </summary>
    public ENoticeViewType NoticeViewType
    {
        get { return noticeViewType; }
    }

    /// <summary>
    /// 异常情况下的返回
    /// </summary>
    public Action OnBack
    {
        get { return onBack; }
    }

    /// <summary>
    /// 消失的方法，唯一接口
    /// </summary>
    public static void Close()
    {
        // All closing goes through UIMgr with AllView.NoticeView, including button clicks, auto
        // close and the loading predicate.
        UIMgr.Instance.CloseView(AllView.NoticeView, null);
    }

    /// <summary>
    /// 界面显示
    /// </summary>
    protected override void OnEnableEvent()
    {
        UIMgr.Instance.ShowControllerLaserAndModel();
    }

    /// <summary>
    /// 消失的方法，专用于Loading界面延迟关闭
    /// </summary>
    private void IE_AutoClose()
    {
        // This method is scheduled and cancelled by its name string through Invoke and
        // CancelInvoke, so a rename must also update those strings.
        Close();
    }

    /// <summary>
    /// 初始化Notice界面的UI内容
    /// </summary>
    /// <param name="ie"></param>
    public override void InitMsg(IEventParams ie)
    {
        // A null parameter hides the view and configures nothing.
        if (ie == null)
        {
            gameObject.SetActive(false);
            VRLogger.Log(TAG + "noticeparam is null.");

            return;
        }

        NoticeParams noticeParams = ie as NoticeParams;

        //if cur view priority is High then vipe new view
        if (this.curPriority > noticeParams.priority)
        {
            VRLogger.Log(TAG + "new noticeview priority small than current noticeview.");
            return;
        }

        // if noticeview is runing and content is the not notice again
        if (this.gameObject.activeSelf && this.mText.text == noticeParams.content)
        {
            VRLogger.Log(TAG + "new noticeview content is same with current noticeview.");
            return;
        }

        //The exceptional close directly removes it and executes its Close again
        CloseViewInstaImmed();
        // A pending auto close from an earlier notice is cancelled, so it cannot close the one
        // being set up now.
        CancelInvoke("IE_AutoClose");

        this.onBack = noticeParams.onBackAction;
        this.curPriority = noticeParams.priority;
        // Polling is off by default. Only the loading layout turns it back on, at the end of that
        // branch.
        startListenCloseEvent = false;
        InitAssets();
        // The background is reset to its start size before SetText, so height growth does not pile
        // up from one notice to the next.
        bg.GetComponent<RectTransform>().sizeDelta = startSize;
        okBtnCloseEvent = noticeParams.okBtnCloseEvent;
        cancelBtnCloseEvent = noticeParams.cancelBtnCloseEvent;
        mText.alignment = noticeParams.isMiddleLeft ? TextAnchor.MiddleLeft : TextAnchor.MiddleCenter;

        if (noticeParams.autoClose)
        {
            loading.gameObject.SetActive(false);
            uiCanvas.gameObject.SetActive(true);
            cancelBtn.gameObject.SetActive(false);
            okBtn.gameObject.SetActive(false);
            SetText(noticeParams.content);
            mText.rectTransform.localPosition = Vector3.zero;
            // The auto-close layout overrides SetText's sizing to fit the text plus 30. For
            // example, a preferred height of 60 gives 450x90.
            bg.GetComponent<RectTransform>().sizeDelta = new Vector2(startSize.x, mText.preferredHeight + 30);
            // The view closes itself after closeTime seconds through IE_AutoClose.
            Invoke("IE_AutoClose", noticeParams.closeTime);
        }
        else
        {
            if (noticeParams.loadingIconOnly)
            {
                //提示loading
                noticeViewType = ENoticeViewType.Loading;
                loading.gameObject.SetActive(true);
                uiCanvas.gameObject.SetActive(true);
                cancelBtn.gameObject.SetActive(false);
                okBtn.gameObject.SetActive(false);
                SetText(noticeParams.content);
                mText.rectTransform.localPosition = textPosInLoading;
                // In the loading layout, okBtnCloseEvent is polled in FixedUpdate and is not tied
                // to a button click.
                startListenCloseEvent = true;
            }
            else
            {
                //提示
                loading.gameObject.SetActive(false);
                uiCanvas.gameObject.SetActive(true);
                okBtnAction = noticeParams.okAction;
                cancelBtnAction = noticeParams.cancelAction;
                SetText(noticeParams.content);
                // Button layouts raise the text to (0, 20, 0), the negation of its loading
                // position.
                this.mText.transform.localPosition = -textPosInLoading;
                okBtnText.text = noticeParams.okBtnText;
                cancelBtnText.text = noticeParams.cancelBtnText;
                okBtn.gameObject.SetActive(true);
                if (!noticeParams.showCancelBtn)
                {
                    noticeViewType = ENoticeViewType.SingleButton;
                    cancelBtn.gameObject.SetActive(false);
                    //moveok btn true position pos -2
                    okBtn.GetComponent<RectTransform>().anchoredPosition = mOkBtnPos_Mid;
                }
                else
                {
                    noticeViewType = ENoticeViewType.DoubleButton;
                    cancelBtn.gameObject.SetActive(true);
                    okBtn.GetComponent<RectTransform>().anchoredPosition = mOkBtnPos;
                }
            }
        }
    }


    /// <summary>
    /// set init position
    /// </summary>
    public override void SetInitPos()
    {
        base.SetInitPos();
        this.transform.localPosition = defaultPos;
        this.transform.localScale = Vector3.one * NOTICE_DEPTH;//添加缩小变化
    }

    #region 继承View父类

    /// <summary>
    /// 控制 开关
    /// </summary>
    private void FixedUpdate()
    {
        // This runs every fixed step until the predicate returns true. The flag is then cleared
        // before Close, so the view closes only once.
        if (startListenCloseEvent && okBtnCloseEvent != null)
        {
            if (okBtnCloseEvent())
            {
                startListenCloseEvent = false;
                Close();
            }
        }
    }

    /// <summary>
    /// 设置界面文本信息
    /// </summary>
    /// <param name="str"></param>
    private void SetText(string str)
    {
        mText.text = str;
        if (mText.preferredHeight >= EXTERN_HEIGHT)
        {
            // The background grows only by the part of the text height above EXTERN_HEIGHT;
            // shorter text leaves its size unchanged.
            bg.GetComponent<RectTransform>().sizeDelta += new Vector2(0, mText.preferredHeight - EXTERN_HEIGHT);
        }
    }

    protected override void OnAwakeEvent()
    {
        base.OnAwakeEvent();

        // The child paths are fixed, so the prefab must keep the Canvas/Bg hierarchy with these
        // names.
        if (!hasInited)
        {
            bg = Tools.FindNotNull(transform, "Canvas/Bg");

            okBtn = Tools.FindNotNull(transform, "Canvas/Bg/OkBtn");
            cancelBtn = Tools.FindNotNull(transform, "Canvas/Bg/CancelBtn");
            okBtn.GetComponent<NoticePanel>().mContentType = ButtonContentType.Ok;
            cancelBtn.GetComponent<NoticePanel>().mContentType = ButtonContentType.Cancel;

            okBtnText = okBtn.GetComponentInChildren<Text>();
            cancelBtnText = cancelBtn.GetComponentInChildren<Text>();

            mText = Tools.FindNotNull(transform, "Canvas/Bg/ContentText").GetComponent<Text>();
            loading = Tools.FindNotNull(transform, "Canvas/Bg/loading").gameObject;
            uiCanvas = Tools.FindNotNull(transform, "Canvas").gameObject;

            hasInited = true;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Destroying the view runs the same cleanup as the end of the exit animation.
        OnExitViewEnd();
    }

    /// <summary>
    /// 按键事件
    /// </summary>
    /// <param name="buttonType"></param>
    public void OnClickEvent(ButtonContentType buttonType)
    {
        switch (buttonType)
        {
            case ButtonContentType.Cancel:
                // A null predicate closes right away. A predicate that returns false keeps the
                // notice open and queues no action.
                if (cancelBtnCloseEvent == null || cancelBtnCloseEvent())
                {
                    // The button's action is added to OnExitViewEndAction before Close, so it
                    // belongs to the exit path and does not run inline here.
                    OnExitViewEndAction += cancelBtnAction;
                    Close();
                }

                break;
            case ButtonContentType.Ok:
                if (okBtnCloseEvent == null || okBtnCloseEvent())
                {
                    OnExitViewEndAction += okBtnAction;
                    Close();
                }

                break;
        }
    }

    /// <summary>
    /// 初始化按键按钮对应功能
    /// </summary>
    public void InitAssets()
    {
        // OnAwakeEvent is called so the child references exist before InitMsg uses them. The
        // hasInited flag stops the lookups from repeating.
        OnAwakeEvent();
        NoticePanel p = this.cancelBtn.GetComponent<NoticePanel>();
        p.mContentType = ButtonContentType.Cancel;
        okBtn.GetComponent<NoticePanel>().mContentType = ButtonContentType.Ok;
    }

    /// <summary>
    /// 重写进入的过度动画
    /// </summary>
    public override void OnEnterView()
    {
        CanvasGroup c = this.transform.GetComponentInChildren<CanvasGroup>(true);
        c.alpha = 0.0f;
        this.transform.localPosition = viewAnimInitPos;
        this.transform.LocalPositionTo(SimpleAnimTime, defaultPos);
        // OnEnterViewEnd is attached to the alpha tween. Both tweens use SimpleAnimTime, 0.15 s,
        // so they end together.
        c.AlphaTo(SimpleAnimTime, 1.0f).SetOnEnd(OnEnterViewEnd);
    }

    protected override void OnEnterViewEnd()
    {
        base.OnEnterViewEnd();
    }

    /// <summary>
    /// 重写退出的动画
    /// </summary>
    public override void OnExitView()
    {
        isCloseing = true;
        // The tweens are kept so that CloseViewInstaImmed can stop them if a new notice arrives
        // mid-exit.
        postween = this.transform.LocalPositionTo(SimpleAnimTime, viewAnimInitPos);
        postween.SetOnEnd(OnExitViewEnd);
        CanvasGroup c = this.transform.GetComponentInChildren<CanvasGroup>(true);
        alphaTween = c.AlphaTo(SimpleAnimTime, 0.0f);
    }

    /// <summary>
    /// 清空状态
    /// </summary>
    protected override void OnExitViewEnd()
    {
        // Resetting the priority lets any notice open next, and clearing the text stops the
        // duplicate-content check from blocking a repeat.
        this.curPriority = DEFAULT_PRIORITY;
        mText.text = string.Empty;
        this.gameObject.SetActive(false);
        isCloseing = false;
        base.OnExitViewEnd();
    }

    /// <summary>
    /// 重写退出的立即关闭
    /// </summary>
    private void CloseViewInstaImmed()
    {
        if (isCloseing)
        {
            if (postween != null)
            {
                postween.Stop();
            }

            if (alphaTween != null)
            {
                alphaTween.Stop();
            }

            OnExitViewEnd();
        }
    }

    #endregion

    /// <summary>
    /// 不能 NoticeView能被优先级小的弹框关闭
    /// </summary>
    public static bool IsCanCloseNoticeView(int priority)
    {
        NoticeView curActiveView = UIMgr.Instance.GetViewBaseObj<NoticeView>(AllView.NoticeView);
        // When no NoticeView is active, the priority of a pending load decides the answer instead.
        // If nothing is loading, closing is allowed.
        if (curActiveView == null || !curActiveView.gameObject.activeSelf)
        {
            LoadingViewParam loadPar = UIMgr.Instance.GetLoadingViewParam(AllView.NoticeView);
            if (loadPar == null)
            {
                VRLogger.Log(TAG + "IsCanCloseNoticeView, noticeview isn't loading, can close.");
                return true;
            }
            if (loadPar.prority > priority)
            {
                VRLogger.Log(TAG + "IsCanCloseNoticeView, noticeview is loading, low level can't close high level.");
                return false;
            }
            else
            {
                VRLogger.Log(TAG + "IsCanCloseNoticeView, noticeview is loading, can close.");
                return true;
            }
        }
        // Equal priority may close the notice. For example, with 10 showing, a caller with
        // priority 5 gets false and one with priority 10 gets true.
        if (curActiveView.curPriority > priority)
        {
            return false;
        }
        return true;
    }

}

/*
 * Scrollable text panel for the notice, the user agreement and the privacy policy. It loads each
 * text file from StreamingAssets. Touch swipes and scrollbar drags both set a target value. Update
 * eases the scrollbar toward that target, but only while the panel is hovered. The return event
 * goes back from a protocol text to the notice, or opens an exit prompt when the notice is already
 * showing.
 */
using System;
using PluginsTools;
using UnityEngine;
using UnityEngine.UI;

public class UserProtocolScrollBar : PointerHandlerComponentBase
{
    Scrollbar mScrollBar;
    Text mText;
    ClickBtnType mBtnType = ClickBtnType.None;
    /// <summary>
    /// This is the target value that Update moves the scrollbar toward.
    /// </summary>
    private float aimValue = 1;
    /// <summary>
    /// Set while Update moves the bar, so OnDragScrollbar can tell its own changes apart from user
    /// drags.
    /// </summary>
    private bool mEasing;
    private readonly string userNotice = "/mainNotice.txt";
    private readonly string userProtocol = "/user_protocol_text_chian_chinese.txt";
    private readonly string privateProtocol = "/private.txt";

    protected override void Awake()
    {
        base.Awake();
        mScrollBar = transform.GetComponentInChildren<Scrollbar>();
        mScrollBar.value = 1;
        aimValue = 1;
        mText = transform.GetComponentInChildren<Text>();
        mScrollBar.onValueChanged.AddListener(OnDragScrollbar);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        var path = Tools.GetStreamingAssetsPath() + userNotice;
        StartCoroutine(IE_GetText(path));

        EventDispatcher.Instance.AddEventListener(MyEventType.ReturnToPrevious, ReturnToPrevious);
        PluginsHvrInputManager.PushRegisterOnBack(OnBack);
        PluginsHvrInputManager.RegisterOnTouchingSwipeUpDown(OnTouchingSwipeUpDown);
        
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventDispatcher.Instance.RemoveEventListener(MyEventType.ReturnToPrevious, ReturnToPrevious);
        PluginsHvrInputManager.PopUnRegisterOnBack(OnBack);
        PluginsHvrInputManager.UnRegisterOnTouchingSwipeUpDown(OnTouchingSwipeUpDown);
    }


    void OnBack()
    {
    }

    void OnTouchingSwipeUpDown(float yDistance)
    {
        // A swipe sets the target relative to the current value. With the value at 0.8 and a swipe
        // of 0.1, the target becomes 0.7.
        aimValue = mScrollBar.value - yDistance;
    }

    public void ClickBtn(ClickBtnType mClick)
    {
        // Left is the user agreement button; any other type loads the privacy text.
        if (mClick == ClickBtnType.Left)
        {
            string newtxt = Tools.GetStreamingAssetsPath() + userProtocol;
            StartCoroutine(IE_GetText(newtxt));
        }
        else
        {
            string newtxt = Tools.GetStreamingAssetsPath() + privateProtocol;
            StartCoroutine(IE_GetText(newtxt));
        }

        // Remembers which text is showing, so ReturnToPrevious knows to go back to the notice.
        mBtnType = mClick;
    }

    public System.Collections.IEnumerator IE_GetText(string path)
    {
        // The text is cleared while the file loads. When loading finishes, the scroll is reset to
        // 1.
        mText.text = string.Empty;
        WWW www = new WWW(path);
        yield return www;
        mText.text = www.text;
        mScrollBar.value = 1;
        aimValue = 1;
        www.Dispose();
    }

    void ReturnToPrevious(IEventParams ie)
    {
        //如果不是弹出的隐私协议和政策，则返回 继续弹出用户权限协议界面
        //否则弹出退出提示
        if (mBtnType != ClickBtnType.None)
        {
            var path = Tools.GetStreamingAssetsPath() + userNotice;
            StartCoroutine(IE_GetText(path));
            mBtnType = ClickBtnType.None;
        }
        else
        {
            UIMgr.Instance.OpenView(AllView.NoticeView,
                new NoticeParams("IsExit", (Action)AppQuitOrBackstage.QuitAndHa, null, "OK", "Cancel", true, null, null, 20, null, false));
        }
    }

    void Update()
    {
        if (!isHovered) return;
        
        mEasing = true;
        // The bar moves at most 3 units per second. Going from 1 to 0.7 takes about 0.1 s of
        // hovered frames.
        mScrollBar.value = Mathf.MoveTowards(mScrollBar.value, aimValue, Time.deltaTime*3);
        mEasing = false;
    }


    public void OnDragScrollbar(float value)
    {
        // Skips the callbacks raised by Update's own changes, so that easing does not overwrite
        // the target.
        if (mEasing) return;
        aimValue = value;
    }
}

/*
 * Pop-up that shows the user authority agreement and one confirm button. While it is enabled, it
 * swallows global input and registers an empty back handler. InitMsg fills in the text and the
 * callback from NoticeParams, then sizes the background and places the button under the text.
 * Clicking the button runs the callback and closes the view through UIMgr.
 */
using System;
using PluginsTools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 用户权限协议界面
/// </summary>
public class UserAuthorityView : ViewBase
{
    const string TAG = "UserAuthorityView:";
    public Text ContentText;
    public Text OkText; //同意的文字
    public UserAuthorityBtn Btn;
    public RectTransform ImageRectT;

    private Vector3 uiParentPos = new Vector3(0f, 1.8f, 10f);

    private Vector3 uiParentScale = new Vector3(10, 10, 10);
    private Action okAciton;

    int pixelCount = 125;

    int pixelCountBtn = 125;
    protected override void OnEnableEvent()
    {
        base.OnEnableEvent();
        // The pushed handler is empty, so the back key has no effect while the view is up. It is
        // popped again in OnDisableEvent.
        PluginsHvrInputManager.PushRegisterOnBack(OnBack);
        if (GlobalMask.Instance!=null)
        {
            // Input is blocked while the view is enabled and restored on disable.
            GlobalMask.Instance.InterceptAllInput();
        }
    }

    protected override void OnDisableEvent()
    {
        base.OnDisableEvent();
        PluginsHvrInputManager.PopUnRegisterOnBack(OnBack);
        if (GlobalMask.Instance!=null)
        {
            GlobalMask.Instance.RecoverInput();
        }
    }

    public override void InitMsg(IEventParams ie)
    {
        // A null parameter hides the view instead of showing it empty.
        if (ie == null)
        {
            gameObject.SetActive(false);
            VRLogger.Log("UserAuthorityView:noticeparam is null.");
            return;
        }
        NoticeParams param = ie as NoticeParams;
        okAciton = param.okAction;
        OkText.text = param.okBtnText;
        ContentText.text = param.content;
        InitPos();

        // The button runs Close, which is the only way out of this view shown here.
        Btn.OnClickAction = Close;
    }

    void InitPos()
    {
        
        var contentTextHeight = GetHeight();
        // The background grows with the text. A text preferred height of 300 gives an image height
        // of 425.
        ImageRectT.sizeDelta = new Vector2(ImageRectT.sizeDelta.x, contentTextHeight + pixelCount);
        

        #region BtnPos

        // The button's y is the text's y minus the text height, minus half of pixelCountBtn, plus
        // 26. With text at y 0 and height 300, that gives -336.5.
        Btn.transform.localPosition = new Vector3(Btn.transform.localPosition.x,
            ContentText.transform.localPosition.y - contentTextHeight - pixelCountBtn / 2f + 26f, 0);

        #endregion
    }

    /// <summary>
    /// 获取文本的高
    /// </summary>
    /// <returns></returns>
    float GetHeight()
    {
        return ContentText.preferredHeight;
    }

     
    

    public override void SetInitPos()
    {
        base.SetInitPos();
        transform.localPosition = uiParentPos;
        transform.localScale = uiParentScale;
    }

    public override void OnExitView()
    {
        gameObject.SetActive(false);
        base.OnExitView();
    }


    void Close()
    {
        // The accept callback runs before the view is closed.
        if (okAciton != null)
        {
            okAciton();
        }

        UIMgr.Instance.CloseView(AllView.UserAuthorityView);
    }

    void OnBack()
    {
    }
}

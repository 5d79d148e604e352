/*
 * A paging button that plays click and hover sounds and forwards clicks to an optional handler. It
 * can be greyed out when paging reaches the first or last page. IsGrey blocks clicks and hover
 * effects, Mute silences the sounds, and SetEnableDisable sets both together along with the image
 * alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class PageChangeBtn : PointerHandlerComponentBase
{
    private Image image;

    private Action onClickHandler;
    private bool isGrey;
    /// <summary>
    /// 翻页时到达首页或尾页，对应的灰化按钮
    /// </summary>
    private bool Mute { get; set; }

    public Action OnClickHandler
    {
        get { return onClickHandler; }
        set { onClickHandler = value; }
    }
    public Image SelfImage
    {
        get
        {
            if (image == null)
            {
                image = transform.GetComponent<Image>(); ;
            }

            return image;
        }
    }

    #region PointerHandlerComponentBase 重写

    #region 虚方法

    public bool IsGrey
    {
        get
        {
            return isGrey;
        }

        set
        {
            isGrey = value;
        }
    }

    protected override void OnClick()
    {
        base.OnClick();

        // base.OnClick runs first, so the base class still sees clicks on a grey button; only the
        // sound and the handler are skipped.
        if (IsGrey) return;

        if (!Mute)
        { 
            AudioMgr.Instance.PlayAudio(AudioMgr.Instance.acClick1);
        }

        if (onClickHandler != null)
        {
            onClickHandler();
        }
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        // A grey button keeps its normal look on hover, while OnExit still resets the state.
        if (IsGrey) return;
        OnEnterAudio();
        EnterState();
    }

    protected void OnEnterAudio()
    {
        if (Mute) return;
        VRLogger.LogDebug(gameObject.name + " OnEnterAudio");
        AudioMgr.Instance.PlayAudio(AudioMgr.Instance.acHover1);
    }

    protected override void OnExit()
    {
        base.OnExit();
        NormalState();
    }


    //目前没有长按的交互
    #endregion
    #endregion

    public void SetEnableDisable(bool isEnable)
    {
        if (isEnable)
        {
            Mute = false;
            // This runs while IsGrey is still true from the disabled state, so a pointer already
            // resting on the button gets its hover look and sound back. On an already enabled
            // button the check fails and nothing happens.
            ReEnter();
            IsGrey = false;
            // Enabled alpha is 0.3, disabled alpha is 0.1.
            SelfImage.color = new UnityEngine.Color(1f, 1f, 1f, 0.3f);
        }
        else
        {
            // The hover look is reset before muting, so it does not stay on a disabled button.
            NormalState();
            Mute = true;
            IsGrey = true;
            SelfImage.color = new UnityEngine.Color(1f, 1f, 1f, 0.1f);
        }
    }

    private void ReEnter()
    {
        PointerEventData currentEventData = VRControllerInputModule.FindInputModule().GetCurrentEventData();
        if (IsGrey && currentEventData != null)
        {
            if (currentEventData.pointerCurrentRaycast.gameObject == this.gameObject)
            {
                EnterState();
                OnEnterAudio();
            }
        }
    }
}

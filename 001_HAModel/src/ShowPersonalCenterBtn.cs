/*
 * Shows a personal-center entry button that closes the EPG view and opens the personal-center view
 * when clicked, but only while CurType is CanClickState. Start sets the first state from
 * PersonalCenterPresenter.AllowEnterPersonalCenter. After that, dispatcher events change it: a
 * no-login event greys the button out, and a login-success event, once LoginManager reports
 * success, picks a state from network reachability. CurType is static, so a state set through one
 * instance applies to all of them. The listeners are added in OnEnable and removed in OnDisable,
 * which also runs OnExit to undo any hover.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowPersonalCenterBtn : AudioComponent
{
    /// <summary>
    /// Stays NotClickState until Start or an event changes it.
    /// </summary>
    private static SelectType CurType = SelectType.NotClickState;


    public enum SelectType
    {
        CanClickState,
        NotClickState,
    }

    public Image PersonalIcon;
    public Image BgImage;

    public Text HoverText;
    public Text OriginText;

    readonly Vector3 hoverScale = Vector3.one * 1.1f;

    /// <summary>
    /// Start assigns this fixed rest position and OnExit returns to it, whatever position the
    /// button had in the scene.
    /// </summary>
    Vector3 originPostion = new Vector3(0, 110, 0);
    Vector3 hoverPostion;

    Color normalColor = new Color(1, 1, 1, 1);
    Color notClickStateColor = new Color(1, 1, 1, 0.2f);

    protected override void Start()
    {
        base.Start();
        if (OriginText != null)
        {
            OriginText.text = StringResource.Get("PersonalCenter");
        }

        // hoverPostion is read from the placed position before it is overwritten, so a button
        // placed at (0,100,0) hovers at (0,100,-20) while resting at (0,110,0).
        hoverPostion = transform.localPosition + new Vector3(0, 0, -20);

        transform.localPosition = originPostion;
        if (PersonalCenterPresenter.AllowEnterPersonalCenter())
        {
            CurType = SelectType.CanClickState;
            SetNormalState();
        }
        else
        {
            SetNotClickState();
        }
    }

    protected override void OnEnter()
    {
        // When the button is not clickable, base.OnEnter is skipped as well, so no hover effect of
        // any kind plays.
        if (CurType == SelectType.CanClickState)
        {
            base.OnEnter();
            transform.LocalScaleTo(0.1f, hoverScale);
            transform.LocalPositionTo(0.1f, hoverPostion);

            BgImage.AlphaTo(0.1f, 0.3f);
            if (HoverText != null)
            {
                HoverText.gameObject.SetActive(true);
            }
        }
    }

    protected override void OnExit()
    {
        if (CurType == SelectType.CanClickState)
        {
            transform.LocalScaleTo(0.1f, Vector3.one);
            transform.LocalPositionTo(0.1f, originPostion);

            BgImage.AlphaTo(0.1f, ANIM_TIME);

            if (HoverText != null)
            {
                HoverText.gameObject.SetActive(false);
            }
        }
    }

    public virtual void InitButton()
    {
        if (BgImage == null)
        {
            BgImage = transform.GetComponent<Image>();
        }
    }

    protected override void OnEnable()
    {
        EventDispatcher.Instance.AddEventListener(MyEventType.PersonalCenterLoginSuccess,
            LoginSuccessPersonalCenter);
        EventDispatcher.Instance.AddEventListener(MyEventType.PersonalCenterNoLogin, PersonalCenterNotOpen);
    }


    protected override void OnDisable()
    {
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PersonalCenterLoginSuccess,
            LoginSuccessPersonalCenter);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PersonalCenterNoLogin,
            PersonalCenterNotOpen);
        // Calling OnExit resets the scale, position and hover text, so a button disabled mid-hover
        // does not come back enlarged.
        OnExit();
    }


    protected override void OnClick()
    {
        if (CurType == SelectType.CanClickState)
        {
            base.OnClick();
            // PersonalCenterView opens in the close callback, only after EPGView has closed.
            UIMgr.Instance.CloseView(AllView.EPGView, delegate
            {
                UIMgr.Instance.OpenView(AllView.PersonalCenterView, null);
            });
        }
    }

    public void SetNotClickState()
    {
        CurType = SelectType.NotClickState;
        // The greyed state drops the label to 20% alpha and leaves clicks ignored.
        OriginText.color = notClickStateColor;
        PersonalIcon.AlphaTo(0, 0.3f);
    }

    public void SetNormalState()
    {
        CurType = SelectType.CanClickState;
        OriginText.color = normalColor;
        PersonalIcon.AlphaTo(0, 1);
        // Every path into the clickable state also notifies PersonalCenterPresenter through this
        // call.
        PersonalCenterPresenter.SetAllowEnterPersonalCenter();
    }

    public void LoginSuccessPersonalCenter(IEventParams IE)
    {
        // The event is ignored unless LoginManager reports a successful login.
        if (LoginManager.Instance.IsLoginSuccessed)
        {
            VRLogger.LogDebug(" ShowPersonalCenterBtn LoginSuccessPersonalCenter ");
            NetPersonalCenterBtnState();
        }
    }

    public void PersonalCenterNotOpen(IEventParams IE)
    {
        VRLogger.LogDebug("ShowPersonalCenterBtn PersonalCenterNotOpen");
        SetNotClickState();
    }

    public void NetPersonalCenterBtnState()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            VRLogger.LogDebug(
                "ShowPersonalCenterBtn NoNetPersonalCenterBtnState NO NET ,should show personal center btn no click state");
            VRLogger.LogDebug("ShowPersonalCenterBtn NetPersonalCenterBtnState IsRelogin :" +
                              LoginManager.Instance.IsRelogin);
            // When offline, the button becomes NotClickState only if it already was or the last
            // login was a relogin, so a button that was clickable otherwise stays clickable.
            if (CurType == SelectType.NotClickState
                || LoginManager.Instance.LastLoginType == LoginType.ReLogin)
            {
                VRLogger.LogDebug(
                    " ShowPersonalCenterBtn  NotClickState Or IsRelogin");
                SetNotClickState();
            }
        }
        else
        {
            VRLogger.LogDebug(
                "ShowPersonalCenterBtn NoNetPersonalCenterBtnState HVE NET ,should show personal center btn click state");
            // When any network is reachable, the button is always made clickable.
            SetNormalState();
        }
    }
}

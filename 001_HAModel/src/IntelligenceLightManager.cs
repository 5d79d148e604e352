/*
 * Hides the playback UI after a stretch without input and, in cinema mode, also fades the light
 * out unless the keep-light-on setting is saved. Init starts the per-frame work, registers the
 * confirm-click handler and shows the UI. OnExit stops the work, stops the running fades and
 * restores the light. Each frame while working and with a video playing, addUpTime grows until it
 * reaches maxNoOpsTime; then the 360 or cinema CanvasAlpha groups fade to 0 and uIisAlpha0 halts
 * further counting. A confirm click, or a head tilt outside HVR, calls Reset and shows the UI
 * again. Other views drive it through the EventDispatcher events registered in OnEnable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.VR;

/// <summary>
/// 无操作一段时间后自动隐藏UI并关灯
/// </summary>
public class IntelligenceLightManager : MonoBehaviour
{
    /// <summary>
    /// This is a pitch threshold in degrees, used by HeadUpHeadDown.
    /// </summary>
    private const int CARDBOARD_SHOW_UI_ANGEL = 15;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; DmpMsgListener and LockButton reach this component
    /// through it.
    /// </summary>
    public static IntelligenceLightManager instance;
    public System.Action OpenLightAction;
    public System.Action CloseLightAction;
    #region HVR使用

    /// <summary>
    /// 影院UI出现的时候影响摄像头层级
    /// </summary>
    public System.Action HideCinemaUIAction { get; set; }
    public System.Action ShowCinemaUIAction { get; set; }
    /// <summary>
    /// Seconds accumulated without input since the last Reset.
    /// </summary>
    private float addUpTime;
    private CanvasAlpha rightTextCanvas;
    private CanvasAlpha canvasAlpha2D;

    private CanvasAlpha canvasAlpha360;

    private CanvasAlpha canvasAlphaDetailsPage;

    private System.Action onClickConfirmUp;

    [HideInInspector]
    public float maxNoOpsTime = 4f;
    private readonly Vector3 lockToastPos = new Vector3(0f, 0.09f, 0f);
    /// <summary>
    /// Set when the idle timer or a hide request fades the UI out; it stops the counting and arms
    /// the head-tilt reveal. Reset clears it.
    /// </summary>
    private bool uIisAlpha0 = false;
    /// <summary>
    /// Cleared by Init and set by DmpMsgListener once a non-zero video size arrives; no idle
    /// counting happens before that.
    /// </summary>
    public bool onPlayVideo;
    /// <summary>
    /// Gates Update; Init sets it and OnExit clears it.
    /// </summary>
    bool startWork = false;
    private PlayView tvScreen;
    /// <summary>
    /// 调整UI 和 开关灯的方法是需要分开的。因为开关灯的回调需要重置层级
    /// </summary>
    private void Awake()
    {
        instance = this;

        // PlayView must be an ancestor of this object; all four CanvasAlpha lookups use paths
        // relative to it.
        tvScreen = GetComponentInParent<PlayView>();

        canvasAlpha2D = tvScreen.transform.FindNotNull("2D/VideoPlayManager/VideoPlayManager/VideoPlay/Root").GetComponent<CanvasAlpha>();
        canvasAlpha360 = tvScreen.transform.FindNotNull("360_HW_Video/VideoPlayManager_HW").GetComponent<CanvasAlpha>();
        canvasAlphaDetailsPage = tvScreen.transform.FindNotNull("2D/Screen/BgInfoPanel/LeftAlphaDetailsPageCanvas").GetComponent<CanvasAlpha>();
        rightTextCanvas = tvScreen.transform.FindNotNull("2D/Screen/BgInfoPanel/RightTextCanvas").GetComponent<CanvasAlpha>();

        // The delegate is cached once so that RegistClick and UnregistClick pass the same delegate
        // object.
        onClickConfirmUp = OnClick;
    }

    private void OnDestroy()
    {
        instance = null;
        tvScreen = null;
        canvasAlpha2D = null;
        canvasAlpha360 = null;
        canvasAlphaDetailsPage = null;
        rightTextCanvas = null;
        UnregistClick();
    }

    void Update()
    {
        if (startWork)
        {

            RealIntelligenceLight();

            // The head-tilt reveal only runs outside HVR.
            if (!ChangeVRType.Instance.CurrentIsHVR)
            {
                HeadUpHeadDown();
            }
        }
    }
    /// <summary>
    /// 开关灯和ui的逻辑在这里
    /// </summary>
    private void RealIntelligenceLight()
    {
        // Pointing at UI or a busy mask pauses counting without resetting it, so the time already
        // accumulated is kept.
        if (EventSystem.current.IsPointerOverGameObject() || GlobalMask.Instance.Busy)
        {
            return;
        }
        if (!onPlayVideo)
        {
            return;
        }
        if (uIisAlpha0)//如果消失了，不需要做其他后续操作
        {
            return;
        }
        if (tvScreen.GetIsPlay360())//播放360逻辑
        {
            NoOpsChange360PlayUI();
        }
        else//影院模式才支持自动关灯
        {
            NoOpsChangeCinemaUI();
        }
    }

    /// <summary>
    /// 头部朝上朝下会出现UI.
    /// </summary>
    private void HeadUpHeadDown()
    {
        // The head-tilt reveal only acts when the UI is already hidden, nothing is under the
        // pointer and the view is not locked.
        if (EventSystem.current.IsPointerOverGameObject()
            || !uIisAlpha0
            || PluginsTools.PluginsHvrInputManager.LockView)
        {
            return;
        }
        // Euler x lies in 0..360, so values above 180 are mirrored into a tilt magnitude. For
        // example, 350 becomes 10 and does nothing, while 20 or 340 reaches the 15-degree
        // threshold and shows the UI.
        float yAngle = InputTracking.GetLocalRotation(VRNode.CenterEye).eulerAngles.x;
        if (yAngle > 180)
            yAngle = 360 - yAngle;
        if (yAngle >= CARDBOARD_SHOW_UI_ANGEL)
        {
            OnClick();
        }
    }

	//360直播或者点播调用360全屏UI显示和不显示
	public void Show360PlayUI()
    {
        canvasAlpha360.SetAlpha(AlphaState.Alpha1);
    }

    private void Hide360PlayUI()
    {
        canvasAlpha360.SetAlpha(AlphaState.Alpha0);
    }

    private void NoOpsChange360PlayUI()
    {
        addUpTime += Time.deltaTime;
        // With the default 4 seconds at 60 frames per second, this fires after about 240 counted
        // frames.
        if (addUpTime >= maxNoOpsTime)
        {
            Open360Light(false);
        }
    }

    private void Open360Light(bool turnLightOn)
    {
        if (turnLightOn)
        {
            Reset();
            Show360PlayUI();
        }
        else
        {
            // The flag is set before the fade starts so the next frame's RealIntelligenceLight
            // returns early.
            uIisAlpha0 = true;
            Hide360PlayUI();
        }
    }

    private void ShowCinemaUI()
    {
        canvasAlpha2D.SetAlpha(AlphaState.Alpha1);
        canvasAlphaDetailsPage.SetAlpha(AlphaState.Alpha1);
        rightTextCanvas.SetAlpha(AlphaState.Alpha1);
        if (ShowCinemaUIAction != null)
        {
            ShowCinemaUIAction();
        }
    }

    private void HideCinemaUI()
    {
        VRLogger.Log("[IntelligenceLightManager]:HideCinemaUI.");
        canvasAlpha2D.SetAlpha(AlphaState.Alpha0);
        canvasAlphaDetailsPage.SetAlpha(AlphaState.Alpha0);
        rightTextCanvas.SetAlpha(AlphaState.Alpha0);
        if (HideCinemaUIAction != null)
        {
            VRLogger.Log("[IntelligenceLightManager]:HideCinemaUIAction.");
            HideCinemaUIAction();
        }
    }

    private void NoOpsHideCinemaUI()
    {
        addUpTime += Time.deltaTime;
        if (addUpTime >= maxNoOpsTime)
        {
            OpenCinemaUI(false);
        }
    }

    private void NoOpsHideCinemaUIAndOffLight()
    {
        addUpTime += Time.deltaTime;
        if (addUpTime >= maxNoOpsTime)
        {
            OpenCinemaUI(false);
            OpenCinemaLight(false);
        }
    }

    private void NoOpsChangeCinemaUI()
    {
        // With the saved keep-light-on setting, only the UI hides; otherwise the light fades out
        // too.
        if (PlayerConfigure.Instance.GetKeepLightOn())
        {
            NoOpsHideCinemaUI();
        }
        else
        {
            NoOpsHideCinemaUIAndOffLight();
        }
    }
    #endregion

    #region 影院
    private void OpenCinemaUI(bool showUI)
    {
        if (showUI)
        {
            Reset();
            ShowCinemaUI();
        }
        else
        {
            uIisAlpha0 = true;
            HideCinemaUI();
        }
    }

    private void OpenCinemaLight(bool turnLightOn)
    {
        if (turnLightOn)
        {
            if (OpenLightAction != null)
            {
                OpenLightAction();
            }
            // The open-light action runs before the fade-in starts; Show is passed to SetInOut to
            // unselect the light button.
            UIFadeInOut.instance.SetInOut(in_Out.In, Show, null, 1f, setBackgroudRun: true);
        }
        else
        {
            // Hide, which selects the light button, and CloseLightAction are both handed to
            // SetInOut for the fade-out.
            UIFadeInOut.instance.SetInOut(in_Out.Out, Hide, CloseLightAction, 1f, setBackgroudRun: true);
        }
    }

    #region 切集时调用，为了解决切集爆闪问题
    /// <summary>
    /// Runs for HidePlayViewUIAndLightImmediately, which LockButton dispatches when the view is
    /// locked.
    /// </summary>
    private void HideLightAndUIImmediately(IEventParams IE)
    {
        HideCinemaLightImmediately();
        HideCinemaUIImmediately();
    }

    private void HideCinemaLightImmediately()
    {
        // A zero-length fade without background running avoids a visible flash when switching
        // episodes.
        UIFadeInOut.instance.SetInOut(in_Out.Out, Hide, CloseLightAction, 0, setBackgroudRun: false);
    }

    private void HideCinemaUIImmediately()
    {
        // A zero duration makes each CanvasAlpha reach alpha 0 without a gradual fade.
        canvasAlpha2D.SetAlpha(AlphaState.Alpha0, 0);
        canvasAlphaDetailsPage.SetAlpha(AlphaState.Alpha0, 0);
        rightTextCanvas.SetAlpha(AlphaState.Alpha0, 0);
        if (HideCinemaUIAction != null)
        {
            HideCinemaUIAction();
        }
    }
    #endregion
    #endregion
    private void Hide()
    {
        tvScreen.mLightOffOnBtn.SetSelected();
    }
    private void Show()
    {
        tvScreen.mLightOffOnBtn.DisSelected();
    }

    /// <summary>
    /// The light-off fade selects the button, so this returns true while the button is unchecked,
    /// meaning the light is on.
    /// </summary>
    public bool GetLightBtnState()
    {
        return !tvScreen.mLightOffOnBtn.buttonChecked;
    }

    /// <summary>
    /// 点击确定后
    /// </summary>
    private void OnClick()
    {
        if (EventSystem.current == null)
            VRLogger.LogError("<lightManger>:eventsystem is null");

        if (tvScreen == null)
        {
            VRLogger.LogError("<lightManger>:screen is null?will awake again");
            // Running Awake again re-resolves PlayView and the CanvasAlpha references before they
            // are used.
            Awake();
        }
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            // In HVR with the view locked, a toast is shown instead of the UI.
            if (PluginsTools.PluginsHvrInputManager.LockView && ChangeVRType.Instance.CurrentIsHVR)
            {
                ToastView.ShowToast(StringResource.Get("LockViewToastNotice"), lockToastPos);
                return;
            }
            if (tvScreen.GetIsPlay360())
            {
                Open360Light(true);
            }
            else
            {
                OpenCinemaUI(true);
            }

        }
    }

    private void OnEnable()
    {
        EventDispatcher.Instance.AddEventListener(MyEventType.OpenLightAndUI, OpenLightAndUI);
        // This registers the IEventParams overload of OpenCinemaUI, not the bool version.
        EventDispatcher.Instance.AddEventListener(MyEventType.OpenUI, OpenCinemaUI);
        EventDispatcher.Instance.AddEventListener(MyEventType.OpenLight, OpenLight);
        EventDispatcher.Instance.AddEventListener(MyEventType.HidePlayViewUIAndLightImmediately, HideLightAndUIImmediately);

    }

    private void OnDisable()
    {
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OpenLightAndUI, OpenLightAndUI);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OpenUI, OpenCinemaUI);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OpenLight, OpenLight);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.HidePlayViewUIAndLightImmediately, HideLightAndUIImmediately);
    }

    private void RegistClick()
    {
        PluginsTools.PluginsHvrInputManager.RegisterOnClickConfirm(onClickConfirmUp);
    }

    private void UnregistClick()
    {
        PluginsTools.PluginsHvrInputManager.UnRegisterOnClickConfirm(onClickConfirmUp);
    }

    /// <summary>
    /// 设置影院模式，一直开灯
    /// </summary>
    public void SetCinemaAlwaysLight(bool on)
    {
        PlayerConfigure.Instance.SavekeepLightOn(on);
    }

    #region event-------------

    /// <summary>
    /// 重置无操作时间，广告，切换清晰度使用。
    /// </summary>
    /// <param name="ie"></param>
    public void Reset(IEventParams ie = null)
    {
        // Both fields are cleared, so counting restarts from zero and the idle hide can fire
        // again.
        addUpTime = 0;
        uIisAlpha0 = false;
    }

    /// <summary>
    /// 要求开灯和开UI的基本都调用这个方法
    /// </summary>
    /// <param name="boolParam"></param>
    public void OpenLightAndUI(IEventParams boolParam)
    {
        // The event parameter must be a BoolEventParam; true opens and false closes.
        BoolEventParam boolE = boolParam as BoolEventParam;
        if (tvScreen.GetIsPlay360())
        {
            Open360Light(boolE.value);
        }
        else
        {
            // In cinema mode the UI and the light follow the same value; in 360 mode only the UI
            // changes.
            OpenCinemaUI(boolE.value);
            OpenCinemaLight(boolE.value);
        }
    }

    /// <summary>
    /// 要求只开UI的方法
    /// </summary>
    /// <param name="boolParam"></param>
    private void OpenCinemaUI(IEventParams boolParam)
    {
        BoolEventParam boolE = boolParam as BoolEventParam;
        if (tvScreen.GetIsPlay360())
        {
            Open360Light(boolE.value);
        }
        else
        {
            // Hiding here does not set uIisAlpha0, so the idle timer keeps counting and the
            // head-tilt reveal stays unarmed.
            if (boolE.value)
            {
                Reset();
                ShowCinemaUI();
            }
            else
            {
                HideCinemaUI();
            }
        }
    }

    /// <summary>
    /// 要求开灯的
    /// </summary>
    /// <param name="boolParam"></param>
    public void OpenLight(IEventParams boolParam)
    {
        BoolEventParam boolE = boolParam as BoolEventParam;
        // There is no light in 360 mode, so the request is ignored there.
        if (!tvScreen.GetIsPlay360())
        {
            OpenCinemaLight(boolE.value);
        }
    }

    #endregion

    #region  作用于智能开灯的外部接口

    public void Init(System.Action open, System.Action close)
    {
        startWork = true;
        Reset();
        // Idle counting waits until DmpMsgListener reports a video size.
        onPlayVideo = false;
        RegistClick();
        // A null argument keeps whatever action is already stored. OnExit clears both, so after an
        // exit a null argument leaves the action null.
        if (open != null) //替换开灯触发方法
        {
            this.OpenLightAction = open;
        }
        if (close != null)//替换收灯触发方法
        {
            this.CloseLightAction = close;
        }
        //锁头的时候，切集不会显示UI
        if (PluginsTools.PluginsHvrInputManager.LockView)
        {
            VRLogger.Log("[IntelligenceLightManager]:lockview don't showUI.");
        }
        else
        {
            // Reset has already run above, so both modes start with a fresh idle timer.
            if (tvScreen.GetIsPlay360())
            {
                Show360PlayUI();
            }
            else
            {
                OpenCinemaUI(true);
            }
        }

    }

    public void OnExit()
    {
        startWork = false;
        Reset();
        UnregistClick();
        // Only the current mode's canvases have their fades stopped.
        if (tvScreen.GetIsPlay360())
        {
            canvasAlpha360.StopTween();
        }
        else
        {
            rightTextCanvas.StopTween();
            canvasAlpha2D.StopTween();
            canvasAlphaDetailsPage.StopTween();
        }
        if (OpenLightAction != null)
        {
            OpenLightAction(); //避免退出后屏幕没有恢复亮度
            OpenLightAction = null;
        }
        CloseLightAction = null;
    }

    //影院播放时，修改无操作时间
    public float UpdateMaxNoOpsTime(float maxNoOpsTime)
    {
        // The old value is returned so the caller can restore it. For example, the first call
        // UpdateMaxNoOpsTime(10) returns 4 and sets 10.
        float rMaxNoOpsTime = this.maxNoOpsTime;
        this.maxNoOpsTime = maxNoOpsTime;

        return rMaxNoOpsTime;
    }

    #endregion

}

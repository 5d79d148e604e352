/*
 * Toggles a view lock from a button in HVR mode. Locking records whether the light was on, hides
 * the playback UI, resets orientation and lets this button's canvas ignore parent groups. One
 * frame later it tilts the camera rig by changeEugle degrees, locks the position and pushes OnBack
 * onto the back stack. Unlocking by a second click, the back action, resuming the app or
 * CancelLockView runs ResetLockBtnState, which undoes the tilt and the lock; OnBack also reopens
 * the UI, and the light too if it was on before. The light manager's cinema-UI show and hide
 * actions fade this button in or out.
 */
using HAModel;
using HVRCORE;
using PluginsTools;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 功能按钮锁屏
/// </summary>
public class LockViewBtn : AudioComponent
{
    private readonly string TAG = "[LockViewBtn]:";

    private Transform VRCamera => HVRLayoutCore.m_LeftCamObj;
    /// <summary>
    /// Grandparent of the left-eye camera; this is the transform that locking tilts and unlocking
    /// tilts back.
    /// </summary>
    private Transform VRCameraParent => VRCamera.parent.parent;
    [SerializeField]
    private CanvasAlpha canvasAlpha;

    /// <summary>
    /// Showicon
    /// </summary>
    private Image showIcon;
    /// <summary>
    /// icon
    /// </summary>
    private Image lockIcon;

    /// <summary>
    /// Lock Img
    /// </summary>
    public Image LockImage;

    /// <summary>
    /// delay hide controller ui time change lock state
    /// </summary>
    private const float DELAY_HIDE_TIME = 0;
    /// <summary>
    /// is screen open
    /// </summary>
    private bool isLight = false;

    /// <summary>
    /// hover alpha
    /// </summary>
    private float imageHoverAlpha = 1;

    /// <summary>
    /// normal alpha
    /// </summary>
    private float imageNormalAlpha = 0.5f;

    private readonly Vector3 lockToastPos = new Vector3(0, 0.09f, 0);

    /// <summary>
    /// Pitch offset in degrees added to the camera rig on lock and subtracted on unlock, so the two
    /// steps must stay paired.
    /// </summary>
    private float changeEugle = -11;

    protected override void Awake()
    {
        // Outside HVR the button deactivates itself and skips base.Awake, so none of its setup
        // runs.
        if (!ChangeVRType.Instance.CurrentIsHVR)
        {
            gameObject.SetActive(false);
            return;
        }


        base.Awake();
        showIcon = GetComponent<Image>();
        lockIcon = transform.Find("lock").GetComponent<Image>();
        SetIgnoreparentGroups();
        imageAlpha_NormalValue = 0.9f;
        imageAlpha_HoverValue = 1f;

    }

    private void Start()
    {
        // The light manager's hide and show actions drive this button's fade through
        // DelayHideLockViewBtn and ShowBtn.
        IntelligenceLightManager.instance.HideCinemaUIAction += DelayHideLockViewBtn;
        IntelligenceLightManager.instance.ShowCinemaUIAction += ShowBtn;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // If the view is still locked when the button is re-enabled, OnBack goes back on the back
        // stack, matching the pop in OnDisable.
        if (PluginsHvrInputManager.LockView)
        {
            PluginsHvrInputManager.PushRegisterOnBack(OnBack);
        }
    }
    protected override void OnDisable()
    {
        base.OnDisable();

        if (PluginsHvrInputManager.LockView)
        {
            PluginsHvrInputManager.PopUnRegisterOnBack(OnBack);
        }
        // Resets hover scale and alpha, so a button disabled while hovered does not come back
        // enlarged.
        OnExit();
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        transform.LocalScaleTo(0.1f, Vector3.one * SCALE_NUM).SetBackGroundRunning(true);
        showIcon.AlphaTo(0, imageAlpha_HoverValue);
        //關閉聚焦
        IntelligenceLightManager.instance.Reset();

        LockImage.AlphaTo(0,imageHoverAlpha);
    }

    protected override void OnExit()
    {
        base.OnExit();
        transform.LocalScaleTo(0.1f, Vector3.one).SetBackGroundRunning(true);
        showIcon.AlphaTo(0, imageAlpha_NormalValue);


        LockImage.AlphaTo(0,imageNormalAlpha);
    }
    protected override void OnClick()
    {
        base.OnClick();
        SetLockPos();
    }


    private void SetIgnoreparentGroups(bool ignore = false)
    {
        canvasAlpha.canvasGroup.ignoreParentGroups = ignore;
    }

    /// <summary>
    /// 设置锁屏位置方法
    /// </summary>
    private void SetLockPos()
    {
        // The first click locks; a click while already locked unlocks through the same path as the
        // back action.
        if (!PluginsHvrInputManager.LockView)
        {
            PluginsHvrInputManager.LockView = true;

            //本來是否開燈
            isLight = IntelligenceLightManager.instance.GetLightBtnState();

            // The light state is read before this event hides the light and UI, so it reflects the
            // state before locking.
            EventDispatcher.Instance.DispatchEvent(MyEventType.HidePlayViewUIAndLightImmediately);


            ToastView.ShowToast(StringResource.Get("LockViewToastNotice"), lockToastPos);
            PluginsHVRCOREManager.ResetOrientation();
            // With parent groups ignored, fades of parent CanvasGroups no longer apply to this
            // button while the view is locked.
            SetIgnoreparentGroups(true);

            // The tilt, the position lock and the back registration happen one frame later, after
            // the ResetOrientation call above.
            StartCoroutine(DelayLockPosTime());

            PlayControlStruct playControlStruct = new HAModel.PlayControlStruct(V007V018Action.LockOn);
            EventDispatcher.Instance.DispatchEvent(MyEventType.V007PlayControl, new ObjectEventParam(playControlStruct));
        }
        else
        {
            OnBack();
        }
    }

    private void DelayHideLockViewBtn()
    {
        if (!PluginsHvrInputManager.LockView)
        {
            HideBtn(1f);
        }
        else
        {
            // While locked the hide is immediate, through a zero-delay Invoke; while unlocked it
            // fades over one second.
            Invoke("HideBtnImmediately", 0);
        }

    }

    private void HideBtn(float hideTime = 1f)
    {
        canvasAlpha.canvasGroup.AlphaTo(hideTime, 0);
        // Raycasts stop at once, so the button cannot be hit while it fades out.
        canvasAlpha.canvasGroup.blocksRaycasts = false;
    }

    private void HideBtnImmediately()
    {
        HideBtn(0);
    }
    private void OnApplicationPause(bool pause)
    {
        // Returning from a pause while locked unlocks the view.
        if (pause == false && PluginsHvrInputManager.LockView)
        {
            OnBack();
        }

    }

    private void ShowBtn()
    {
        if (PluginsHvrInputManager.LockView)
        {
            if (IsInvoking("HideBtn"))
            {
                CancelInvoke("HideBtn");
            }
        }
        // Fades back in over one second and re-enables raycasts, undoing HideBtn.
        canvasAlpha.canvasGroup.AlphaTo(1, 1);
        canvasAlpha.canvasGroup.blocksRaycasts = true;
    }

    private void UpdateLockViewIcon(Sprite sprite)
    {
        lockIcon.sprite = sprite;
    }
    IEnumerator DelayLockPosTime()
    {
        // Waiting one frame puts the tilt after this click's orientation reset.
        yield return null;
        // Example: a pitch of 0 reads as 349 in eulerAngles after adding -11; ResetLockBtnState
        // subtracts -11 and brings it back to 360, the same as 0.
        VRCameraParent.eulerAngles += new Vector3(changeEugle, 0, 0);
        PluginsHVRCOREManager.SetLockPos(true);
        PluginsHvrInputManager.PushRegisterOnBack(OnBack);
    }

    private void OnBack()
    {
        CancelInvoke("HideBtn");
        ResetLockBtnState();
        // Pops the handler pushed by DelayLockPosTime or OnEnable.
        PluginsHvrInputManager.PopUnRegisterOnBack(OnBack);

        if (isLight)
        {
            EventDispatcher.Instance.DispatchEvent(MyEventType.OpenLightAndUI, new BoolEventParam(true));
        }
        else
        {
            EventDispatcher.Instance.DispatchEvent(MyEventType.OpenUI, new BoolEventParam(true));
        }
    }

    /// <summary>
    /// 重置锁定按钮状态
    /// </summary>
    void ResetLockBtnState()
    {
        // Playback control is told the lock is off before the canvas and camera state are undone.
        PlayControlStruct playControlStruct = new HAModel.PlayControlStruct(V007V018Action.LockOff);
        EventDispatcher.Instance.DispatchEvent(MyEventType.V007PlayControl, new ObjectEventParam(playControlStruct));

        SetIgnoreparentGroups();
        canvasAlpha.SetAlpha(AlphaState.Alpha1);
        PluginsHVRCOREManager.SetLockPos(false);
        PluginsHVRCOREManager.ResetYaw();
        // Mirrors the tilt in DelayLockPosTime; running this without a prior lock would tilt the
        // rig by +11 degrees.
        VRCameraParent.eulerAngles -= new Vector3(changeEugle, 0, 0);
    }

    /// <summary>
    /// 取消锁屏
    /// </summary>
    /// <param name="needCancelBackAction"></param>
    public void CancelLockView(bool needCancelBackAction)
    {
        // Only acts while locked; unlike OnBack it does not reopen the UI or light, and with
        // needCancelBackAction false the OnBack handler stays on the back stack.
        if (PluginsHvrInputManager.LockView)
        {
            if (needCancelBackAction)
            {
                PluginsHvrInputManager.PopUnRegisterOnBack(OnBack);
            }
            ResetLockBtnState();
        }
    }
}

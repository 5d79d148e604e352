/*
 * A lock/unlock button for the view, used outside HVR; under HVR it deactivates itself. Only the
 * object named lockButtonCardboard acts as the lock button, and any other instance deactivates in
 * Awake. Locking enables the lock-view cameras, hides the UI and light immediately and sets
 * LockView. Unlocking reverses this and reopens the UI, plus the light if it was on.
 */
using UnityEngine;

/// <summary>
/// TV_HVR操作锁屏的按钮
/// </summary>
public class LockButton : PointerHandlerComponentBase
{
    private GameObject lockViewCameras;
    private bool lockButton;

    public GameObject UnLockButtonGameObject;
    public GameObject LockButtonGameObject;
    
    protected override void Awake()
    {
        if (ChangeVRType.Instance.CurrentIsHVR)
        {
            gameObject.SetActive(false);
            return;
        }
        base.Awake();
        lockViewCameras = Tools.Find("HVR/CameraAndControllers/Camera/LockViewCameras").gameObject;
        if (transform.name == "lockButtonCardboard")
        {
            lockButton = true;
        }
        else
        {
            lockButton = false;
            gameObject.SetActive(false);
        }
    }

    protected override void OnClick()
    {
        if (lockButton)//锁头的时候，2D隐藏UI和退出按钮，关灯
        {
            lockViewCameras.SetActive(true);
            EventDispatcher.Instance.DispatchEvent(MyEventType.HidePlayViewUIAndLightImmediately);
            UnLockButtonGameObject.SetActive(true);
            LockButtonGameObject.SetActive(false);
            // IntelligenceLightManager reads LockView to skip the head-tilt reveal and the UI
            // shown by Init.
            PluginsTools.PluginsHvrInputManager.LockView = true;
        }
        else
        {
            lockViewCameras.SetActive(false);
            // If the light was on before locking, both light and UI reopen; otherwise only the UI
            // reopens and the light stays off.
            if (IntelligenceLightManager.instance.GetLightBtnState())
            {
                EventDispatcher.Instance.DispatchEvent(MyEventType.OpenLightAndUI, new BoolEventParam(true));
            }
            else
            {
                EventDispatcher.Instance.DispatchEvent(MyEventType.OpenUI, new BoolEventParam(true));
            }
            UnLockButtonGameObject.SetActive(false);
            LockButtonGameObject.SetActive(true);
            PluginsTools.PluginsHvrInputManager.LockView = false;
        }
    }
}

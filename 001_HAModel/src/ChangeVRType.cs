/*
 * Puts the scene into HVR mode on Awake by switching off the plain Camera, its left and right eyes
 * and its AudioListener, switching on HVRCamera and giving the input module a laser pointer.
 * StartCardboard instead loads the VRSettings device named by the cardboard field, waits for it,
 * enables VR and switches to a gaze pointer. Two vrunityplugin functions hand the current Android
 * activity to the native side and report the sensor container, which CheckVRMode turns into an HVR
 * yes or no.
 */
using System.Runtime.InteropServices;
using System.Collections;
using UnityEngine;
using UnityEngine.VR;
using HVRCORE;

public class ChangeVRType : MonoBehaviour
{
    public static ChangeVRType Instance;

    public GameObject HVRCamera;
    public Camera Camera;
    public AudioListener AudioListener;
    private string cardboard;

    public bool CurrentIsHVR;
    /// <summary>
    /// 其它需要随着视角旋转的物体
    /// </summary>
    public Transform RotateByTransform;

    [DllImport("vrunityplugin")]
    internal static extern void HVR_SetInitVariables(System.IntPtr activity);
    [DllImport("vrunityplugin")]
    internal static extern int HVR_SensorGetContainer();

    private void Awake()
    {
        // Only the first instance to wake becomes Instance, but every instance still runs the rest
        // of Awake.
        if (Instance == null)
        {
            Instance = this;
        }

        this.Camera.enabled = false;
        // Camera must have children named left and right; Find returns null otherwise and the
        // chained call fails.
        this.Camera.transform.Find("left").gameObject.SetActive(false);
        this.Camera.transform.Find("right").gameObject.SetActive(false);
        this.AudioListener.enabled = false;

        HVRCamera.SetActive(true);
        VRLogger.Log("HVR mode");
        CurrentIsHVR = true;
        VRControllerInputModule.FindInputModule().UpdatePointer(VRControllerInputModule.PointerType.Laser);
        RotateByTransform = HVRLayoutCore.m_LeftCamObj;
    }

    private IEnumerator StartCardboard()
    {
        VRSettings.LoadDeviceByName(cardboard);
        VRLogger.Log("start cardboard！current VRSDK：" + VRSettings.loadedDeviceName);
        // VRSettings.enabled is set only once the requested device is the loaded one, so VR is
        // never switched on for a previously loaded device.
        yield return new WaitUntil(() => { return VRSettings.loadedDeviceName == cardboard; });

        VRSettings.enabled = true;
        VRLogger.Log("cardboard finish！");
        VRControllerInputModule.FindInputModule().UpdatePointer(VRControllerInputModule.PointerType.Gaze);
        this.Camera.enabled = false;
    }

    private bool CheckVRMode()
    {
        VRLogger.Log("HVR_SensorGetContainer：" + HVR_SensorGetContainer());
        // The plugin is queried a second time for the switch; only MODE_HVR gives true, and any
        // other value falls back to cardboard.
        switch (HVR_SensorGetContainer())
        {
            case (int)VR_MODE.MODE_NO_DEVICE:
                VRLogger.Log("HVRLOG, CheckVRMode FAIL, go Cardboard");
                return false;
            case (int)VR_MODE.MODE_HVR:
                VRLogger.Log("HVRLOG, CheckVRMode PASS");
                return true;
            default:
                VRLogger.Log("HVRLOG, CheckVRMode FAIL, go Cardboard");
                return false;
        }
    }

    //Step init
    void Init()
    {
        VRLogger.LogError("Init vrunityplugin");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        HVR_SetInitVariables(jc.GetStatic<AndroidJavaObject>("currentActivity").GetRawObject());
    }
}

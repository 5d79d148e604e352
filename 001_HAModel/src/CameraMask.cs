/*
 * Switches the non-UI cameras under the HVR object between two culling setups for the welcome
 * sequence. On Start it collects the Camera components under HVR. Unless IntentManager reports an
 * intent pull, it limits each camera other than the two UI cameras to the WelcomeVideo layer on a
 * black background. SetShowUIMask, called from WelcomeSceneMgr when the welcome flow ends, inverts
 * that mask so the same cameras draw everything except that layer. It relies on the cameras array
 * filled during Start.
 */
using UnityEngine;

public class CameraMask : MonoBehaviour
{
    private static CameraMask instance;

    public static CameraMask Instance
    {
        get
        {
            if (instance == null)
            {
                // Looked up from the HVR object on first access and cached, so later reads skip
                // the lookup.
                instance = Tools.Find("HVR").GetComponent<CameraMask>();
            }
            return instance;
        }
    }
    public GameObject HVR;
    public Camera[] cameras;
    public const string LEFT_UI_CAMERA = "Left UICamera";
    public const string RIGHT_UI_CAMERA = "Right UICamera";
    private const string WELCOME_VIDEO_LAYER = "WelcomeVideo";
    
    private int layerNum = 11;
    // Use this for initialization
    private void Start()
    {
        InitCameraMask();
    }
    /// <summary>
    /// Call on Start();
    /// </summary>
    private void InitCameraMask()
    {
        VRLogger.LogDebug(" CameraMask Init");
        FindCameras();
        if(!IntentManager.JudgeIntentPull())
        {
            SetCameras();
        }
    }
    private void FindCameras()
    {
        layerNum = LayerMask.NameToLayer(WELCOME_VIDEO_LAYER);
        VRLogger.LogDebug(" CameraMask FindCameras layerNum:" + layerNum);
        cameras = HVR.GetComponentsInChildren<Camera>(); 
        VRLogger.LogDebug("CameraMask FindCameras camera num: " + cameras.Length);
    }

    private void SetCameras()
    {
        for (int i = 0; i < cameras.Length; i++)
        {
            VRLogger.LogDebug("CameraMask SetCameras camera name:" + cameras[i].name);
            if (cameras[i].name != LEFT_UI_CAMERA && cameras[i].name != RIGHT_UI_CAMERA)
            {
                // The shift builds a one-layer mask: if the layer resolved to 9, 1 << 9 = 512 and
                // only layer 9 is drawn.
                cameras[i].cullingMask = 1 << layerNum;

                cameras[i].backgroundColor = Color.black;
            }
        }
    }

    /// <summary>
    /// 开始显示UI
    /// </summary>
    public void SetShowUIMask()
    {
        VRLogger.LogDebug("CameraMask SetShowUIMask ");
        for (int i = 0; i < cameras.Length; i++)
        {
            if (cameras[i].name != LEFT_UI_CAMERA && cameras[i].name != RIGHT_UI_CAMERA)
            {
                // The bitwise complement turns the 512 example into every layer except layer 9.
                cameras[i].GetComponent<Camera>().cullingMask = ~(1 << layerNum);
            }
        }
    }

}

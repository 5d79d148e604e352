/*
 * Holds a static reference to a component that passes Android video-info pushes on to
 * FileVideoInfo and asks the current Android activity for video data.
 */
using UnityEngine;
using UnityEngine.UI;

public class JavaToUnityManager : MonoBehaviour
{

    public bool imagesHoldComplete = false; //是否图片持有使用完成
    public bool isLoadingData = false; //是确在网络加载数据
    public const int eachPageNum = 9;
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static JavaToUnityManager instance;

    public string listJson;
    private int pageNum;

    public FileVideoInfo videoInfo;

    private void Awake()
    {
        instance = this;
        videoInfo = GetComponent<FileVideoInfo>();
        // Each ApkInfoPush event passes its bool value to FileVideoInfo.SetIsStopPush.
        EventDispatcher.Instance.AddEventListener(MyEventType.ApkInfoPush, new EventDelegate(StopInfoPush));
    }

    private void StopInfoPush(IEventParams ie)
    {
        var param = ie as BoolEventParam;
        videoInfo.SetIsStopPush(param.value);
    }

    /// <summary>
    /// Clears both status flags and, on Android only, calls onGetVideo on the current activity; on
    /// other platforms it only resets the flags.
    /// </summary>
    public void GetVideoInfo()
    {
        imagesHoldComplete = false;
        isLoadingData = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("onGetVideo");
        }
    }
}

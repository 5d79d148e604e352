/*
 * Runs the startup welcome sequence: it plays a logo video, loads the main scene behind it, and
 * tears the video down when the flow ends. When IntentManager reports an intent pull, Awake
 * destroys the screen and mask and loads the main scene synchronously. Otherwise Awake subscribes
 * to SetDataLoadedOrInterrupt and starts a 12-second fallback, and Start plays the logo video and
 * asks SceneMgr to load the main scene with a 5.3-second hold. The player listener drives
 * playback: a prepared message starts the video, and completion swaps in a looping loading video.
 * SetDataLoadedOrInterrupt ends the sequence at most once, guarded by DataLoadedOrInperrupt.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WelcomeSceneMgr : MonoBehaviour
{
    #region Instance

    private static WelcomeSceneMgr instance;

    public static WelcomeSceneMgr Instance
    {
        get
        {
            if (instance == null)
            {
                // Found on first access through the WelcomeManager object and cached.
                instance = Tools.Find("WelcomeManager").GetComponent<WelcomeSceneMgr>();
            }
            return instance;
        }
    }

    #endregion

    public GameObject WelcomeScreen16_9_HW;
    public GameObject MaskObject;
    /// <summary>
    /// Guard set by SetDataLoadedOrInterrupt so the teardown runs once even if the event, the
    /// 12-second timer and the no-network check all fire.
    /// </summary>
    public bool DataLoadedOrInperrupt;
    private const string MOVIE_PATH = "/WelcomeVideo_Logo.mp4";
    private const int WAIT_TIME = 12;
    /// <summary>
    /// True until the first prepared message; the logo video gets a short delayed start, while
    /// later prepares start playback immediately.
    /// </summary>
    private bool isLogoVideo = true;
    private readonly string TAG = "[WelcomeSceneStart]:";
    private const string WELCOME_VIDEO_LOGO = "WelcomeVideo_Logo.mp4";
    private const string WELCOME_VIDEO_LOADING = "WelcomeVideo_Loading.mp4";

    private const float WAIT_START_PLAY_TIME = 0.1f;
    private const float WAIT_ENTER_SCENE = 5.3f;
    private const float NO_NET_WAIT = 3f;

    private void Awake()
    {       
        if(IntentManager.JudgeIntentPull())
        {
            VRLogger.LogDebug(TAG + "JudgeIntentPull is true,dont need play welcome video ,load main scene right now");
            Destroy(MaskObject);
            Destroy(WelcomeScreen16_9_HW);
            // Synchronous load; the async SceneMgr path is skipped because Start checks the intent
            // pull again.
            SceneManager.LoadScene(SceneMgr.MAIN_SCENE);
            
        }
        else
        {
            VRLogger.LogDebug(TAG + "JudgeIntentPull is false ");
            EventDispatcher.Instance.AddEventListener(MyEventType.SetDataLoadedOrInterrupt, SetDataLoadedOrInterrupt);
            // Fallback: after WAIT_TIME seconds the welcome flow ends whatever state the video is
            // in.
            StartCoroutine(WaitTimeShowMainScene());
        }
    }

    /// <summary>
    ///     初始化播放器，播放欢迎视频
    /// </summary>
    private IEnumerator Start()
    {
        //播放Logo和加载场景 需要等待VR ready
        if(!ChangeVRType.Instance.CurrentIsHVR){
            //非HVR 类型机器，才需要等待VrReady
            yield return new WaitUntil(delegate () { return UnityEngine.VR.VRSettings.loadedDeviceName == UnityEngine.VR.VRSettings.supportedDevices[1]; });
        }
        // Checked again so an intent pull handled in Awake does not start the video or a second
        // scene load.
        if(!IntentManager.JudgeIntentPull())
        {
            InitPlayer(WELCOME_VIDEO_LOGO);
            VRLogger.LogDebug(TAG + "  loading scene");
            //如果欢迎视频播放忽略，则加载会直接被销毁，更新和公告流程正常
            SceneMgr.GetInstance().LoadScene(SceneMgr.MAIN_SCENE, WAIT_ENTER_SCENE, LoadSceneEnd, SceneActivationAction);
        }
        
    }

   
    /// <summary>
    /// Only a resume with an intent pull matters here; the dispatched event reaches
    /// SetDataLoadedOrInterrupt through the listener added in Awake.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        //加载的时候会触发移动化看-》切换VR模式，此时不应结束欢迎视频播放
        if (!pause && IntentManager.JudgeIntentPull())
        {
            VRLogger.LogDebug(TAG + " play open video , Third party pull up,need stop play open video");
            //如果是从应用后台拉起，通过三方拉起的方式 需要忽略欢迎视频播放流程 APP左右边屏切换时不需要忽略掉欢迎视频
            EventDispatcher.Instance.DispatchEvent(MyEventType.SetDataLoadedOrInterrupt);
        }
    }
    #region 忽略开机视频播放流程

    /// <summary>
    /// 忽略开机视频播放协程
    /// </summary>
    /// <returns>The time show main scene.</returns>
    private IEnumerator WaitTimeShowMainScene()
    {
        yield return new WaitForSeconds(WAIT_TIME);
        VRLogger.LogDebug(TAG + "WaitTimeShowMainScene");
        // Passes null because the handler does not read its argument.
        SetDataLoadedOrInterrupt(null);
    }

    /// <summary>
    /// 加载场景结束回调
    /// </summary>
    private void LoadSceneEnd()
    {
        VRLogger.LogDebug(TAG+"LoadSceneEnd" );
        //加载结束
    }

    /// <summary>
    /// 开始显示游戏界面回调
    /// </summary>
    private void SceneActivationAction()
    {
        VRLogger.LogDebug(TAG+"SceneActivationAction");
        
    }

    #endregion

    #region 播放欢迎视频

    /// <summary>
    /// Initializes HVRPlayer with the given file name and a new WelconmeDmpPlayerListener, whose
    /// prepared callback leads back to OnPlay.
    /// </summary>
    public void InitPlayer(string videoName)
    {
        VRLogger.LogDebug(TAG + "InitPlayer");
        //始终使用软解，防止有些硬解解不出来 需求自定义分辨率 只解码 通过setViewSize设置分辨率，不会对原始数据产生拉伸（解码变换后的速度较慢）
        HVRPlayer.Init(true , videoName, new WelconmeDmpPlayerListener( ), 0, null, 40);
    }

    /// <summary>
    ///     开始播放游戏欢迎视频
    /// </summary>
    public void OnPlay()
    {
        VRLogger.LogDebug(TAG + "OnPlay isLogoVideo :" + isLogoVideo);
        // The first prepare is the logo video; any later one comes from the loading video set up
        // in SetLodingVideoLoop.
        if (isLogoVideo)
        {
            StartCoroutine(WaitTimePlay());
            isLogoVideo = false;
        }
        else
        {
            //展示加载视频 用于没网络的情况下
            HVRPlayer.Start();
        }
    }
    private IEnumerator WaitTimePlay()
    {
        //视频缩放的过快，会导致无法缩放到正确的尺寸
        yield return new WaitForSeconds(WAIT_START_PLAY_TIME);
        HVRPlayer.Start();
    }
    #endregion
    #region 忽略 视频播放
    /// <summary>
    /// 忽略欢迎视频播放 1.三方拉起 2.loading视频播放完毕 3.自动忽略协程
    /// </summary>
    /// <param name="ie">Ie.</param>
    public void SetDataLoadedOrInterrupt(IEventParams ie)
    {
        VRLogger.Log(TAG + "SetDataLoadedOrInterrupt.");
        // Repeat calls find the flag already set and do nothing.
        if (!DataLoadedOrInperrupt)
        {
            DataLoadedOrInperrupt = true;
            //开始显示UI
            CameraMask.Instance.SetShowUIMask();
            // The player is released and its frame cleared before the screen and mask objects are
            // destroyed.
            HVRPlayer.Release();
            HVRPlayer.CleanFrame();
            Destroy(WelcomeScreen16_9_HW);
            Destroy(MaskObject);
        }
    }

    /// <summary>
    /// 开机欢迎视频播放完毕后 循环播放cloading视频 开机欢迎视频播放完毕 或者 loadingn视频循环播放完毕 场景依旧没有加载组织 则设置DataLoadedOrInterrupt 强行跳转
    /// </summary>
    public void SetLodingVideoLoop()
    {
        // Reinitializing swaps in the loading video; its prepare triggers OnPlay again, which now
        // takes the immediate-start branch.
        InitPlayer(WELCOME_VIDEO_LOADING);
        HVRPlayer.SetLoop(true);
        // After NO_NET_WAIT seconds the flow ends only when there is no network; with a network,
        // the 12-second fallback or another caller ends it.
        StartCoroutine(NoNetWaitTimeToClosePlayer());
    }
    private IEnumerator NoNetWaitTimeToClosePlayer()
    {
        yield return new WaitForSeconds(NO_NET_WAIT);
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            VRLogger.LogDebug(TAG + " Network Anomaly , No Net ");
            SetDataLoadedOrInterrupt(null);
        }else{
            VRLogger.LogDebug(TAG + " Normal Network ");
        }
    }
    #endregion

}


#region 回调事件
/// <summary>
/// Receives HVRPlayer messages for the welcome videos and forwards prepared and completion to
/// WelcomeSceneMgr; other messages are only logged.
/// </summary>
public class WelconmeDmpPlayerListener : DmpMsgListenerBase
{
    public WelconmeDmpPlayerListener()
    {
        VRLogger.LogDebug("WelconmeDmpPlayerListener");
    }
    #region DmpMsgListenerBase
    public override void onMessage(MediaPlayerBase.PlayerCallBack msgID, int arg0, int arg1, object arg2)
    {
        switch (msgID)
        {
            case MediaPlayerBase.PlayerCallBack.MSG_PREPARED:
                VRLogger.Log(LogMessage(msgID, arg0, arg1, arg2));
                VRLogger.LogDebug("MediaPlayer MSG_PREPARED ");
                // Each prepare goes to OnPlay, which chooses between a delayed and an immediate
                // start.
                WelcomeSceneMgr.Instance.OnPlay();
                break;
            case MediaPlayerBase.PlayerCallBack.MSG_STARTPLAYING:
                VRLogger.Log(LogMessage(msgID, arg0, arg1, arg2));
                VRLogger.LogDebug("MediaPlayer MSG_STARTPLAYING ");
                break;

            // Completion replaces the current video with the looping loading video.
            case MediaPlayerBase.PlayerCallBack.MSG_COMPLETION:
                VRLogger.Log(LogMessage(msgID, arg0, arg1, arg2));
                VRLogger.LogDebug("MediaPlayer MSG_COMPLETION ");
                //视频播放完毕 循环播放loading视频
                WelcomeSceneMgr.Instance.SetLodingVideoLoop();
                break;

            case MediaPlayerBase.PlayerCallBack.MSG_BUFFERINGUPDATE:
                VRLogger.LogDebug(LogMessage(msgID, arg0, arg1, arg2));
                break;

            case MediaPlayerBase.PlayerCallBack.MSG_VIDEOSIZECHANGED:
                VRLogger.Log(LogMessage(msgID, arg0, arg1, arg2));
                break;

            case MediaPlayerBase.PlayerCallBack.MSG_ERROR:
                VRLogger.LogError(LogMessage(msgID, arg0, arg1, arg2));
                break;

            case MediaPlayerBase.PlayerCallBack.MSG_OnEndSeek:
                VRLogger.Log(LogMessage(msgID, arg0, arg1, arg2));
                break;

            default:
                VRLogger.LogDebug("MediaPlayer msgID :"+ msgID);
                break;
        }
    }
    #endregion
}
#endregion

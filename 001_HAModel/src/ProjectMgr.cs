/*
 * A Unity component that sets up the app at launch and reacts when it comes back from the
 * background. Awake starts the video SDK and registers callbacks that run when login ends. Start
 * preloads views and runs a chain: the user agreement check, then the phone notice, then
 * StartUpApp. Each resume either starts a relogin, or counts the resume in applicationPauseNum
 * and, once past the first, runs the same chain again. Static helpers fetch one shared Android SDK
 * handle, kept in videoSDK, on first use and push analytics and channel data to it.
 */
using UnityEngine;

public class ProjectMgr : MonoBehaviour
{
    /// <summary>
    /// OnStart uses 30 when the current VR type is HVR and 60 otherwise.
    /// </summary>
    private const int HVR_FRAME_RATE = 30,
                      CARDBOARD_FRAME_RATE = 60;

    public LanguageType ProjectLanguageType
    {
        get
        {
            return projectLanguageType;
        }
    }
    private const LanguageType projectLanguageType = LanguageType.Chinese;

    /// <summary>
    /// On first access it finds the object through Tools.Find("ProjectMgr") and caches its
    /// component, so later reads skip the search.
    /// </summary>
    public static ProjectMgr Instance 
    {
        get
        {
            if (instance == null) 
            {
                instance = Tools.Find("ProjectMgr").GetComponent<ProjectMgr>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Set the first time the root toast is shown, so this component shows it at most once.
    /// </summary>
    private bool rootChecked = false;

    private static ProjectMgr instance;
    /// <summary>
    /// Counts Awake and every resume that is not a relogin. It is 1 after a normal Awake and stays
    /// 0 when another app launched this one.
    /// </summary>
    private int applicationPauseNum = 0;
    public int GetApplicatioPausenNum()
    {
        return applicationPauseNum;
    }



    /// <summary>
    /// Created by whichever of UploadPublicParam, UpdateInitComData or ChangeChannelTypeAndId runs
    /// first, then reused by the others.
    /// </summary>
    private static UnityEngine.AndroidJavaObject videoSDK;

    // Use this for initialization
    private void Awake()
    {
        ProjectInit();
        //判断首启标志，如果是外部拉起的话则不进行首启
        if (!IntentManager.JudgeIntentPull())
        {
            applicationPauseNum++;
        }
    }


    [SerializeField]
    private GameObject hvr;

    private void OnApplicationPause(bool pause)
    {
        // Only a resume (pause false) does any work; going to the background just logs.
        if (!pause)
        {
            if (IntentManager.JudgeIntentPull())
            {
                VRLogger.LogDebug("[ProjectMgr] play open video , Third party pull up,need stop play open video", null);
                // When another app brought this one forward, this once-only event stops the
                // opening video.
                EventDispatcher.Instance.DispatchEventOnce(MyEventType.SetDataLoadedOrInterrupt);
            }

            // The relogin need is read fresh on each resume and stored in IsRelogin. The relogin
            // path skips the counter, so it never reaches the agreement chain below.
            bool falg = LoginManager.Instance.GetNeedRelogin();
            LoginManager.Instance.IsRelogin = falg;
            if (LoginManager.Instance.IsRelogin)
            {
                VRLogger.Log("AccountUtil + OnApplicationFocus projectmgr");
                LoginManager.Instance.AccountChangeNotice(true);
            }
            else
            {
                VRLogger.Log("[ProjectMgr]:not account relogin.");

                applicationPauseNum++;
                // The resume Unity sends at start brings a normal launch's count to 2; a launch
                // from another app only reaches 2 on its first resume after that.
                if (applicationPauseNum > 1)
                {
                    // The agreement and notice chain runs on resume when another app brought this
                    // one forward, or once the app has logged in; before that, the start's own check
                    // is still open. It ends by showing the UI another app asked for.
                    if (IntentManager.JudgeIntentPull() || LoginManager.Instance.IsLoginSuccessed)
                    {
                        UserProtocolMgr.GetInstance().ResetCheckTermChangeFlag();
                        //切换到前台需判定应该弹出挽留还是版本协议;  2018 02 06;
                        UserProtocolMgr.GetInstance().JudgeSignStatus(()=> {
                            UserAuthorityMgr.Instance.OpenPhoneNotice(
                                ()=> {
                                    // The intent is checked again when the notice callback runs,
                                    // not carried over from the earlier check. Only a pull opens
                                    // the ability entrance and, after a normal login, allows the
                                    // personal center.
                                    if (IntentManager.JudgeIntentPull())
                                    {
                                        VRLogger.LogDebug("[ProjectMgr] onapplicationpause  OpenPhoneNotice,will open ability ha ");
                                        HAModel.OpenAbility.OpenAbilityEntrance();
                                        if (LoginManager.Instance.LastLoginType == LoginType.NormalLogin)
                                        {
                                            PersonalCenterPresenter.SetAllowEnterPersonalCenter();
                                        }
                                    }
                                    // Runs with or without a pull. It passes true here, while the
                                    // launch path in StartUpApp passes false.
                                    IntentManager.Instance.ShowUIByIntent(true);
                                }
                            );
                        });
                    }
                }

                VRLogger.LogWarning("[ProjectMgr]:Get pause " + applicationPauseNum);
            }
        }
        else
        {
            VRLogger.LogWarning("[ProjectMgr]: nopause is " + pause);
        }
    }

    private void ProjectInit()
    {
        VRLogger.LogDebug("ProjectInit");
        PluginsTools.VideoSDKManager.Init();          //会加载性能库,需要日志上报
        InitLoginSuccessActionList();
    }

    //添加登陆成功的回调
    private void InitLoginSuccessActionList()
    {
        VRLogger.LogDebug(" InitLoginSuccessActionList ");
        // Registered in Awake, before Start can dispatch the Login event, so both cache queries
        // are already in place when login ends.
        LoginManager.Instance.RegisterLoginEndAction(HistoryPresenter.QueryMulBookmarkFirst);
        LoginManager.Instance.RegisterLoginEndAction(CollectionPresenter.QueryCollectionForCache);
    }

    private void Start()
    {
        UIMgr.Instance.OnStartUpApplication();
        OnStart();
    }
    private void OnStart()
    {
        UIMgr.Instance.PreLoadView();
        // At launch the agreement check gates the phone notice, and the notice gates StartUpApp.
        // The frame rate below is set at once, not at the end of that chain.
        UserProtocolMgr.GetInstance().JudgeSignStatus(()=> {
            UserAuthorityMgr.Instance.OpenPhoneNotice(StartUpApp);
        }); //判定用户协议版本给予是否影响进入应用  2018.02.02]]
        Application.targetFrameRate = ChangeVRType.Instance.CurrentIsHVR ? HVR_FRAME_RATE : CARDBOARD_FRAME_RATE;//帧率
    }
    public void StartUpApp()
    {
        // A launch from another app goes straight to the UI it asked for. Any other launch
        // dispatches Login with EPGView as the view to reach.
        if (IntentManager.JudgeIntentPull())
        {
            IntentManager.Instance.ShowUIByIntent(false);
        }
        else
        {
            EventDispatcher.Instance.DispatchEvent(MyEventType.Login, new EnumEventParam(AllView.EPGView));
        }
    }

    //硬件根信息被篡改;
    public void CheckIsRoot()
    {
        // Once rootChecked is set, later calls only log, even on a rooted device.
        if (AbstractPlatformUtils.GetPlatformUtils().isRoot() && !rootChecked)
        {
            VRLogger.Log("[ProjectMgr]:have root.");
            rootChecked = true;
            ToastView.ShowToast(StringResource.Get("RootTipsForFirstInstall"));
        }
        else
        {
            VRLogger.Log("[ProjectMgr]:no root or checked root.");
        }
    }

    public static void AppStartHa()
    {
        VRLogger.LogDebug("HA: HVI_STATS AppStartHa v037 start");
        // Builds the open-app event object and hands its Java handle to HACaller.
        AndroidJavaObject openAppAjObj = new HAModel.V037OpenApp().AjObj;
        HACaller.CallAnalyticsEvent(openAppAjObj);
        VRLogger.LogDebug("HA: HVI_STATS AppStartHa v037 over");
    }




    public static void UploadPublicParam()
    {

        VRLogger.LogDebug("[ProjectMgr] UploadPublicParam");
        // The SDK is fetched through its static getInstance on first use and cached for every
        // later call.
        if (videoSDK == null)
        {
            AndroidJavaClass videoSDKClass = new AndroidJavaClass("com.galvorio.himovie.vrsdk.hvi.VrSdk");
            videoSDK = videoSDKClass.CallStatic<AndroidJavaObject>("getInstance");
        }

        //更新用户授权协议标识
        videoSDK.Call("updateAgreement", new object[] { true });
        // The agreement flag is set to true before analytics start with the channel values built
        // by GetInitParam.
        videoSDK.Call("initAnalytics", new object[] { GetInitParam() });
    }


    /// <summary>
    /// Gets the init parameter.
    /// </summary>
    /// <returns>The init parameter.</returns>
    public static AndroidJavaObject GetInitParam()
    {
        AndroidJavaObject initParam = new AndroidJavaObject("com.galvorio.himovie.vrsdk.hvi.configs.InitParam");
        string channelType = IntentData.from;
        string channelTypeID = IntentData.channelId;
        // Fallback examples: from empty, with a current intent whose path is empty, gives
        // "launcher.online". From empty with no current intent, or with an intent that has a path,
        // gives "unknown".
        if (string.IsNullOrEmpty(channelType))
        {
            if (IntentManager.CurIntent != null
                && string.IsNullOrEmpty(IntentManager.CurIntent.path))
            {
                channelType = "launcher.online";
            }
            else
            {
                channelType = "unknown";
            }
        }
        // A missing channel id becomes an empty string, so the Java setter below never receives
        // null.
        if (string.IsNullOrEmpty(channelTypeID))
        {
            channelTypeID = string.Empty;
        }
        initParam.Call("setChannelType", new object[] { channelType });
        initParam.Call("setChannelTypeId", new object[] { channelTypeID });
        VRLogger.LogDebug("{Info} channelType = " + channelType);
        VRLogger.LogDebug("{Info} channelTypeId = " + channelTypeID);
        return initParam;
    }

    /// <summary>
    /// 更新画面通路的信息
    /// </summary>
    /// <param name="channelType"></param>
    /// <param name="channelTypeId"></param>
    public static void UpdateInitComData(string channelType, string channelTypeId)
    {
        // Unlike GetInitParam, this passes the given values to initComData as they are, with no
        // fallback for empty or null.
        if (videoSDK == null)
        {
            AndroidJavaClass videoSDKClass = new AndroidJavaClass("com.galvorio.himovie.vrsdk.hvi.VrSdk");
            videoSDK = videoSDKClass.CallStatic<AndroidJavaObject>("getInstance");
        }
        videoSDK.Call("initComData", new object[] { channelType, channelTypeId });
        VRLogger.LogDebug("{Info} channelType = " + channelType);
        VRLogger.LogDebug("{Info} channelTypeId = " + channelTypeId);
    }

    /// <summary>
    /// Changes the channel type and identifier.
    /// 只调用动态的接口,初始化的不调用
    /// </summary>
    public static void ChangeChannelTypeAndId(string channelType, string channelTypeId)
    {
        // Sends only the sync call and leaves initAnalytics and initComData alone.
        if (videoSDK == null)
        {
            AndroidJavaClass videoSDKClass = new AndroidJavaClass("com.galvorio.himovie.vrsdk.hvi.VrSdk");
            videoSDK = videoSDKClass.CallStatic<AndroidJavaObject>("getInstance");
        }
        //调用ha的方法更新切换信息
        videoSDK.Call("synChannelTypeAndId", new object[] { channelType, channelTypeId });
        VRLogger.LogDebug("{Info} channelType = " + channelType);
        VRLogger.LogDebug("{Info} channelTypeId = " + channelTypeId);
    }
}

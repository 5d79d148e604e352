/*
 * Turns playback lifecycle events from the app-wide EventDispatcher into play-event reports for a
 * Java-side play-event library, and skips local videos. Init stores the view-model data,
 * subscribes one handler per event type, creates the Java info object that SetAttr fills with
 * key/value pairs, sets up the event database and requests audio focus. OnDestory removes the same
 * listeners. InitialCache opens a session: it fills the info object through CreateAttr, then sends
 * init and prepare. The first Recover after that sends start and later ones send resume. Three
 * flags shared by the handlers set the order: init splits first start from resumes, bEnd lets the
 * end report fire once per session, and bCaton keeps pause and stall reports from repeating until
 * playback resumes.
 */
using PluginsTools;
using System;
using UnityEngine;

/*
 * 埋点逻辑：
 * 1.进入应该是就发送初始化播放数据
 * 2.点播切换视频，应该重发初始化播放数据(会触发AddPlayEvent函数)
 * 3.每次鉴权前/新一轮播放前，发送播放前数据
 * 4.点播暂停/中断，发送暂停事件
 * 5.点播继续播放，在已经确认出现卡顿，才发送继续播放事件
 * 6.点播退出/播放异常/退出/点击更多影片/切换登录状态等 发送关闭事件
 */
public class PlayEventManager
{
    /// <summary>
    /// Fetched once when the class is first used; Init uses it to ask for audio focus.
    /// </summary>
    static PluginsTools.IVideoSDKHelper videoSDKHelper = VideoSDKManager.GetVideoSDKHelper();

    /// <summary>
    /// Created lazily by the Instance getter. The constructor is private, so that getter is the
    /// only way to obtain the object.
    /// </summary>
    private static PlayEventManager instance;
    /// <summary>
    /// Null until Init runs. GetMsg, InitialCache and Recover read IsLocal from it without a null
    /// check, so Init must run before any of these events is dispatched.
    /// </summary>
    private HviPlayViewModelData curHviPlayViewModelData; //播放数据
    public static PlayEventManager Instance { get {
            if (instance == null)
            {
                instance = new PlayEventManager();
            }
            return instance;
        } }
    /// <summary>
    /// Must run before playback events fire. The Java object created here is what SetAttr writes
    /// into and what InitialCache and Recover hand to PlayEventMessage.
    /// </summary>
    public void Init(HviPlayViewModelData data)
    {
        curHviPlayViewModelData = data;

        // Each handler below is removed in OnDestory using the same method group, which is how the
        // dispatcher matches it for removal.
        EventDispatcher.Instance.AddEventListener(MyEventType.AddPlayEvent, AddPlayEvent);
        EventDispatcher.Instance.AddEventListener(MyEventType.PlayAuthentication, PlayAuthentication);

        EventDispatcher.Instance.AddEventListener(MyEventType.InitialCache, InitialCache);

        EventDispatcher.Instance.AddEventListener(MyEventType.Pause, Pause);
        EventDispatcher.Instance.AddEventListener(MyEventType.Recover, Recover);
        EventDispatcher.Instance.AddEventListener(MyEventType.Exit, Exit);
        EventDispatcher.Instance.AddEventListener(MyEventType.TheNext, TheNext);
        EventDispatcher.Instance.AddEventListener(MyEventType.COMPLETION, Completion);
        EventDispatcher.Instance.AddEventListener(MyEventType.LetTheEnd, LetTheEnd);
        EventDispatcher.Instance.AddEventListener(MyEventType.ToggleLoginStatus, ToggleLoginStatus);
        EventDispatcher.Instance.AddEventListener(MyEventType.SwitchingNetworkStatus, SwitchingNetworkStatus);
        EventDispatcher.Instance.AddEventListener(MyEventType.Cut2BG, Cut2BG);
        EventDispatcher.Instance.AddEventListener(MyEventType.Cut2FG, Cut2FG);

        EventDispatcher.Instance.AddEventListener(MyEventType.CatonHappen, CatonHappen);
        EventDispatcher.Instance.AddEventListener(MyEventType.PlayAbnormal, PlayAbnormal);
        EventDispatcher.Instance.AddEventListener(MyEventType.ApplicationOfDestruction, ApplicationOfDestruction);
        EventDispatcher.Instance.AddEventListener(MyEventType.PlayEventActionScene, PlayEventActionScene);

        EventDispatcher.Instance.AddEventListener(MyEventType.NetChangePlayEvent, NetChangePlayEvent);

        //消息传递初始化类构造
        //Android方法
        try
        {
            // If creating the Java object throws, the error is logged and ajo stays null. After
            // that, every SetAttr call only logs "playinfo not init" and writes nothing.
            VRLogger.LogDebug(Path_AJ);//实例化类
            ajo = new AndroidJavaObject(Path_AJ);
            if (ajo == null)
            {
                VRLogger.LogError(Path_AJ + "ajo ==null");
            }
            else
            {
                VRLogger.LogDebug(Path_AJ + ":haha!!");
            }
        }
        catch (Exception e)
        {
            VRLogger.LogError(e.Message);
        }
        // Path_DB names the data file used by the play-event library.
        PlayEventMessage.Instance.InitPlayEvent(Path_DB, true); //数据文件

        // The reply arrives in CallBackAudioFoucs, which can dispatch a PlayEventActionScene event
        // back into this class.
        videoSDKHelper.Call(Path_AudioFoucs, CallBackAudioFoucs);//已经回调到子线程中
    }

    /// <summary>
    /// Removes all eighteen listeners that Init added. The Java object and the session flags are
    /// left as they are.
    /// </summary>
    public void OnDestory()
    {
        EventDispatcher.Instance.RemoveEventListener(MyEventType.AddPlayEvent, AddPlayEvent);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PlayAuthentication, PlayAuthentication);

        EventDispatcher.Instance.RemoveEventListener(MyEventType.InitialCache, InitialCache);

        EventDispatcher.Instance.RemoveEventListener(MyEventType.Pause, Pause);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.Recover, Recover);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.Exit, Exit);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.COMPLETION, Completion);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.TheNext, TheNext);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.LetTheEnd, LetTheEnd);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.ToggleLoginStatus, ToggleLoginStatus);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.SwitchingNetworkStatus, SwitchingNetworkStatus);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.Cut2BG, Cut2BG);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.Cut2FG, Cut2FG);

        EventDispatcher.Instance.RemoveEventListener(MyEventType.CatonHappen, CatonHappen);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PlayAbnormal, PlayAbnormal);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.ApplicationOfDestruction, ApplicationOfDestruction);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PlayEventActionScene, PlayEventActionScene);

        EventDispatcher.Instance.RemoveEventListener(MyEventType.NetChangePlayEvent, NetChangePlayEvent);
    }

    /// <summary>
    /// 播放事件埋点逻辑，
    /// 若播放过程中有暂停，则发暂停，再发后续播放，否则不发
    /// </summary>
    /// <param name="status"></param>
    public void GetMsg(PlayStatusEnum status)
    {
        if (curHviPlayViewModelData.IsLocal)//本地视频不记录
            return;
        switch (status)
        {
            case PlayStatusEnum.PlayAuthentication:
               //时间初始化必须放在鉴权之前
                authTransId = DateTime.UtcNow.ToString("yyyyMMddHHmmss");//yyyyMMddHHmmss
                VRLogger.LogDebug(LogName + status + "；！~time：" + authTransId);
                VRLogger.LogDebug(LogName + "Himovie:Unity: {Info} authTransId = " + authTransId);
                break;
            case PlayStatusEnum.Pause:
            // A network switch is reported the same way as a user pause.
            case PlayStatusEnum.SwitchingNetworkStatus://切换网络发送暂停
                // bEnd starts true and only InitialCache clears it, so nothing is reported here
                // before the first session opens or after the session has ended.
                if (bEnd)//点播结束后，不会再发 暂停/后续播放 等量入库
                    return;
                // Since bCaton also starts true, no pause is reported until a Recover has cleared
                // it. A stall already reported by CatonHappen also blocks this pause.
                if (bCaton)
                    return;
                SetBCaton(true);//如果没有调用PlayEventManagerAPI.NotifyPlayEventNoCount()接口，只调用NotifyPlayEventPause()接口播发暂停，次数会记录+1，播放会有问题
                VRLogger.LogDebug(LogName + PlayEventEnum.Pause + "___" + status);
                PlayEventMessage.Instance.NotifyPlayEventPause();
                break;
            case PlayStatusEnum.Exit:
            case PlayStatusEnum.TheNext:
            case PlayStatusEnum.LetTheEnd:
            case PlayStatusEnum.ToggleLoginStatus:
            case PlayStatusEnum.PlayAbnormal:
            case PlayStatusEnum.ApplicationOfDestruction:
            case PlayStatusEnum.Finish:
                if (bEnd)//如果已经结束，提前返回,实现只报一次播发关闭
                    return;
                // Set before the notify, so any other end status arriving later in the same
                // session returns at the check above.
                bEnd = true;
                VRLogger.LogDebug(LogName + PlayEventEnum.Over + "___" + status);
                PlayEventMessage.Instance.NotifyPlayEventEnd();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 设置变量，场景卡顿变量
    /// </summary>
    private void SetBCaton(bool flag)
    {
        bCaton = flag;
    }
    /// <summary>
    /// 创建属性类
    /// </summary>
    /// <returns></returns>
    private PlayEventData CreateAttr()
    {
        PlayEventData data = new PlayEventData();
        data.actionTime = DateTime.UtcNow.ToString("yyyyMMddHHmmss");
        SetAttr(PlayEventMappingKey.ACTION_TIME, data.actionTime);

        if (curHviPlayViewModelData == null)
        {
            VRLogger.LogError("not find HviPlayViewModelData");
            return data;
        }

        GetVodInfo(data);//获取视频相关信息
        // Must run before GetVolumInfo, because that method reads data.vodType, which is set here.
        GetVodBriefInfo(data);//获取剧集相关信息
        GetVolumInfo(data);//获取分集相关信息

        data.playStartTime = DateTime.UtcNow.ToString("yyyyMMddHHmmss");
        SetAttr(PlayEventMappingKey.PLAY_START_TIME, data.playStartTime);
        data.vodDuration = HVRPlayer.GetDuration() / 1000;
        SetAttr(PlayEventMappingKey.VOD_DURATION, data.vodDuration.ToString());
        // playMode is never reassigned in this class, so this is always 1.
        data.playMode = playMode;
        SetAttr(PlayEventMappingKey.PLAY_MODE, data.playMode.ToString());
        data.activeId = JavaUtils.GetJavaUtilClass().CallStatic<string>("getActiveId");
        SetAttr(PlayEventMappingKey.ACTIVE_ID, data.activeId);
        data.authTransId = authTransId; //鉴权的唯一标识
        SetAttr(PlayEventMappingKey.AUTH_TRANS_ID, data.authTransId);
        // Sent as the string "1", "2" or "3", as chosen by SwitchNetStatusEvent.
        data.netType = SwitchNetStatusEvent().ToString();
        SetAttr(PlayEventMappingKey.NET_TYPE, data.netType);
        data.channelType = JavaUtils.GetJavaUtilClass().CallStatic<string>("getChannelType");
        SetAttr(PlayEventMappingKey.CHANNEL_TYPE, data.channelType);
        data.channelId = IntentData.channelId;
        SetAttr(PlayEventMappingKey.CHANNEL_ID, data.channelId);
        // Recover sets init to true before it calls CreateAttr, so only the call made from
        // InitialCache writes the play source id.
        if (init == false)//初始化播放事件
        {
            //1.进入应该是就发送初始化播放数据
            //2.点播切换视频，应该重发初始化播放数据(会触发AddPlayEvent函数)
            data.playSourceId = HAHelper.GetPlaySourceId();
            SetAttr(PlayEventMappingKey.PLAY_SOURCE_ID, data.playSourceId);
        }
        data.PlaySourceType = HAHelper.CurPlaySourceType;
        SetAttr(PlayEventMappingKey.PLAY_SOURCE_TYPE, data.PlaySourceType);

        return data;
    }
    /// <summary>
    /// 打印调用自动化测试使用的参数
    /// </summary>
    /// <param name="data"></param>
    private void DebugByAutoTest(PlayEventData data)
    {
        VRLogger.LogDebug("{Info} playMode = " + data.playMode);
        VRLogger.LogDebug("{Info} vodId = " + data.vodId);
        VRLogger.LogDebug("{Info} vodType = " + data.vodType);
        VRLogger.LogDebug("{Info} categoryType = " + data.categoryType);
        VRLogger.LogDebug("{Info} videoType = " + data.videoType);
        VRLogger.LogDebug("{Info} volumeId = " + data.volumeId);
        VRLogger.LogDebug("{Info} spId = " + data.spId);
        if (!string.IsNullOrEmpty(data.cpId))
        {
            VRLogger.LogDebug("{Info} cpId = " + data.cpId);
        }
        else
        {
            VRLogger.LogDebug("Himovie:Unity: {Info} cpId = null");
        }
        VRLogger.LogDebug("{Info} spVodId = " + data.spVodId);
        VRLogger.LogDebug("{Info} spVolumeId = " + data.spVolumeId);
        VRLogger.LogDebug("{Info} payType = " + data.payType);
        VRLogger.LogDebug("{Info} playStartTime = " + data.playStartTime);
        if (data.settlementType != 0)
            VRLogger.LogDebug("{Info} settlementType = " + data.settlementType);
        else
            VRLogger.LogDebug("{Info} settlementType = null");
        if (!string.IsNullOrEmpty(data.settlementExtra))
        {
            VRLogger.LogDebug("{Info} extra = " + data.settlementExtra);
        }
        else
        {
            VRLogger.LogDebug("{Info} extra = null");
        }
        VRLogger.LogDebug("{Info} netType = " + data.netType);
        VRLogger.LogDebug("{Info} activeId = " + data.activeId);
        VRLogger.LogDebug("{Info} channelType = " + data.channelType);
        VRLogger.LogDebug("{Info} channelId = " + data.channelId);
        VRLogger.LogDebug("{Info} PlaySourceType = " + data.PlaySourceType);
        VRLogger.LogDebug("{Info} playSourceId = " + data.playSourceId);
    }
    /// <summary>
    /// 比较自动化测试使用的参数
    /// </summary>
    /// <param name="data"></param>
    private void CompareByAutoTest(PlayEventData data)
    {
        VRLogger.LogDebug(LogName + "playMode = " + data.playMode);
        VRLogger.LogDebug(LogName + "vodId = " + data.vodId);
        VRLogger.LogDebug(LogName + "vodType = " + data.vodType);
        VRLogger.LogDebug(LogName + "categoryType = " + data.categoryType);
        VRLogger.LogDebug(LogName + "videoType = " + data.videoType);
        VRLogger.LogDebug(LogName + "volumeId = " + data.volumeId);
        VRLogger.LogDebug(LogName + "spId = " + data.spId);
        if (!string.IsNullOrEmpty(data.cpId))
        {
            VRLogger.LogDebug(LogName + "cpId = " + data.cpId);
        }
        else
        {
            VRLogger.LogDebug(LogName + "cpId = null");
        }
        VRLogger.LogDebug(LogName + "spVodId = " + data.spVodId);
        VRLogger.LogDebug(LogName + "spVolumeId = " + data.spVolumeId);
        VRLogger.LogDebug(LogName + "payType = " + data.payType);
        VRLogger.LogDebug(LogName + "playStartTime = " + data.playStartTime);
        if (data.settlementType != 0)
            VRLogger.LogDebug(LogName + "settlementType = " + data.settlementType);
        else
            VRLogger.LogDebug(LogName + "settlementType = null");
        if (!string.IsNullOrEmpty(data.settlementExtra))
        {
            VRLogger.LogDebug(LogName + "extra = " + data.settlementExtra);
        }
        else
        {
            VRLogger.LogDebug(LogName + "extra = null");
        }
        VRLogger.LogDebug(LogName + "netType = " + data.netType);
        VRLogger.LogDebug(LogName + "activeId = " + data.activeId);
        VRLogger.LogDebug(LogName + "channelType = " + data.channelType);
        VRLogger.LogDebug(LogName + "channelId = " + data.channelId);
        VRLogger.LogDebug(LogName + "PlaySourceType = " + data.PlaySourceType);
        VRLogger.LogDebug(LogName + "playSourceId = " + data.playSourceId);
    }
    /// <summary>
    /// 获取视频相关信息
    /// </summary>
    /// <param name="data"></param>
    private void GetVodInfo(PlayEventData data)
    {
        //视频预留字段(视频播放统计项，可扩展的内容 由业务方决定)。角标中使用
        if (curHviPlayViewModelData.CurrentVodInfo == null)
            VRLogger.LogError("curHviPlayViewModelData.CurrentVodInfo==null");
        else
        {
            data.settlementExtra = curHviPlayViewModelData.CurrentVodInfo.settlementExtra;
            if (!string.IsNullOrEmpty(data.settlementExtra))
            {
                SetAttr(PlayEventMappingKey.EXTRA, data.settlementExtra);
            }
        }
    }
    /// <summary>
    /// 获取分集相关信息
    /// </summary>
    /// <param name="data"></param>
    private void GetVolumInfo(PlayEventData data)
    {
        //当前播放视频的基本内容相关信息
        if (curHviPlayViewModelData.CurrentVolumInfo == null)
            VRLogger.LogError("curHviPlayViewModelData.CurrentVolumInfo==null");
        else
        {
            //当前播放视频的分辨率
            data.videoType = curHviPlayViewModelData.CurrentVolumInfo.videoType;
            SetAttr(PlayEventMappingKey.VIDEO_TYPE, data.videoType.ToString());

            // Only when GetVodBriefInfo classified the video as a series ("1") is the volume id
            // added. If the brief info was missing, vodType was never set and this branch is
            // skipped.
            if (data.vodType == "1")
            {
                //切片分集ID
                data.volumeId = curHviPlayViewModelData.CurrentVolumInfo.volumeId;
                SetAttr(PlayEventMappingKey.VOLUME_ID, data.volumeId);
            }

            //视频分集对应的第三方内容相关信息
            if (curHviPlayViewModelData.CurrentVolumInfo.volumeSourceInfos != null && curHviPlayViewModelData.CurrentVolumInfo.volumeSourceInfos[0] != null)
            {
                //第三方分集ID	第三方提供的点播分集ID
                data.spVolumeId = curHviPlayViewModelData.CurrentVolumInfo.volumeSourceInfos[0].spVolumeId;
                SetAttr(PlayEventMappingKey.SP_VOLUME_ID, data.spVolumeId);
            }
            else
            {
                VRLogger.LogError("no find PlayEventMappingKey.SP_VOLUME_ID!");
            }
        }
    }
    /// <summary>
    /// 获取剧集（综艺）相关信息
    /// </summary>
    /// <param name="data"></param>
    private void GetVodBriefInfo(PlayEventData data)
    {
        //当前播放视频的基本内容相关信息
        if (curHviPlayViewModelData.HviVodBriefInfo == null)
            VRLogger.LogError("curHviPlayViewModelData.HviVodBriefInfo==null");
        else
        {
            //视频ID	第三方对接的视频ID
            data.vodId = curHviPlayViewModelData.HviVodBriefInfo.vodId.ToString();
            SetAttr(PlayEventMappingKey.VOD_ID, data.vodId);

            int vodType = curHviPlayViewModelData.HviVodBriefInfo.vodType;

            int shortVideoFlag = curHviPlayViewModelData.HviVodBriefInfo.shortVideoFlag;

            // Example of the mapping: vodType 0 with flag 0 gives "0", vodType 1 with any flag
            // gives "1", and vodType 0 with flag 1 gives "2". Any other combination, such as
            // vodType 2, logs an error and leaves data.vodType unset, but that value is still
            // passed to SetAttr below.
            if (vodType == 0 && shortVideoFlag == 0)
            {
                //"vodtype为0且shortVideoFlag为0表示普通点播视频, vodtype为1表示剧集，为0并且shortVideoFlag为1表示短视频";
                //"普通点播视频";
                data.vodType = "0"; 
            }
            else if (vodType == 1)
            {
                //'剧集';
                data.vodType = "1";
            }
            else if (vodType == 0 && shortVideoFlag == 1)
            {
                //'短视频';
                data.vodType = "2";
            }
            else
            {
                VRLogger.LogError("error vodtype,vodtype:"+ vodType+ ";!!!shortVideoFlag：" + shortVideoFlag);
            }
            SetAttr(PlayEventMappingKey.VOD_TYPE, data.vodType);

            //SPID	设备厂家ID
            data.spId = curHviPlayViewModelData.HviVodBriefInfo.spId.ToString();
            SetAttr(PlayEventMappingKey.SP_ID, data.spId);
            
            //视频对应的第三方内容相关信息
            if (curHviPlayViewModelData.HviVodBriefInfo.spVodId != null && curHviPlayViewModelData.HviVodBriefInfo.spVodId[0] != null)
            {
                //垂直域ID	厂家对接时分配的垂直应用ID
                data.cpId = curHviPlayViewModelData.HviVodBriefInfo.spVodId[0].cpId;
                if (!string.IsNullOrEmpty(data.cpId))
                {
                    SetAttr(PlayEventMappingKey.CP_ID, data.cpId);
                }
                //第三方的vodId	第三方提供的点播视频ID
                data.spVodId = curHviPlayViewModelData.HviVodBriefInfo.spVodId[0].spVodId;
                if (!string.IsNullOrEmpty(data.spVodId))
                {
                    SetAttr(PlayEventMappingKey.SP_VOD_ID, data.spVodId);
                }
            }
            else
            {
                VRLogger.LogError("no find PlayEventMappingKey.CP_ID!");
            }

            //付费/免费标识	视频的计费类型
            data.payType = curHviPlayViewModelData.HviVodBriefInfo.payType;
            SetAttr(PlayEventMappingKey.PAY_TYPE, data.payType.ToString());

            // The same first entry is checked again for settlementType. A value of 0 counts as
            // absent: it is not written to the map, and the debug methods print it as null.
            if (curHviPlayViewModelData.HviVodBriefInfo.spVodId != null && curHviPlayViewModelData.HviVodBriefInfo.spVodId[0] != null)
            {
                //切片应用结算类型	1：按次结算 2：包月结算每个视频播发量均上报 3：包月结算（仅上报播个数）
                data.settlementType = curHviPlayViewModelData.HviVodBriefInfo.spVodId[0].settlementType;
                if (data.settlementType != 0)
                {
                    SetAttr(PlayEventMappingKey.SETTLEMENT_TYPE, data.settlementType.ToString());
                }
            }
            else
            {
                VRLogger.LogError("no find PlayEventMappingKey.SETTLEMENT_TYPE!");
            }
            //视频类型
            data.categoryType = curHviPlayViewModelData.HviVodBriefInfo.categoryType;
            SetAttr(PlayEventMappingKey.CATEGORY_TYPE, data.categoryType);
        }
    }

    /// <summary>
    /// 设置属性类
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    private void SetAttr(PlayEventMappingKey key, string value)
    {
        if (ajo == null)
        {
            VRLogger.LogError("playinfo not init");
            return;
        }
        AndroidJavaObject ajoKey = HAHelper.GetEnumObj(Path_MappingKey, key.ToString());
        if (ajoKey == null)
        {
            VRLogger.LogError("not find MappingKey obj");
            return;
        }
        ajo.Call("modifyInfoInMap", ajoKey, value);
        // Releases the Java reference created for this one call. A new one is made each time.
        ajoKey.Dispose();
    }
    /// <summary>
    /// 获取网络类型
    /// </summary>
    /// <returns></returns>
    private int SwitchNetStatusEvent()
    {
        int status = 3;
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                status = 3;
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                status = 1;
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                status = 2;
                break;
            default:
                VRLogger.LogError("Unsupported net status [" + Application.internetReachability + "]");
                break;
        }
        return status;
    }

    private void AddPlayEvent(IEventParams param)//播放过程中切换视频时调用
    {
        // The parameter must be an AddPlayEventParam, or the cast throws. The status it carries is
        // routed through GetMsg like the fixed-status handlers.
        PlayStatusEnum status = ((AddPlayEventParam)param).value;
        GetMsg(status);
    }

    private void PlayAuthentication(IEventParams param)
    {
        GetMsg(PlayStatusEnum.PlayAuthentication);
    }

    /// <summary>
    /// Opens a new session by clearing init and bEnd. The attributes must be written into ajo by
    /// CreateAttr before NotifyPlayEventSetParam hands ajo over, and init and prepare follow in
    /// that order.
    /// </summary>
    private void InitialCache(IEventParams param)//每次进入播放界面调用
    {
        if (curHviPlayViewModelData.IsLocal)//本地视频不记录
        {
            VRLogger.LogDebug(LogName + " is local vod");
            return;
        }

        VRLogger.LogDebug(LogName + PlayEventEnum.PullFlow + "___" + PlayStatusEnum.InitialCache);

        init = false;
        bEnd = false;
        PlayEventData Data = CreateAttr();//会获取session中的数据

        DebugByAutoTest(Data);
        PlayEventMessage.Instance.NotifyPlayEventSetParam(ajo);

        PlayEventMessage.Instance.NotifyPlayEventInit(null);
        //播放前预埋点
        PlayEventMessage.Instance.NotifyPlayEventPrepare();
    }
    private void Pause(IEventParams param)
    {
        GetMsg(PlayStatusEnum.Pause);
    }
    /// <summary>
    /// Example trace: InitialCache, then Recover sends start and sets init and clears bCaton. Then
    /// Pause sends a pause and sets bCaton. Then Recover sends resume and clears bCaton. After an
    /// end status, Recover does nothing until the next InitialCache.
    /// </summary>
    private void Recover(IEventParams param)
    {
        if (curHviPlayViewModelData.IsLocal)//本地视频不记录
            return;

        if (bEnd)
            return;

        if (init)
        {
            SetBCaton(false);
            VRLogger.LogDebug(LogName + PlayEventEnum.Recover + "___" + PlayStatusEnum.Recover);
            PlayEventMessage.Instance.NotifyPlayEventPlay();
        }
        else//首次播放，
        {
            init = true;
            SetBCaton(false);
            VRLogger.LogDebug(LogName + PlayEventEnum.Start + "___" + PlayStatusEnum.Recover);

            // Rebuilds the attributes so the start report carries a fresh action time, play start
            // time and duration.
            PlayEventData data = CreateAttr();
            //比较自动化测试参数
            CompareByAutoTest(data);
            //打印设置的同名属性值
            VRLogger.LogDebug("Himovie:Unity: {Info} vodDuration = " + data.vodDuration);
            VRLogger.LogDebug("Himovie:Unity: {Info} playStartTime = " + data.playStartTime);

            //首次播放上报
            PlayEventMessage.Instance.NotifyPlayEventStart(ajo);
        }
    }
    private void Exit(IEventParams param)
    {
        GetMsg(PlayStatusEnum.Exit);
    }
    private void TheNext(IEventParams param)
    {
        GetMsg(PlayStatusEnum.TheNext);
    }
    /// <summary>
    /// The COMPLETION event is reported under the Finish status, which ends the session like the
    /// other close statuses.
    /// </summary>
    private void Completion(IEventParams param)
    {
        GetMsg(PlayStatusEnum.Finish);
    }
    private void LetTheEnd(IEventParams param)
    {
        GetMsg(PlayStatusEnum.LetTheEnd);
    }
    private void ToggleLoginStatus(IEventParams param)
    {
        GetMsg(PlayStatusEnum.ToggleLoginStatus);
    }
    private void SwitchingNetworkStatus(IEventParams param)
    {
        GetMsg(PlayStatusEnum.SwitchingNetworkStatus);
    }
    /// <summary>
    /// Reports a pause only if none is pending, then always reports entering the background while
    /// the session is open.
    /// </summary>
    private void Cut2BG(IEventParams param)
    {
        if (bEnd)
            return;
        if (bCaton == false)
        {
            VRLogger.LogDebug(LogName + "Cut2BG");
            SetBCaton(true);
            PlayEventMessage.Instance.NotifyPlayEventPause();
        }
        PlayEventMessage.Instance.NotifyStatusEnterBackground();
    }

    /// <summary>
    /// Only reports the return to the foreground. bCaton stays set, so the resume is sent by the
    /// next Recover.
    /// </summary>
    private void Cut2FG(IEventParams param)
    {
        if (bEnd)
            return;       
        VRLogger.LogDebug("Cut2FG");
        PlayEventMessage.Instance.NotifyStatusBackToForeground();
    }

    /// <summary>
    /// Shares bCaton with Pause and Cut2BG, so a stall followed by a pause, or the reverse, reports
    /// only the first one until Recover clears the flag.
    /// </summary>
    private void CatonHappen(IEventParams param)
    {
        if (bEnd)
            return;
        if (bCaton)
            return;
        VRLogger.LogDebug(LogName + PlayStatusEnum.CatonHappen);
        SetBCaton(true);
        PlayEventMessage.Instance.NotifyPlayEventNoCount();
    }
    private void PlayAbnormal(IEventParams param)
    {
        GetMsg(PlayStatusEnum.PlayAbnormal);
    }
    private void ApplicationOfDestruction(IEventParams param)
    {
        GetMsg(PlayStatusEnum.ApplicationOfDestruction);
    }
    /// <summary>
    /// 动作场景
    /// </summary>
    /// <param name="param"></param>
    private void PlayEventActionScene(IEventParams param)
    {
        IntEventParam actionSceneParam = (IntEventParam)param;
        VRLogger.LogDebug("PlayEventActionScene：" + actionSceneParam.value);
        PlayEventMessage.Instance.NotifyPlayEventActionScene(actionSceneParam.value);
    }
    /// <summary>
    /// 网络类型修改回调
    /// </summary>
    /// <param name="param"></param>
    private void NetChangePlayEvent(IEventParams param)
    {
        VRLogger.LogDebug("{Info} netType = " + SwitchNetStatusEvent().ToString());
        SetAttr(PlayEventMappingKey.NET_TYPE, SwitchNetStatusEvent().ToString());
    }
    /// <summary>
    /// 获取音频焦点
    /// </summary>
    /// <param name="str"></param>
    /// <param name="callIndex"></param>
    private void CallBackAudioFoucs(string str, long callIndex)
    {
        VRLogger.LogDebug("CallBackAudioFoucs：" + str);
        if (string.IsNullOrEmpty(str))
            return;
        bool isHeadSet = false;
        bool.TryParse(str, out isHeadSet);
        if (isHeadSet)//耳机
        {
            EventDispatcher.Instance.DispatchEvent(MyEventType.PlayEventActionScene, new IntEventParam(6));
        }
    }

    private PlayEventManager()
    {
    }
    /// <summary>
    /// Java class and method names passed to the Android bridge and the SDK helper, plus the
    /// database file name. They must match the names on the Java side exactly.
    /// </summary>
    private string LogName = "PlayEventManager:";
    private string Path_AJ = "com.galvorio.himovie.vrsdk.hvi.monitor.playevent.bean.PlayEventInfo";
    private string Path_MappingKey = "com.galvorio.hvi.logic.api.stats.playevent.constant.MappingKey";
    private string Path_DB = "hvi_play_event.db";
    private string Path_AudioFoucs = "requestAudioFocus";
    private string authTransId;

    private AndroidJavaObject ajo;
    /// <summary>
    /// False between InitialCache and the first Recover. That first Recover sends start rather than
    /// resume.
    /// </summary>
    private bool init = false;
    private int playMode = 1;
    /// <summary>
    /// 点播播放结束
    /// </summary>
    private bool bEnd = true;
    /// <summary>
    /// 场景卡顿标记，出现卡顿或暂停时为true，恢复播放后为false
    /// </summary>
    private bool bCaton = true;
}

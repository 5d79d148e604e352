/*
 * Runs the video play page: it loads the details, bookmark, play URL and play authorisation for an
 * online video, or plays a local file directly, then starts the player and records bookmarks and
 * analytics along the way. Handlers are registered in OnAwakeEvent and OnEnableEvent and removed
 * in OnDestroy and OnDisableEvent. The online path is StartPlayVideo, then the login check, then
 * OnlinePlay. From there the requests run in one of two orders, picked by isNeedGetVodDetail. When
 * both the authorisation and the URL succeed, the play request reaches OnGetPlayUrl and then
 * PlayVideo. BuildPlayControlSturct sends play-control structs back through the V007PlayControl
 * event, and its handler turns them into analytics calls, gated by onHAerror. The call-index
 * fields drop stale callbacks, and sysTimeOnPlay_ms with oldSysTimeOnPlay_ms adds up the time
 * played.
 */
using System;
using UnityEngine;
using System.Linq;
using PluginsTools;
using LanroVel;
using static PluginInterface;
using HVRCORE;
using System.Collections;
using Model;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;

public class HviPlayViewPresenter : ViewPresenterBase<IPlayView, IHviPlayViewModel>
{
    /// <summary>
    /// Prefix for this presenter's log lines, so its messages can be filtered out of the shared
    /// logger.
    /// </summary>
    private readonly string TAG = "[HviPlayViewPresenter]:";

    // 视屏播放页资源异常标识
    private bool onHAerror = true;
    /// <summary>
    /// Set by OnGetPlayUrl from the current reachability. PlayVideo reads it to show the non-WIFI
    /// toast for online videos.
    /// </summary>
    private bool isNotice4G = false;
    /// <summary>
    /// Lets OnLoginSuccess start playback only once. Nothing in this class sets it back to false,
    /// so later login successes only refresh the player settings and hide the loading view.
    /// </summary>
    private bool login = false;
    /// <summary>
    /// Call indices of the latest SDK requests, written by the OnUpdate...CallIndex handlers.
    /// DetailsPageInit, OnGetRecommendVodList and OnGetAuthentication compare an incoming
    /// callback's index against these and return early on a mismatch, so a reply for an earlier
    /// video cannot drive the current page. InitDataBeforeRequestData puts the first three back to
    /// -1.
    /// </summary>
    private long currentVideoSDKGetVodDetailCallIndex = -1;
    private long currentVideoSDKGetPlayUrlRespCallIndex = -1;
    private long currentVideoSDKGetRecommendVodListIndex = -1;
    /// <summary>
    /// InitDataBeforeRequestData does not reset this one, so it keeps the last authorisation index
    /// until the next update event arrives.
    /// </summary>
    private long currentVideoSDKGetPlayAuthCallIndex = -1;
    /// <summary>
    /// Set from the bool carried by the VideoInit event. When true, no bookmark is queried and
    /// CalculateStartPlayInfo leaves StartPlayInfo null, so playback starts at zero.
    /// </summary>
    private bool isIgnorePlayHistory = false;
    /// <summary>
    /// A plain flag with no timer behind it. StartRecordBookmark sets it on the first playing
    /// frame, and StopRecordBookmarkRepeatingAndRecordBookmarkNow clears it before writing one
    /// bookmark. An error followed by an exit therefore writes only one bookmark.
    /// </summary>
    private bool isBookmarkRecordTimerRunning = false;
    /// <summary>
    /// Recommended items whose spId differs from this value are refused in OnClickRecommendVideo.
    /// AddOrCancleCollection writes this value into the brief info before saving a collection
    /// entry.
    /// </summary>
    private readonly int SPID = 2;
    // 是否需要重新获取详情页以及播放接口
    private bool isNeedGetVodDetail = true;

    public HviPlayViewPresenter() { }

    /// <summary>
    /// Record codes passed to mModel.PlayRecord: the first when online playback starts in
    /// PlayVideo, the second when the page is exited.
    /// </summary>
    private const string START_PLAY_RECORD = "4";
    private const string EXIT_PLAY_RECORD = "5";
    /// <summary>
    /// Tolerance for treating two screen-distance readings as equal in CallV007HA.
    /// </summary>
    private const float MIN_VALUE = 0.001f;

    /// <summary>
    /// Set by the OnGetStatPlayVideoIntent event and cleared by ClearIntent. When it is present, an
    /// empty vodId stops playback with a no-content notice, and its index and episode choose which
    /// episode of a drama to play.
    /// </summary>
    private Model.Intent intent;
    /// <summary>
    /// The HAHelper.GetLongPlaySourceId reading taken when the current playing stretch began.
    /// RecordCurDuration adds the time elapsed since then to HAHelper.curDuration.
    /// </summary>
    private long sysTimeOnPlay_ms = 0;
    /// <summary>
    /// Set to true inside the reopen callback of OnClickRecommendVideo, and otherwise only written
    /// through the SetContentChangeFlag event.
    /// </summary>
    private bool contentChangeFlag = false;
    /// <summary>
    /// Set by PlayVideo and consumed by OnStartPlaying, so only the first StartPlaying event after
    /// each PlayVideo call sets up the start time, the analytics and the bookmark flag.
    /// </summary>
    private bool onPlayerfirstStartPlaying = false;
    /// <summary>
    /// Wall-clock "HH:mm:ss" at which playing last began or resumed. BuildPlayControlSturct uses it
    /// as the "from" field.
    /// </summary>
    private string sysTimeOnPlay;
    /// <summary>
    /// Set to true at each registration of the volume receiver, so the first callback can seed
    /// HAHelper.curVolume with the volume it had before the change.
    /// </summary>
    private bool onFirstTimeVolumeChange;

    /// <summary>
    /// Every assignment goes through the setter, which logs the new value.
    /// </summary>
    public string SysTimeOnPlay
    {
        get
        {
            return sysTimeOnPlay;
        }

        set
        {
            sysTimeOnPlay = value;
            VRLogger.LogDebug("{Info} sysTimeOnPlay = " + sysTimeOnPlay);
        }
    }

    /// <summary>
    /// Registers the handlers that stay live from awake to destroy, including completion, errors,
    /// exit, play-control analytics and the data setters that other views dispatch before this page
    /// plays.
    /// </summary>
    protected override void OnAwakeEvent()
    {
        base.OnAwakeEvent();
        mView.OnEnterEventHandler += StartPlayVideo;
        EventDispatcher.Instance.AddEventListener(MyEventType.SetOnlinePlayModelData, OnSetOnlinePlayModelData);
        EventDispatcher.Instance.AddEventListener(MyEventType.SetPlayViewCategoryId, OnSetPlayViewCategoryId);
        EventDispatcher.Instance.AddEventListener(MyEventType.SetLocalPlayModelData, OnSetLocalPlayModelData);
        EventDispatcher.Instance.AddEventListener(MyEventType.SetPlayViewHistoryData, OnSetPlayViewHistoryData);
        EventDispatcher.Instance.AddEventListener(MyEventType.GetRecommendVodList, OnGetRecommendVodList);
        EventDispatcher.Instance.AddEventListener(MyEventType.OnPrepared, OnPrepared);
        EventDispatcher.Instance.AddEventListener(MyEventType.OnError, OnError);
        EventDispatcher.Instance.AddEventListener(MyEventType.SetCurrentVideoEpisode, SetCurrentVideoEpisode);
        EventDispatcher.Instance.AddEventListener(MyEventType.ExitPlayView, OnExitPlayView);
        EventDispatcher.Instance.AddEventListener(MyEventType.COMPLETION, SetVideoCompletionInit);
        EventDispatcher.Instance.AddEventListener(MyEventType.UpdateVideoSDKGetVodDetailCallIndex, OnUpdateVideoSDKGetVodDetailCallIndex);
        EventDispatcher.Instance.AddEventListener(MyEventType.UpdateVideoSDKGetRecommendVodListIndex, OnUpdateVideoSDKGetRecommendVodListIndex);
        EventDispatcher.Instance.AddEventListener(MyEventType.UpdateVideoSDKGetPlayAuthCallIndex, OnUpdateVideoSDKGetPlayAuthCallIndex);
        EventDispatcher.Instance.AddEventListener(MyEventType.SetIsIgnoreBookmark, SetIsIgnoreBookmark);
        EventDispatcher.Instance.AddEventListener(MyEventType.OnGetStatPlayVideoIntent, OnGetStatPlayVideoIntent);
        EventDispatcher.Instance.AddEventListener(MyEventType.OnGetVodDetail, OnGetVodDetail);
        EventDispatcher.Instance.AddEventListener(MyEventType.ClearIntent, ClearIntent);
        // Only in HVR mode, an empty GameObject named like the right camera is placed under the
        // render manager.
        if (ChangeVRType.Instance.CurrentIsHVR)
        {
            CheckRightCamera();
        }
        EventDispatcher.Instance.AddEventListener(MyEventType.OnPausePlayViewToEPG, OnPausePlayViewToEPG);
        EventDispatcher.Instance.AddEventListener(MyEventType.V007PlayControl, V007PlayControl);
        EventDispatcher.Instance.AddEventListener(MyEventType.SetContentChangeFlag, SetContentChangeFlag);
        EventDispatcher.Instance.AddEventListener(MyEventType.SetSysTimeOnPlay, SetSysTimeOnPlay);

        // Gets the model data before any play events arrive. OnDestroy pairs this with
        // PlayEventManager.Instance.OnDestory.
        PlayEventManager.Instance.Init(mModel.Data);
        EventDispatcher.Instance.AddEventListener(MyEventType.OnReplay, OnReplay);
        EventDispatcher.Instance.AddEventListener(MyEventType.AddOrCancleCollection, AddOrCancleCollection);
    }


    /// <summary>
    /// Undoes OnAwakeEvent. It also removes the 4G listener that OnEnableEvent adds, so that
    /// listener is gone even if the page is destroyed without being disabled first.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        mView.OnEnterEventHandler -= StartPlayVideo;
        EventDispatcher.Instance.RemoveEventListener(MyEventType.SetOnlinePlayModelData, OnSetOnlinePlayModelData);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.SetPlayViewCategoryId, OnSetPlayViewCategoryId);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.SetLocalPlayModelData, OnSetLocalPlayModelData);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.SetPlayViewHistoryData, OnSetPlayViewHistoryData);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.GetRecommendVodList, OnGetRecommendVodList);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnPrepared, OnPrepared);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnError, OnError);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.SetCurrentVideoEpisode, SetCurrentVideoEpisode);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.ExitPlayView, OnExitPlayView);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.NetStatusChangeTo4G, NetStatusChangeTo4G);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.COMPLETION, SetVideoCompletionInit);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.UpdateVideoSDKGetVodDetailCallIndex, OnUpdateVideoSDKGetVodDetailCallIndex);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.UpdateVideoSDKGetRecommendVodListIndex, OnUpdateVideoSDKGetRecommendVodListIndex);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.UpdateVideoSDKGetPlayAuthCallIndex, OnUpdateVideoSDKGetPlayAuthCallIndex);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.SetIsIgnoreBookmark, SetIsIgnoreBookmark);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnGetStatPlayVideoIntent, OnGetStatPlayVideoIntent);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnGetVodDetail, OnGetVodDetail);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.ClearIntent, ClearIntent);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnPausePlayViewToEPG, OnPausePlayViewToEPG);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.V007PlayControl, V007PlayControl);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.SetContentChangeFlag, SetContentChangeFlag);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.SetSysTimeOnPlay, SetSysTimeOnPlay);

        PlayEventManager.Instance.OnDestory();
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnReplay, OnReplay);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.AddOrCancleCollection, AddOrCancleCollection);

        // Drops the preload request task registered under the PlayView name, so a later page does
        // not reuse a task owned by this one.
        PreLoadRequestMgr.GetInstance().UnResisterReqTask(AllView.PlayView.ToString());
    }

    /// <summary>
    /// These handlers are live only while the page is enabled, so login results, play URLs and
    /// bookmark replies that arrive while it is hidden are not handled.
    /// </summary>
    protected override void OnEnableEvent()
    {
        base.OnEnableEvent();
        EventDispatcher.Instance.AddEventListener(MyEventType.LoginSuccess, OnLoginSuccess);
        EventDispatcher.Instance.AddEventListener(MyEventType.LoginFailed, OnLoginFailed);
        EventDispatcher.Instance.AddEventListener(MyEventType.VideoInit, StartPlayVideo);
        EventDispatcher.Instance.AddEventListener(MyEventType.OnGetPlayUrl, OnGetPlayUrl);
        EventDispatcher.Instance.AddEventListener(MyEventType.VideoDetailsPageInit, DetailsPageInit);
        EventDispatcher.Instance.AddEventListener(MyEventType.StartPlaying, OnStartPlaying);
        EventDispatcher.Instance.AddEventListener(MyEventType.GetHistoryPanelData, OnQueryBookmark);
        EventDispatcher.Instance.AddEventListener(MyEventType.OnClickBtnOpenEpisodesPanel, OnClickBtnOpenEpisodesPanel);
        EventDispatcher.Instance.AddEventListener(MyEventType.OnGetAuthentication, OnGetAuthentication);
        EventDispatcher.Instance.AddEventListener(MyEventType.NetStatusChangeTo4G, NetStatusChangeTo4G);
        // Registering also sets onFirstTimeVolumeChange back to true, so each enable seeds the
        // baseline volume again.
        RegisterVolChangedReceiver();
        // The view uses this to report play-control actions. SetVideoCompletionInit clears it, and
        // the next enable puts it back.
        mView.HAReturnAction = BuildPlayControlSturct;
    }

    protected override void OnDisableEvent()
    {
        base.OnDisableEvent();
        EventDispatcher.Instance.RemoveEventListener(MyEventType.LoginSuccess, OnLoginSuccess);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.LoginFailed, OnLoginFailed);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.VideoInit, StartPlayVideo);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnGetPlayUrl, OnGetPlayUrl);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.VideoDetailsPageInit, DetailsPageInit);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.StartPlaying, OnStartPlaying);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.GetHistoryPanelData, OnQueryBookmark);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnClickBtnOpenEpisodesPanel, OnClickBtnOpenEpisodesPanel);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnGetAuthentication, OnGetAuthentication);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.NetStatusChangeTo4G, NetStatusChangeTo4G);
        UnRegisterVolChangedReceiver();
    }

    /// <summary>
    /// Unity pause message. On resume it restarts the player only if it still reports Playing, then
    /// announces the foreground. On pause it pauses the video first, then sends the CutOut
    /// analytics, which also adds the played time to the duration total.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            PlayVideoOnFocus();
            EventDispatcher.Instance.DispatchEvent(MyEventType.Cut2FG);
        }
        else
        {
            PauseVideoBackground();
            BuildPlayControlSturct(V007V018Action.CutOut);
            EventDispatcher.Instance.DispatchEvent(MyEventType.Cut2BG);
        }
    }

    /// <summary>
    /// Unity focus message. On gaining focus it asks the login manager whether a relogin is needed
    /// and caches the answer in IsRelogin.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            // With a relogin pending, the video is resumed and then paused at once, the play
            // button is deselected, and the account-change notice runs. Bookmark recording is also
            // held back while IsRelogin is true.
            bool isrelogin = LoginManager.Instance.GetNeedRelogin();
            VRLogger.LogWarning(TAG + "pause is " + isrelogin);
            LoginManager.Instance.IsRelogin = isrelogin;
            if (!LoginManager.Instance.IsRelogin)
            {
                VRLogger.LogWarning(TAG + "Replay video.");
                PlayVideoOnFocus();
            }
            else
            {
                VRLogger.LogWarning(TAG + "OnPause play video." + PluginsVideoPlayerManager.GetPlayerState().ToString());
                PlayVideoOnFocus();
                PluginsVideoPlayerManager.OnPause();
                EventDispatcher.Instance.DispatchEvent(MyEventType.ToggleLoginStatus);
                mView.CurrentVideoPlayBtn.DisSelected();
                VRLogger.LogWarning(TAG + "AccountUtil + OnApplicationFocus");
                LoginManager.Instance.AccountChangeNotice(true);
            }
            // CutIn is sent on both branches, so every focus gain starts a new analytics segment
            // from sysTimeOnPlay.
            BuildPlayControlSturct(V007V018Action.CutIn);
        }
        else
        {
            PauseVideoBackground();
            VRLogger.Log("HA: HviPlayViewPresenter OnApplicationFocus");
            EventDispatcher.Instance.DispatchEvent(MyEventType.Pause);
            AppQuitOrBackstage.BackstageHa();
        }
    }

    /// <summary>
    /// Calls RecordBookmark directly rather than the stop method, so a bookmark is written on quit
    /// whether or not the recording flag was set. The history list is not refreshed here.
    /// </summary>
    public void OnApplicationQuit()
    {
        RecordBookmark(false);
        EventDispatcher.Instance.DispatchEvent(MyEventType.ApplicationOfDestruction);
    }

    /// <summary>
    /// A null parameter clears the current brief info; any other parameter must be an
    /// ObjectEventParam.
    /// </summary>
    protected void OnSetOnlinePlayModelData(IEventParams IE)
    {
        if (IE != null)
        {
            LanroVel.VodBriefInfo mediaInfo = (IE as ObjectEventParam).value as LanroVel.VodBriefInfo;
            mModel.Data.HviVodBriefInfo = mediaInfo;
        }
        else
        {
            mModel.Data.HviVodBriefInfo = null;
        }
    }

    /// <summary>
    /// The casts in these setters assume the matching param type. Any other type gives a null from
    /// "as", and reading .value then throws a NullReferenceException.
    /// </summary>
    protected void OnSetLocalPlayModelData(IEventParams IE)
    {
        Model.LocalVideoInfo lVideoInfo = (IE as ObjectEventParam).value as Model.LocalVideoInfo;
        mModel.Data.LocalVideo = lVideoInfo;
    }

    protected void OnSetPlayViewCategoryId(IEventParams IE)
    {
        string categoryId = (IE as StringEventParam).value;
        mModel.Data.CurrentCategoryId = categoryId;
    }

    protected void OnSetPlayViewHistoryData(IEventParams IE)
    {
        var data = (IE as ObjectEventParam).value as HistoryRecord;
        mModel.Data.CurrentHistoryData = data;
    }

    /// <summary>
    /// A null parameter skips the index check. A stale index returns before the view is touched.
    /// </summary>
    protected void OnGetRecommendVodList(IEventParams IE)
    {
        if (IE != null)
        {
            long callIndex = (IE as LongEventParam).value;
            if (currentVideoSDKGetRecommendVodListIndex != callIndex)
            {
                return;
            }
        }
        // The view always gets the rebuilt list, even when it is null. The display analytics go
        // out only when at least one poster exists.
        PosterListData posterListData = CreateRecommendListData(mModel.Data.RecmSubject);
        mView.UpdateRecommendVideoListData(posterListData);
        if (posterListData != null && posterListData.PosterComDataArray != null && posterListData.PosterComDataArray.Length > 0)
        {
            V013ViewTypeDetailRecm();
        }
    }

    /// <summary>
    /// Builds posters from the first recommendation group only. It returns null when the subject,
    /// the group array, the first group or its list is missing or empty.
    /// </summary>
    private PosterListData CreateRecommendListData(RecmSubject recmSubject)
    {
        if (recmSubject == null || recmSubject.vods == null || recmSubject.vods.Length == 0 || recmSubject.vods[0] == null ||
            recmSubject.vods[0].vodList == null || recmSubject.vods[0].vodList.Length == 0)
        {
            return null;
        }
        RecmVod recmvodInfo = recmSubject.vods[0];
        PosterListData posterListData = new PosterListData();
        posterListData.OnClickVideoHandler = OnClickRecommendVideo;
        // Null entries are filtered out and written back into the model's array. GetRecmLstString
        // later reads that same compacted array, so the poster indices and the analytics indices
        // line up. For example, [a, null, b] becomes two posters, a and b.
        recmvodInfo.vodList = recmvodInfo.vodList.Where(s => s != null).ToArray();
        var size = recmvodInfo.vodList.Length;
        posterListData.PosterComDataArray = new PosterComData[size];
        VodBriefInfo vodInfo = null;
        for (int i = 0; i < size; i++)
        {
            vodInfo = recmvodInfo.vodList[i];
            // Each poster carries the brief info as its click payload, the smallest horizontal
            // poster URL, a blank-safe name, and a short-video flag that is true only when
            // shortVideoFlag equals 1.
            posterListData.PosterComDataArray[i] =
                new PosterComData(vodInfo, vodInfo.GetSmallestHorizontalPosterUrl(), Utils.BlankIfEmpty(vodInfo.vodName), vodInfo.summary, vodInfo.shortVideoFlag == 1);
            posterListData.PosterComDataArray[i].PosterEnterAction = RecommendVideoOnEnterAction;
        }
        return posterListData;
    }

    /// <summary>
    /// Checks run in a fixed order: null payload, wrong type, SPID mismatch, minimum version,
    /// device compatibility, too-high version. Each failure shows its own toast and stops. Only a
    /// video that passes every check ends the current page view and starts one for the new video.
    /// </summary>
    private void OnClickRecommendVideo(object obj)
    {
        if (obj == null)
        {
            VRLogger.LogError("OnClickRecommendVideo obj is null");
            return;
        }
        VodBriefInfo vbinfo = obj as VodBriefInfo;
        if (vbinfo == null)
        {
            VRLogger.LogError("OnClickRecommendVideo video is null");
            return;
        }
        //兼容性判断
        if (vbinfo.spId != SPID)
        {
            ToastView.ShowToast(StringResource.Get("NoSurpport"));
            return;
        }
        // The platform utility compares the item's compatibility info with this device and app
        // version.
        CompatInfo comInfo = vbinfo.compat;
        CompatResult cresult = AbstractPlatformUtils.GetPlatformUtils().GetCompatResult(comInfo);
        VRLogger.LogDebug("cresult.isMeetMinVersion " + cresult.meetMinVersion + "  cresult.isCompatDevice: " + cresult.compatDevice + "  cresult.isOverHighVersion: " + cresult.overHighVersion + " vodName: " + vbinfo.vodName);
        if (!cresult.meetMinVersion)
        {
            ToastView.ShowToast(StringResource.Get("ForceUpdateNotice"));
            return;
        }
        if (!cresult.compatDevice)
        {
            ToastView.ShowToast(StringResource.Get("DeviceNotSupport"));
            return;
        }
        if (cresult.overHighVersion)
        {
            ToastView.ShowToast(StringResource.Get("OverHighVersion"));
            return;
        }
        VRLogger.LogDebug("{Info} leaving_contentId = " + mModel.GetVideoId());
        VRLogger.LogDebug("{Info} leaving_playSourceId = " + HAHelper.GetPlaySourceId());
        // The pause event uses the current video and source type. The resume event uses the new
        // video with the DetailRecm source, so analytics see a switch between page views.
        AndroidJavaObject pauseEvent = new HAModel.PlayDetailEvent(HAModel.PageViewStatusEnum.ONPAUSE, mModel.GetVideoId(), HAHelper.CurPlaySourceType).AjObj;
        HACaller.CallPVEvent(pauseEvent);
        VRLogger.LogDebug("{Info} contentId = " + vbinfo.vodId);
        AndroidJavaObject resumeEvent = new HAModel.PlayDetailEvent(HAModel.PageViewStatusEnum.ONRESUME, vbinfo.vodId, HAHelper.GetPlaySourceType(HAModel.PlaySource.DetailRecm, mModel.Data.VodId)).AjObj;
        HACaller.CallPVEvent(resumeEvent);
        mView.CloseAnthologyView();
        // Captured before closing, because the category is re-dispatched to the new page instance
        // after the view reopens.
        var currentCategoryId = mModel.Data.CurrentCategoryId;
        // The view is closed and then reopened, and the new video's data and category are
        // dispatched only in the reopen callback, after the new page exists.
        UIMgr.Instance.CloseView(AllView.PlayView, () =>
        {
            UIMgr.Instance.OpenView(AllView.PlayView, null, () =>
            {
                contentChangeFlag = true;
                EventDispatcher.Instance.DispatchEvent(MyEventType.SetOnlinePlayModelData, new ObjectEventParam(vbinfo));
                EventDispatcher.Instance.DispatchEvent(MyEventType.SetPlayViewCategoryId, new StringEventParam(currentCategoryId));
            });
        });
    }

    /// <summary>
    /// Resets the intelligence light each time a recommended poster is entered.
    /// </summary>
    private void RecommendVideoOnEnterAction()
    {
        IntelligenceLightManager.instance.Reset(null);
    }

    /// <summary>
    /// Idempotent: a second call while the flag is set does nothing.
    /// </summary>
    private void StartRecordBookmark()
    {
        if (isBookmarkRecordTimerRunning)
        {
            return;
        }
        VRLogger.LogWarning(TAG + "StartRecordBookmark is running.");
        isBookmarkRecordTimerRunning = true;
    }

    /// <summary>
    /// Does nothing unless StartRecordBookmark ran first. While a relogin is pending it also
    /// returns, leaving the flag set so a later stop can still record.
    /// </summary>
    private void StopRecordBookmarkRepeatingAndRecordBookmarkNow(bool isComplete = false)
    {
        if (!isBookmarkRecordTimerRunning)
        {
            VRLogger.LogWarning(TAG + "RecordBookmarkRepeating is not running.");
            return;
        }
        // The flag is cleared before recording, so a repeated call, for example OnError followed
        // by OnExitPlayView, writes only one bookmark.
        if (LoginManager.Instance.IsRelogin)
        {
            VRLogger.LogWarning(TAG + "relogin and RecordBookmarkRepeating is not running.");
            return;
        }
        VRLogger.LogWarning(TAG + "RecordBookmarkRepeating is running.");
        isBookmarkRecordTimerRunning = false;
        AggregationPlayHistory playHistory = RecordBookmark(isComplete);
        if (mModel.Data.CurrentVodInfo != null && playHistory != null)
        {
            HistoryPresenter.RefreshHistoryData(playHistory);
        }
    }

    /// <summary>
    /// Milliseconds between now and 1970-01-01 as converted by ToLocalTime. The result is sent as a
    /// string timestamp with each bookmark.
    /// </summary>
    long GetTimeUnix()
    {
        TimeSpan ts = DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        return (long)ts.TotalMilliseconds;
    }

    /// <summary>
    /// Returns null without recording when the model data, the brief info or the detail info is
    /// missing.
    /// </summary>
    private AggregationPlayHistory RecordBookmark(bool isComplete = false)
    {
        AggregationPlayHistory playHistory = null;
        HviPlayViewModelData data = mModel.Data;
        if (data == null || data.HviVodBriefInfo == null || data.CurrentVodInfo == null)
        {
            VRLogger.LogWarning(TAG + "videodata have null data.");
            return null;
        }

        // 获取书签信息 Record current progress as bookmark.
        int currentSecond = isComplete ? PluginsVideoPlayerManager.OnGetDuration() / 1000 : PluginsVideoPlayerManager.OnGetCurrentPosition() / 1000;
        // With isComplete, the position is the full duration, so a finished video is saved at its
        // end. Milliseconds are divided by 1000 with integer truncation, so 125,900 ms becomes 125
        // s.
        if (mModel.IsDrama)
        {
            int index = mView.AnthologyViewGetCurrentID();
            // A drama bookmark needs the anthology view's current index to lie inside the volume
            // array. For a drama with 10 volumes, only indices 0 to 9 build a record.
            if (index >= 0 && index < mModel.Data.CurrentVodInfo.volume.Length)
            {
                playHistory = HistoryLogic.CreateAddHistoryData(mModel.GetVideoId(), mModel.Data.CurrentVolumInfo.volumeId, currentSecond, GetTimeUnix().ToString(), data.CurrentVodInfo.spId,
                    data.CurrentVodInfo.spVodId[0].spVodId, mModel.Data.CurrentVolumInfo.volumeSourceInfos[0].spVolumeId, data.CurrentVodInfo.vodType, mModel.Data.CurrentVodInfo, mModel.Data.CurrentVolumInfo);
            }
            else
            {
                VRLogger.LogWarning(TAG + "anthlogyid is bigger than volume length or smaller than 0.");
            }
        }
        else
        {
            // A movie takes its volume source id from mModel.GetVolumeSourceInfo(), while a drama
            // takes the first source of the current volume. Both use the first spVodId entry.
            playHistory = HistoryLogic.CreateAddHistoryData(mModel.GetVideoId(), mModel.Data.CurrentVolumInfo.volumeId, currentSecond, GetTimeUnix().ToString(), data.CurrentVodInfo.spId,
                    data.CurrentVodInfo.spVodId[0].spVodId, mModel.GetVolumeSourceInfo().spVolumeId, data.CurrentVodInfo.vodType, mModel.Data.CurrentVodInfo, mModel.Data.CurrentVolumInfo);
        }
        // Whatever was built is passed on and also returned, so the caller can refresh the history
        // panel.
        HistoryPresenter.AddBookmark(playHistory);
        return playHistory;
    }

    /// <summary>
    /// Acts only on the first StartPlaying event after PlayVideo. It marks the resource as healthy,
    /// which allows play-control analytics, stamps the start time, the start position and the
    /// volume id, sends Start, and sets the bookmark flag.
    /// </summary>
    private void OnStartPlaying(IEventParams IE)
    {
        if (!onPlayerfirstStartPlaying)
        {
            return;
        }
        onPlayerfirstStartPlaying = false;
        // 资源正常
        onHAerror = false;
        VRLogger.LogDebug("HA: onHAerror false [OnStartPlaying]");


        VRLogger.Log("HA: OnStartPlaying");
        VRLogger.LogDebug("HA: Record sysTimeOnPlay. [" + System.DateTime.Now.ToString("HH:mm:ss") + "] [OnStartPlaying]");
        SysTimeOnPlay = System.DateTime.Now.ToString("HH:mm:ss");
        RecordCurStartTime();
        RecordSysTimeOnPlay_ms();
        RecordCurVolumeId();
        BuildPlayControlSturct(V007V018Action.Start);
        StartRecordBookmark();
    }

    /// <summary>
    /// A start position is derived from the bookmark only when history is not ignored, a history
    /// record exists and the brief info is present. In every other case StartPlayInfo is null, and
    /// JudgeRealPlayProcess then starts at 0.
    /// </summary>
    private void CalculateStartPlayInfo()
    {
        VRLogger.Log(TAG + "CalculateStartPlayInfo.");
        if (!isIgnorePlayHistory && mModel.Data.CurrentHistoryData != null)
        {
            if (mModel.Data.HviVodBriefInfo == null)
            {
                mModel.Data.StartPlayInfo = null;
            }
            else
            {
                VRLogger.Log(TAG + "CalculateStartPlayInfo,bookmark is not null.");
                mModel.Data.StartPlayInfo = mModel.Data.CurrentHistoryData.bookmark.GetStartPlayInfo(mModel.Data.VolumeInfos, mModel.Data.IsDrama, mModel.GetVolumeSourceInfo());
                if (mModel.Data.StartPlayInfo != null)
                    VRLogger.LogWarning(TAG + "StartPlayInfo: " + mModel.Data.StartPlayInfo.ToString());
            }
        }
        else
        {
            mModel.Data.StartPlayInfo = null;
        }
    }


    /// <summary>
    /// 设置是否不从记录时接着播放
    /// </summary>
    /// <param name="IE"></param>
    private void SetIsIgnoreBookmark(IEventParams IE)
    {
        // A null parameter means false. The value goes only to the view, not to
        // isIgnorePlayHistory.
        if (IE == null)
        {
            mView.SetIsIgnoreBookmark(false);
        }
        else
        {
            mView.SetIsIgnoreBookmark((IE as BoolEventParam).value);
        }
    }

    /// <summary>
    /// A null parameter resets the flag to false.
    /// </summary>
    private void SetContentChangeFlag(IEventParams IE)
    {
        if (IE == null)
        {
            contentChangeFlag = false;
        }
        else
        {
            contentChangeFlag = (IE as BoolEventParam).value;
        }
    }

    /// <summary>
    /// Dispatched by Resume and PlayVideoOnFocus, so every resume opens a new timing stretch for
    /// RecordCurDuration.
    /// </summary>
    private void SetSysTimeOnPlay(IEventParams IE)
    {
        VRLogger.LogDebug("HA: Record SysTimeOnPlay. [" + System.DateTime.Now.ToString("HH:mm:ss") + "] [SetSysTimeOnPlay]");
        SysTimeOnPlay = (IE as StringEventParam).value;
        RecordSysTimeOnPlay_ms();
    }

    /// <summary>
    /// Without detail info there are no volumes to list, so the panel stays closed.
    /// </summary>
    private void OnClickBtnOpenEpisodesPanel(IEventParams IE)
    {
        if (mModel.Data.CurrentVodInfo == null)
        {
            VRLogger.Log(TAG + "curremtVodInfo is null, episodesPanel can't open.");
            return;
        }
        VolumeInfo[] volumesData = mModel.Data.CurrentVodInfo.volume;
        mView.OnClickBtnOpenEpisodesPanel(volumesData);
    }

    private void QuitApp()
    {
        AppQuitOrBackstage.QuitAndHa();
    }

    private void ReturnToPrevious()
    {
        EventDispatcher.Instance.DispatchEvent(MyEventType.ReturnToPrevious);
    }

    /// <summary>
    /// Needs an HVRRenderMgrCore in the scene. The new object takes the right camera's name and
    /// becomes a child of that manager.
    /// </summary>
    private void CheckRightCamera()
    {
        Transform parent = FindObjectOfType<HVRRenderMgrCore>().transform;
        string cameraName = HVRLayoutCore.m_RightCamObj.name;
        Transform tempTran = new GameObject(cameraName).transform;
        tempTran.parent = parent;
    }

    /// <summary>
    /// Ends the page view for online videos only. Local playback sends no page-view pause here.
    /// </summary>
    private void OnPausePlayViewToEPG(IEventParams ie)
    {
        VRLogger.Log("HA: OnPausePlayViewToEPG start");
        if (!mModel.IsLocal)
        {
            VRLogger.LogDebug("{Info} leaving_contentId = " + mModel.Data.VodId);
            VRLogger.LogDebug("{Info} leaving_playSourceId = " + HAHelper.GetPlaySourceId());
            AndroidJavaObject pauseEvent = new HAModel.PlayDetailEvent(HAModel.PageViewStatusEnum.ONPAUSE, mModel.Data.VodId, HAHelper.CurPlaySourceType).AjObj;
            HACaller.CallPVEvent(pauseEvent);
        }
        VRLogger.Log("HA: OnPausePlayViewToEPG end");
    }

    /// <summary>
    /// Drops every play-control struct while onHAerror is set, which is from awake until playing
    /// first starts, and again after an error.
    /// </summary>
    private void V007PlayControl(IEventParams ie)
    {
        if (onHAerror)
        {
            VRLogger.LogError("HA: V007V018 Player Error.");
            return;
        }
        HAModel.PlayControlStruct v007Struct = (HAModel.PlayControlStruct)(ie as ObjectEventParam).value;
        VRLogger.Log("HA: V007V018action " + v007Struct.action.ToString("G") + " start");
        // Delayed structs use their action name as the coroutine key, so a new struct with the
        // same action cancels the pending one. A burst of volume changes therefore sends a single
        // event after the last delay.
        if (v007Struct.isDelay)
        {
            HAHelper.Instance.StopMyCoroutine(v007Struct.action.ToString());
            HAHelper.Instance.StartMyCoroutine(v007Struct.action.ToString(), CallV007HA(v007Struct));
        }
        else
        {
            HAHelper.Instance.StartCoroutine(CallV007HA(v007Struct));
        }
    }

    /// <summary>
    /// Delayed structs wait first, so the fields below reflect the state after the delay.
    /// </summary>
    private IEnumerator CallV007HA(HAModel.PlayControlStruct v007Struct)
    {
        if (v007Struct.isDelay)
        {
            yield return new WaitForSeconds(v007Struct.delayTime);
        }

        // The logged volume becomes the baseline "from" value for the next volume struct built in
        // OnVolumeChange.
        if (v007Struct.action == V007V018Action.Volume)
        {
            HAHelper.curVolume = v007Struct.to;
            VRLogger.LogDebug("{Info} leaving_Volume = " + v007Struct.to);
        }
        else if (v007Struct.action == V007V018Action.ManualAdjustment)
        {
            // A screen-distance change smaller than MIN_VALUE is not logged. For example, a stored
            // 1.2345 against a new 1.2349 differs by 0.0004, so the coroutine stops here.
            if (!string.IsNullOrEmpty(HAHelper.curScreenDistance))
            {
                float parseValue = 0;
                float judgeValue = 0;
                if (float.TryParse(HAHelper.curScreenDistance, out parseValue) && float.TryParse(v007Struct.to, out judgeValue) && Mathf.Abs(judgeValue - parseValue) < MIN_VALUE)
                {
                    VRLogger.LogDebug("distance too short, needn't log");
                    yield break;
                }
            }
            // The unrounded value is stored for the next comparison; only the copy sent out is
            // rounded.
            HAHelper.curScreenDistance = v007Struct.to;
            float tempValue = Tools.SafeParseFloat(v007Struct.to);
            // Rounds to three decimals: 1.23456 becomes 1234.56, rounds to 1235, and divides back
            // to 1.235.
            tempValue = Mathf.Round(tempValue * 1000) / 1000;
            v007Struct.to = tempValue.ToString();
        }

        // Online videos send the volume id with the struct. Local videos send the extra type,
        // handw and duration fields instead.
        AndroidJavaObject ajEvent;
        if (!mModel.IsLocal)
        {
            ajEvent = new HAModel.V007PlayCtrl(HAHelper.curVolumeId, v007Struct.action, v007Struct.from, v007Struct.to, v007Struct.playSourceId, v007Struct.playSourceType).AjObj;
        }
        else
        {
            ajEvent = new HAModel.V018LocalVideoPlay(v007Struct.action, v007Struct.from, v007Struct.to, v007Struct.playSourceId, v007Struct.playSourceType,
                v007Struct.type, v007Struct.handw, v007Struct.duration, v007Struct.currentDuration).AjObj;
        }
        HACaller.CallAnalyticsEvent(ajEvent);
        VRLogger.Log("HA: V007V018action " + v007Struct.action.ToString("G") + " end");
    }

    /// <summary>
    /// Starts from a struct holding only the action, then fills it in per case. Actions without a
    /// case, such as Volume, are dispatched with just that action.
    /// </summary>
    private void BuildPlayControlSturct(V007V018Action curAction)
    {
        VRLogger.Log("HA: BuildPlayControlSturct " + curAction.ToString() + " start");
        HAModel.PlayControlStruct v007Struct;
        v007Struct = new HAModel.PlayControlStruct();
        v007Struct.SetParams(curAction, null, null, null, null, null, null, null, null, false, 0);
        switch (curAction)
        {
            // Pause adds the played stretch to the duration total and stamps the finish time
            // before using it as "to".
            case V007V018Action.Pause:
                RecordCurDuration();
                HAHelper.RecordFinishTime();
                string from = sysTimeOnPlay;
                v007Struct.SetParams(V007V018Action.Default, from, HAHelper.sysTimeOnFinish, HAHelper.GetPlaySourceId(), HAHelper.CurPlaySourceType, null, null, null, null, false, 0);
                break;
            case V007V018Action.Continue:
            case V007V018Action.Start:
                from = sysTimeOnPlay;
                string playSourceType = HAHelper.CurPlaySourceType;
                v007Struct.SetParams(V007V018Action.Default, from, null, HAHelper.GetPlaySourceId(), playSourceType, null, null, null, null, false, 0);
                break;
            // If the player is already paused, the finish time stamped by the Pause case is kept,
            // so time spent paused is not counted as played.
            case V007V018Action.Finish:
                VRLogger.LogDebug("HA: HAHelper.curDuration finish:" + HAHelper.curDuration);
                if (PluginsVideoPlayerManager.GetPlayerState() != MediaPlayerBase.PlayerState.Pause)
                {
                    VRLogger.Log("HA: " + PluginsVideoPlayerManager.GetPlayerState());
                    HAHelper.RecordFinishTime();
                }

                RecordCurDuration();
                from = sysTimeOnPlay;
                string duration = PluginsVideoPlayerManager.OnGetDuration().ToString();

                v007Struct.SetParams(V007V018Action.Default, from, HAHelper.sysTimeOnFinish, HAHelper.GetPlaySourceId(), HAHelper.CurPlaySourceType,
                GetVideoFormat(mModel.Data.LocalVideo == null ? null : mModel.Data.LocalVideo.path), GetCurResolution(), duration, HAHelper.curDuration.ToString(), false, 0);
                break;
            case V007V018Action.CutIn:
                from = sysTimeOnPlay;
                string playSourceId = HAHelper.GetPlaySourceId();
                v007Struct.SetParams(V007V018Action.Default, from, null, playSourceId, HAHelper.CurPlaySourceType, null, null, null, null, false, 0);
                break;
            // CutOut follows the same rule as Finish: the finish time is stamped only when the
            // player is not paused, and the duration total is updated.
            case V007V018Action.CutOut:
                if (PluginsVideoPlayerManager.GetPlayerState() != MediaPlayerBase.PlayerState.Pause)
                {
                    HAHelper.RecordFinishTime();
                }
                RecordCurDuration();
                from = sysTimeOnPlay;
                duration = PluginsVideoPlayerManager.OnGetDuration().ToString();

                v007Struct.SetParams(V007V018Action.Default, from, HAHelper.sysTimeOnFinish, HAHelper.GetPlaySourceId(), HAHelper.CurPlaySourceType,
                    GetVideoFormat(mModel.Data.LocalVideo == null ? null : mModel.Data.LocalVideo.path), GetCurResolution(), duration, HAHelper.curDuration.ToString());
                break;
        }
        VRLogger.Log("HA: BuildPlayControlSturct " + curAction.ToString() + " end");
        EventDispatcher.Instance.DispatchEvent(MyEventType.V007PlayControl, new ObjectEventParam(v007Struct));
    }

    /// <summary>
    /// Converts milliseconds to an "HH:MM:SS" string, truncating to whole seconds. For example,
    /// 3,725,400 ms gives 3725 s, which is "01:02:05".
    /// </summary>
    private string FormatTime(float time)
    {
        time = PluginsVideoPlayerManager.OnGetCurrentPosition();
        TimeSpan ts = new TimeSpan(0, 0, 0, (int)(time * 0.001f));
        return String.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
    }

    /// <summary>
    /// Formats the view's size as "width*height" with the "####" pattern, which rounds to whole
    /// numbers and prints nothing for zero. For example, 1920 and 1080.4 give "1920*1080".
    /// </summary>
    private string GetCurResolution()
    {
        float height = mView.GetLocalHeight();
        return ((float)mView.GetLocalWidth()).ToString("####") + "*" + height.ToString("####");
    }

    /// <summary>
    /// Returns the text after the last dot. "clip.final.mp4" gives "mp4", a name without a dot
    /// comes back whole, and a null or empty path gives null.
    /// </summary>
    private string GetVideoFormat(string videoName)
    {
        if (string.IsNullOrEmpty(videoName))
        {
            return null;
        }
        string[] strArray = videoName.Split('.');
        if (strArray.Length <= 0)
        {
            VRLogger.LogError("Cann't get VideoFormat");
            return null;
        }
        return strArray[strArray.Length - 1];
    }

    /// <summary>
    /// Sends one display event for the recommendation row, with the view type as its numeric
    /// string, the content entries as a JSON array, and the current video id.
    /// </summary>
    private void V013ViewTypeDetailRecm()
    {
        V013StructUniversal v013Struct = new V013StructUniversal();
        VRLogger.Log("HA: V013HAEvent, type 2 start");
        ContListUniversal contentList = new ContListUniversal();
        contentList.content = GetRecmLstString();
        v013Struct.contList = new ContListUniversal[] { contentList };
        VRLogger.LogDebug("{Info} viewID = " + mModel.GetVideoId());
        VRLogger.LogDebug("{Info} contentList = " + JsonUtility.ToJson(v013Struct));
        AndroidJavaObject v013Event = new HAModel.V013Display(V013ViewType.DETAIL_REC.ToString("D"), v013Struct.contList.ToJsonArray(), mModel.GetVideoId()).AjObj;
        HACaller.CallAnalyticsEvent(v013Event);
        VRLogger.Log("HA: V013HAEvent, type 2 end");
    }

    /// <summary>
    /// Reached only after OnGetRecommendVodList has found a non-empty first group. Each entry is
    /// "vodId|algId".
    /// </summary>
    private string[] GetRecmLstString()
    {
        VodBriefInfo[] recmvodlst = mModel.Data.RecmSubject.vods[0].vodList;
        // Capped at what the view shows: 10 recommended items with a view size of 6 give 6
        // entries.
        int vodNum = Mathf.Min(recmvodlst.Length, mView.GetRecommendVideoSize());
        string[] recmlstAry = new string[vodNum];
        StringBuilder strRecm = new StringBuilder();
        for (int i = 0; i < vodNum; i++)
        {
            strRecm.Remove(0, strRecm.Length);
            strRecm.Append(recmvodlst[i].vodId);
            strRecm.Append("|");
            strRecm.Append(recmvodlst[i].algId);
            recmlstAry[i] = strRecm.ToString();
        }
        return recmlstAry;
    }

    /// <summary>
    /// Stores the player position at the start of playing as "HH:MM:SS".
    /// </summary>
    private void RecordCurStartTime()
    {
        VRLogger.Log("HA: RecordCurStartTime");
        HAHelper.curStartTime = FormatTime(PluginsVideoPlayerManager.OnGetCurrentPosition());
    }

    /// <summary>
    /// Opens a new timing stretch. RecordCurDuration measures from this value.
    /// </summary>
    private void RecordSysTimeOnPlay_ms()
    {
        VRLogger.LogDebug("HA: RecordSysTimeOnPlay_ms");
        sysTimeOnPlay_ms = HAHelper.GetLongPlaySourceId();
    }

    /// <summary>
    /// Local videos have no volume id, so the stored value is left unchanged.
    /// </summary>
    private void RecordCurVolumeId()
    {
        if (mModel.IsLocal)
        {
            return;
        }
        VRLogger.Log("HA: GetVolumeId: " + mModel.Data.CurrentVolumInfo.volumeId);
        HAHelper.curVolumeId = mModel.Data.CurrentVolumInfo.volumeId;
        VRLogger.LogDebug("{Info} srcID = " + mModel.Data.CurrentVolumInfo.volumeId);
    }

    /// <summary>
    /// Passes a managed callback to the SDK helper. The SDK then reports volume changes to
    /// OnVolumeChange as JSON.
    /// </summary>
    private void RegisterVolChangedReceiver()
    {
        onFirstTimeVolumeChange = true;
        VideoSDKManager.GetVideoSDKHelper().Call("registerVolChangedReceiver", new Action<string, long>(OnVolumeChange));
    }

    private void UnRegisterVolChangedReceiver()
    {
        VideoSDKManager.GetVideoSDKHelper().Call("unRegisterVolChangedReceiver");
    }

    /// <summary>
    /// A payload that JsonUtility cannot turn into an object is logged and dropped.
    /// </summary>
    private void OnVolumeChange(string volume, long callIndex)
    {
        SystemVolume systemVolume = JsonUtility.FromJson<SystemVolume>(volume);
        if (systemVolume == null)
        {
            VRLogger.LogError("systemVolume is null！！！");
            return;
        }
        // The first callback after registration seeds the baseline from the volume before the
        // change, since no Volume struct has set it yet.
        if (onFirstTimeVolumeChange)
        {
            onFirstTimeVolumeChange = false;
            HAHelper.curVolume = systemVolume.preVolumeValue;
            VRLogger.LogDebug("{Info} leaving_Volume = " + systemVolume.preVolumeValue);
        }
        VRLogger.LogDebug("{Info} Volume = " + systemVolume.volumeValue);
        // Sent with a 5-second delay. The baseline changes only when the delayed coroutine runs,
        // so a change from 5 to 6 and then to 7 within the delay cancels the first struct and logs
        // one change from 5 to 7.
        HAModel.PlayControlStruct v007Struct = new HAModel.PlayControlStruct(V007V018Action.Volume, HAHelper.curVolume, systemVolume.volumeValue, null, null, null, null, null, null, true, 5f);
        EventDispatcher.Instance.DispatchEvent(MyEventType.V007PlayControl, new ObjectEventParam(v007Struct));
    }

    /// <summary>
    /// Starts a page view tagged as coming from another app, using the intent data's vodId, from
    /// and channelId.
    /// </summary>
    private void ThirdPartyHALog()
    {
        AndroidJavaObject resumeEvent = new HAModel.PlayDetailEvent(HAModel.PageViewStatusEnum.ONRESUME, IntentData.vodId, HAHelper.GetPlaySourceType(HAModel.PlaySource.ThirdParty, IntentData.from, IntentData.channelId)).AjObj;
        HACaller.CallPVEvent(resumeEvent);
    }

    /// <summary>
    /// Adds the stretch since sysTimeOnPlay_ms to HAHelper.curDuration. For example, a start
    /// reading of 1,000,000 and a current reading of 1,045,000 add 45,000.
    /// </summary>
    private void RecordCurDuration()
    {
        // A second call within the same stretch adds nothing, so Pause followed by CutOut counts
        // the stretch once.
        if (oldSysTimeOnPlay_ms == sysTimeOnPlay_ms)
        {
            return;
        }
        oldSysTimeOnPlay_ms = sysTimeOnPlay_ms;
        HAHelper.curDuration += HAHelper.GetLongPlaySourceId() - sysTimeOnPlay_ms;
    }

    /// <summary>
    /// Starts at -1 so the first stretch is always counted.
    /// </summary>
    private long oldSysTimeOnPlay_ms = -1;
    /// <summary>
    /// Local videos skip login entirely. Online playback needs login; otherwise a Login event is
    /// dispatched, and OnLoginSuccess calls this method again.
    /// </summary>
    private void StartPlayVideo()
    {
        if (mModel.IsLocal)
        {
            LocalPlayVideo();
            return;
        }
        // Playback continues only after the user-protocol check has run its callback.
        if (JudgeIsLogined())
        {
            UserProtocolMgr.GetInstance().JudgeProtocolChange(() =>
            {
                // An intent with an empty vodId shows the no-content notice and blocks later
                // play-URL requests.
                if (intent != null && string.IsNullOrEmpty(intent.vodId))
                {
                    ShowNoContent();
                    VRLogger.Log("<FromOtherApp>: intent vodid IsNullOrEmpty");
                    return;
                }
                // The third-party page view is logged once, and the flag is cleared before
                // playing.
                if (HAHelper.openViewFromOtherApp)
                {
                    HAHelper.openViewFromOtherApp = false;
                    ThirdPartyHALog();
                }
                OnlinePlay();
            });
        }
    }

    /// <summary>
    /// Clears the previous video's state, decides the request order, and applies the format known
    /// so far. OnGetVodDetail may apply it again once the details arrive.
    /// </summary>
    private void OnlinePlay()
    {
        mView.AnthologyButtonClose();
        // init data first.
        InitDataBeforeRequestData();
        // judge if need get data from getTvodDetail.
        isNeedGetVodDetail = mModel.JudgeShouldGetVodDetail();
        // set video format and set callback.
        SetVideoFormat(mModel.GetVideoFormat(), mModel.IsLocal);
        mView.CurrentVideoPlayBtn.HAaction = BuildPlayControlSturct;

        // Detail-first order. OnGetVodDetail continues with the bookmark, DetailsPageInit, and
        // then the authorisation and URL requests.
        if (isNeedGetVodDetail)
        {
            VRLogger.Log(TAG + "GetVodDetail before getPlayUrl and getPlayAuth.");
            mModel.GetVodDetail();
        }
        else
        {
            // In the other order, HDR content the device cannot play ends here with a notice whose
            // OK returns to the previous page.
            if (mModel.CanNotPlayHDR())
            {
                UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams("HDRNotSurpport", "OK", () =>
                {
                    EventDispatcher.Instance.DispatchEvent(MyEventType.ReturnToPrevious);
                }), null);
                return;
            }

            // if judge show notice view in frame, can't not to go next step.
            if (!mModel.JudgeOpenNoticeViewFromVolumeSourceInfo())
            {
                // Reached only when the volume source check opened no notice.
                VRLogger.Log(TAG + "GetVodDetail after getPlayUrl and getPlayAuth.");
                //get historyrecord and can direct get playurl&&playauth.
                QueryBookmarkOrDirectGetPlayUrl();
            }
            else
            {
                VRLogger.Log(TAG + "something error show when check volumeSourceInfo.");
            }
        }
        // begin get recomment list, don't care its result.
        if (!mView.GetIsPlay360())
        {
            // Recommendations are requested in parallel for non-360 playback. Their reply is
            // matched by call index in OnGetRecommendVodList.
            mModel.GetRecommondVodList(mModel.Data.VodId, mView.GetRecommendVideoSize());
        }
    }

    /// <summary>
    /// Resets the call indices so that callbacks from the previous video fail the index check.
    /// </summary>
    private void InitDataBeforeRequestData()
    {
        currentVideoSDKGetVodDetailCallIndex = -1;
        currentVideoSDKGetPlayUrlRespCallIndex = -1;
        currentVideoSDKGetRecommendVodListIndex = -1;
        mModel.InitDataBeforeRequestData();
        // Put back to the default until OnlinePlay asks the model again.
        isNeedGetVodDetail = true;
        //get playurl&&findbookmark async , need switch to main Thead.
        HVIReqSyncManager.Instance.ClearAllData();
    }

    /// <summary>
    /// With history allowed and none loaded, the model queries one bookmark, and the reply returns
    /// through OnQueryBookmark, which finishes the same steps as the else branch.
    /// </summary>
    private void QueryBookmarkOrDirectGetPlayUrl()
    {
        // An existing history record, or ignored history, goes straight to history handling
        // without a query.
        if (!isIgnorePlayHistory && (mModel.Data.CurrentHistoryData == null))
        {
            mModel.QueryOneBookmark(mModel.GetVideoId());
        }
        else
        {
            // In detail-first order the URL request is started later, from DetailsPageInit, which
            // DealWithHistory leads to through the model.
            DealWithHistory();
            //onqueryEnd , if !need get tvodDetail , can use video basig info direct getPlayUrmModel.
            if (!isNeedGetVodDetail)
            {
                GetPlayUrlAndAuthentication();
            }
        }
    }

    /// <summary>
    /// Both branches set AllSuccessAction with "=" first, replacing any handler left from an
    /// earlier attempt, such as a replay.
    /// </summary>
    private void GetPlayUrlAndAuthentication()
    {
        // if historyData is null need getTVODDetail and then getPlayUrl.
        if (isNeedGetVodDetail)
        {
            // The detail-first branch stops when ShowNoContent or the model has set
            // InterruptGetPlayUrl.
            if (!mModel.InterruptGetPlayUrl)
            {
                // After both the authorisation and the URL succeed, AllSyncReqBackDo starts
                // playback.
                HVIReqSyncManager.Instance.AllSuccessAction = AllSyncReqBackDo;
                VRLogger.Log(TAG + "async call getPlayUrl and getPlayAuth.");
                mModel.GetPlayAuth();
            }
            else
            {
                VRLogger.Log(TAG + "something erro interruptGetPlayUrl.");
            }
        }
        else
        {
            HVIReqSyncManager.Instance.AllSuccessAction = AllSyncReqBackDo;
            // The bookmark-first order fetches the details only after both requests succeed, so
            // playback is not held up by the detail call.
            HVIReqSyncManager.Instance.AllSuccessAction += mModel.GetVodDetail;
            VRLogger.Log(TAG + "async call getPlayUrl and getPlayAuth.");
            mModel.GetPlayAuth();
        }
    }

    /// <summary>
    /// Runs once both synced requests have succeeded. The null parameter makes OnGetPlayUrl treat
    /// it as a fresh start.
    /// </summary>
    private void AllSyncReqBackDo()
    {
        VRLogger.Log(TAG + "auth and playurl request get.");
        OnGetPlayUrl(null);
    }

    /// <summary>
    /// Runs in both orders. What follows the details depends on which requests are already done.
    /// </summary>
    private void OnGetVodDetail(IEventParams IE)
    {
        // The detail reply can change the video format, so the player and the view are switched
        // only if it differs.
        AgainSetVideoFormat();
        if (isNeedGetVodDetail)
        {
            VRLogger.Log(TAG + "getVodDetailEnd, need getPlayUrl");
            // get vodDetail success,and then get historyrecord and can direct get playurl&&playauth.
            QueryBookmarkOrDirectGetPlayUrl();
        }
        else
        {
            VRLogger.Log(TAG + "getVodDetailEnd, don't getPlayUrl");
            // video source is local ,don't need get playUrl and Auth.
            mModel.VideoDetailsPageInit();
        }
    }

    /// <summary>
    /// Compares the model's format with the one the view last applied. Equal formats leave the
    /// player's movie type untouched.
    /// </summary>
    private void AgainSetVideoFormat()
    {
        VideoFormat videoFormat = mModel.GetVideoFormat();
        if (!videoFormat.Equals(mView.currentVideoFormat))
        {
            SetVideoFormat(videoFormat, mModel.IsLocal);
            mView.CurrentVideoPlayBtn.HAaction = BuildPlayControlSturct;
        }
    }

    /// <summary>
    /// A stale call index is ignored. A null parameter bypasses the check.
    /// </summary>
    public void DetailsPageInit(IEventParams IE)
    {
        VRLogger.Log(TAG + "DetailsPageInit.");
        if (IE != null)
        {
            long callIndex = (IE as LongEventParam).value;
            if (currentVideoSDKGetVodDetailCallIndex != callIndex)
            {
                VRLogger.Log(TAG + "DetailsPageInit, callBackIndex is not same with callIndex.");
                return;
            }
        }
        if (mModel.Data == null)
        {
            return;
        }

        // 360 playback has no text details page, so those fields and the anthology buttons are
        // skipped.
        if (!mView.GetIsPlay360())
        {
            VRLogger.Log(TAG + "DetailsPageInit,tVDetailsPageInit.");
            HviPlayViewModelData tempData = mModel.Data;
            VodInfo info = tempData.CurrentVodInfo;
            if (info == null)
            {
                VRLogger.LogDebug("currentVodInfo is null, can't show detailPage.");
                return;
            }
            mView.TVDetailsPageInit(info.vodName, info.score, info.scoreType, info.playNum, info.releaseDate,
                info.GetTheme(), info.GetCountry(), info.GetDirector(), info.GetStarring(), info.vodDes);

            // Only dramas get the episode selector, sized to the number of volumes.
            if (mModel.IsDrama)
            {
                mView.AnthologyButtonOpen();
                mView.AnthologyViewInit(info.volume.Length);
            }
            else
            {
                mView.AnthologyButtonClose();
            }
        }
        // In detail-first order, this is where authorisation and URL are requested, after the
        // details page is filled.
        if (isNeedGetVodDetail)
        {
            GetPlayUrlAndAuthentication();
        }
        else
        {
            VRLogger.Log(TAG + "GetVodDetailEnd don't getPlayUrl and playAuth.");
        }

        //IsCollection
        ShowCollectionBtn();
    }

    /// <summary>
    /// Also the common entry for local playback and replay. Online playback over carrier data asks
    /// once per session, through UIMgr.Instance.Noticed4G, before playing.
    /// </summary>
    private void OnGetPlayUrl(IEventParams IE)
    {
        VRLogger.Log(TAG + "OnGetPlayUrl.");
        // The result is kept in isNotice4G so that PlayVideo can show its toast.
        isNotice4G = CarrierDataNetworkPlay();
        // Continue marks the notice as seen and plays. Return, and the notice's other callback, go
        // back to the previous page.
        if (isNotice4G && !mModel.IsLocal && !UIMgr.Instance.Noticed4G)
        {
            UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams("IsUseNonWIFINet", () =>
            {
                UIMgr.Instance.Noticed4G = true;
                PlayVideo();
            }, ReturnToPrevious, "Continue", "Return", true, null, null, 20, ReturnToPrevious), null);
        }
        else
        {
            PlayVideo();
        }
    }

    /// <summary>
    /// Only checks that the reply belongs to the latest request. Playback is started by the sync
    /// manager's success action.
    /// </summary>
    private void OnGetAuthentication(IEventParams IE)
    {
        VRLogger.Log(TAG + "OnGetAuthentication.");
        if (IE != null)
        {
            long callIndex = (IE as LongEventParam).value;
            if (currentVideoSDKGetPlayAuthCallIndex != callIndex)
            {
                return;
            }
        }
    }

    /// <summary>
    /// The bookmark reply arrives here. In bookmark-first order the authorisation and URL are
    /// requested next.
    /// </summary>
    private void OnQueryBookmark(IEventParams IE)
    {
        DealWithHistory();
        if (!isNeedGetVodDetail)
        {
            GetPlayUrlAndAuthentication();
        }
    }

    /// <summary>
    /// Local videos are not affected. If the user already accepted carrier data, a toast is shown
    /// and playback goes on.
    /// </summary>
    public void NetStatusChangeTo4G(IEventParams ie)
    {
        if (mModel.IsLocal)
            return;
        if (UIMgr.Instance.Noticed4G)
        {
            ToastView.ShowToast(StringResource.Get("PlayVideo4GTip"));
            return;
        }
        // A playing video is paused and its button deselected before the question is asked.
        if (PluginsVideoPlayerManager.GetPlayerState() == MediaPlayerBase.PlayerState.Playing)
        {
            EventDispatcher.Instance.DispatchEvent(MyEventType.SwitchingNetworkStatus);
            PluginsVideoPlayerManager.OnPause();
            mView.CurrentVideoPlayBtn.DisSelected();
        }
        // The notice opens only if the device is still on carrier data. Continue runs Resume.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams("IsUseNonWIFINet", Resume, ReturnToPrevious, "Continue", "Return", true, null, null, 20, ReturnToPrevious), null);
    }

    /// <summary>
    /// True only while the device reaches the network over carrier data.
    /// </summary>
    public bool CarrierDataNetworkPlay()
    {
        return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
    }

    /// <summary>
    /// Settings are refreshed and loading is hidden on every success. Playback itself starts only
    /// on the first success.
    /// </summary>
    public void OnLoginSuccess(IEventParams IE)
    {
        PlayerConfigure.Instance.GetVideoSettings();
        PlayerConfigure.Instance.GetScreenDistance();

        VRLogger.Log(TAG + "palyView onloginSuccess.");
        UIMgr.Instance.LoadingHide();
        // The login manager's network-recovery listener is removed once login has succeeded.
        if (EventDispatcher.Instance.HasEventListener(MyEventType.NetStatusChangeToNet))
        {
            EventDispatcher.Instance.RemoveEventListener(MyEventType.NetStatusChangeToNet, LoginManager.Instance.OnNetStatusChangeToNet);
        }

        if (login)
        {
            return;
        }
        login = true;
        StartPlayVideo();
    }

    /// <summary>
    /// Offers a retry that logs in again for the PlayView, or a return to the previous page.
    /// </summary>
    public void OnLoginFailed(IEventParams IE)
    {
        VRLogger.Log(TAG + "palyView OnLoginFailed.");
        Utils.PlayViewLoginFailedNotice(() => {
            EventDispatcher.Instance.DispatchEvent(MyEventType.Login, new EnumEventParam(AllView.PlayView));
        }, ReturnToPrevious);
    }

    /// <summary>
    /// These three handlers record the index of the newest request, which later callbacks are
    /// compared against.
    /// </summary>
    private void OnUpdateVideoSDKGetVodDetailCallIndex(IEventParams IE)
    {
        currentVideoSDKGetVodDetailCallIndex = (IE as LongEventParam).value;
    }

    private void OnUpdateVideoSDKGetRecommendVodListIndex(IEventParams IE)
    {
        currentVideoSDKGetRecommendVodListIndex = (IE as LongEventParam).value;
    }

    private void OnUpdateVideoSDKGetPlayAuthCallIndex(IEventParams IE)
    {
        currentVideoSDKGetPlayAuthCallIndex = (IE as LongEventParam).value;
    }
    /// <summary>
    /// The collection button is set up only when a vodId is known.
    /// </summary>
    public void ShowCollectionBtn()
    {
        string currentVodId = mModel.Data.VodId;
        VRLogger.LogDebug(TAG + " CollectionBtnShow VODID:" + currentVodId);
        if (currentVodId != null)
        {
            VRLogger.LogDebug(" currentVodInfo VODID IS NOT NULL");
            mView.InitCollection(currentVodId);
        }
    }
    /// <summary>
    /// Needs the brief info to be present. If any id or name is missing, or the spId differs from
    /// SPID, the current detail's values are written into it before it is sent.
    /// </summary>
    public void AddOrCancleCollection(IEventParams IE)
    {
        VodBriefInfo currentHviVodBriefInfo = mModel.Data.HviVodBriefInfo;
        if (currentHviVodBriefInfo.vodId == null || currentHviVodBriefInfo.vodName == null
            || currentHviVodBriefInfo.spId != SPID || currentHviVodBriefInfo.spVodId == null)
        {
            currentHviVodBriefInfo.vodId = mModel.Data.VodId;
            currentHviVodBriefInfo.vodName = mModel.Data.CurrentVodInfo.vodName;
            currentHviVodBriefInfo.spId = SPID;
            currentHviVodBriefInfo.spVodId = mModel.Data.CurrentVodInfo.spVodId;
            VRLogger.LogDebug(TAG + "vodid: " + currentHviVodBriefInfo.vodId + " vodName: " + currentHviVodBriefInfo.vodName
            + "spId: " + currentHviVodBriefInfo.spId + "spVodId: " + currentHviVodBriefInfo.spVodId);
        }
        VRLogger.LogDebug(" AddOrCancleCollection VODID:" + currentHviVodBriefInfo.vodId);
        VRLogger.LogDebug(" AddOrCancleCollection  IsCollection " + CollectionPresenter.IsCollection(currentHviVodBriefInfo.vodId));

        // Toggles the entry: not collected means add, collected means cancel.
        if (!CollectionPresenter.IsCollection(currentHviVodBriefInfo.vodId))
        {
            CollectionPresenter.AddCollection(currentHviVodBriefInfo.ToJson(), CollectionPresenter.AddOrCancleCollectionEnd);
            VRLogger.LogDebug(" AddOrCancleCollection  AddCollection  result OVER");
        }
        else
        {
            // Cancelling also removes the entry from the local collection list right away.
            CollectionPresenter.CancleCollection(currentHviVodBriefInfo.ToJson(), CollectionPresenter.AddOrCancleCollectionEnd);
            List<VodBriefInfo> dataList = new List<VodBriefInfo>();
            dataList.Add(currentHviVodBriefInfo);
            CollectionPresenter.RemoveCollectionData(new List<VodBriefInfo>(dataList));
            VRLogger.LogDebug("AddOrCancleCollection  CancleCollection  result OVER");
        }
    }

    /// <summary>
    /// A null parameter keeps the previous isIgnorePlayHistory value.
    /// </summary>
    public void StartPlayVideo(IEventParams IE)
    {
        if (IE != null)
        {
            isIgnorePlayHistory = (IE as BoolEventParam).value;
        }
        StartPlayVideo();
    }


    /// <summary>
    /// Maps each content format to a view mode and a player layout. 360 formats use the 360 view,
    /// and plane and 180 formats use the 2D view. SBS maps to Type_3DLR and TB to Type_3DTB, except
    /// for the 180 formats, which all use Type_2D.
    /// </summary>
    protected void SetVideoFormat(VideoFormat videoFormat, bool local)
    {
        mView.currentVideoFormat = videoFormat;
        switch (videoFormat)
        {
            case VideoFormat.V_PLANE:
                mView.SetVideoFormat(VideoMode.Video2D, local);

                PluginsVideoPlayerManager.OnChangeMovieType(MovieType.Type_2D);
                break;
            case VideoFormat.V_PLANE_SBS:
                mView.SetVideoFormat(VideoMode.Video2D, local);

                PluginsVideoPlayerManager.OnChangeMovieType(MovieType.Type_3DLR);
                break;
            case VideoFormat.V_PLANE_TB:
                mView.SetVideoFormat(VideoMode.Video2D, local);

                PluginsVideoPlayerManager.OnChangeMovieType(MovieType.Type_3DTB);
                break;
            case VideoFormat.V_360:
                mView.SetVideoFormat(VideoMode.Video360, local);

                PluginsVideoPlayerManager.OnChangeMovieType(MovieType.Type_2D);
                break;
            case VideoFormat.V_360_TB:
                mView.SetVideoFormat(VideoMode.Video360, local);

                PluginsVideoPlayerManager.OnChangeMovieType(MovieType.Type_3DTB);
                break;
            case VideoFormat.V_360_SBS:
                mView.SetVideoFormat(VideoMode.Video360, local);

                PluginsVideoPlayerManager.OnChangeMovieType(MovieType.Type_3DLR);
                break;
            // All three 180 variants share the 2D view and the Type_2D layout.
            case VideoFormat.V_180:
                mView.SetVideoFormat(VideoMode.Video2D, local);

                PluginsVideoPlayerManager.OnChangeMovieType(MovieType.Type_2D);
                break;
            case VideoFormat.V_180_SBS:
                mView.SetVideoFormat(VideoMode.Video2D, local);

                PluginsVideoPlayerManager.OnChangeMovieType(MovieType.Type_2D);
                break;
            case VideoFormat.V_180_TB:
                mView.SetVideoFormat(VideoMode.Video2D, local);

                PluginsVideoPlayerManager.OnChangeMovieType(MovieType.Type_2D);
                break;
            default:
                break;
        }

        mView.CurrentVideoPlayBtn.HAaction = BuildPlayControlSturct;
    }

    /// <summary>
    /// Returns true during a pending relogin without showing login, so playback can continue under
    /// the old session.
    /// </summary>
    private bool JudgeIsLogined()
    {
        if (!LoginManager.Instance.IsLoginSuccessed)
        {
            // Otherwise a Login event targeting the PlayView is dispatched and false is returned.
            // Playback then waits for OnLoginSuccess.
            if (LoginManager.Instance.IsRelogin)
            {
                // don't show login view when relogin
                return true;
            }
            VRLogger.Log(TAG + "JudgeIsLogined Login.");
            EventDispatcher.Instance.DispatchEvent(MyEventType.Login, new EnumEventParam(AllView.PlayView));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Local playback does not wait for the first playing frame. It marks the resource as healthy
    /// and stamps the start time and position right away.
    /// </summary>
    private void LocalPlayVideo()
    {
        VRLogger.Log("HA: LocalPlayVideo");
        VRLogger.LogDebug("HA: Record sysTimeOnPlay. [" + System.DateTime.Now.ToString("HH:mm:ss") + "] [OnStartPlaying]");
        VRLogger.LogDebug("HA: onHAerror false [LocalPlayVideo]");
        onHAerror = false;
        SysTimeOnPlay = System.DateTime.Now.ToString("HH:mm:ss");
        RecordCurStartTime();
        RecordSysTimeOnPlay_ms();
        VRLogger.Log(TAG + "local video format is " + mModel.GetVideoFormat());
        SetVideoFormat(mModel.GetVideoFormat(), mModel.IsLocal);
        // There is no URL or authorisation request for a local video, so OnGetPlayUrl is called
        // directly.
        OnGetPlayUrl(null);
    }

    /// <summary>
    /// The 4G toast appears only for online videos after the carrier-data check.
    /// </summary>
    public void PlayVideo()
    {
        if (isNotice4G && !mModel.IsLocal)
        {
            ToastView.ShowToast(StringResource.Get("PlayVideo4GTip"));
        }

        // Lets OnStartPlaying run its one-time setup for this playback.
        onPlayerfirstStartPlaying = true;
        // A preloaded play-back buffer request lets the player skip its own initialisation.
        var req = mModel.GetPreLoadReqData("PlayBackBuffer");
        // With no preloaded request, the player is initialised with the URL and the start position
        // in milliseconds. Online videos also pass the first valid trigger from the URL reply.
        if (req is NullAble)
        {
            int playFromSecond = JudgeRealPlayProcess();
            PluginsVideoPlayerManager.OnInit(mModel.PlayUrl, mModel.IsLocal,
                PluginsVideoPlayerManager.GetDmpListener(), playFromSecond, mModel.IsLocal ? null : mModel.Data.PlayUrlResp.GetFirstValidTrigger(), mView.GetIsPlay360());
            PluginsVideoPlayerManager.SetSurface();
            VRLogger.LogWarning(TAG + "PlayVideo OnInit.");
        }
        else
        {
            VRLogger.LogWarning(TAG + "super speed playVideo.");
            // The preloaded request is marked dirty after it is reused.
            req.SetDirty();
            PluginsVideoPlayerManager.SetSurface();
            PluginsVideoPlayerManager.GetDmpListener().ReStartOnMessage();//onFirstVideoFrameArrivedCallback只执行一次，所以这里执行下
            VRLogger.LogWarning(TAG + "PlayVideo PreLoadOnInit.");
        }

        // Online videos send the start record with the current source volume id. Local videos
        // switch the view into the playing state instead.
        if (!mModel.IsLocal)
        {
            mModel.PlayRecord(START_PLAY_RECORD, mModel.GetSpVolumeId());
        }
        else
        {
            mView.SetIsPlayVideo(PlayVideoType.Play);
        }
    }

    /// <summary>
    /// 360 playback gets the maximum rate, and all other playback gets the 720 rate.
    /// </summary>
    private void OnPrepared(IEventParams IE)
    {
        mView.SetOnPrepared();

        if (mView.GetIsPlay360())
        {
           PluginsVideoPlayerManager.SetMaxRate();
        }
        else
        {
            PluginsVideoPlayerManager.Set720Rate();
        }

        VRLogger.Log("HA: OnPrepared");
        // For local videos the Start analytics and the duration reset happen here. Online videos
        // send Start from OnStartPlaying.
        if (mModel.IsLocal)
        {
            if (!onHAerror)
            {
                AndroidJavaObject v014FullEvent = new HAModel.V014ListsClick(V014Action.TO_PLAY.ToString("D")).AjObj;
                VRLogger.Log("HA: HviEPGViewPresenter OnPosterItemClick " + v014FullEvent);
                HACaller.CallAnalyticsEvent(v014FullEvent);
            }
            BuildPlayControlSturct(V007V018Action.Start);
            HAHelper.curDuration = 0;
        }
    }

    /// <summary>
    /// The error flag blocks further play-control analytics. The pending bookmark is written at the
    /// current position.
    /// </summary>
    private void OnError(IEventParams IE)
    {
        mView.SetOnError();
        VRLogger.Log("HA: onHAerror true [OnError]");
        onHAerror = true;
        // 资源异常，停止timer，不再保存书签记录。
        StopRecordBookmarkRepeatingAndRecordBookmarkNow();
    }

    /// <summary>
    /// Converts the bookmark's start time from seconds to the milliseconds that OnInit expects. For
    /// example, 95 s gives 95,000. Without history or start info it gives 0.
    /// </summary>
    private int JudgeRealPlayProcess()
    {
        int playFromSecond = 0; // ms
        if (mModel.Data.CurrentHistoryData != null && mModel.Data.StartPlayInfo != null)
        {
            playFromSecond = mModel.Data.StartPlayInfo.GetStartPlayTime(); // s
        }
        return playFromSecond * 1000;
    }

    /// <summary>
    /// Sets the anthology view's current episode index.
    /// </summary>
    private void SetCurrentVideoEpisode(IEventParams IE)
    {
        mView.AnthologyViewSetCurrentID((IE as IntEventParam).value);
    }

    /// <summary>
    /// Continue action of the 4G notice. It resumes playback, opens a new timing stretch, and
    /// records that carrier data was accepted, so the question is not asked again.
    /// </summary>
    private void Resume()
    {
        EventDispatcher.Instance.DispatchEvent(MyEventType.PlayEventActionScene, new IntEventParam((int)PlayEventActionScene.click));
        PluginsVideoPlayerManager.OnPlay();
        mView.CurrentVideoPlayBtn.SetSelected();
        EventDispatcher.Instance.DispatchEvent(MyEventType.SetSysTimeOnPlay, new StringEventParam(System.DateTime.Now.ToString("HH:mm:ss")));
        ToastView.ShowToast(StringResource.Get("PlayVideo4GTip"));
        UIMgr.Instance.Noticed4G = true;
    }

    /// <summary>
    /// Acts only while the player reports Playing. Texture updates stop together with the
    /// background pause.
    /// </summary>
    private void PauseVideoBackground()
    {
        if (PluginsVideoPlayerManager.GetPlayerState() == MediaPlayerBase.PlayerState.Playing)
        {
            PluginsVideoPlayerManager.PauseBackground();
            PluginInterface.StopUpdateTexture();
        }
    }

    /// <summary>
    /// Acts only when the player still reports Playing. Texture updates restart before playback
    /// resumes, and a new timing stretch is opened.
    /// </summary>
    private void PlayVideoOnFocus()
    {
        if (PluginsVideoPlayerManager.GetPlayerState() == MediaPlayerBase.PlayerState.Playing)
        {
            PluginInterface.StartUpdateTexture();
            PluginsVideoPlayerManager.OnPlay();
            EventDispatcher.Instance.DispatchEvent(MyEventType.SetSysTimeOnPlay, new StringEventParam(System.DateTime.Now.ToString("HH:mm:ss")));
        }
    }

    //播放完成时调用
    private void SetVideoCompletionInit(IEventParams IE)
    {
        // Sends Finish before the bookmark is written. The view's play-control callback is cleared
        // until the next enable.
        VRLogger.Log("HA: SetVideoCompletionInit");
        BuildPlayControlSturct(V007V018Action.Finish);
        mView.HAReturnAction = null;
        mView.SetVideoCompletionInit();
        // For a drama, the next episode is queued before the bookmark is recorded. The view reopen
        // happens in callbacks, after this method returns.
        if (mModel.IsDrama)
        {
            AutoPlayNextEpisodes();
        }
        // 获取书签信息 Record current progress as bookmark.
        StopRecordBookmarkRepeatingAndRecordBookmarkNow(true);

        // History and start info are cleared so the next episode or replay starts from the
        // beginning.
        mModel.Data.CurrentHistoryData = null;
        mModel.Data.StartPlayInfo = null;
    }

    /// <summary>
    /// Writes the pending bookmark, clears the history used for resuming, resets the drama's
    /// current episode, and sends the exit record for online videos.
    /// </summary>
    public void OnExitPlayView(IEventParams IE)
    {
        StopRecordBookmarkRepeatingAndRecordBookmarkNow();
        mModel.Data.CurrentHistoryData = null;
        mModel.Data.StartPlayInfo = null;
        if (mModel.IsDrama)
        {
            mView.ResetAnthlogyCurrentID();
        }
        if (!mModel.IsLocal)
        {
            mModel.PlayRecord(EXIT_PLAY_RECORD, mModel.GetSpVolumeId());
        }
    }

    /// <summary>
    /// The next episode is the current ID plus 1. Nothing happens when that number is above the
    /// view's maximum; for example, current 3 with maximum 5 plays 4.
    /// </summary>
    private void AutoPlayNextEpisodes()
    {
        // The page view is ended and restarted with the AutoNext source, and the play source is
        // dispatched before the page reopens.
        if ((mView.AnthologyViewGetCurrentID() + 1) > mView.AnthologyViewGetMaxNum())
        {
            return;
        }
        int dramaNum = mView.AnthologyViewGetCurrentID() + 1;
        VRLogger.LogDebug("{Info} leaving_contentId = " + mModel.Data.VodId);
        VRLogger.LogDebug("{Info} leaving_playSourceId = " + HAHelper.GetPlaySourceId());
        AndroidJavaObject pauseEvent = new HAModel.PlayDetailEvent(HAModel.PageViewStatusEnum.ONPAUSE, mModel.Data.VodId, HAHelper.CurPlaySourceType).AjObj;
        HACaller.CallPVEvent(pauseEvent);
        VRLogger.LogDebug("{Info} contentId = " + mModel.Data.VodId);
        AndroidJavaObject resumeEvent = new HAModel.PlayDetailEvent(HAModel.PageViewStatusEnum.ONRESUME, mModel.Data.VodId, HAHelper.GetPlaySourceType(HAModel.PlaySource.AutoNext, mModel.Data.VodId)).AjObj;
        HACaller.CallPVEvent(resumeEvent);
        EventDispatcher.Instance.DispatchEvent(MyEventType.PlayEventPlaySource, new IntEventParam((int)HAModel.PlaySource.AutoNext));
        EventDispatcher.Instance.DispatchEvent(MyEventType.TheNext);

        // The episode ID and the ignore-bookmark flag are applied only after the new page has
        // opened.
        UIMgr.Instance.CloseView(AllView.PlayView, () =>
        {
            UIMgr.Instance.OpenView(AllView.PlayView, null, () =>
            {
                mView.AnthologyViewSetCurrentID(dramaNum); //set current drama num
                EventDispatcher.Instance.DispatchEvent(MyEventType.SetIsIgnoreBookmark, new BoolEventParam(true));
            });
        });
    }

    /// <summary>
    /// A local replay restarts from LocalPlayVideo. An online replay shows loading and asks for
    /// authorisation and URL again, reusing the loaded details.
    /// </summary>
    private void OnReplay(IEventParams IE)
    {
        if (mModel.IsLocal)
        {
            LocalPlayVideo();
        }
        else
        {
            LoadingManager.Instance.ShowLoading();
            GetPlayUrlAndAuthentication();
        }
    }

    /// <summary>
    /// Stores the intent that DealWithHistory and StartPlayVideo read.
    /// </summary>
    private void OnGetStatPlayVideoIntent(IEventParams IE)
    {
        intent = (IE as ObjectEventParam).value as Model.Intent;
    }

    private void ClearIntent(IEventParams IE)
    {
        intent = null;
    }

    /// <summary>
    /// Points the history record at the episode given by the intent.
    /// </summary>
    private void ChangeHistoryDramaVolumInfoIndex(int idx)
    {
        string newVolumId = mModel.Data.VolumeInfos[idx].volumeId;
        string oldVolumId = mModel.Data.CurrentHistoryData.bookmark.volumeId;
        VRLogger.Log("<FromOtherApp>:ChangeHistory, newId = " + newVolumId + ", oldId = " + oldVolumId);
        // A different episode resets the play time to 0. The same episode keeps its saved
        // position.
        if (newVolumId != oldVolumId)
        {
            //volumId is not same, set volumId is new , and set play progress from begining
            mModel.Data.CurrentHistoryData.bookmark.volumeId = newVolumId;
            mModel.Data.CurrentHistoryData.bookmark.playTime = 0;
        }
    }

    /// <summary>
    /// Shows a no-content notice that returns to the previous page, and stops later play-URL
    /// requests.
    /// </summary>
    private void ShowNoContent()
    {
        UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams("NoContent", "OK", ReturnToPrevious, null, 20, null, false), null);
        // InterruptGetPlayUrl makes GetPlayUrlAndAuthentication stop in detail-first order.
        mModel.InterruptGetPlayUrl = true;
    }

    /// <summary>
    /// Chooses the episode from the start info first. An unset ID, -1, falls back to the first
    /// episode, and the model is then told which episode is current.
    /// </summary>
    private void SetAnthologyViewCurrentID()
    {
        if (mModel.Data.StartPlayInfo != null)
        {
            mView.AnthologyViewSetCurrentID(mModel.Data.StartPlayInfo.GetStartPlayDramaNum());
        }
        if (mView.AnthologyViewGetCurrentID() == -1)
        {
            mView.AnthologyViewSetCurrentID(0);
        }
        // This runs for movies too, with the anthology view's current ID.
        mModel.GuestSitcomList(mModel.GetVideoId(), mView.AnthologyViewGetCurrentID());
    }

    /// <summary>
    /// Applies any intent from another app to the episode choice, then derives the start info and
    /// the episode ID.
    /// </summary>
    private void DealWithHistory()
    {
        VRLogger.Log(TAG + "DealWithHistory.");
        // Without an intent, only the bookmark decides where playback starts.
        if (intent != null)
        {
            if (mModel.IsDrama)
            {
                VRLogger.Log("<FromOtherApp>: media is drama.will check index from url");
                GetDramaIndex();
            }
            else
            {
                VRLogger.Log("<FromOtherApp>: media is movie.ignore index and play from begining or history");
                intent.index = int.MinValue;
                intent.episode = int.MinValue;
            }

            // A valid index either rewrites the history record to that episode or sets the
            // anthology ID directly when there is no history.
            if (intent.index >= 0)
            {
                if (mModel.Data.CurrentHistoryData != null)
                {
                    ChangeHistoryDramaVolumInfoIndex(intent.index);
                    VRLogger.Log("<FromOtherApp>:have history,change history index :" + intent.index);
                }
                else
                {
                    mView.AnthologyViewSetCurrentID(intent.index);
                    VRLogger.Log("<FromOtherApp>:no history,change index :" + intent.index);
                }
            }
            else if (mModel.IsDrama)
            {
                VRLogger.LogWarning("<FromOtherApp>:media is drama ,but get no legal index.will play from begining or history");
            }
        }
        // In detail-first order, the model's details-page step runs next; DetailsPageInit then
        // requests the authorisation and URL.
        CalculateStartPlayInfo();
        SetAnthologyViewCurrentID();
        if (isNeedGetVodDetail)
        {
            mModel.VideoDetailsPageInit();
        }
    }

    /// <summary>
    /// A drama without volumes shows no content. Otherwise an index outside the volume range is
    /// replaced by a lookup of the intent's episode number.
    /// </summary>
    private void GetDramaIndex()
    {
        if (mModel.Data.CurrentVodInfo.volume == null)
        {
            ShowNoContent();
            return;
        }

        // The index is valid when it lies in the range 0 to volume count minus 1.
        if (intent.index >= 0 && (mModel.Data.CurrentVodInfo.volume.Length > intent.index))
        {
            VRLogger.Log("<FromOtherApp>:GetDramaIndex:get a legal index form index.");
        }
        else
        {
            if (mModel.Data.CurrentVodInfo.volume.Length <= intent.index)
            {
                VRLogger.LogWarning(TAG + "<FromOtherApp>:GetDramaIndex index is bigger than volumes.");
            }
            VRLogger.LogWarning("<FromOtherApp>:url index is null or less than zero or is not a number, will check episode");
            intent.index = int.MinValue;

            // The lookup matches volumeIndex with the episode. For example, with 10 volumes, index
            // 12 is dropped, and episode 7 selects the first volume whose volumeIndex is 7.
            if (intent.episode >= 0)
            {
                int tempIndex = -1;
                for (int i = 0; i < mModel.Data.CurrentVodInfo.volume.Length; i++)
                {
                    if (mModel.Data.CurrentVodInfo.volume[i].volumeIndex == intent.episode)
                    {
                        VRLogger.Log("<FromOtherApp>:GetDramaIndex:get a legal index form episode.");
                        tempIndex = i;
                        intent.index = i;
                        break;
                    }
                }

                // An episode with no match is cleared too, so the play starts from the beginning
                // or from history.
                if (tempIndex == -1)
                {
                    VRLogger.LogWarning(TAG + "<FromOtherApp>:GetDramaIndex: get no index for this episode:" + intent.episode);
                    intent.episode = int.MinValue;
                }
            }
            else
            {
                VRLogger.LogWarning("<FromOtherApp>:url episode is is null or less than zero or is not a number");
            }
        }
    }
}

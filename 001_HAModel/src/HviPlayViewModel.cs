using UnityEngine;
using System;
using System.Collections.Generic;
using PluginsTools;

#region PlayViewModel
/// <summary>
/// This is the Model that manage and retain data for the corresponding view. 
/// There should only have one ViewModel corresponding to to each view. And the Model can notify the view for changed by OnUpdateView.
/// The Model's implementation should not depend on any UI components, that it can also test by unit test framework. HV's pattern is a
/// variable of Model-View-Presenter(MVP).
/// </summary>
public class HviPlayViewModel : ModelBase, IHviPlayViewModel
{
    /// <summary>
    /// Holds all state the view reads; the properties below only forward to it.
    /// </summary>
    protected HviPlayViewModelData data = new HviPlayViewModelData();
    private const string VIDEO_SDK_GETVOD_DETAIL = "getVodDetail";
    private const string VIDEO_SDK_GETRECM_VODLIST = "getRecmVodList";
    private const string VIDEO_SDK_PLAY_RECORD = "playRecord";
    private const string VIDEO_SDK_GET_PLAYAUTH = "getPlayAuth";
    private const string VIDEO_SDK_GET_CORRECT_MEDIA_FILELD = "getCorrectMediaFileId";
    private const int FirstVod = 0;
    /// <summary>
    /// JudgeOpenNoticeViewFromVolumeSourceInfo treats any source whose spId differs from this value
    /// as not playable.
    /// </summary>
    private const int SPID = 2;
    private const string TAG = "[HviPlayViewModel]:";
    /// <summary>
    /// CanNotPlayHDR compares this with the brief info's stationTag.
    /// </summary>
    private const string HDR = "2";
    /// <summary>
    /// Episode index set by GuestSitcomList; SetVolumeSourceInfo uses it to pick the volume for
    /// dramas, and 0 picks the first.
    /// </summary>
    private int sitcomOffset = 0;
    private string lastVideoId = string.Empty;//缓存videoId

    /// <summary>
    /// Call index of the last accepted detail response; the VideoDetailsPageInit event carries it
    /// so listeners can tell which response the init belongs to.
    /// </summary>
    private long curGetVoidDetailCallIndex = 0;
    /// <summary>
    /// Index of the outstanding getVodDetail call; OnGetVodDetail drops any response carrying
    /// another index.
    /// </summary>
    public long currentVideoSDKGetVodDetailCallIndex { get; private set; }
    /// <summary>
    /// Index of the outstanding getPlayAuth call; OnGetPlayAuth drops any response carrying another
    /// index.
    /// </summary>
    public long currentVideoSDKGetPlayUrlRespCallIndex { get; private set; }

     /// <summary>
     /// 初始化播放页重置上次播放页的变量值
     /// </summary>
    public void InitDataBeforeRequestData()
    {
        // Resetting to -1 means no response left over from an earlier page matches until a new
        // request stores its own index, unless the SDK itself hands out -1.
        currentVideoSDKGetVodDetailCallIndex = -1;
        currentVideoSDKGetPlayUrlRespCallIndex = -1;
    }

    /// <summary>
    /// Static, so every instance shares one SDK helper.
    /// </summary>
    protected static PluginsTools.IVideoSDKHelper videoSDKHelper = PluginsTools.VideoSDKManager.GetVideoSDKHelper();

    /// <summary>
    /// When true, VideoDetailsPageInit returns at once; every accepted detail response resets it to
    /// false.
    /// </summary>
    public bool InterruptGetPlayUrl { get; set; }


    /// <summary>
    /// Source chosen for playback, set by JudgeShouldGetVodDetail or SetVolumeSourceInfo and
    /// cleared on each accepted detail response; GetPlayAuth and
    /// JudgeOpenNoticeViewFromVolumeSourceInfo read it without a null check, so it must be set
    /// first.
    /// </summary>
    private LanroVel.VolumeSourceInfo volumeSourceInfo;

    public HviPlayViewModelData Data
    {
        get { return data; }
    }

    public bool IsLocal
    {
        get { return data.IsLocal; }
    }

    public bool IsDrama
    {
        get { return data.IsDrama; }
    }

    public string PlayUrl
    {
        get { return data.PlayUrl; }
    }
    

    public VideoFormat GetVideoFormat()
    {
        return data.GetVideoFormat();
    }

    public string GetVideoId()
    {
        return data.GetVideoId();
    }

    /// <summary>
    /// Gives an empty string while no source is chosen.
    /// </summary>
    public string GetSpVolumeId()
    {
        if(volumeSourceInfo == null)
        {
            return string.Empty;
        }
        return volumeSourceInfo.spVolumeId;
    }

    public LanroVel.VolumeSourceInfo GetVolumeSourceInfo()
    {
        return volumeSourceInfo;
    }

    /// <summary>
    /// Returns false when brief info alone yields a usable source, so the caller can skip the
    /// detail request. Only a non-drama with sources on its first volume qualifies. The source must
    /// come back with both spVolumeId and mediaId, and in that case the first volume and the source
    /// are stored as a side effect. Every other case returns true.
    /// </summary>
    public bool JudgeShouldGetVodDetail()
    {
        bool result = true;
        if (Data.HviVodBriefInfo != null
            && !Data.IsDrama
            && Data.HviVodBriefInfo.volume != null
            && Data.HviVodBriefInfo.volume.Length > 0
            && Data.HviVodBriefInfo.volume[0].volumeSourceInfos != null)
        {
            // The sources go to Java as a JSON array, and the Java method returns the one source
            // that suits the device as JSON.
            string volumeSourceInfoArrayStr = StringTools.ToJsonArray<LanroVel.VolumeSourceInfo[]>(Data.HviVodBriefInfo.volume[0].volumeSourceInfos);
            //通过视频固件过滤source URI List
            AndroidJavaClass utilClass = JavaUtils.GetJavaUtilClass();
            string strVSourceInfo = utilClass.CallStatic<string>(VIDEO_SDK_GET_CORRECT_MEDIA_FILELD, volumeSourceInfoArrayStr);
            LanroVel.VolumeSourceInfo vSourceInfo = JsonUtility.FromJson<LanroVel.VolumeSourceInfo>(strVSourceInfo);
            VRLogger.LogDebug(TAG + "filter volumeSourceInfo result: " + strVSourceInfo);
            if (vSourceInfo != null
                && !string.IsNullOrEmpty(vSourceInfo.spVolumeId)
                 && !string.IsNullOrEmpty(vSourceInfo.mediaId))
            {
                result = false;//存储VolumeInfo
                Data.CurrentVolumInfo = Data.HviVodBriefInfo.volume[0];
                volumeSourceInfo = vSourceInfo;
            }
        }

        return result;
    }

    private static Action hf;

    private Action cacheAction;
    Action detailAction = null;
    /// <summary>
    /// 获取点播详情信息
    /// </summary>
    public void GetVodDetail()
    {
        // The retry action is handed to failure notices so a retry reissues this request; it is
        // cleared once a detail response succeeds.
        if (detailAction != GetVodDetail)
        {
            detailAction = GetVodDetail;
        }

        // A NullAble result means no preload exists for this key, so the SDK is called directly.
        PreLoadReqData reqData = GetPreLoadReqData(VIDEO_SDK_GETVOD_DETAIL);
        if (reqData is NullAble)
        {
            VRLogger.Log(TAG + "normal getVodDetail.");
            // The returned index is stored so OnGetVodDetail accepts only this call's response,
            // and the event lets other listeners track that index.
            currentVideoSDKGetVodDetailCallIndex = videoSDKHelper.Call(
                VIDEO_SDK_GETVOD_DETAIL, OnGetVodDetail, data.VodId);/*videoId*/
            EventDispatcher.Instance.DispatchEvent(MyEventType.UpdateVideoSDKGetVodDetailCallIndex,
                            new LongEventParam(currentVideoSDKGetVodDetailCallIndex));
        }
        else
        {
            // Adopting the preloaded request's index lets its result pass the index check in
            // OnGetVodDetail.
            currentVideoSDKGetVodDetailCallIndex = reqData.CallIndex;
            EventDispatcher.Instance.DispatchEvent(MyEventType.UpdateVideoSDKGetVodDetailCallIndex,
                            new LongEventParam(currentVideoSDKGetVodDetailCallIndex));

            // If the preload is still in flight, the callback is attached to it; otherwise the
            // cached result is delivered at once and the entry is marked dirty.
            if (reqData.State == PreLoadReqState.Reqesting)
            {
                VRLogger.Log(TAG + "speed getVodDetail waiting request callback!");
                reqData.SetCallBackAction(OnGetVodDetail);
            }
            else
            {
                VRLogger.Log(TAG + "speed getVodDetail!");
                OnGetVodDetail(reqData.GetCallbackResult().Result, reqData.GetCallbackResult().CallIndex);
                reqData.SetDirty();
            }
        }
    }

    private void OnGetVodDetail(string result, long callIndex)
    {
        // The check order matters: stale responses go first, then an inactive view, and only after
        // both is data overwritten.
        if (currentVideoSDKGetVodDetailCallIndex != callIndex)
        {
            VRLogger.Log(TAG + "OnGetVodDetail, out time getVodDetail response.");
            return;
        }

        if (!IsActive())
        {
            VRLogger.LogWarning(TAG + "getVodDetail get, playView is closing or disactive.");
            return;
        }

        VRLogger.Log(TAG + "OnGetVodDetail.");
        data.VodDetail = JsonUtility.FromJson<LanroVel.VodDetail>(result);
        curGetVoidDetailCallIndex = callIndex;

        // A null parse or a failed request hands the data and the retry action to
        // Utils.IsVodCanPlay; a content-not-exist code also clears the history data first.
        if (data.VodDetail == null || !data.VodDetail.GetReqSuccess())
        {
            if (data.VodDetail != null)
            {
                GetVodDetailErrorDo(data.VodDetail.retCode);
            }
            Utils.IsVodCanPlay(data, detailAction);
            return;
        }

        if (data.VodDetail.IsErrorData())
        {
            // -999 is the same code OnGetPlayAuth reports when its response cannot be parsed.
            Utils.GetDataFailedNotice(-999, detailAction);
            return;
        }

        detailAction = null;
        // Only the first vodInfo is used. volumeSourceInfo is cleared so SetVolumeSourceInfo picks
        // the source afresh from this detail.
        data.CurrentVodInfo = data.VodDetail.vodInfo[0];
        data.VolumeInfos = data.CurrentVodInfo.volume;
        volumeSourceInfo = null;
        InterruptGetPlayUrl = false;

        //fill HviVodBriefInfo by vodinfo
        FillVodBriefInfoByVodInfo();

        EventDispatcher.Instance.DispatchEvent(MyEventType.OnGetVodDetail);
    }
    
    public void VideoDetailsPageInit()
    {
        // The page-init event is dispatched only when no notice view was opened; otherwise only a
        // log line is written.
        if (InterruptGetPlayUrl) return;
        SetVolumeSourceInfo();
        if (!JudgeOpenNoticeViewFromVolumeSourceInfo())
        {
            EventDispatcher.Instance.DispatchEvent(MyEventType.VideoDetailsPageInit, new LongEventParam(curGetVoidDetailCallIndex));
        }else
        {
            VRLogger.Log(TAG + "something error happen OnGetVodDetail.");
        }
    }

    /// <summary>
    /// Returns true when a notice was opened and playback should not go on. A foreign spId gives
    /// "NoCopyRight", or "SystemError" when both spVolumeId and mediaId are empty. For example,
    /// spId 2 with audio type 0 returns false and opens nothing, while spId 2 with a nonzero audio
    /// type passes that type to Utils.IsAudioCanPlay and returns true.
    /// </summary>
    public bool JudgeOpenNoticeViewFromVolumeSourceInfo()
    {
        bool result =false;
        if (volumeSourceInfo.spId != SPID)
        {
            string contentKey = "NoCopyRight";
            if (string.IsNullOrEmpty(volumeSourceInfo.spVolumeId) && string.IsNullOrEmpty(volumeSourceInfo.mediaId))
            {
                contentKey = "SystemError";
            }
            DataErrorNoticeView(contentKey);
            result = true;
        }else
        {
            int audioType = PlayUtil.SupportHistenOrDolby(volumeSourceInfo);
            VRLogger.Log(TAG + "JudgeOpenNoticeViewFromVolumeSourceInfo, audioCanPlay = " + audioType);
            if (audioType != 0)
            {
                Utils.IsAudioCanPlay(audioType);
                result = true;
            }
        }

        return result;
    }

    private void DataErrorNoticeView(string contentKey)
    {
       // The notice's button dispatches ReturnToPrevious, sending the user back from the play
       // page.
       UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams(
            contentKey,
            "OK",
            () => { EventDispatcher.Instance.DispatchEvent(MyEventType.ReturnToPrevious); }), null);
    }

    /// <summary>
    /// 缓存当前集数及videoId.
    /// </summary>
    /// <param name="offset"></param>
    public void GuestSitcomList(string videoId,int offset)
    {
        if(lastVideoId != videoId)
        {
            lastVideoId = videoId;
        }

        // The stored offset takes effect only at the next SetVolumeSourceInfo call.
        this.sitcomOffset = offset;
    }

    /// <summary>
    /// Requires CurrentVodInfo, so it runs after a successful detail response. A drama uses the
    /// volume at sitcomOffset, for example offset 3 gives volume[3].volumeSourceInfos[0]; anything
    /// else uses volume 0. The first source of the chosen volume is always taken.
    /// </summary>
    public void SetVolumeSourceInfo()
    {
        if (IsDrama)
        {
            volumeSourceInfo = data.CurrentVodInfo.volume[sitcomOffset].volumeSourceInfos[0];
            data.CurrentVolumInfo = data.CurrentVodInfo.volume[sitcomOffset];
        }
        else
        {
            volumeSourceInfo = data.CurrentVodInfo.volume[0].volumeSourceInfos[0];
            data.CurrentVolumInfo = data.CurrentVodInfo.volume[0];
        }

        VRLogger.LogDebug("<SetVolumeSourceInfo>:volumeSourceInfo" + JsonUtility.ToJson(volumeSourceInfo));
    }

    /// <summary>
    /// 获取播放授权动作
    /// </summary>
	public void GetPlayAuth()
    {
        // Same preload-or-direct choice as GetVodDetail, keyed by the play-auth method name.
        PreLoadReqData reqData = GetPreLoadReqData(VIDEO_SDK_GET_PLAYAUTH);
        if (reqData is NullAble)
        {
            VRLogger.Log(TAG + "normal getPlayAuth.");
            // The PlayView preload task is unregistered before the direct call, so later lookups
            // no longer find it.
            PreLoadRequestMgr.GetInstance().UnResisterReqTask(AllView.PlayView.ToString());

            // The index is queued with HVIReqSyncManager in both branches; OnGetPlayAuth later
            // reports the result code for it through AfterCallBackUpdate.
            currentVideoSDKGetPlayUrlRespCallIndex = videoSDKHelper.Call(
            VIDEO_SDK_GET_PLAYAUTH,
            OnGetPlayAuth, data.VodId, volumeSourceInfo.spVolumeId, volumeSourceInfo.mediaId);

            //存储callIndex。
            HVIReqSyncManager.Instance.Enqueue(VIDEO_SDK_GET_PLAYAUTH, currentVideoSDKGetPlayUrlRespCallIndex);
        }else
        {
            currentVideoSDKGetPlayUrlRespCallIndex = reqData.CallIndex;
            //存储callIndex。
            HVIReqSyncManager.Instance.Enqueue(VIDEO_SDK_GET_PLAYAUTH, currentVideoSDKGetPlayUrlRespCallIndex);
            if (reqData.State == PreLoadReqState.Reqesting)
            {
                VRLogger.Log(TAG + "speed getPlayAuth waiting request callback!");
                reqData.SetCallBackAction(OnGetPlayAuth);
            }
            else
            {
                VRLogger.Log(TAG + "speed getPlayAuth!");
                OnGetPlayAuth(reqData.GetCallbackResult().Result, reqData.GetCallbackResult().CallIndex);
                reqData.SetDirty();
            }
        }

        // Dispatched in both branches, after any cached result has already been handled.
        EventDispatcher.Instance.DispatchEvent(MyEventType.UpdateVideoSDKGetPlayAuthCallIndex,
                new LongEventParam(currentVideoSDKGetPlayUrlRespCallIndex));
    }

    /// <summary>
    /// 获取播放授权响应
    /// </summary>
    /// <param name="result"></param>
	private void OnGetPlayAuth(string result,long callIndex)
    {
        if (currentVideoSDKGetPlayUrlRespCallIndex != callIndex)
        {
            VRLogger.Log(TAG + "OnGetPlayAuth, out time OnGetPlayAuth response.");
            return;
        }

        if (!IsActive())
        {
            VRLogger.LogWarning(TAG + "getPlayAuth get, playView is closing or disactive.");
            return;
        }

        VRLogger.LogDebug(TAG + "OnGetPlayAuth，callBack.");
        LanroVel.PlayVodResp playUrlResp = JsonUtility.FromJson<LanroVel.PlayVodResp>(result);
        data.PlayUrlResp = playUrlResp;
        VRLogger.Log(TAG + "OnGetPlayAuth,retCode = " + (playUrlResp != null ? playUrlResp.retCode.ToString() : "null"));
        // The code is -999 when the response cannot be parsed, otherwise it comes from
        // Utils.GetErrorCode; it is reported to the sync manager whether authorization succeeded
        // or not.
        int retCode = (playUrlResp != null) ? Utils.GetErrorCode(playUrlResp) : -999;
        HVIReqSyncManager.Instance.AfterCallBackUpdate(VIDEO_SDK_GET_PLAYAUTH, retCode, callIndex);
        if (playUrlResp == null || !playUrlResp.GetReqSuccess())
        {
            VRLogger.Log(TAG + "Play authorization failed.");
            // payType comes from the detail when one was fetched, else from brief info, which
            // covers the path where the detail request was skipped.
            int payType = (data.CurrentVodInfo != null) ? data.CurrentVodInfo.payType : data.HviVodBriefInfo.payType;
            Utils.AuthFailedNotice(retCode, payType);
        }
        else
        {
            VRLogger.Log(TAG + "Play authorization success.");
            EventDispatcher.Instance.DispatchEvent(MyEventType.PlayAuthentication);
        }
    }

    /// <summary>
    /// 获取推荐的点播列表
    /// </summary>
    /// <param name="contentId">推荐基准的片id</param>
    /// <param name="pageSize">想要获得的数据数量（内部有校正如果填0则默认为6个）</param>
    /// <param name="picType">需要的图片款型请参考竖版1横版2 中心版3（文档里存在无中心版3，所以用preview无中心来做默认值）</param>
    /// <param name="pageNum">页数，默认为0表示第一页</param>
    /// <param name="entrance">
    /// 入口类型 为1表示PPS图片详情 0-观影历史 2-全景投屏； 
    /// 1：内容关联推荐   但用此值 2020/03/26  都做获猜测喜欢推荐
    /// 同看历史和全景投屏目前走的是猜测喜欢的推荐逻辑，，ContentRelated为内容关联推荐；〇-Nothings
    /// 猜测双欢 猜你喜欢 看相邻
    /// </param>
    /// <returns>jsonBean</returns>
    public void GetRecommondVodList(
        string contentId,
        int pageSize,
        LanroVel.PicType picType = LanroVel.PicType.Horizontal,
        int pageNum = 0,
        LanroVel.Entrance entrance = LanroVel.Entrance.ContentRelated)
    {
        VRLogger.Log(TAG + "GetRecommondVodList.");
        // The returned index is not stored, so OnGetRecmVodList filters neither stale responses
        // nor an inactive view; listeners get the index through the event.
        long callIndex = videoSDKHelper.Call(VIDEO_SDK_GETRECM_VODLIST,
           OnGetRecmVodList, null/*传null，直接接口实现逻辑从数据中获取*/, contentId,
           (int)entrance, pageSize,
           (int)picType, pageNum);

        //更新。
        EventDispatcher.Instance.DispatchEvent(MyEventType.UpdateVideoSDKGetRecommendVodListIndex,
            new LongEventParam(callIndex));

    }

    /// <summary>
    /// 回调
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    private void OnGetRecmVodList(string result, long callIndex)
    {
        // The parsed value is stored even when invalid. The event fires only when retCode is 0 and
        // the first vod group has a non-empty list.
        data.RecmSubject = JsonUtility.FromJson<LanroVel.RecmSubject>(result);
        if (data.RecmSubject == null
            || data.RecmSubject.vods == null
            || data.RecmSubject.vods.Length == 0
            || data.RecmSubject.vods[0].vodList == null
            || data.RecmSubject.vods[0].vodList.Length == 0
            || data.RecmSubject.retCode != 0)
        {
            VRLogger.LogError("RecmSubject is null！！！");
            return;
        }
        else
        {
            EventDispatcher.Instance.DispatchEvent(MyEventType.GetRecommendVodList,
            new LongEventParam(callIndex));

        }
    }

    public long QueryOneBookmark(string vodId)
    {
        // Returns the query's call index; the result arrives later in OnQueryBookmarkEnd.
        return HistoryPresenter.QueryBookmark(vodId, OnQueryBookmarkEnd);
    }

    public void OnQueryBookmarkEnd(string result, long index)
    {
        // CurrentHistoryData is set only when parsing succeeds and the record has a bookmark, a
        // vodInfo and a non-empty vodId. A parse exception is logged and counts as no bookmark.
        if (string.IsNullOrEmpty(result))
        {
            VRLogger.LogWarning("[HviPlayViewModel]:[OnQueryBookmarkEnd]: query data is empty.");
            data.CurrentHistoryData = null;
        }else
        {
            VRLogger.LogDebug("[HviPlayViewModel]:OnQueryBookmarkEnd callBack.");
            HistoryRecord bookmarkBean = null;
            try
            {
                AggregationPlayHistory onlineBookmark = JsonUtility.FromJson<AggregationPlayHistory>(result);
                VRLogger.Log("[HviPlayViewModel]:OnQueryBookmarkEnd, playTime = " + onlineBookmark.progressTime);
                bookmarkBean = HistoryLogic.ConvertBookmarkFromOnlineToLocal(onlineBookmark);
            }
            catch (Exception ex)
            {
                VRLogger.LogError(ex.Message);
            }

            if (bookmarkBean != null
                && bookmarkBean.bookmark != null
                && bookmarkBean.vodInfo != null
                && !string.IsNullOrEmpty(bookmarkBean.bookmark.vodId))
            {
                data.CurrentHistoryData = bookmarkBean;
                VRLogger.LogWarning("[HviPlayViewModel]:[OnQueryBookmarkEnd]: bookmark playTime = " + bookmarkBean.bookmark.playTime);
            }
            else
            {
                data.CurrentHistoryData = null;
                VRLogger.LogWarning("[HviPlayViewModel]:[OnQueryBookmarkEnd]: bookmark is null.");
            }
        }
        // Dispatched in every case, with the raw result string and not the converted record.
        EventDispatcher.Instance.DispatchEvent(MyEventType.GetHistoryPanelData,
        new StringEventParam(result));
    }

    #region Util.
    private bool IsActive()
    {
        // The view counts as active while its gameObject is active and the PlayView is not
        // closing.
        return gameObject.activeSelf && UIMgr.Instance.GetClosingView(AllView.PlayView) == false;
    }
    #endregion

    #region 同看记录

    /// <summary>
    /// 同看记录接口，插入，remove会调用defaultKey的接口
    /// </summary>
    /// <param name="recordType">1：HiVR sdk id  2,: vod id</param>
    /// <param name="videoID">当前视频的id</param>
    public void PlayRecord(string recordType, string videoID)
    {
        // No callback is passed and the returned index is discarded, so the outcome is not
        // observed here.
        videoSDKHelper.Call(VIDEO_SDK_PLAY_RECORD,
        recordType,
        videoID);
    }
    #endregion

    /// <summary>
    /// 清理缓存
    /// </summary>
    public void CleanHviPlayViewData()
    {
        // Only the brief info is cleared, and everything else in data stays.
        data.HviVodBriefInfo = null;
    }

    private void GetVodDetailErrorDo(int retCode)
    {
        // Content that no longer exists makes any stored history entry for it useless, so it is
        // dropped.
        if (retCode == LanroVel.PublicErrorCode.CONTENT_NOT_EXIST)
        {
            Data.CurrentHistoryData = null;
        }
    }

    public bool CanNotPlayHDR()
    {
        VRLogger.LogDebug("isDeviceSupportHDR:" + AbstractPlatformUtils.GetPlatformUtils().isDeviceSupportHDR()
            + "; vod stationTag : " + (data.HviVodBriefInfo != null ? data.HviVodBriefInfo.stationTag : "null == data.HviVodBriefInfo"));
        // True only when brief info exists, its stationTag equals HDR and the device lacks HDR
        // support; null brief info gives false.
        return data.HviVodBriefInfo != null
             && HDR.Equals(data.HviVodBriefInfo.stationTag)
             && !AbstractPlatformUtils.GetPlatformUtils().isDeviceSupportHDR();
    }

    /// <summary>
    /// 获取访问数据。
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public PreLoadReqData GetPreLoadReqData(string key)
    {
        // Starts from a null-object entry, so when no PlayView preload task exists, callers see a
        // NullAble value rather than null.
        PreLoadReqData reqData = new NullPreLoadReqData(string.Empty);
        PreRequestTask task = PreLoadRequestMgr.GetInstance().GetPreReqTask(AllView.PlayView.ToString());
        if (task != null)
        {
            reqData = task.GetPreLoadData(key);
        }

        return reqData;
    }

    /// <summary>
    /// 通过接口数据填充视频基本信息。
    /// </summary>
    private void FillVodBriefInfoByVodInfo()
    {
        // Copies the detail's fields into the existing brief info object; nothing is done when
        // either side is null.
        if (data.CurrentVodInfo != null
                && data.HviVodBriefInfo != null)
        {
            data.CurrentVodInfo.GetVodBriefInfo(data.HviVodBriefInfo);
        }
    }
}
#endregion

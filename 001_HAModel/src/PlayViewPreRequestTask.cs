/*
 * Preloads what is needed to start playing one video, as a chain of PreLoadReqData steps: an
 * optional detail request, then the history query, then play authorization, then player start.
 * Each step's inner callback parses the JSON result, stores it in this task's fields and creates
 * the next step. It links that step by setting the previous step's NextReqName, so PreLoadReqData
 * starts it once the callback returns true; a false return ends the chain. The fields fill in
 * order: curVodInfo and volumeInfos from details, currentHistoryData and startPlayInfo from
 * history, volumeSourceInfo from the Java filter or the details, and playUrlResp from
 * authorization.
 */
using UnityEngine;

using LanroVel;
using PluginsTools;

public class PlayViewPreRequestTask : PreRequestTask
{

    private const string TAG = "[PlayViewPreRequestTask]:";

    /// <summary>
    /// This name is the key in PreLoadRequestMgr, so a new PlayView task replaces the previous one.
    /// </summary>
    private static readonly string DEFAULT_TASK_NAME = AllView.PlayView.ToString();

    /// <summary>
    /// 查询媒资信息
    /// </summary>
    private const string VIDEO_SDK_GET_CORRECT_MEDIA_FILELD = "getCorrectMediaFileId";

    #region vod basic info
    private LanroVel.VodBriefInfo vodBriefInfo;

    private LanroVel.VolumeSourceInfo volumeSourceInfo;
    #endregion
    private bool isIgnoreBookmark;

    private HistoryRecord currentHistoryData;

    private LanroVel.VolumeInfo[] volumeInfos;

    /// <summary>
    /// 当前点击的影片信息（可能会通过详情请求补充分辨率，码流信息）
    /// </summary>
    private LanroVel.VodInfo curVodInfo;

    #region 开始播放信息
    private Bookmark.StartPlayInfo startPlayInfo;

    private LanroVel.PlayVodResp playUrlResp;
    #endregion

    /// <summary>
    /// A null brief info or an empty vodId leaves vodBriefInfo null, and StartPreReqTask then does
    /// nothing.
    /// </summary>
    public PlayViewPreRequestTask(VodBriefInfo vodBriefInfo, bool isIgnoreBookmark = false) : base(DEFAULT_TASK_NAME)
    {
        if (vodBriefInfo == null || string.IsNullOrEmpty(vodBriefInfo.vodId))
        {
            VRLogger.Log($"{TAG}vodBriefInfo is null or vodId is nullempty,don't start preLoadData.");
            return;
        }

        this.vodBriefInfo = vodBriefInfo;

        this.isIgnoreBookmark = isIgnoreBookmark;
    }

    //开始请求
    public override void StartPreReqTask()
    {
        base.StartPreReqTask();

        if (vodBriefInfo == null)
        {
            VRLogger.Log($"{TAG}vodBriefInfo is null, can't start preload play data!");
            return;
        }


        // The detail request comes first unless a usable source can be picked straight from the
        // brief info.
        if (GetVodDetailFirst())
        {
            StartFirstGetVodDetailTask();
        }
        else
        {
            StartFirstGetPlayAuthTask();
        }
    }

    /// <summary>
    /// 首先开启详情请求
    /// </summary>
    /// <returns></returns>
    private bool GetVodDetailFirst()
    {
        // Returns false, and sets volumeSourceInfo, only for a non-drama item that has a first
        // volume with a source list, and only when the filter returns a source with both
        // spVolumeId and mediaId. Every other case needs the details first.
        bool firstRequest = true;
        if (vodBriefInfo != null && (!IsDrama()) && vodBriefInfo.volume != null && vodBriefInfo.volume.Length > 0 && vodBriefInfo.volume[0].volumeSourceInfos != null)
        {
            // The first volume's sources go to the static Java method getCorrectMediaFileId as a
            // JSON array. Its JSON reply is parsed back into one VolumeSourceInfo.
            string arrayStr = StringTools.ToJsonArray(vodBriefInfo.volume[0].volumeSourceInfos);
            string filterResult = JavaUtils.GetJavaUtilClass().CallStatic<string>(VIDEO_SDK_GET_CORRECT_MEDIA_FILELD, arrayStr);
            VolumeSourceInfo filterSourceInfo = JsonUtility.FromJson<VolumeSourceInfo>(filterResult);
            VRLogger.LogDebug("[PlayViewPreRequestTask]:filter volumeSourceInfo end.");
            if (filterSourceInfo != null && !string.IsNullOrEmpty(filterSourceInfo.spVolumeId) && !string.IsNullOrEmpty(filterSourceInfo.mediaId))
            {
                firstRequest = false;
                this.volumeSourceInfo = filterSourceInfo;
            }
        }

        return firstRequest;
    }

    /// <summary>
    /// 首先开始获取授权
    /// </summary>
    private void StartFirstGetPlayAuthTask()
    {
        VRLogger.Log($"{TAG}StartFirstGetPlayAuthTask.");
        if (volumeSourceInfo != null)
        {
            // This path skips the detail request. History is queried directly, and its callback
            // builds the authorization step.
            PreLoadReqData getHistory = CreateQueryHistoryPreLoadReq();
            getHistory.SetInnerCallBackAction(OnQueryBookmarkEnd);
            getHistory.StartPreReqData();
        }
        else
        {
            VRLogger.Log($"{TAG}StartFirstGetPlayAuthTask, volumeSourceInfo is null.");
        }
    }


    /// <summary>
    /// 首先开始获取详情
    /// </summary>
    private void StartFirstGetVodDetailTask()
    {
        VRLogger.Log($"{TAG}StartFirstGetVodDetailTask.");
        PreLoadReqData getVodDetail = CreateGetVodDetailReq();
        PreLoadReqData queryHistory = CreateQueryHistoryPreLoadReq();

        // Only the detail step is started here. The history step runs through this NextReqName
        // after OnGetVodDetail returns true.
        getVodDetail.NextReqName = queryHistory.ReqName;

        getVodDetail.SetInnerCallBackAction(OnGetVodDetail);
        queryHistory.SetInnerCallBackAction(OnQueryBookmarkEnd);
        getVodDetail.StartPreReqData();

    }

    /// <summary>
    /// 创建查询详情请求
    /// </summary>
    /// <returns></returns>
    private PreLoadReqData CreateGetVodDetailReq()
    {
        PreLoadReqData preLoadReqData = new PreLoadReqData(GetVodDetailRequest.VIDEO_SDK_GETVOD_DETAIL);
        // Listing the step in PreLoadReqs lets GetPreLoadData find it by name and lets
        // ClearPreLoadData mark it dirty.
        this.PreLoadReqs.Add(preLoadReqData);
        // The SDK reply goes to this step's OnPreReqDataCallBack, which then calls the inner
        // callback set by the caller.
        preLoadReqData.BaseReq = new GetVodDetailRequest(this.vodBriefInfo.vodId, preLoadReqData.OnPreReqDataCallBack);
        preLoadReqData.PreReqTask = this;
        return preLoadReqData;
    }

    /// <summary>
    /// 创建查询收藏历史请求
    /// </summary>
    /// <returns></returns>
    private PreLoadReqData CreateQueryHistoryPreLoadReq()
    {
        PreLoadReqData data = new PreLoadReqData(GetOneHistoryRequest.VIDEO_SDK_QUERY_ONE_BOOKMARK);

        PreLoadReqs.Add(data);
        data.BaseReq = new GetOneHistoryRequest(vodBriefInfo.vodId, data.OnPreReqDataCallBack);
        data.PreReqTask = this;

        return data;
    }

    /// <summary>
    /// 创建获取播放授权请求
    /// </summary>
    /// <returns></returns>
    private PreLoadReqData CreateGetPlayAuthPreLoadReq()
    {
        PreLoadReqData data = new PreLoadReqData(GetPlayAuthRequest.VIDEO_SDK_GET_PLAYAUTH);

        PreLoadReqs.Add(data);

        // Needs volumeSourceInfo already set; OnQueryBookmarkEnd calls SetVolumeSourceInfo just
        // before this.
        data.BaseReq = new GetPlayAuthRequest(vodBriefInfo.vodId, volumeSourceInfo.spVolumeId, volumeSourceInfo.mediaId, data.OnPreReqDataCallBack);
        data.PreReqTask = this;
        return data;
    }

    /// <summary>
    /// 创建获取播放buffer请求
    /// </summary>
    /// <returns></returns>
    private PreLoadReqData CreateGetPlayBackBufferPreLoadReq()
    {
        // No inner callback or NextReqName is set for this step, so nothing follows it in the
        // chain.
        PreLoadReqData data = new PreLoadReqPlayerCallBackData(GetPlayBackBufferRequest.PLAY_BACK_BUFFER);
        // Passes the first valid url, a non-local flag, the start position, the player's listener
        // and the first valid license trigger. The 360 flag comes from the details when they were
        // loaded, otherwise from the brief info.
        data.BaseReq = new GetPlayBackBufferRequest(playUrlResp.GetFirstValidPlayUrl(), false, GetRealPlayProcess(), PluginsVideoPlayerManager.GetDmpListener(), playUrlResp.GetFirstValidTrigger(), curVodInfo != null ? curVodInfo.Is360() : vodBriefInfo.Is360());
        data.PreReqTask = this;
        PreLoadReqs.Add(data);

        return data;
    }

    /// <summary>
    /// 获取实际查询进度
    /// </summary>
    /// <returns></returns>
    private int GetRealPlayProcess()
    {
        // The position is non-zero only when history was found and a start point was computed. The
        // value is multiplied by 1000, so a start time of 95 becomes 95000.
        int realPlayProcess = 0;
        if (currentHistoryData != null && startPlayInfo != null)
        {
            realPlayProcess = startPlayInfo.GetStartPlayTime();
        }
        return realPlayProcess * 1000;
    }

    /// <summary>
    /// 查询完播放历史
    /// </summary>
    /// <param name="result"></param>
    /// <param name="index"></param>
    private bool OnQueryBookmarkEnd(string result, long index)
    {
        VRLogger.LogDebug("[PlayViewPreRequestTask]:[OnQueryBookmarkEnd]: query data end.");

        // An empty reply is only logged. currentHistoryData stays null and playback starts at 0.
        if (string.IsNullOrEmpty(result))
        {
            VRLogger.LogWarning("[PlayViewPreRequestTask]:[OnQueryBookmarkEnd]: query data is empty.");
        }
        else
        {
            HistoryRecord historyData = null;

            AggregationPlayHistory aggregationPlayHistory = JsonUtility.FromJson<AggregationPlayHistory>(result);


            historyData = HistoryLogic.ConvertBookmarkFromOnlineToLocal(aggregationPlayHistory);


            currentHistoryData = historyData;
        }

        //开始授权请求
        CalculateStartPlayInfo();
        // The start point computed just above must come first, because SetVolumeSourceInfo picks a
        // drama's episode from it. The source must then be set before the authorization request is
        // built from it.
        SetVolumeSourceInfo();
        PreLoadReqData getPlayAuth = CreateGetPlayAuthPreLoadReq();

        getPlayAuth.SetInnerCallBackAction(OnGetPlayAuth);
        // Linking the history step to authorization here means PreLoadReqData starts that request
        // once this callback returns true.
        GetPreLoadData(GetOneHistoryRequest.VIDEO_SDK_QUERY_ONE_BOOKMARK).NextReqName = getPlayAuth.ReqName;
        return true;
    }

    /// <summary>
    /// 获取授权后接着查询播放
    /// </summary>
    /// <param name="result"></param>
    /// <param name="index"></param>
    private bool OnGetPlayAuth(string result, long index)
    {
        VRLogger.LogDebug("[PlayViewPreRequestTask]:OnGetPlayAuth，callBack.");

        LanroVel.PlayVodResp playVodResp = JsonUtility.FromJson<PlayVodResp>(result);

        // A missing or failed reply returns false. That clears NextReqName, so the chain stops
        // before playback.
        if (playVodResp == null || !playVodResp.GetReqSuccess()) { return false; }

        playUrlResp = playVodResp;

        PreLoadReqData playData = CreateGetPlayBackBufferPreLoadReq();

        GetPreLoadData(GetPlayAuthRequest.VIDEO_SDK_GET_PLAYAUTH).NextReqName = playData.ReqName;
        return true;
    }

    /// <summary>
    /// Loaded details take precedence over the brief info. With neither, the item is treated as not
    /// a drama.
    /// </summary>
    private bool IsDrama()
    {
        if (curVodInfo != null)
        {
            return curVodInfo.IsDrama();
        }

        if (this.vodBriefInfo != null)
        {
            return vodBriefInfo.IsDrama();
        }

        VRLogger.Log("[PlayViewPreRequestTask]:IsDrama: false.");
        return false;
    }

    /// <summary>
    /// 计算要播放的历史进度信息
    /// 要最后播放的源，如果追剧直接播放最后播放的源
    /// </summary>
    private void CalculateStartPlayInfo()
    {
        // When isIgnoreBookmark is set or there is no history, startPlayInfo is null and playback
        // begins at 0.
        if ((!isIgnoreBookmark) && currentHistoryData != null)
        {
            if (vodBriefInfo == null)
            {
                this.startPlayInfo = null;
            }
            else
            {
                // The bookmark picks the start point from the detail volumes, the drama flag and
                // any source already chosen.
                startPlayInfo = currentHistoryData.bookmark.GetStartPlayInfo(volumeInfos, IsDrama(), volumeSourceInfo);

                if (startPlayInfo != null)
                {
                    VRLogger.LogWarning($"{TAG}StartPlayInfo: " + startPlayInfo.ToString());
                }
            }
        }
        else
        {
            startPlayInfo = null;
        }
    }

    private void SetVolumeSourceInfo()
    {
        if (volumeSourceInfo != null)
        {
            VRLogger.Log($"{TAG}SetVolumeSourceInfo, volumeSourceInfo is not null.");
        }
        else
        {
            VRLogger.Log($"{TAG}SetVolumeSourceInfo, volumeSourceInfo is null.");
            // Uses the first source of the first volume, unless the item is a drama with a start
            // point. In that case the drama number indexes volume directly, so drama number 2
            // selects volume[2]. Both paths read curVodInfo, which the detail step loads.
            if (!IsDrama() || startPlayInfo == null)
            {
                this.volumeSourceInfo = curVodInfo.volume[0].volumeSourceInfos[0];
            }
            else
            {
                this.volumeSourceInfo = curVodInfo.volume[startPlayInfo.GetStartPlayDramaNum()].volumeSourceInfos[0];
            }
        }
    }

    /// <summary>
    /// 查询影片详细后，储存详情，开始查询授权
    /// </summary>
    private bool OnGetVodDetail(string result, long index)
    {
        VRLogger.LogDebug($"{TAG}OnGetVodDetail，result = " + result);

        VodDetail detail = JsonUtility.FromJson<VodDetail>(result);
        // A parse failure, a failed status or error data returns false, so the history step is
        // never started.
        if (detail == null || !detail.GetReqSuccess() || detail.IsErrorData())
        {
            VRLogger.Log(TAG + "OnGetVodDetail have error.");
            return false;
        }

        //保存影片详情
        this.curVodInfo = detail.vodInfo[0];
        // Only the first vodInfo entry is kept, and its volumes feed CalculateStartPlayInfo.
        this.volumeInfos = this.curVodInfo.volume;

        return true;
    }

    /// <summary>
    /// 便于快捷查询访问，直接静态调用
    /// </summary>
    /// <param name="vodBriefInfo"></param>
    public static void PreLoadPlayViewData(VodBriefInfo vodBriefInfo)
    {
        VRLogger.Log("[PlayViewPreRequestTask]:PreLoadPlayViewData.");
        PlayViewPreRequestTask task = new PlayViewPreRequestTask(vodBriefInfo);
        // Registering starts the task at once. Any earlier PlayView task is cleared and replaced.
        PreLoadRequestMgr.GetInstance().RegisterReqTask(task.TaskName, task);
    }
}

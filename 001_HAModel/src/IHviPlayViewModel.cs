/// <summary>
/// 播放模块的model Interface
/// </summary>
public interface IHviPlayViewModel
{
    /// <summary>
    /// Series playback uses episode ids, as GetSpVolumeId does.
    /// </summary>
    bool IsDrama { get; }

    bool IsLocal { get; }

    string PlayUrl { get; }

    /// <summary>
    /// 获取视频ID
    /// </summary>
    /// <returns>视频ID</returns>
    string GetVideoId();

    /// <summary>
    /// VOD为视频ID 电视剧为集ID
    /// </summary>
    /// <returns></returns>
    string GetSpVolumeId();

    // 获取视频格式
    VideoFormat GetVideoFormat();

    // 说明的VideoId只用于记录使用
    void PlayRecord(string recordType, string videoID);

    HviPlayViewModelData Data { get; }

    /**
     * Gets recommond video list.
     */
    void GetRecommondVodList(string contentId, int recommondNum, LanroVel.PicType picType = LanroVel.PicType.Horizontal, int pageNum = 0, LanroVel.Entrance entrance = LanroVel.Entrance.ContentRelated);

    void GuestSitcomList(string videoid, int offset);

    void CleanHviPlayViewData();

    void GetVodDetail();

    /// <summary>
    /// The answer arrives through OnQueryBookmarkEnd with the same long id.
    /// </summary>
    long QueryOneBookmark(string vodId);

    void OnQueryBookmarkEnd(string data, long index);

    /// <summary>
    /// When set, a pending play-URL request is dropped.
    /// </summary>
    bool InterruptGetPlayUrl { get; set; }

    void VideoDetailsPageInit();

    /// <summary>
    /// Tells whether the detail request is still needed before calling GetVodDetail.
    /// </summary>
    bool JudgeShouldGetVodDetail();

    void GetPlayAuth();

    void SetVolumeSourceInfo();

    LanroVel.VolumeSourceInfo GetVolumeSourceInfo();

    /// <summary>
    ///      判断是否需要拦截切换视频源的，将一些特殊情况进行拦截
    /// </summary>
    /// <returns><c>true</c>, if open notice view f r om volume source info was judged, <c>false</c> otherwise.</returns>
    bool JudgeOpenNoticeViewFromVolumeSourceInfo();

    /**拦截一些不能播放的情况
         *1 拦截HDR
         *
         * @return the boolean
         */
    bool CanNotPlayHDR();

    /// <summary>
    /// Preloaded request data looked up by key.
    /// </summary>
    PreLoadReqData GetPreLoadReqData(string key);

    /// <summary>
    /// Latest call ids, used to ignore responses to older requests.
    /// </summary>
    long currentVideoSDKGetVodDetailCallIndex { get; }

    long currentVideoSDKGetPlayUrlRespCallIndex { get; }

    /// <summary>
    /// Call before a new round of requests to clear earlier state.
    /// </summary>
    void InitDataBeforeRequestData();
}

/// <summary>
/// Plain holder filled by PlayEventManager and mirrored into the native attribute map. Time fields
/// are UTC strings in yyyyMMddHHmmss form. A settlementType of 0 means unset and is not reported.
/// </summary>
public class PlayEventData
{
    public string playEventId;
    public string subPlayEventId;
    public int action;//事件代号
    public int actionScene;//播放触发原因
    public string actionTime;//事件发生时间
    public string vodId;//视频ID
    public string vodType;//点播类型
    public string categoryType;//视频类型
    public int videoType;//视频分辨率
    public string volumeId;//分集Id
    public string spId;//SPID
    public string spVodId;//第三方的vodId
    public string cpId;//垂直应用ID
    public string spVolumeId;//第三方的分集ID
    public int payType;//付费/免费标识
    public int settlementType;//切片应用结算类型
    public string playStartTime;//下载开始时间
    public string playEndTime;//下载结束时间
    public int duration;//播放时长
    /// <summary>
    /// Whole seconds. The millisecond duration is divided by 1000 and truncated, so 125500 becomes
    /// 125.
    /// </summary>
    public int vodDuration;//总时长
    public int playMode;//播放模式
    public string authTransId;//鉴权的唯一标识
    public string productId;//productId
    public string spProductId;//spProductId
    public int delayTag;//是否聚合记录标记
    public string netType;//网络类型
    public string activeId;//activeId
    public string channelType;//频道渠道类型
    public string channelId;//频道渠道id
    public string vodName;//视频名称（资讯类频道必选）
    public string artistName;//艺术家姓名（音乐类频道必选）
    public int fileSize;//视频大小（资讯类频道必选）
    public string playSourceId;//播放入口ID
    public string PlaySourceType;//播放入口类型
    public string settlementExtra; //应用自定义信息
}

/*
 * Requests a video's full details from the SDK method getVodDetail, keyed by the video id.
 */
using System;

/// <summary>
/// 查询影片详细 请求
/// </summary>
public class GetVodDetailRequest : BaseRequest
{
    public const string VIDEO_SDK_GETVOD_DETAIL = "getVodDetail";

    public GetVodDetailRequest(string vodId, System.Action<string, long> callBack) : base(VIDEO_SDK_GETVOD_DETAIL, callBack)
    {

        requestDatas.Add(vodId);
    }
}

/*
 * Requests play authorization from the SDK with three arguments: video id, spVolumeId and mediaId,
 * passed in that order.
 */
using System;

/// <summary>
/// 获取授权请求
/// </summary>
public class GetPlayAuthRequest : BaseRequest
{
    public const string VIDEO_SDK_GET_PLAYAUTH = "getPlayAuth";


    public GetPlayAuthRequest(string vodId,string spVolumeId,string mediaId,System.Action<string, long> callBack) : base(VIDEO_SDK_GET_PLAYAUTH, callBack)
    {
        requestDatas.Add(vodId);
        requestDatas.Add(spVolumeId);
        requestDatas.Add(mediaId);
    }
}

/*
 * Asks the SDK method getHistoryInfoAsync for the history record of one video, passing the video
 * id as the only argument.
 */
using System;

/// <summary>
/// 查询单个影片的收藏历史
/// </summary>
public class GetOneHistoryRequest : BaseRequest
{
    public const string VIDEO_SDK_QUERY_ONE_BOOKMARK = "getHistoryInfoAsync";

    public GetOneHistoryRequest(string vodId, System.Action<string, long> callBack) : base(VIDEO_SDK_QUERY_ONE_BOOKMARK, callBack)
    {
        requestDatas.Add(vodId);
    }
}

/*
 * Requests column and album content from the video SDK helper and turns each JSON reply into the
 * matching property. Each request method passes a callback; when it fires, the reply is parsed
 * with JsonUtility and stored, and SendMessages raises a success or failure event carrying the
 * call index. The first root list also sets the OnlyShowPoster, IsAlbum and UnknownData flags,
 * which HasNextPage and callers read afterwards. ClearData resets the ids, the first-level
 * responses and the flags.
 */
using PluginsTools;
using UnityEngine;

public class HviColumnDetailModel : ModelBase, IHviColumnViewModel
{
    protected const string VIDEO_SDK_GET_CATEGORY_LIST = "getCategoryList";//获取专栏列表
    protected const string VIDEO_SDK_GET_RECM_VOD_LIST = "getRecmVodList";//请求推荐资源列表
    protected const string VIDEO_SDK_GET_VOD_LIST = "getVodList";//获取资源文件列表
    protected const string VIDEO_SDK_GET_ALBUM_LIST = "getAlbum";//获取专辑
    protected const string TAG = "[HviEPGModel]:";
    /// <summary>
    /// Static, so one helper is shared by every instance of the model and its subclasses.
    /// </summary>
    protected static PluginsTools.IVideoSDKHelper videoSDKHelper = VideoSDKManager.GetVideoSDKHelper();
    protected Model.LocalVideos localVideos;//拼装专栏

    public string ColumnId
    {
        get;
        set;
    }

    public string AlbumId
    {
        get;
        set;
    }

    public LanroVel.Vodlist FirstRootVodlist
    {
        get;
        private set;
    }

    public LanroVel.AlbumResponse AlbumResponse
    {
        get;
        private set;
    }

    public LanroVel.Album CurAlbum
    {
        get;
        private set;
    }

    public bool OnlyShowPoster
    {
        get;
        set;
    }

    public bool IsAlbum
    {
        get;
        set;
    }

    public bool UnknownData
    {
        get;
        set;
    }

    public bool HasNextPage
    {
        get
        {
            // Reads the album response when IsAlbum is set and the first root list otherwise, so
            // it is meant to be read only after the matching reply has been stored.
            if (IsAlbum)
            {
                return AlbumResponse.HasNextPage();
            }
            return FirstRootVodlist.HasNextPage();
        }
    }
    /// <summary>
    /// Reply of the last GetVodlist call, kept apart from FirstRootVodlist.
    /// </summary>
    private LanroVel.Vodlist vodlist;

    public LanroVel.Vodlist Vodlist
    {
        get
        {
            return vodlist;
        }
    }
    private int pageNum;

    public virtual void GetFirstRootVodlist(int offset, int count, DataFromKeys dataFromKeys)
    {
        videoSDKHelper.Call(VIDEO_SDK_GET_VOD_LIST, OnGetFirstRootVodList, this.ColumnId, offset, count, (int)dataFromKeys);
    }

    public virtual void GetRootAlbumlist(int offset, int count, DataFromKeys dataFromKeys)
    {
        videoSDKHelper.Call(VIDEO_SDK_GET_ALBUM_LIST, OnGetFirstRootAlbumList, this.AlbumId, offset, count, (int)dataFromKeys);
    }

    /// <summary>
    /// 获取资源文件列表
    /// </summary>
    /// <param name="offset">偏移</param>
    /// <param name="count">数量</param>
    /// <param name="dataFromKeys">数据接口key 1移动并开Interface21(默认),2电信Interface21,3联通Interface1</param>
    public virtual long GetVodlist(int offset, int count, DataFromKeys dataFromKeys)
    {
        // Returns the call index from the helper; the events raised for the reply carry the same
        // index, so a caller can match a reply to its request.
        return videoSDKHelper.Call(VIDEO_SDK_GET_VOD_LIST, OnGetVodList, ColumnId, ColumnId, offset, count, (int)dataFromKeys);
    }
    /// <summary>
    /// 获取专辑
    /// </summary>
    /// <param name="albumId"></param>
    /// <param name="offset">偏移</param>
    /// <param name="count">数量</param>
    /// <param name="dataFromKeys">数据接口key 1移动并开Interface21(默认),2电信Interface21,3联通Interface1</param>
    /// <returns></returns>
    public long GetAlbum(string albumId, int offset, int count, DataFromKeys dataFromKeys)
    {
        return videoSDKHelper.Call(VIDEO_SDK_GET_ALBUM_LIST, OnGetAlbum, albumId, albumId, offset, count, (int)dataFromKeys);
    }

    /// <summary>
    /// 获取更多专辑
    /// </summary>
    /// <param name="offset">偏移</param>
    /// <param name="count">数量</param>
    /// <param name="dataFromKeys">数据接口key 1移动并开Interface21(默认),2电信Interface21,3联通Interface1</param>
    /// <returns></returns>
    public long GetMoreAlbum(string albumId, int offset, int count, DataFromKeys dataFromKeys)
    {
        return videoSDKHelper.Call(VIDEO_SDK_GET_ALBUM_LIST, OnGetMoreAlbum, albumId, albumId, offset, count, (int)dataFromKeys);
    }

    protected void SendMessages(Model.BaseResult result, MyEventType successType, MyEventType failedType, long callIndex, object userData = null)
    {
        // Failure means no parsed result or a non-zero retCode: a null result is reported with
        // error code -999, otherwise Utils.GetErrorCode supplies the code, and both events carry
        // callIndex.
        if (result == null || result.retCode != 0)
        {
            int errorCode = result == null ? -999 : Utils.GetErrorCode(result);
            EventDispatcher.Instance.DispatchEvent(failedType, new GenericEventParam<FailInfo>(new FailInfo(errorCode, callIndex)));
        }
        else
        {
            EventDispatcher.Instance.DispatchEvent(successType, new LongEventParam(callIndex));
        }
    }

    protected void OnGetFirstRootVodList(string result, long callIndex)
    {
        // The list is stored and the flags below are set before the event is dispatched, so
        // listeners already see both.
        FirstRootVodlist = JsonUtility.FromJson<LanroVel.Vodlist>(result);
        VRLogger.LogDebug("OnGetFirstRootVodList result: " + result);
        if (FirstRootVodlist != null && FirstRootVodlist.content != null)
        {
            // Each item can set a flag by its type: 1 sets OnlyShowPoster, 5 sets IsAlbum and 0
            // sets UnknownData, so types [1, 5] set the first two. The flags are only set to true
            // here and stay true until ClearData.
            for (int i = 0; i < FirstRootVodlist.content.Length; i++)
            {
                if (FirstRootVodlist.content[i].type == 1)
                {
                    OnlyShowPoster = true;
                }
                if (FirstRootVodlist.content[i].type == 5)
                {
                    IsAlbum = true;
                }
                if (FirstRootVodlist.content[i].type == 0)
                {
                    UnknownData = true;
                }
            }
        }
        SendMessages(FirstRootVodlist, MyEventType.OnGetFirstRootVodList, MyEventType.OnGetFirstRootVodListFailed, callIndex);
    }

    protected void OnGetFirstRootAlbumList(string result, long callIndex)
    {
        // The album callbacks all write the same AlbumResponse, so it holds the most recent album
        // reply, whichever request produced it, until ClearData.
        AlbumResponse = JsonUtility.FromJson<LanroVel.AlbumResponse>(result);
        VRLogger.LogDebug("OnGetFirstRootAlbumList result: " + result);
        SendMessages(AlbumResponse, MyEventType.OnGetFirstRootAlbumList, MyEventType.OnGetFirstRootAlbumListFailed, callIndex);
    }

    protected void OnGetVodList(string result, long callIndex, object userData)
    {
        vodlist = JsonUtility.FromJson<LanroVel.Vodlist>(result);
        SendMessages(vodlist, MyEventType.GetColumnDetailVodList, MyEventType.GetColumnDetailVodListFailed, callIndex);
    }

    private void OnGetAlbum(string result, long callIndex, object userData)
    {
        AlbumResponse = JsonUtility.FromJson<LanroVel.AlbumResponse>(result);
        VRLogger.LogDebug("OnGetAlbum result: " + result);
        SendMessages(AlbumResponse, MyEventType.OnGetAlbum, MyEventType.OnGetAlbumFailed, callIndex);
    }

    protected void OnGetMoreAlbum(string result, long callIndex, object userData)
    {
        AlbumResponse = JsonUtility.FromJson<LanroVel.AlbumResponse>(result);
        SendMessages(AlbumResponse, MyEventType.OnGetMoreAlbum, MyEventType.OnGetMoreAlbumFailed, callIndex);
    }

    public void ClearData()
    {
        // Resets the ids, the first-level responses and the three flags; vodlist and CurAlbum are
        // left as they are.
        AlbumId = null;
        ColumnId = null;
        FirstRootVodlist = null;
        AlbumResponse = null;
        IsAlbum = false;
        OnlyShowPoster = false;
        UnknownData = false;
    }
}

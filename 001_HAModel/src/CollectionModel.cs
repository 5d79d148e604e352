/*
 * Maps the favorites operations onto named calls to the video SDK helper. Asynchronous methods
 * pass a callback and return the long that Call gives back. IsCollected is answered synchronously
 * through CallSync. The helper is fetched once, when the class is first used, and is shared by all
 * instances. The class also has two properties for holding cached query and add/cancel results,
 * which nothing in this class sets.
 */
using System;
using UnityEngine.SceneManagement;
using LanroVel;
using PluginsTools;

public class CollectionModel : ICollectionModel
{

    private static readonly string TAG = "[CollectionModel]:";


    /// <summary>
    /// The helper is static, so every CollectionModel sends its calls through the same instance.
    /// </summary>
    protected static IVideoSDKHelper videoSDKHelper = VideoSDKManager.GetVideoSDKHelper();

    private const string VIDEO_SDK_ADD_FAVORITEVOD = "addFavoriteVod";
    private const string VIDEO_SDK_QUERY_ONE_COLLECTION = "isFavorite";
    private const string VIDEO_SDK_QUERY_COLLECTION_LIST = "queryVodFavoriteList";
    /// <summary>
    /// This is the only method-name constant that is public; the category-aware paged query uses
    /// it.
    /// </summary>
    public const string VIDEO_SDK_QUERY_COLLECTION_LIST_NEW = "queryVodFavoriteListWithCategory";
    private const string VIDEO_SDK_QUERY_FAVORITE_LIST = "queryFavoriteList";
    private const string VIDEO_SDK_CANCEL_FAVORITE = "cancelFavorite";
    private const string VIDEO_SDK_CANCLE_FAVORITE_LIST = "cancelFavoriteList";

    /// <summary>
    /// 收藏视频（异步）
    /// </summary>
    /// <param name="vodBriefInfo">收藏信息</param>
    public long AddCollection(string vodBriefInfo,Action<string, long> callEnd)
    {
        VRLogger.LogDebug(" AddCollection");

        // A null argument is only logged as a warning, and the SDK call on the next line is made
        // anyway.
        if (vodBriefInfo == null)
        {
            VRLogger.LogWarning(TAG + "Add Collection vodBriefInfo is null.");
        }
        VRLogger.LogDebug(TAG + "Add Collection collection data ---> " + vodBriefInfo);
        return videoSDKHelper.Call(VIDEO_SDK_ADD_FAVORITEVOD, callEnd, vodBriefInfo);

    }

    /// <summary>
    /// 异步 取消一次订阅
    /// </summary>
    /// <param name="vodBriefInfo"></param>
    public long CancelCollection(string vodBriefInfo,Action<string, long> callEnd)
    {
        VRLogger.Log(TAG + "CancleCollection ");
        return videoSDKHelper.Call(VIDEO_SDK_CANCEL_FAVORITE, callEnd, vodBriefInfo);
    }
    /// <summary>
    /// This overload has no callback and discards the call's return value.
    /// </summary>
    public void  CancelCollection(string vodBriefInfo)
    {
        VRLogger.Log(TAG + "CancleCollection ");
        videoSDKHelper.Call(VIDEO_SDK_CANCEL_FAVORITE, vodBriefInfo);
    }

    /// <summary>
    /// 取消订阅
    /// </summary>
    /// <param name="vodBriefInfo"></param>
    public long CancleMulCollection(string vodBriefInfoList, Action<string, long> callEnd)
    {
        // The whole list goes to the SDK as a single string argument, in one call.
        return videoSDKHelper.Call(VIDEO_SDK_CANCLE_FAVORITE_LIST, callEnd, vodBriefInfoList);
    }

    /// <summary>
    /// 是否被收藏
    /// </summary>
    /// <param name="vontentId"></param>
    public bool IsCollected(string vontentId)
    {
          // This blocks until the SDK returns a bool, unlike the other queries here, which report
          // through a callback.
          return videoSDKHelper.CallSync<bool>(VIDEO_SDK_QUERY_ONE_COLLECTION, vontentId);
    }

    /// <summary>
    ///  分页查询用户收藏（异步)
    /// </summary>
    /// <param name="vontentId"></param>
    public long QueryMulCollection(int offset, int size, Action<string, long> callEnd)
    {
        VRLogger.LogDebug(TAG + "QuerryCollectionList :  offset :" + offset + " size : " + size);
        // The offset counts records and not pages. For example, page 2 with size 20 starts at
        // offset 40.
        return videoSDKHelper.Call(VIDEO_SDK_QUERY_COLLECTION_LIST, callEnd, offset, size);
    }

    /// <summary>
    ///分页查询用户收藏（根据收藏类别）
    /// </summary>
    /// <param name="offset">偏移量：通过页数*size来计算。（如果首页的offset就是0，当前位第1页）</param>
    /// <param name="size">返回查询记录条数</param>
    /// <param name="type">用户收藏列表类别（查询直播/测试用VOD）</param>
    public long QueryMulCollection(int offset, int size, string type, Action<string, long> callEnd)
    {
        VRLogger.LogDebug(TAG + "QuerryCollectionList :  offset :" + offset + " size : " + size);
        // The type argument selects the favorite category that is sent.
        return videoSDKHelper.Call(VIDEO_SDK_QUERY_COLLECTION_LIST_NEW, callEnd, offset, size, type);
    }

    /// <summary>
    /// 获取用户收藏列表（加载到 sqlite缓存，refresh方法中会需要这个数据）
    /// </summary>
    public void QueryFavoriteListForCache()
    {
        VRLogger.LogDebug(TAG + "QueryFavoriteListForCache");
        // No callback is passed, so the result reaches callers only through whatever the SDK does
        // with it.
        videoSDKHelper.Call(VIDEO_SDK_QUERY_FAVORITE_LIST);
    }

    /// <summary>
    /// 异步请求用户列表返回的数据，缓存数据
    /// </summary>
    public QueryCollectionResult OnlineCollectionCachedData { get; set; }

    /// <summary>
    /// 返回的异步增加或者删除收藏的结果
    /// </summary>
    public AddCancleCollectionResult OnlineAddCancleCollectionCacheData { get; set; }
}

/*
 * Requests EPG data from a shared video SDK helper by method name: category lists, root category
 * info, recommended and plain VOD lists, and local videos. Callbacks parse the JSON replies with
 * JsonUtility and keep the latest reply of each kind in fields exposed through properties. They
 * then report the outcome as events through one of two SendMessages overloads: one keyed by the
 * SDK's long call index, the other by a string key. A successful root category reply is also
 * recorded in EPGCacheManager and triggers poster preloading. FailInfo carries an error code
 * together with whichever kind of key the request used.
 */
using System;
using PluginsTools;
using UnityEngine;


public class HviEPGModel : ModelBase, IHviEPGModel
{
    /// <summary>
    /// Method names passed to videoSDKHelper.Call; each request method pairs one of them with its
    /// callback.
    /// </summary>
    protected const string VIDEO_SDK_GET_LOCAL_VIDEOS = "getLocalVideos";
    public const string VIDEO_SDK_GET_CATEGORY_LIST = "getCategoryList";
    public const string VIDEO_SDK_GET_ROOT_CATEGORY_INFO = "getRootCategoryInfo";
    protected const string VIDEO_SDK_GET_RECM_VOD_LIST = "getRecmVodList";
    protected const string VIDEO_SDK_GET_VOD_LIST = "getVodList";

    protected const string TAG = "[HviEPGModel]:";
    protected Model.LocalVideos localVideos;
    private LanroVel.FirstRootCategories firstRootCategories;
    private LanroVel.RootCategoryInfo rootCategoryInfo;
    private LanroVel.RecmSubject recmSubject;
    private LanroVel.Vodlist vodlist;
    private int pageNum;

    /// <summary>
    /// Set only by OnGetLocalCacheCategInfo: true when the cache returned info, false when it
    /// returned null.
    /// </summary>
    public bool HasLocalCache { get; set; }

    /// <summary>
    /// Read by GetIntentRootCategInfo and reset to null by ClearIntentData.
    /// </summary>
    public string CategoryId { get; set; }

    public Model.LocalVideos LocalVideos
    {
        get
        {
            return localVideos;
        }
    }

    public LanroVel.FirstRootCategories FirstRootCategories
    {
        get
        {
            return firstRootCategories;
        }
    }

    /// <summary>
    /// Explicit interface implementation, so it is reachable only through an IHviEPGModel
    /// reference.
    /// </summary>
    LanroVel.RootCategoryInfo IHviEPGModel.RootCategoryInfo
    {
        get
        {
            return rootCategoryInfo;
        }
    }

    LanroVel.RecmSubject IHviEPGModel.RecmSubject
    {
        get
        {
            return recmSubject;
        }
    }

    public LanroVel.Vodlist Vodlist
    {
        get
        {
            return vodlist;
        }
    }
    /// <summary>
    /// Static, so one helper is shared by every instance and subclass.
    /// </summary>
    protected static IVideoSDKHelper videoSDKHelper = VideoSDKManager.GetVideoSDKHelper();

    /// <summary>
    /// 获取一二栏目的json数据
    /// </summary>
    virtual public void GetFirstRootCategories(DataFromKeys dataFromKeys)
    {
        videoSDKHelper.Call(VIDEO_SDK_GET_CATEGORY_LIST, OnGetFirstRootCategories, (int)dataFromKeys);
    }

    /// <summary>
    /// 获取一级栏目的信息
    /// </summary>
    virtual public long GetRootCategInfo(string categoryId, int size, DataFromKeys dataFromKeys)
    {
        // The local-cache path never calls the SDK. Its callback dispatches only PreLoadColumnPic,
        // not the GetRootCategoryInfo success or failure events.
        if(dataFromKeys == DataFromKeys.From_LocalCache)
        {
            return EPGCacheManager.Instance.GetRootCategInfo(categoryId, OnGetLocalCacheCategInfo);
        }
        else
        {
            // The returned call index is what the success event carries in its LongEventParam.
            return videoSDKHelper.Call(VIDEO_SDK_GET_ROOT_CATEGORY_INFO, OnGetRootCategoryInfo, categoryId, true, categoryId, size, 0, (int)dataFromKeys);
        }
    }

    /// <summary>
    /// 获取merge完成的最新intent里id对应的栏目数据
    /// </summary>
    virtual public long GetIntentRootCategInfo(int size, DataFromKeys dataFromKeys)
    {
        // Overwrites rootCategoryInfo just like GetRootCategInfo, but reports through the intent
        // events instead.
        return videoSDKHelper.Call(VIDEO_SDK_GET_ROOT_CATEGORY_INFO, OnGetIntentCategoryInfo, CategoryId, CategoryId, size, 0, (int)dataFromKeys);
    }

    virtual public void PreloadRootCategInfo(string categoryId, int size, DataFromKeys dataFromKeys)
    {
        // When cached data already exists, the SDK request is skipped and the cached info is
        // dispatched so that only the posters refresh.
        if(!EPGCacheManager.HasCache(categoryId))
        {
            videoSDKHelper.Call(VIDEO_SDK_GET_ROOT_CATEGORY_INFO, OnGetPreloadCategoryInfo, categoryId, categoryId, size, 0, (int)dataFromKeys);
        }
        else
        {
            //已经有本地EPG数据缓存，直接刷新海报图片
            VRLogger.LogWarning("[HviEPGModel]:has local cache, not need preload data, just refresh picture");
            // Indexes the dictionary directly, so this relies on HasCache meaning the key is
            // present.
            LanroVel.RootCategoryInfo categoryInfo = EPGCacheManager.categoryInfoDic[categoryId];
            EventDispatcher.Instance.DispatchEvent(MyEventType.PreLoadColumnPic, new ObjectEventParam(categoryInfo));
        }
    }

    virtual public string GetRecmVodList(string subjectId, int pageNum, int pageSize, LanroVel.PicType pageType = LanroVel.PicType.Both)
    {
        VRLogger.Log("GetRecmVodList");
        // The key is catalogId concatenated with subjectId, so catalog "10" and subject "7" give
        // "107". rootCategoryInfo must already be loaded. Callers get the key back to match
        // against the string key in the recommendation events.
        string index = rootCategoryInfo.catalog.catalogId + subjectId;
        videoSDKHelper.Call(VIDEO_SDK_GET_RECM_VOD_LIST, OnGetRecmVodList, index, subjectId, null, 3, pageSize, (int)pageType, pageNum);
        return index;
    }

    virtual public long GetMoreRecm(string subjectId, int pageNum, int pageSize, LanroVel.PicType pageType = LanroVel.PicType.Both)
    {
        VRLogger.Log("GetMoreRecm");
        // Unlike GetRecmVodList, this builds no string key; its events use the long call index.
        return videoSDKHelper.Call(VIDEO_SDK_GET_RECM_VOD_LIST, OnGetMoreRecm, subjectId, null, 3, pageSize, (int)pageType, pageNum);
    }

    virtual public string GetVodlist(string columnId, int offset, int count, DataFromKeys dataFromKeys)
    {
        string index = rootCategoryInfo.catalog.catalogId + columnId;
        videoSDKHelper.Call(VIDEO_SDK_GET_VOD_LIST, OnGetVodList, index, columnId, offset, count, (int)dataFromKeys);
        return index;
    }

    public long GetLocalVideos()
    {
        return videoSDKHelper.Call(VIDEO_SDK_GET_LOCAL_VIDEOS, OnGetLocalVideos);
    }

    #region callback

    void OnGetLocalVideos(string result, long callIndex)
    {
        // There is no failure branch: the event fires whether or not the reply parsed into usable
        // data.
        localVideos = JsonUtility.FromJson<Model.LocalVideos>(result);
        EventDispatcher.Instance.DispatchEvent(MyEventType.GetLocalVideos, new LongEventParam(callIndex));
    }

    /// <summary>
    /// On failure, a RootCategoryInfo gets userData written into its catalogId, so listeners can
    /// tell which category failed, and the event carries the object itself. A RecmSubject becomes a
    /// FailInfo holding retCode and the call index. Anything else, including null, is forwarded as
    /// is. On success, only the call index is sent; listeners read the data from the properties.
    /// </summary>
    protected void SendMessages(Model.BaseResult result, MyEventType successType, MyEventType failedType, long callIndex, object userData = null)
    {
        if(result == null || result.retCode != 0)
        {
            LanroVel.RootCategoryInfo tempInfo = result as LanroVel.RootCategoryInfo;
            FailInfo failResult = null;
            if (tempInfo != null)
            {
                tempInfo.catalog.catalogId = (string)userData;
                VRLogger.LogDebug("SendMessages: tempInfo.catalog.catalogId: " + (string)userData);
                result = tempInfo;
            }
            else if (result is LanroVel.RecmSubject)
            {
                failResult = new FailInfo(result.retCode, callIndex);
                EventDispatcher.Instance.DispatchEvent(failedType, new ObjectEventParam(failResult));
                return;
            }

            VRLogger.LogDebug("null == result : " + (null == result));
            EventDispatcher.Instance.DispatchEvent(failedType, new ObjectEventParam(result));
        }
        else
        {
            LanroVel.RootCategoryInfo tempInfo = result as LanroVel.RootCategoryInfo;

            if(tempInfo != null)
            {
                // The category is cached and the preload is fired before the success event goes
                // out.
                EPGCacheManager.RecordCategInfo(tempInfo.catalog.catalogId, tempInfo);
                //海报图片的预加载并不依赖于回调
                EventDispatcher.Instance.DispatchEvent(MyEventType.PreLoadColumnPic, new ObjectEventParam(tempInfo));
            }
            EventDispatcher.Instance.DispatchEvent(successType, new LongEventParam(callIndex));
        }
    }

    protected void SendMessages(Model.BaseResult result, MyEventType successType, MyEventType failedType, string callIndex)
    {
        // Failure requires both codes to be nonzero, so retCode 5 with retcode 0 counts as
        // success.
        if (result == null || (result.retCode != 0 && result.retcode != 0))
        {
            // A null result reports -999; otherwise Utils.GetErrorCode derives the code from the
            // result.
            int errorCode = result == null ? -999 : Utils.GetErrorCode(result);
            EventDispatcher.Instance.DispatchEvent(failedType, new GenericEventParam<FailInfo>(new FailInfo(errorCode, callIndex)));
        }
        else
        {
            EventDispatcher.Instance.DispatchEvent(successType, new StringEventParam(callIndex));
        }
    }

    protected void OnGetFirstRootCategories(string result, long callIndex)
    {
        VRLogger.Log(TAG + " OnGetFirstRootCategories");
        VRLogger.LogDebug(TAG + "result: " + result);
        try
        {
            firstRootCategories = JsonUtility.FromJson<LanroVel.FirstRootCategories>(result);
        }
        catch (ArgumentException)
        {
            VRLogger.LogError(TAG + "ArgumentException: OnGetFirstRootCategories");
        }
        SendMessages(firstRootCategories, MyEventType.GetFirstRootCategories, MyEventType.GetFirstRootCategoriesFailed, callIndex);
    }

    protected void OnGetRootCategoryInfo(string result, long callIndex, object userData)
    {
        VRLogger.Log(TAG + " OnGetRootCategoryInfo");
        try
        {
            rootCategoryInfo = JsonUtility.FromJson<LanroVel.RootCategoryInfo>(result);
        }
        catch (ArgumentException)
        {
            VRLogger.LogError(TAG + "ArgumentException: OnGetRootCategoryInfo");
            // Set to null so SendMessages takes the failure path and dispatches a null result.
            rootCategoryInfo = null;
        }
        SendMessages(rootCategoryInfo, MyEventType.GetRootCategoryInfo, MyEventType.GetRootCategoryInfoFailed, callIndex, userData);
    }

    /// <summary>
    /// used for intent information
    /// </summary>
    protected void OnGetIntentCategoryInfo(string result, long callIndex, object userData)
    {
        VRLogger.LogDebug(TAG + " OnGetIntentCategoryInfo");
        // No try block here, so a parse exception propagates out of the callback.
        rootCategoryInfo = JsonUtility.FromJson<LanroVel.RootCategoryInfo>(result);
        SendMessages(rootCategoryInfo, MyEventType.GetIntentCategoryInfo, MyEventType.GetIntentCategoryInfoFailed, callIndex, userData);
    }

    private void OnGetLocalCacheCategInfo(LanroVel.RootCategoryInfo result, long callIndex)
    {
        VRLogger.LogDebug("OnGetLocalCacheCategInfo");
        rootCategoryInfo = result;
        HasLocalCache = result != null;
        EventDispatcher.Instance.DispatchEvent(MyEventType.PreLoadColumnPic, new ObjectEventParam(rootCategoryInfo));
    }

    protected void OnGetPreloadCategoryInfo(string info, long callIndex, object userData)
    {
        VRLogger.LogDebug("OnGetPreloadCategoryInfo");
        // Kept in a local variable so preloading leaves rootCategoryInfo untouched. It still
        // caches on success and fires the GetRootCategoryInfo events.
        LanroVel.RootCategoryInfo result = JsonUtility.FromJson<LanroVel.RootCategoryInfo>(info);
        SendMessages(result, MyEventType.GetRootCategoryInfo, MyEventType.GetRootCategoryInfoFailed, callIndex, userData);
    }

    protected void OnGetRecmVodList(string result, long callIndex, object userData)
    {
        recmSubject = JsonUtility.FromJson<LanroVel.RecmSubject>(result);
        // Uses the string overload; userData must be the string key that GetRecmVodList returned.
        SendMessages(recmSubject, MyEventType.GetColumnRecommendVodList, MyEventType.GetColumnRecommendVodListFailed, (string)userData);
    }

    protected void OnGetMoreRecm(string result, long callIndex)
    {
        recmSubject = JsonUtility.FromJson<LanroVel.RecmSubject>(result);
        SendMessages(recmSubject, MyEventType.GetMoreRecommend, MyEventType.GetMoreRecommendFailed, callIndex);
    }

    protected void OnGetVodList(string result, long callIndex, object userData)
    {
        vodlist = JsonUtility.FromJson<LanroVel.Vodlist>(result);
        // Also reports through the string key taken from userData, matching the key GetVodlist
        // returned.
        SendMessages(vodlist, MyEventType.GetVodList, MyEventType.GetVodListFailed, (string)userData);
    }

    #endregion

    /// <summary>
    /// Also drops HistoryPresenter's cached query history. The remaining reply fields keep their
    /// values.
    /// </summary>
    public void ClearData()
    {
        ClearIntentData();
        HistoryPresenter.ClearCachedQueryHistoryData();
    }

    public void ClearIntentData()
    {
        // Only these two members are reset; the other stored replies and HasLocalCache stay as
        // they were.
        firstRootCategories = null;
        CategoryId = null;
    }
}

/// <summary>
/// Each constructor fills only one key, so the other stays at its default: null for callIndex, 0
/// for callIndexLong.
/// </summary>
public class FailInfo
{
    public int errorCode;
    public string callIndex;
    public long callIndexLong;

    public FailInfo(int errorCode, string callIndex)
    {
        this.errorCode = errorCode;
        this.callIndex = callIndex;
    }

    public FailInfo(int errorCode, long callIndexLong)
    {
        this.callIndexLong = callIndexLong;
        this.errorCode = errorCode;
    }
}

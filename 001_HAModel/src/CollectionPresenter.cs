/*
 * Static front end between the views and a lazily created CollectionModel. It forwards add,
 * cancel, query and batch-delete requests, parses the JSON the model hands back into
 * QueryCollectionResult or AddCancleCollectionResult, and keeps the model's cached collection list
 * in step. First-page and next-page queries store the caller's callback in a static field and
 * record the call index the model returns, so replies carrying an older index are dropped. The
 * DateNeedRefresh flag gates QueryMulCollectionFirst: it starts true, is cleared once a first-page
 * reply is handled, and is set again after a non-empty add or cancel reply or a failed live query
 * with an empty cache. First-page replies are marked as cached or live, and
 * lastQueryCollectionResult and cancleCollectionFlag together decide which of them reach the
 * caller and which toasts or personal-center events are raised.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LanroVel;
using Model;
public class CollectionPresenter {
    /// <summary>
    /// Caller's callback for the first-page query. It is not cleared after use, so both a cached
    /// and a later live reply of one round can be delivered to it.
    /// </summary>
    private static System.Action<object> queryMulCollectionCallBack = null;
    private static System.Action<object> queryNextPageCollectionCallBack = null;
    private static System.Action<object> queryRemainCollectionCallBack = null;
    private static System.Action cancleCollectionCallBack = null;
    /// <summary>
    /// Index of the latest first-page request as returned by the model; QueryMulCollectionFirstEnd
    /// ignores any reply carrying another index.
    /// </summary>
    private static long lastQueryCollectIonFirstCallIndex;
    /// <summary>
    /// Index of the latest next-page request; QueryMulCollectionNextEnd drops replies whose index
    /// differs.
    /// </summary>
    private static long nextPageQueryCollectIonCallIndex;
    /// <summary>
    /// The first page asks for 18 items starting at offset 0.
    /// </summary>
    public const int DEFAULT_REQUEST_COLLECTION_DATA_NUM = 18;
    /// <summary>
    /// Page size used by IsRequestCollectionData: when fewer than 9 items are cached and the server
    /// reports more, a refetch is started.
    /// </summary>
    public const int PAGE_COLLECTION_DATA_NUM = 9;
    public const int MAX_COLLECTION_NUM = 100;
    private static string TAG = "[CollectionPresenter]";
    private static ICollectionModel collectionModel;
    /// <summary>
    /// Filled by DelecteAllCollections with one brief info per cached item before the batch cancel
    /// is sent.
    /// </summary>
    private static System.Collections.Generic.List<LanroVel.VodBriefInfo> vodBriefInfos = new System.Collections.Generic.List<LanroVel.VodBriefInfo>();
    /// <summary>
    /// Last cached first-page reply that was accepted. It is null before a query round starts and
    /// after a live reply, and while it is null the next reply is always accepted.
    /// </summary>
    private static QueryCollectionResult lastQueryCollectionResult;
    private static bool DateNeedRefresh = true; // 502 需要刷新数据标记 默认true
    /// <summary>
    /// Set by a partial batch cancel. While it is set, cached first-page replies are not passed to
    /// the caller; the next live reply clears it in CollectionNetDate.
    /// </summary>
    private static bool cancleCollectionFlag = false;//取消收藏标记
    private const int limitErrorCode = 1003; //收藏达到上限错误码
    private const int noNetCode = -4; //没网
    private const string failed = "FAILED"; //上线状态为FAILED
    private const string add = "ADD"; //报文中结果类型 添加
    private static string nowPlayVideoId = null;//记录当前播放视频的id
    /// <summary>
    /// 添加收藏回调
    /// </summary>  
    private static System.Action<string, long> addCollectionEndCallBack;
    /// <summary>
    /// 取消收藏回调
    /// </summary>  
    private static System.Action<string, long> cancleCollectionEndCallBack;
    /// <summary>
    /// 查询多个收藏回调
    /// </summary>
    private static System.Action<string, long> queryMulCollectionEndCallBack;
    /// <summary>
    /// 首次查询回调
    /// </summary>
	private static System.Action<string, long> queryFirstCollectionEndCallBack;
    /// <summary>
    /// 取消多个收藏回调
    /// </summary>
    private static System.Action<string, long> cancleMulCollectionEndCallBack;
    /// <summary>
    /// 查询剩余收藏回调
    /// </summary>
	private static System.Action<string, long> queryRemainCollectionEndCallBack;
    /// <summary>
    /// 请求回调 给个人中心栏目视图
    /// </summary>  
    private static System.Action<object> personalCenterColumnCallBack;
    /// <summary>
    /// 添加/取消收藏通用回调
    /// </summary>  
    private static System.Action<string, long> addOrCancleCollectionEndCallBack;
    /// <summary>
    /// Creates the model on first use and then reuses that single instance, so every static method
    /// here shares the same model and cached data.
    /// </summary>
    private static ICollectionModel GetInstance ()
     {
        if (collectionModel == null)
        {
            collectionModel = new CollectionModel ();
        }
        return collectionModel;
     }
    /// <summary>
    /// 添加收藏
    /// </summary>  data：{"spId":"IPTV", "spVodId":"IPTV_02_103_20171227_000348377","type":"SPVOD"}
	public static long AddCollection (string data, System.Action<string, long> callEnd)
	{
        // With no network the request is not sent: a toast is shown and 0 is returned in place of
        // a call index.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            VRLogger.LogDebug(TAG + "no net ,dont need refrech ");
            ToastView.ShowToast(StringResource.Get("NoNet"));
            return 0;
        }
        // The model's reply goes to AddOrCancleCollectionEnd, which stores the result, shows a
        // toast if needed and marks the first page for refetch.
        return GetInstance ().AddCollection (data, AddOrCancleCollectionEnd);
    }
    public static void SetNowPlayVideoId(string vodid) {
        nowPlayVideoId = vodid;
    }
    public static string NowPlayVideoId() {
        VRLogger.LogDebug(TAG + " nowPlayVideoId: " + nowPlayVideoId);
        return nowPlayVideoId;
    }
    /// <summary>
    /// 取消收藏
    /// </summary>
    public static long CancleCollection (string data, System.Action<string, long> callEnd)
	{
        // Unlike AddCollection, no network check is made here; the reply still goes to
        // AddOrCancleCollectionEnd.
        return GetInstance ().CancelCollection (data, AddOrCancleCollectionEnd);
    }

    /// <summary>
    /// Shared handler for add and cancel replies. An empty reply stores null as the latest result
    /// and leaves the refresh flag as it is. Otherwise the parsed result is stored, a toast is
    /// shown only when the play view is open, and the first page is marked for refetch.
    /// </summary>
    public static void AddOrCancleCollectionEnd(string data, long num)
    {
        VRLogger.LogDebug (" AddOrCancleCollectionEnd DATA:" + data);
        if (string.IsNullOrEmpty(data))
        {
            VRLogger.LogWarning(TAG + "OnQueryCollectionEnd,  add/cancle callend data is null.");
            // 保存发送错误结果
            SetAddCancleCollectionData(null);
        }
        else {
            VRLogger.LogDebug(TAG + "AddOrCollectionEnd data:" + data);
            // The reply may arrive as a one-element JSON array such as [{...}]. JsonUtility cannot
            // read a top-level array, so the outer brackets are stripped before parsing.
            data = data.TrimStart('[').TrimEnd(']');
            AddCancleCollectionResult collectionResult = JsonUtility.FromJson<AddCancleCollectionResult>(data);
            // 保存返回结果
            SetAddCancleCollectionData(collectionResult);            
            VRLogger.LogDebug(TAG + "AddOrCollectionEnd, callend data is " + collectionResult);
            if (ViewMgr.NowView() == AllView.PlayView)
            {
                // CollectionToast reads back the result stored just above, so it must run after
                // SetAddCancleCollectionData.
                CollectionToast();
            }
            DateNeedRefresh = true;
        }
    }
    /// <summary>
    /// 批量取消收藏 回调
    /// </summary>
	public static void CancleMulCollectionEnd (string data, long num)
	{
        // Runs the callback stored by DeleteAllCollection or CancleMulCollectionEntrance once and
        // then clears it, so a second reply triggers nothing.
        VRLogger.LogDebug(TAG + "CancleMulCollectionEnd right now uptate Collection List");
        if (cancleCollectionCallBack != null)
        {
            cancleCollectionCallBack();
            cancleCollectionCallBack = null;
        }
    }
    /// <summary>
    /// 加入/添加 收藏 toast
    /// </summary>
    private static void CollectionToast()
    {
        // The toast is chosen from the stored reply. Type ADD with result FAILED maps the error
        // code to a message, and ADD with any other result means success. Any other type, null
        // included, is treated as a successful cancel.
        VRLogger.LogDebug(" CollectionToast");
        string result = GetAddCancleCollectionResult().result;
        int errorCode = GetAddCancleCollectionResult().errorCode;
        string type = GetAddCancleCollectionResult().type;
        int retCode = GetAddCancleCollectionResult().retCode;
        VRLogger.LogDebug(TAG + "AddOrCancleCollection  result:  " + result + " errorCode : " + errorCode + "type: " + type + "retCode :" + retCode);

        if (type != null && type == add)
        {
            if (result == failed)
            {
                string tipMsg = null;
                // The shared Utils tables are tried first; only when neither knows the code does
                // the local switch choose. Example: an errorCode of 1003 unknown to Utils gives
                // CollectionLimit, -4 gives NetworkAnomaly, and anything else gives SystemError.
                if (Utils.GetTipsByPublicRetCode(errorCode, out tipMsg)
                    || Utils.GetNetAnomalyTip(errorCode, out tipMsg)
                    )
                {
                    ToastView.ShowToast(tipMsg);
                }
                else
                {
                    switch (errorCode)
                    {
                        case limitErrorCode:
                            ToastView.ShowToast(StringResource.Get("CollectionLimit"));
                            break;
                        case noNetCode:
                            ToastView.ShowToast(StringResource.Get("NetworkAnomaly"));
                            break;
                        default:
                            VRLogger.LogDebug(TAG + "CollectionToast add ShowToast SYSTEM_ERROR");
                            ToastView.ShowToast(StringResource.Get("SystemError"));                            
                            break;
                    }
                }
            }
            else
            {
                ToastView.ShowToast(StringResource.Get("AddCollectionSuccess"));
            }
        }
        else
        {
            ToastView.ShowToast(StringResource.Get("CancleCollectionSuccess"));
        }
        // Sent in every branch, so the collection icon is updated whether or not the add
        // succeeded.
        EventDispatcher.Instance.DispatchEvent(MyEventType.UpdateCollectionIcon);
        VRLogger.LogDebug(TAG + "AddOrCollectionEnd  CollectionToast ");
    }
    /// <summary>
    /// 查询多个收藏
    /// </summary>    
    private static long QueryMulCollection (System.Action<string, long> callEnd, int offset = 0, int pageCount = 0)
	{
		// Offset and count are passed to the model as given; the first-page option
		// QueryDataType.Default is used for every page.
		return GetInstance ().QueryMulCollection (offset, pageCount, QueryDataType.Default, callEnd);
	}

    public static long QueryMulCollection (System.Action<string, long> callEnd)
	{
        // Public first-page query: offset 0 and 18 items.
        return GetInstance().QueryMulCollection(0, DEFAULT_REQUEST_COLLECTION_DATA_NUM, QueryDataType.Default, callEnd);
	}

    private static long QueryMaxCollection(System.Action<string, long> callEnd)
    {
        return GetInstance().QueryMulCollection(0, MAX_COLLECTION_NUM, QueryDataType.Default, callEnd);
    }

    private static long QueryRemainCollection(System.Action<string, long> callEnd)
    {        
        // Requests everything past what is already cached. For example, with totalNum 30 and 18
        // cached items, offset 18 and count 12 are asked for. With nothing left, the remain
        // callback gets null and -1 is returned instead of a call index.
        int currentQueryCount = GetOnlineCollectionDataList().Count;
        int remainCount = GetTotalCollectionNum() - currentQueryCount;
        if (remainCount > 0)
        {
            return QueryMulCollection(callEnd, currentQueryCount, remainCount);
        }
        VRLogger.LogWarning(TAG + "QueryRemainCollection no more collection query!");
        if (queryRemainCollectionCallBack != null)
        {
            queryRemainCollectionCallBack(null);
        }
        return -1;
    }

    public static long QueryRemainCollectionList(System.Action<object> callEnd)
    {
        VRLogger.Log(TAG + "QueryRemainCollection.");
        // The callback is stored before the query is issued, because QueryRemainCollection may
        // call it right away with null.
        queryRemainCollectionCallBack = callEnd;
        return QueryRemainCollection(QueryRemainCollectionEnd);
    }

    private static void QueryRemainCollectionEnd(string queryData, long callIndex)
    {
        // No call index is checked here. An empty reply is only logged, and the caller's callback
        // is not called.
        if (string.IsNullOrEmpty(queryData))
        {
            VRLogger.LogWarning(TAG + "QueryRemainCollectionEnd, query data is null.");
        }
        else
        {
            QueryCollectionResult queryCollectionResult = JsonUtility.FromJson<QueryCollectionResult>(queryData);
            VRLogger.LogDebug(TAG + "QueryRemainCollectionEnd, query data count is " + queryCollectionResult.list.Count);
            // New items are appended to the cached list in place, and the whole merged list, not
            // just the new items, goes to the caller; totalNum is left unchanged.
            GetOnlineCollectionDataList().AddRange(queryCollectionResult.list);

            if (queryRemainCollectionCallBack != null)
            {
                queryRemainCollectionCallBack(GetOnlineCollectionDataList());
            }
        }
    }
    /// <summary>
    /// 首次/刷新查询第一页收藏
    /// </summary>
    public static void QueryMulCollectionFirst(System.Action<object> callEnd)
    {
        // Runs only while the refresh flag is set. Otherwise the callback is neither stored nor
        // called, so callers must not wait on it.
        if (NeedRefreshData())
        {
            VRLogger.LogDebug(TAG + "QueryMulCollectionFirst start");
            queryMulCollectionCallBack = callEnd;
            // Clearing the last accepted result makes the first reply of this round pass
            // CompareQueryCollectionResultWithLast.
            lastQueryCollectionResult = null;
            // The returned index is recorded so that replies to earlier first-page requests can be
            // told apart and dropped.
            lastQueryCollectIonFirstCallIndex = CollectionPresenter.QueryMulCollection(QueryMulCollectionFirstEnd);
        }
        else
        {
            VRLogger.LogDebug(TAG + "QueryMulCollectionFirst Dont Need Refresh Data");
        }

    }

    public static void QueryMulCollectionFirstEnd(string queryData, long callIndex)
    {
        VRLogger.LogDebug(TAG + "QueryMulCollectionFirstEnd");
        // A reply whose index differs from the latest recorded one belongs to an older request and
        // is dropped before any state changes.
        if (lastQueryCollectIonFirstCallIndex != callIndex)
        {
            VRLogger.LogDebug(TAG + "QueryMulCollectionFirstEnd , this callIndex is not equals with last callInde, abandon current callBack action!");
            return;
        }
        // An empty reply clears the cached list and totalNum but leaves the refresh flag and the
        // stored callback as they are.
        if (string.IsNullOrEmpty(queryData))
        {
            VRLogger.LogWarning(TAG + "QueryMulCollectionFirstEnd, query data is null.");
            // 清除缓存
            ClearCachedQueryCollectionData();
        }
        else
        {
            QueryCollectionResult queryCollectionResult = JsonUtility.FromJson<QueryCollectionResult>(queryData);
            VRLogger.LogDebug(TAG + "OnQueryCollectionEnd,  data RETCODE =" + queryCollectionResult.retCode);
            SetCollectionCallBackDate(queryCollectionResult);
        }
    }
    /// <summary>
    /// 设置收藏回调数据
    /// </summary>
    private static void SetCollectionCallBackDate(QueryCollectionResult queryCollectionResult)
    {
        // A null result is ignored entirely, refresh flag included.
        if (queryCollectionResult != null)
        {
                // Any parsed reply clears the refresh flag; CollectionNetDate may set it again for
                // a failed live reply while the cache is empty.
                DateNeedRefresh = false;
            VRLogger.LogDebug(TAG + "QueryMulCollectionFirstEnd SetCollectionCallBackDate cache:" + queryCollectionResult.cache + " retCode: " + queryCollectionResult.retCode + " count:" + queryCollectionResult.list.Count);
            // With no earlier result, any reply is accepted. After that, a reply is accepted only
            // if it succeeded, its cache flag differs and its content differs.
            if (CompareQueryCollectionResultWithLast(lastQueryCollectionResult, queryCollectionResult))
            {
                VRLogger.LogDebug(TAG + "CompareQueryCollectionResultWithLast true");
                // Only a cached reply is remembered for comparison. A live reply resets the
                // remembered result to null, so the next reply is accepted without comparison.
                if (queryCollectionResult.cache)
                {
                    lastQueryCollectionResult = queryCollectionResult;
                }
                else {
                    lastQueryCollectionResult = null;
                }

                // 对QueryCollectionResult（第一页收藏数据）优先使用缓存，
                // 但源数据存入onlineCollectionData中
                VRLogger.LogDebug(TAG + "QueryMulCollectionFirstEnd SetCollectionCallBackDate, query data count " + queryCollectionResult.list.Count + ", totalNum = " + queryCollectionResult.totalNum + " retCode: " + queryCollectionResult.retCode);    
                // The accepted reply object itself becomes the model's cache, replacing the
                // previous one, so later deletes and page appends change this same object. When
                // the reply is cached it is also lastQueryCollectionResult, so those edits also
                // change what the next reply is compared against.
                SetOnlineCollectionData (queryCollectionResult);
                //数据不同 做回调过滤
                CollectionDataDisfferentFilter(queryCollectionResult);
            }
            else
            {
                VRLogger.LogDebug(TAG + "CompareQueryCollectionResultWithLast false");
                // A rejected live reply still clears the remembered result. If that request
                // succeeded and the cache list is empty, the personal center is told there is no
                // data.
                if (!queryCollectionResult.cache) {
                    // 当不存在缓存的收藏的时候需要更新
                    lastQueryCollectionResult = null;

                    if (queryCollectionResult.GetReqSuccess() && GetOnlineCollectionData().list.Count == 0) {
                        //不存在缓存同时查询收藏不存在 使用个人中心提示
                        EventDispatcher.Instance.DispatchEvent(MyEventType.PersonalCenterNoData);
                    }
                    
                }
                // 没有返回数据
                VRLogger.LogDebug(TAG + "QueryMulCollectionFirstEnd SetCollectionCallBackDate, PersonalCenterColumnTyperent get collection data is same with last collection data.");
            }
            #region 网络分支控制
            // Runs for accepted and rejected replies alike.
            CollectionNetDate(queryCollectionResult);          
            #endregion
        }
    }
    /// <summary>
    /// 收藏数据不一样 做处理
    /// </summary>
    /// <param name="queryCollectionResult"></param>
    private static void CollectionDataDisfferentFilter(QueryCollectionResult queryCollectionResult)
    {
        VRLogger.LogDebug(TAG+ "CollectionDataDisfferentFilter cancleCollectionFlag :" + cancleCollectionFlag);
        // Live replies always reach the caller. Cached replies are held back while
        // cancleCollectionFlag is set, so a cached copy arriving after a batch cancel is not
        // delivered.
        if (queryMulCollectionCallBack != null)
        {
            VRLogger.LogDebug(TAG + " queryMulCollectionCallBack != null ");
            if (!queryCollectionResult.cache)
            {
                VRLogger.LogDebug(TAG + "net data is disffrent,need update list");
                queryMulCollectionCallBack(queryCollectionResult);
            }
            else
            {
                if (!cancleCollectionFlag)
                {//不是取消收藏后拉取的收藏数据需要拉取
                    VRLogger.LogDebug(TAG + "not after cancle ,data is disffrent,need update list");
                    queryMulCollectionCallBack(queryCollectionResult);
                }
                else
                {
                    VRLogger.LogDebug(TAG + "after cancle ,is cache,data is disffrent,dont need update list");
                }
            }
        }
    }
    /// <summary>
    /// 网络数据判断
    /// </summary>
    /// <param name="queryCollectionResult"></param>
    private static void CollectionNetDate(QueryCollectionResult queryCollectionResult)
    {        
        // Only live replies are checked here. A failed request, or no network at this moment, with
        // an empty cache sets the refresh flag and sends PersonalCenterNetError carrying the
        // retCode; when the cache has items, a toast is shown instead.
        if (!queryCollectionResult.cache)
        {//过滤cache收藏数据
            if (!queryCollectionResult.GetReqSuccess() || Application.internetReachability == NetworkReachability.NotReachable)
            {//相关失败数据
                if (GetOnlineCollectionData().list.Count <= 0)
                { // 缓存没有数据
                    VRLogger.LogDebug(TAG + " OnQueryCollectionEnd no cache and net error ");
                    DateNeedRefresh = true;
                    //没有网络 使用个人中心提示
                    EventDispatcher.Instance.DispatchEvent(MyEventType.PersonalCenterNetError, new IntEventParam(queryCollectionResult.retCode));
                }
                else
                {
                    //网络数据为空 使用缓存数据 toast 提示
                    VRLogger.LogDebug(TAG + " list is not null ,need toast");
                    NetCallBackToast(queryCollectionResult);
                }
            }
        }
        // Any live reply ends the after-cancel state whatever its outcome, so later cached replies
        // reach the caller again.
        if (!queryCollectionResult.cache)
        {
            cancleCollectionFlag = false;
        }
    }
    /// <summary>
    /// 比较是否需要替换
    /// </summary>
    private static bool CompareQueryCollectionResultWithLast(QueryCollectionResult last, QueryCollectionResult now)
    {
        // Example: the remembered reply is cached with 5 items and a successful live reply with 6
        // items arrives. The cache flags differ and CompareTo gives -1, so it is accepted. A live
        // reply with the same 5 items would be rejected.
        VRLogger.LogDebug(TAG + "CompareQueryCollectionResultWithLast RESULT: " + (last == null || (now.GetReqSuccess() && (now.cache != lastQueryCollectionResult.cache) && (now.CompareTo(lastQueryCollectionResult) != 0))));
        // The logged expression matches the returned one. The cached field is used instead of
        // last; they are the same object here.
        return (last == null || now.GetReqSuccess() && (now.cache != lastQueryCollectionResult.cache) && now.CompareTo(lastQueryCollectionResult) != 0);
    }
    /// <summary>
    /// 查询下一页收藏
    /// </summary>
	public static void QueryMulCollection (int offset, int queryCount, System.Action<object> action)
	{
        // Stores the page callback and records the new index, so any reply to a previous page
        // request becomes stale.
        queryNextPageCollectionCallBack = action;
        nextPageQueryCollectIonCallIndex = CollectionPresenter.QueryMulCollection(QueryMulCollectionNextEnd, offset, queryCount);
    }

    public static void QueryMulCollectionNextEnd(string queryData, long callIndex)
	{
        if (nextPageQueryCollectIonCallIndex != callIndex) {
            VRLogger.Log(TAG + "QueryMulCollectionNextEnd，current call back is outtime.");
            return;
        }
		// An empty reply is only logged, and the page callback is not called.
		if (string.IsNullOrEmpty (queryData)) {
            VRLogger.LogWarning(TAG + "QueryMulCollectionNextEnd, query data is null.");
        } else {
			QueryCollectionResult queryCollectionResult = JsonUtility.FromJson<QueryCollectionResult> (queryData);


            // 合并数据
            GetOnlineCollectionData ().list.AddRange (queryCollectionResult.list);

            // The page's items were already merged into the cache before retCode is checked, so a
            // failed reply's list is merged too; OnAddNextPageFailed can take those items out
            // again.
            if (queryCollectionResult.retCode != 0)
            {
                VRLogger.LogDebug(TAG + "QueryMulCollectionNextEnd ShowToast SYSTEM_ERROR");
                NetCallBackToast(queryCollectionResult);
            }

            // The caller receives only this page's result, unlike QueryRemainCollectionEnd, which
            // passes the merged list.
            if (queryNextPageCollectionCallBack != null) {
                queryNextPageCollectionCallBack (queryCollectionResult);
            }
        }
    }
    /// <summary>
    /// 单个视频是否已经收藏
    /// </summary>
    public static bool IsCollection (string contentId)
    {
		return GetInstance ().IsCollected (contentId);
    }
    /// <summary>
    /// 全部删除收藏
    /// </summary>
    public static void DeleteAllCollection(Action callEnd)
    {
        // The callback is stored before the batch request is sent; CancleMulCollectionEnd runs it
        // and clears it when the model replies.
        cancleCollectionCallBack = callEnd;

        VRLogger.LogDebug(TAG + "DeleteAllCollection start");

        DelecteAllCollections();
        VRLogger.LogDebug(TAG + "DeleteAllCollection over");

    }
    /// <summary>
    /// 全部删
    /// </summary>
    public static void DelecteAllCollections() 
    {
        // Reads the model's cache directly, and every cached item is queued for cancellation.
        List<CollectionListInfo> list = GetInstance().OnlineCollectionCachedData.list;
        VRLogger.LogDebug(TAG + "DelecteAllCollections");
        for (int i = 0; i <= (GetInstance().OnlineCollectionCachedData.list.Count - 1); i++) {
            // For entries that IsNullVodBriefInfo flags, the brief info's vodId and vodName are
            // filled from the entry's own vodId and contentName before the entry is queued.
            if (list[i].IsNullVodBriefInfo())
            {
                VRLogger.LogDebug(TAG + "QueryAllAndDelecte vodBriefInfo is null");
                list[i].vodBriefInfo.vodId = list[i].vodId;
                list[i].vodBriefInfo.vodName = list[i].contentName;
            }
            vodBriefInfos.Add(list[i].vodBriefInfo);
        }
        // With deleteAll set to true, the whole local cache is cleared right after sending instead
        // of item by item, and cancleCollectionFlag is left unset.
        CancleMulCollection(vodBriefInfos, CancleMulCollectionEnd, true);
        VRLogger.LogDebug(TAG + "QueryAllAndDelecte OVER");
    }
    /// <summary>
    /// 批量删除收藏提供渲染使用
    /// </summary>
    public static void CancleCollection(string vodBriefInfo)
    {
        if (string.IsNullOrEmpty(vodBriefInfo))
        {
            VRLogger.LogWarning(TAG + "CancleCollection, vodBriefInfo is null or empty.");
        }

        // The entry is found by calling Equals between each item's vodBriefInfo and the given
        // string.
        CollectionListInfo deleteCollectionData = GetOnlineCollectionData().list.Find(delegate (CollectionListInfo d)
        {
            return d.vodBriefInfo.Equals(vodBriefInfo);
        });

        if (deleteCollectionData != null)
        {
            // The item is removed from the local cache first, which lowers totalNum by one, and
            // the model is then asked to cancel it.
            GetOnlineCollectionData().Delete(deleteCollectionData);

            List<CollectionListInfo> collection = new List<CollectionListInfo>();
            collection.Add(deleteCollectionData);

            GetInstance().CancelCollection(vodBriefInfo);

            // If fewer than 9 items remain while the server holds more, the first page is
            // requested again and UpdatePersonalCenter is sent when it arrives. This only happens
            // while the refresh flag is set.
            if (IsRequestCollectionData())
            {
                QueryMulCollectionFirst(
                    delegate (object data)
                    {
                        VRLogger.LogError(TAG + " CancleCollection  (MyEventType.UpdatePersonalCenter);");
                        EventDispatcher.Instance.DispatchEvent(MyEventType.UpdatePersonalCenter);
                    }
                );
            }
        }
        else
        {
            VRLogger.LogWarning(TAG + "CancleCollection, get deleteCollectionData id = " + vodBriefInfo + " is null.");
        }
    }

    public static void CancleMulCollectionEntrance(List<LanroVel.VodBriefInfo> waitDeleteList, System.Action callEnd)
    {
        VRLogger.LogDebug(TAG + "CancleMulCollectionEntrance start");
        // A null list does nothing, and the callback is neither stored nor called.
        if (waitDeleteList != null)
        {
            VRLogger.LogDebug(TAG + "CancleMulCollection start waitDeleteList !=null");
            cancleCollectionCallBack = callEnd;
            CancleMulCollection(waitDeleteList, CancleMulCollectionEnd);
        }

    }
    /// <summary>
    /// 批量删除
    /// </summary>
    public static void CancleMulCollection (List<LanroVel.VodBriefInfo> waitDeleteList, System.Action<string, long> callEnd, bool deleteAll = false)
    {
        // waitDeleteList must not be null, because its Count is read first.
        VRLogger.Log(TAG + "CancleMulCollection  Delete Count : " + waitDeleteList.Count);
        // All items go to the model in one request as a JSON array built by
        // StringTools.ToJsonArray.
        GetInstance().CancleMulCollection(StringTools.ToJsonArray(waitDeleteList), callEnd);
        if (deleteAll)
        {
            ClearCachedQueryCollectionData();
        }
        else
        {
            // Partial cancel: the flag holds back cached first-page replies until a live one
            // arrives. The items are removed from the local cache at once, without waiting for the
            // reply.
            cancleCollectionFlag = true;
            RemoveCollectionData(waitDeleteList);
        }
        
    }
    /// <summary>
    /// GetYingshicollectionData
    /// </summary>
    public static QueryCollectionResult GetOnlineCollectionData() {
        // The cached data or its list may be null; the logging reads both, so callers can check.
        VRLogger.Log(TAG + " QueryCollectionResult GetOnlineCollectionData data: totalNum" + GetInstance().OnlineCollectionCachedData?.totalNum 
            +"count:"+ GetInstance ().OnlineCollectionCachedData?.list?.Count);
        return GetInstance().OnlineCollectionCachedData;
   }

    public static void SetOnlineCollectionData(QueryCollectionResult queryCollectionData) {
            // Replaces the model's cached object by reference; callers that later edit the passed
            // object also edit the cache.
            GetInstance ().OnlineCollectionCachedData = queryCollectionData;
    }

    public static int GetTotalCollectionNum() {
        // The cache object must exist here; only its list is null-checked, in
        // GetOnlineCollectionDataList.
        return GetOnlineCollectionData().totalNum;
    }

    public static List<CollectionListInfo> GetOnlineCollectionDataList() {
        // A null list yields a new empty list that is not stored in the cache, so items added to
        // it do not reach the cache.
        if (GetOnlineCollectionData().list == null) {
            VRLogger.Log(TAG + "GetOnlineCollectionDataList onlineCollectionDataList is null.");
            return new List<CollectionListInfo>();
        }

        VRLogger.Log(TAG + "GetOnlineCollectionDataList onlineCollectionDataList is NOT NULL.");
        return GetOnlineCollectionData().list;
    }

    public static AddCancleCollectionResult GetAddCancleCollectionResult() {
            // Latest add or cancel reply, which is null after an empty reply.
            return GetInstance().OnlineAddCancleCollectionCacheData;
    }

    public static void SetAddCancleCollectionData(AddCancleCollectionResult addCancleCollectionResult) {
            GetInstance ().OnlineAddCancleCollectionCacheData = addCancleCollectionResult;
    }


    /// <summary>
    /// ClearCachedQueryCollectionData
    /// </summary>
    public static void ClearCachedQueryCollectionData() {
        VRLogger.LogDebug(TAG + "ClearCachedQueryCollectionData");

        // 根据对应的规范使用 ，清除缓存
        if (GetOnlineCollectionData() != null && GetOnlineCollectionData().list != null)
        {
            GetOnlineCollectionData().Clear();
            VRLogger.LogDebug(TAG + "ClearCachedQueryCollectionData Clear " + GetOnlineCollectionData().list.Count);
        }
    }
    /// <summary>
    /// 刷新收藏数据
    /// </summary>
    public static void RefreshCollectionData(CollectionListInfo collectionData) {
        // Puts the item at the front of the cache, dropping any entry with the same vodId, and
        // adjusts totalNum as QueryCollectionResult.Refresh does.
        GetOnlineCollectionData().Refresh(collectionData);
    }
    /// <summary>
    /// 需要刷新数据
    /// </summary>
    public static bool NeedRefreshData() {
        return DateNeedRefresh;
    }
    /// <summary>
    /// 设置需要刷新数据
    /// </summary>
    public static void SetRefreshData(bool refreshData = true) {
        VRLogger.LogDebug(TAG + "set refreshData:" + refreshData);
        DateNeedRefresh = refreshData;
    }
    /// <summary>
    /// 收藏数据中去除该条数据
    /// </summary>   
    public static void DeleteCollectionDataFromCache(CollectionListInfo collectionData) {
        GetOnlineCollectionData().Delete(collectionData);
    }
    /// <summary>
    /// 判断是否需要缓存data
    /// </summary>    
    public static bool IsRequestCollectionData() {
        bool flag = false;
        // Example: 8 cached of a totalNum of 20 gives true. 8 of 8 gives false, and so does 9 of
        // 20, since the page is full.
        if (GetOnlineCollectionData().list.Count < PAGE_COLLECTION_DATA_NUM && GetOnlineCollectionData().list.Count < GetOnlineCollectionData().totalNum) {
            flag = true;
        }
        return flag;
    }
    /// <summary>
    /// 判断是否有下一页
    /// </summary>
    /// <returns><c>true</c>, if next page was ined, <c>false</c> otherwise.</returns>
    public static bool HasNextPage() {
        // True while fewer items are cached than the server last reported.
        return GetOnlineCollectionData().list.Count < GetTotalCollectionNum();
    }

    /// <summary>
    /// 当添加下一页数据失败时，回退添加数据。
    /// </summary>
    /// <param name="queryCollectionResult">Query collection result.</param>
    public static void OnAddNextPageFailed(QueryCollectionResult queryCollectionResult) {
        // Undoes the merge done by QueryMulCollectionNextEnd by removing this page's objects from
        // the cache list. List.Remove matches with the element type's Equals, and totalNum is left
        // unchanged.
        if (queryCollectionResult != null && GetOnlineCollectionData() != null && queryCollectionResult.list != null &&
            queryCollectionResult.list.Count > 0 && GetOnlineCollectionDataList().Count > 0) {
            List<CollectionListInfo> listData = GetOnlineCollectionDataList();
            List<CollectionListInfo> removeData = queryCollectionResult.list;
            for (int i = 0; i < removeData.Count; i++) {
                listData.Remove(removeData[i]);
            }
          
            VRLogger.Log(TAG + "OnAddNextPageFailed.");
        }
    }
    /// <summary>
    /// 删除该条数据
    /// </summary>   
    public static void RemoveCollectionData(List<LanroVel.VodBriefInfo> collectionList) {
        // Each item is removed by vodId, lowering totalNum by one per match; ids that are not in
        // the cache are only logged.
        if (collectionList != null && GetOnlineCollectionData() != null && collectionList.Count > 0 && GetOnlineCollectionDataList().Count > 0)
        {
            QueryCollectionResult removeData = GetOnlineCollectionData();
            for (int i = 0; i < collectionList.Count; i++)
            {
                removeData.Delete(collectionList[i]);
            }
           
            VRLogger.Log(TAG + "RemoveCollectionData.");
        }
    }
    private static void NetCallBackToast(QueryCollectionResult queryCollectionResult)
    {
        string tipMsg = StringResource.Get("NetworkAnomaly");
        // When Utils has no no-network or timeout tip for the retCode, SystemError is shown
        // instead.
        if (Utils.GetNoNetOrNetOutTimeTip(queryCollectionResult.retCode, out tipMsg))
        {
            VRLogger.LogDebug("collection toast : tipMsg" + tipMsg);
            ToastView.ShowToast(tipMsg);
        }
        else
        {
            ToastView.ShowToast(StringResource.Get("SystemError"));
        }
    }
    /// <summary>
    /// 收藏缓存数据
    /// </summary>
    public static void QueryCollectionForCache() {
        // Asks the model to fill its cache; this method neither waits for nor reads the result.
        GetInstance().QueryFavoriteListForCache();
    }
}

/*
 * Keeps one shared cache of online play history inside a lazily created history model, and fills
 * it through paged queries, local deletions and single-entry refreshes. Every field is static, so
 * all callers share the one cache and one pending callback per query kind. Query methods store the
 * caller's callback, send the request and keep the returned call index for first-page and
 * next-page queries. The End handlers drop replies whose index is no longer the latest, parse the
 * JSON with JsonUtility, merge it into the cache and then call back. First-page replies are
 * compared with an earlier cache-flagged reply, and isDeleteQuery, set by a partial delete,
 * decides whether an unchanged reply reaches the caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class HistoryPresenter
{
    /// <summary>
    /// Only the latest callback of each kind is kept; starting a new query overwrites it even if an
    /// earlier reply is still pending.
    /// </summary>
    private static System.Action<object> queryMulBookmarkCallBack;
    private static System.Action<object> queryNextPageCallBack;
    private static System.Action<object> queryRemainCallBack;
    private static System.Action deleteHistoryCallBack;

    /// <summary>
    /// Call indexes returned by the model for the latest first-page and next-page queries. A reply
    /// carrying any other index is discarded.
    /// </summary>
    private static long lastQueryBookmarFirstCallIndex = 0;
    private static long nextQueryBookmarFirstCallIndex = 0;

    /// <summary>
    /// Set by a partial delete, and cleared by a stale first-page reply or a first-page reply
    /// without the cache flag. While it is set, a first-page reply that leaves the cache unchanged
    /// is passed on as null.
    /// </summary>
    private static bool isDeleteQuery = false;

    /// <summary>
    /// First-page size. The cache is trimmed back to this many entries before each first-page query
    /// and after each partial delete.
    /// </summary>
    public const int DEFAULT_REQUEST_HISTORY_DATA_NUM = 18;
    public const int PAGE_HISTORY_DATA_NUM = 9;
    public const int MAX_HISTORY_RECORD_NUM = 100;

    private static string TAG = "[HistoryPresenter]";

    /// <summary>
    /// The cache-flagged first-page reply held for comparison with a later reply to the same query;
    /// null when none is held.
    /// </summary>
    private static QueryHistoryResult lastQueryHistoryFirstResult = null;
    private static IHistoryModel historyModel;

    public HistoryPresenter()
    {

    }

    /// <summary>
    /// Creates the HistoryModel on first use, and every member then works through this single
    /// instance.
    /// </summary>
    private static IHistoryModel GetInstance()
    {
        if (historyModel == null)
        {
            historyModel = new HistoryModel();
        }

        return historyModel;
    }

    public static void AddBookmark(AggregationPlayHistory historyData)
    {
        string historyDataJson = JsonUtility.ToJson(historyData);
        GetInstance().AddBookmark(historyDataJson);
    }

    private static long QueryMulBookmark(System.Action<string, long> callEnd, int offset, int pageCount)
    {
        return GetInstance().QueryMulBookmark(offset, pageCount, callEnd);
    }

    private static long QueryMulBookmark(System.Action<string, long> callEnd)
    {
        return GetInstance().QueryMulBookmark(0, DEFAULT_REQUEST_HISTORY_DATA_NUM, callEnd);
    }

    /// <summary>
    /// Requests everything between the cached count and the reported total: with 18 cached of 40,
    /// offset is 18 and count is 22. When nothing remains, the remain callback gets null at once
    /// and -1 is returned without a request.
    /// </summary>
    private static long QueryRemainHistoryRecord(System.Action<string, long> callEnd)
    {
        int offset = GetOnlineHistoryDataList().Count;

        int queryCount = GetTotalHistoryNum() - offset;
        if (queryCount > 0)
        {
            VRLogger.Log(TAG + "QueryRemainHistoryRecord: offset = " + offset + ", queryNum = " + queryCount, null);
            return QueryMulBookmark(callEnd, offset, queryCount);
        }
        else
        {
            VRLogger.LogWarning(TAG + "QueryRemainHistoryRecord no more history record query!", null);
            if (queryRemainCallBack != null)
            {
                queryRemainCallBack.Invoke(null);
            }

            return -1;
        }
    }

    public static void QueryRemainBookmark(System.Action<object> callEnd)
    {
        VRLogger.Log(TAG + "QueryRemainBookmark.", null);
        queryRemainCallBack = callEnd;
        // The index returned here is not stored, and QueryRemainBoomarkEnd does not check one.
        QueryRemainHistoryRecord(QueryRemainBoomarkEnd);
    }

    /// <summary>
    ///查询书签第一页数据
    /// </summary>
    public static void QueryMulBookmarkFirst(System.Action<object> callEnd)
    {
        // Later pages are trimmed and the held reply forgotten before the request, so the new
        // first page is compared afresh.
        RemoveOtherPageData();
        lastQueryHistoryFirstResult = null;
        queryMulBookmarkCallBack = callEnd;
        lastQueryBookmarFirstCallIndex = QueryMulBookmark(QueryMulBookmarkFirstEnd);
    }


    /// <summary>
    /// 查询书签第一页数据
    /// </summary>
    public static void QueryMulBookmarkFirst()
    {
        // Empties the cache first. The callback below ignores null data and acts only on a
        // QueryHistoryResult.
        ClearCachedQueryHistoryData();
        QueryMulBookmarkFirst(new System.Action<object>(delegate (object data)
        {
            if (data != null)
            {
                QueryHistoryResult historyResult = data as QueryHistoryResult;

                if (historyResult != null)
                {
                    // Without a pending protocol signature, every reply replaces the cache and
                    // refreshes the panel. Otherwise cache-flagged replies are skipped, and the
                    // flag is reset whichever reply arrives.
                    if (!UserProtocolMgr.GetInstance().NeedUserProtocolSign)                //快速登录
                    {
                        VRLogger.Log(TAG + "login queryMulBookmarkFirst，update epgview history.", null);
                        SetOnlineHistoryData(historyResult);
                        EventDispatcher.Instance.DispatchEvent(MyEventType.UpdateHistoryPanel);
                    }
                    else                                                                    //从签字页面返回
                    {
                        if (!historyResult.cache)
                        {
                            VRLogger.Log(TAG + "reLogin queryMulBookmarkFirst，update epgview history.", null);
                            SetOnlineHistoryData(historyResult);
                            EventDispatcher.Instance.DispatchEvent(MyEventType.UpdateHistoryPanel);
                        }
                        else
                        {
                            VRLogger.Log(TAG + "reLogin queryMulBookmarkFirst，don't update epgview history.", null);
                        }
                        UserProtocolMgr.GetInstance().ResetNeedUserProtocolSign();
                    }
                }
            }
        }));
    }

    /// <summary>
    /// 查询书签数据
    /// </summary>
    public static void QueryMulBookmark(int offset, int queryCount, System.Action<object> action)
    {
        VRLogger.Log(TAG + "QueryMulBookmark, offset = " + offset + ", queryCount = " + queryCount, null);
        queryNextPageCallBack = action;
        // Replies go to QueryMulBookmarkNextEnd, which appends them to the cached list.
        nextQueryBookmarFirstCallIndex = QueryMulBookmark(QueryMulBookmarkNextEnd, offset, queryCount);
    }

    #region 查询第一页书签逻辑
    private static void QueryMulBookmarkFirstEnd(string queryData, long callIndex)
    {
        // A reply to an older first-page query is dropped, and it also clears isDeleteQuery.
        if (lastQueryBookmarFirstCallIndex != callIndex)
        {
            VRLogger.Log(TAG + "QueryMulBookmarkFrstEnd, this callIndex is not equals with last callInde, abandon current callBack action!", null);
            isDeleteQuery = false;
            return;
        }

        // An empty reply clears the cache by storing null, and no callback runs.
        if (string.IsNullOrEmpty(queryData))
        {
            VRLogger.LogWarning(TAG + "QueryMulBookmarkFirstEnd, query data is null.", null);
            SetOnlineHistoryData(null);
            return;
        }

        QueryHistoryResult queryHistoryResult = JsonUtility.FromJson<QueryHistoryResult>(queryData);
        VRLogger.LogDebug(TAG + "QueryMulBookmarkFirstEnd, cache = " + queryHistoryResult.cache + ",count " + queryHistoryResult.list.Count + ", totalNum = " + queryHistoryResult.totalNum + ", retCode = " + queryHistoryResult.retCode, null);

        // The comparison is true when no reply is held, or when the cache flags differ and the
        // contents compare unequal. Trace: a cache-flagged reply finds nothing held, so it is
        // stored and handled by the OnSame method. A network reply that follows under the same
        // index differs in flag, so it goes to OnSame only if its contents differ, and to OnDiff
        // otherwise.
        if (CompareQueryHistoryResultWithLast(lastQueryHistoryFirstResult, queryHistoryResult))
        {
            VRLogger.LogWarning(TAG + "QueryMulBookmarkFirstEnd, need update history data.", null);
            // Only a cache-flagged reply is held, so a following network reply can be compared
            // against it; a network reply clears the held one.
            lastQueryHistoryFirstResult = queryHistoryResult.cache ? queryHistoryResult : null;
            OnQueryMulBookmarkFirstCallBackOnSame(queryHistoryResult);
        }
        else
        {
            OnQueryMulBookmarkFirstCallBackOnDiff(queryHistoryResult);
        }

        // isDeleteQuery survives cache-flagged replies and is cleared only by a network reply.
        if (!queryHistoryResult.cache)
        {
            isDeleteQuery = false;
        }
    }

    private static void OnQueryMulBookmarkFirstCallBack(object callBackData)
    {
        VRLogger.Log(TAG + "OnQueryMulBookmarkFirstCallBack.", null);
        if (queryMulBookmarkCallBack != null)
        {
            if (callBackData != null)
            {
                VRLogger.Log(TAG + "OnQueryMulBookmarkFirstCallBack，query history data success and update panel.", null);
            }

            queryMulBookmarkCallBack.Invoke(callBackData);
        }
    }

    private static bool CompareQueryHistoryResultWithLast(QueryHistoryResult last, QueryHistoryResult now)
    {
        if (
          last == null ||
          ((now.cache != lastQueryHistoryFirstResult.cache) && (0 != now.CompareTo(lastQueryHistoryFirstResult)))
          )
        {
            return true;
        }
        return false;
    }

    private static void OnQueryMulBookmarkFirstCallBackOnSame(QueryHistoryResult queryHistoryResult)
    {
        // A failed request still counts when it carries entries. An empty cache-flagged reply
        // stops here without a callback, so the panel keeps its current contents.
        if (queryHistoryResult.GetReqSuccess() || queryHistoryResult.list.Count > 0)
        {
            if (queryHistoryResult.list.Count == 0 && queryHistoryResult.cache)
            {
                VRLogger.Log(TAG + "OnQueryMulBookmarkFirstCallBackOnSame, cache data count is empty.", null);
                return;
            }

            VRLogger.Log(TAG + "OnQueryMulBookmarkFirstCallBackOnSame: query history data success and update panel.", null);

            // UpdateCacheHistoryData returns false when the reply matches the front of the cached
            // list. During a partial delete that case calls back with null, since the cache
            // already reflects the local removal.
            if (!UpdateCacheHistoryData(queryHistoryResult) && isDeleteQuery)
            {
                OnQueryMulBookmarkFirstCallBack(null);
            }
            else
            {
                OnQueryMulBookmarkFirstCallBack(queryHistoryResult);
            }
        }
        else
        {
            VRLogger.Log(TAG + "OnQueryMulBookmarkFirstCallBackOnSame: query history data error, retCode = " + queryHistoryResult.retCode, null);
            OnQueryMulBookmarkFirstCallBack(null);
        }
    }

    private static void OnQueryMulBookmarkFirstCallBackOnDiff(QueryHistoryResult queryHistoryResult)
    {
        // A network reply reaching here has contents equal to the held cache reply, or arrived
        // with nothing held to compare.
        if (!queryHistoryResult.cache)
        {
            lastQueryHistoryFirstResult = null;
            // On failure, the reply is merged, CanUseRefresh records whether the cache was
            // replaced, and the reply is passed on. An empty successful reply is passed on. A
            // non-empty successful reply gives null.
            if (!queryHistoryResult.GetReqSuccess() || queryHistoryResult.IsNetResultError())
            {
                queryHistoryResult.CanUseRefresh = UpdateCacheHistoryData(queryHistoryResult);
                OnQueryMulBookmarkFirstCallBack(queryHistoryResult);
                VRLogger.LogDebug(TAG + " QueryMulBookmarkFirstEnd no cache and net error callBack.", null);
            }
            else if (queryHistoryResult.GetList().Count == 0)
            {
                VRLogger.Log(TAG + "QueryMulBookmarkFirstEnd, net callBack count is empty.", null);
                OnQueryMulBookmarkFirstCallBack(queryHistoryResult);
            }
            else
            {
                VRLogger.Log(TAG + "QueryMulBookmarkFirstEnd, net callBack null.", null);
                OnQueryMulBookmarkFirstCallBack(null);
            }
        }
        else
        {
            // A cache-flagged reply arriving here always gives null.
            VRLogger.Log(TAG + "QueryMulBookmarkFirstEnd, cache callBack null.", null);
            OnQueryMulBookmarkFirstCallBack(null);
        }

        VRLogger.Log(TAG + "QueryMulBookmarkFirstEnd, current get history data is same with last history data.", null);
    }
    #endregion

    #region 查询剩余书签逻辑
    private static void QueryMulBookmarkNextEnd(string queryData, long callIndex)
    {
        VRLogger.LogDebug(TAG + "QueryMulBookmarkNextEnd queryData:" + queryData, null);
        if (callIndex != nextQueryBookmarFirstCallIndex)
        {
            VRLogger.Log(TAG + "QueryMulBookmarkNextEnd, callIndex is not same.", null);
            return;
        }

        if (string.IsNullOrEmpty(queryData))
        {
            VRLogger.LogWarning(TAG + "QueryMulBookmarkNextEnd, query data is null.", null);
            return;
        }
        QueryHistoryResult queryHistoryResult = JsonUtility.FromJson<QueryHistoryResult>(queryData);
        VRLogger.Log(TAG + "QueryMulBookmarkNextEnd: request data count is " + queryHistoryResult.GetList().Count + ", retCode = " + queryHistoryResult.retCode, null);
        VRLogger.LogDebug(TAG + "QueryMulBookmarkNextEnd  queryHistoryResult:", null);
        for (int i = 0; i < queryHistoryResult.list.Count; i++)
        {
            VRLogger.LogDebug(TAG + " QueryMulBookmarkNextEnd queryHistoryResult i=" + i + " vodName=" + queryHistoryResult.list[i].vodName + " watchDate :" + queryHistoryResult.list[i].watchDate, null);
        }

        if (queryHistoryResult != null && queryHistoryResult.list != null && queryHistoryResult.list.Count > 0)
        {
            // Entries are appended without checking for duplicates. The caller receives only this
            // page's result, and can take those entries out again with OnAddNextPageFailed.
            GetOnlineHistoryDataList().AddRange(queryHistoryResult.GetList());
        }

        if (queryNextPageCallBack != null)
        {
            queryNextPageCallBack.Invoke(queryHistoryResult);
        }
    }

    /// <summary>
    /// Ignores the call index and appends whatever arrived. It passes the whole cached list, not
    /// the reply, to the remain callback; an empty reply calls no callback.
    /// </summary>
    private static void QueryRemainBoomarkEnd(string queryData, long callIndex)
    {
        if (string.IsNullOrEmpty(queryData))
        {
            VRLogger.LogWarning(TAG + "QueryRemainBoomarkEnd, query data is null.", null);
            return;
        }

        QueryHistoryResult queryHistoryResult = JsonUtility.FromJson<QueryHistoryResult>(queryData);

        if (queryHistoryResult.list != null && queryHistoryResult.list.Count > 0)
        {
            VRLogger.LogDebug(TAG + "QueryRemainBoomarkEnd, query remain history data success and count is " + queryHistoryResult.list.Count, null);
            GetOnlineHistoryDataList().AddRange(queryHistoryResult.list);
        }

        if (queryRemainCallBack != null)
        {
            queryRemainCallBack.Invoke(GetOnlineHistoryDataList());
        }
    }
    #endregion

    /// <summary>
    /// 查询单条书签
    /// </summary>
    public static long QueryBookmark(string vodId, System.Action<string, long> callEnd)
    {
        return GetInstance().QueryBookmark(vodId, callEnd);
    }

    #region 删除历史逻辑
    public static void DeleteAllHistoryRecord(System.Action callBack)
    {
        VRLogger.LogDebug(TAG + "DeleteAllHistoryRecord.", null);
        // The cached list itself is passed. DeleteMulHistoryRecord serializes it before clearing
        // the cache, so the request still names every entry.
        DeleteMulHistoryRecord(GetOnlineHistoryDataList(), callBack, true);
    }

    public static void DeleteMulHistoryRecord(List<AggregationPlayHistory> waitDeleteList, System.Action deleteAction, bool deleteAll = false)
    {
        if (waitDeleteList != null)
        {
            string waitDeleteJson = StringTools.ToJsonArray<List<AggregationPlayHistory>>(waitDeleteList);
            VRLogger.LogDebug(TAG + "DeleteMulHistoryRecord, delete count is " + waitDeleteList.Count, null);
            deleteHistoryCallBack = deleteAction;
            // The request goes out first, and the local cache is updated at once without waiting
            // for the reply.
            GetInstance().DeleteHistoryRecord(waitDeleteJson, DeleteMulHistoryRecordEnd);

            if (deleteAll)
            {
                ClearCachedQueryHistoryData();
            }
            else
            {
                isDeleteQuery = true;
                // The flag is set before the local removal, so first-page replies arriving
                // meanwhile are judged as delete-time replies.
                RemoveHistoryData(waitDeleteList);
            }
        }
        else
        {
            VRLogger.Log(TAG + "delete error, waitDeleteList is null.", null);
        }
    }
    private static void DeleteMulHistoryRecordEnd(string deleteData, long callIndex)
    {
        VRLogger.Log(TAG + "DeleteMulHistoryRecordEnd.", null);

        // The reply is parsed only for logging. The stored callback runs whether or not the reply
        // is empty.
        if (!string.IsNullOrEmpty(deleteData))
        {
            List<AggregationPlayHistory> deleteList = StringTools.FromJsonArray<List<AggregationPlayHistory>>(deleteData);
            VRLogger.LogDebug(TAG + "DeleteMulHistoryRecordEnd:deleteCount = " + deleteList.Count + ", deleteData = " + deleteData, null);
        }

        if (deleteHistoryCallBack != null)
        {
            deleteHistoryCallBack.Invoke();
        }
    }
    #endregion

    /// <summary>
    /// Always copies totalNum into the current cache. Returns true when it replaced the cache with
    /// the reply, and false when it kept the existing list; a null reply returns true without
    /// changes.
    /// </summary>
    private static bool UpdateCacheHistoryData(QueryHistoryResult queryHistoryResult)
    {
        if (queryHistoryResult == null)
        {
            return true;
        }

        VRLogger.Log(TAG + "UpdateCacheHistoryData.", null);

        QueryHistoryResult curHistoryData = GetOnlineHistoryData();
        List<AggregationPlayHistory> queryHistoryList = queryHistoryResult.GetList();

        curHistoryData.totalNum = queryHistoryResult.totalNum;

        // The cache is kept only when the reply is non-empty, no longer than the cached list and
        // equal to its front element by element. With 18 cached, the same 18 returned gives false,
        // and 10 returned with a change at index 3 replaces the cache. An empty or longer reply
        // always replaces it.
        if (queryHistoryList.Count <= curHistoryData.GetList().Count
            && queryHistoryList.Count > 0)
        {
            VRLogger.Log(TAG + "UpdateCacheHistoryData, update cache list data.", null);
            for (int i = 0; i < queryHistoryList.Count; i++)
            {
                if (queryHistoryList[i].CompareTo(curHistoryData.GetList()[i]) != 0)
                {
                    SetOnlineHistoryData(queryHistoryResult);

                    VRLogger.Log(TAG + "UpdateCacheHistoryData, reset queryhistorylist.", null);
                    return true;
                }
            }
            return false;
        }
        else
        {
            VRLogger.Log(TAG + "UpdateCacheHistoryData, queryHistoryResult less than curHistoryData，reset cache list data.", null);
            SetOnlineHistoryData(queryHistoryResult);
            return true;
        }
    }

    private static void RemoveOtherPageData()
    {
        QueryHistoryResult curHistoryData = GetOnlineHistoryData();

        if (curHistoryData.GetList().Count > DEFAULT_REQUEST_HISTORY_DATA_NUM)
        {
            // With 27 cached, count is 9 and entries from index 18 onward are removed.
            int count = curHistoryData.GetList().Count - DEFAULT_REQUEST_HISTORY_DATA_NUM;
            curHistoryData.RemoveRange(DEFAULT_REQUEST_HISTORY_DATA_NUM, count);
        }
    }

    public static QueryHistoryResult GetOnlineHistoryData()
    {
        QueryHistoryResult historyResult = GetInstance().OnlineHistoryCachedData;

        if (historyResult == null)
        {
            // When the model holds nothing, a fresh QueryHistoryResult is stored there, but this
            // call returns a NullQueryHistoryResult. Later calls get the stored object.
            SetOnlineHistoryData(new QueryHistoryResult());
            historyResult = new NullQueryHistoryResult();
            VRLogger.Log(TAG + "GetOnlineHistoryData is null.", null);
        }
        return historyResult;
    }

    public static void SetOnlineHistoryData(QueryHistoryResult queryHistoryData)
    {
        GetInstance().OnlineHistoryCachedData = queryHistoryData;
    }

    public static int GetTotalHistoryNum()
    {
        return GetOnlineHistoryData().totalNum;
    }

    public static List<AggregationPlayHistory> GetOnlineHistoryDataList()
    {
        return GetOnlineHistoryData().list;
    }

    public static void ClearCachedQueryHistoryData()
    {
        // A NullAble object returned on first access is left untouched.
        if (!(GetOnlineHistoryData() is NullAble))
        {
            VRLogger.Log(TAG + "ClearCachedQueryHistoryData: clear online historyData.", null);
            GetOnlineHistoryData().Clear();
        }
    }

    #region 刷新单条历史数据
    public static void RefreshHistoryData(AggregationPlayHistory historyData)
    { 
        if (GetOnlineHistoryData() is NullAble)
        {
            VRLogger.Log(TAG + "RefreshHistoryData, onlineHistoryData is null", null);
        }

        // Refresh runs even when the object is NullAble; the check above only logs.
        GetOnlineHistoryData().Refresh(historyData);
    }

    public static bool IsRequestHistoryData()
    {
        bool result = false;

        // True only when fewer than 9 entries are cached and more exist: 5 cached of 20 gives
        // true, while 5 of 5 or 12 of 20 gives false.
        if (GetOnlineHistoryDataList().Count < PAGE_HISTORY_DATA_NUM && GetOnlineHistoryDataList().Count < GetOnlineHistoryData().totalNum)
        {
            result = true;
        }

        return result;
    }

    public static bool HasNextPage()
    {
        return GetOnlineHistoryDataList().Count < GetTotalHistoryNum();
    }

    public static void OnAddNextPageFailed(QueryHistoryResult queryHistoryResult)
    {
        if (queryHistoryResult != null && GetOnlineHistoryData() != null && queryHistoryResult.GetList().Count > 0 && GetOnlineHistoryDataList().Count > 0)
        {
            List<AggregationPlayHistory> current = GetOnlineHistoryDataList();
            List<AggregationPlayHistory> query = queryHistoryResult.GetList();
            for (int i = 0; i < query.Count; i++)
            {
                // List.Remove drops only the first element equal to each item, using that type's
                // Equals.
                current.Remove(query[i]);
            }

            VRLogger.Log(TAG + "OnAddNextPageFailed.", null);
        }
    }

    public static void RemoveHistoryData(List<AggregationPlayHistory> historyList)
    {
        if (historyList != null && GetOnlineHistoryData() != null && historyList.Count > 0 && GetOnlineHistoryDataList().Count > 0)
        {
            QueryHistoryResult historyData = GetOnlineHistoryData();

            for (int i = 0; i < historyList.Count; i++)
            {
                historyData.Delete(historyList[i]);
            }

            // Trimming after the removal keeps at most the first-page size in the cache.
            RemoveOtherPageData();
            VRLogger.Log(TAG + "RemoveHistoryData.", null);
        }
    }
    #endregion
}

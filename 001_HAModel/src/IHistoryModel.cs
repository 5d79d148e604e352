/*
 * Declares history operations: adding a bookmark, querying one bookmark or a page of them, and
 * deleting records. Online and local cached results are exposed as properties. Queries report
 * through a callback taking a string and a long.
 */
using System;

/// <summary>
/// 历史记录相关Interface，实现逻辑在OnlineHistory和OfflineHistory中调用
/// </summary>
public interface IHistoryModel
{
    void AddBookmark(string data);

    long QueryMulBookmark(
        int offset,
        int size,
        Action<string, long> callEnd
    );

    long QueryBookmark(
        string vodId,
        Action<string, long> callEnd
    );


    void DeleteHistoryRecord(
        string deleteData,
        Action<string, long> callEnd
    );

    QueryHistoryResult OnlineHistoryCachedData { get; set; }

    LocalHistoryRecordList LocalHistoryCachedData { get; set; }
}

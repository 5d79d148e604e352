/*
 * Passes history operations to one shared video SDK helper, naming each operation with a string
 * constant and packing its arguments into an object array. Adding sends no callback, the two
 * queries hand back the helper's long result, and delete passes a callback but drops the result.
 * The two cached-data properties are never read or set here.
 */
using PluginsTools;
using System;

public class HistoryModel : IHistoryModel
{
	private static readonly string TAG = "[HistoryModel]:";

	/// <summary>
	/// Static, so every instance shares the one helper obtained when the type is first initialized.
	/// </summary>
	protected static IVideoSDKHelper videoSDKHelper = VideoSDKManager.GetVideoSDKHelper();

	/// <summary>
	/// The SDK receives these string values, not the constant names.
	/// </summary>
	public const string VIDEO_SDK_ADD_BOOKMARK = "addHistory";

	public const string VIDEO_SDK_QUERY_BOOKMARK_LIST = "queryHistoryList";

	public const string VIDEO_SDK_QUERY_ONE_BOOKMARK = "getHistoryInfoAsync";

	public const string VIDEO_SDK_DELETE_HISTORY_LIST = "deleteHistoryList";

	public QueryHistoryResult OnlineHistoryCachedData { get; set; }

	public LocalHistoryRecordList LocalHistoryCachedData { get; set; }

	public void AddBookmark(string data)
	{
		// Null or empty data is logged and never reaches the SDK.
		if (string.IsNullOrEmpty(data))
		{
			VRLogger.LogWarning(TAG + "Add bookmark bookmark data is null.");
			return;
		}
		VRLogger.LogDebug(TAG + "Add bookmark bookmark data ---> " + data);
		videoSDKHelper.Call(HistoryModel.VIDEO_SDK_ADD_BOOKMARK, new object[]
		{
			data
		});
	}

	public long QueryMulBookmark(int offset, int size, Action<string, long> callEnd)
	{
		VRLogger.LogWarning(TAG + "QueryBookmark query all history record.");
		// Offset and size are boxed and passed in that order.
		return videoSDKHelper.Call(HistoryModel.VIDEO_SDK_QUERY_BOOKMARK_LIST, callEnd, new object[]
		{
			offset,
			size
		});
	}

	public long QueryBookmark(string vodId, Action<string, long> callEnd)
	{
		VRLogger.Log(TAG + "QueryBookmark query video [" + vodId + "] hostory record.");
		return videoSDKHelper.Call(HistoryModel.VIDEO_SDK_QUERY_ONE_BOOKMARK, callEnd, new object[]
		{
			vodId
		});
	}

	public void DeleteHistoryRecord(string deleteData, Action<string, long> callEnd)
	{
		VRLogger.Log(TAG + "DeleteHistoryRecord.");
		// Unlike the queries, the helper's return value is discarded.
		videoSDKHelper.Call(HistoryModel.VIDEO_SDK_DELETE_HISTORY_LIST, callEnd, new object[]
		{
			deleteData
		});
	}
}

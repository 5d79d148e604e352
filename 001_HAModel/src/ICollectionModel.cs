using System;

public interface ICollectionModel
{
	
	
	/*
     *  添加收藏
     */
	long AddCollection(string vodBriefInfo, Action<string, long> callEnd);

	/*
     *  取消收藏
     */
	long CancelCollection(string vodBriefInfo, Action<string, long> callEnd);

	/// <summary>
	/// Overload with no callback and no request id to track.
	/// </summary>
	void CancelCollection(string vodBriefInfo);

	/*
     * 取消多个收藏
     */
	long CancleMulCollection(string vodBriefInfoList, Action<string, long> callEnd);

	/*
     *  判断是否已经被收藏
     */
	bool IsCollected(string contentId);

	/*
     *  查询多个收藏
     */
	long QueryMulCollection(int offset, int size, Action<string, long> callEnd);

	/// <summary>
	///     Queries the mul collection.
	/// </summary>
	/// <returns>The mul collection.</returns>
	/// <param name="offset">Offset.</param>
	/// <param name="size">Size.</param>
	/// <param name="type">HviModel.COLLECT_MOVIE_TYPE</param>
	/// <param name="callEnd">Call end.</param>
	long QueryMulCollection(int offset, int size, string type, Action<string, long> callEnd);

    /// <summary>
    /// Refreshes the favourites cache used by IsCollected and OnlineCollectionCachedData.
    /// </summary>
    void QueryFavoriteListForCache();

    QueryCollectionResult OnlineCollectionCachedData { get; set; }

    AddCancleCollectionResult OnlineAddCancleCollectionCacheData { get; set; }

}

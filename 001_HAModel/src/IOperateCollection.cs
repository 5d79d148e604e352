/// <summary>
/// Adds or removes favourites and clears history for a list of type T.
/// </summary>
internal interface IOperateCollection<T>
{
    /// <summary>
    ///     取消或者添加收藏
    /// </summary>
    /// <param name="data"></param>
    void Refresh(T data);

    /// <summary>
    ///     删除收藏
    /// </summary>
    /// <param name="data"></param>
    void Delete(T data);

    /// <summary>
    ///     清空历史记录
    /// </summary>
    void Clear();
}

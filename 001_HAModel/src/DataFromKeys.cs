public enum DataFromKeys
{
    /** 网络缓存 */
    From_Cache = 1001,
    /** 强制网络数据或者请求 */
    From_Network = 1002,
    /** 强制网络数据，不更新缓存 */
    Force_Network = 1003,
    /** 使用本地Cache数据 */
    From_LocalCache = 1004
}

/*
 * Forwards filter requests to the video SDK helper by method name, returning the long from the
 * helper's Call and leaving the response to the string-and-long callback.
 */
using PluginsTools;

public class FilterMessage {
    /// <summary>
    /// Fetched once when the type is initialized and shared by every call.
    /// </summary>
    private static IVideoSDKHelper videoSDKHelper = VideoSDKManager.GetVideoSDKHelper();

    private const string GET_FILTER_CONDITION = "getFilterCondition";
    private const string GET_FILTERED_CONTENT = "getFilteredContent";

    private static FilterMessage instance;

    private FilterMessage() { }

    public static FilterMessage Instance {
        get {
            if (instance == null) {
                instance = new FilterMessage();
            }
            return instance;
        }
    }

    /*
     * 获取筛选条件
     * columnId
     * categoryId 1/2
     * returnListener
     */
    public long GetFilterCondition(string columnId, string categoryId, System.Action<string, long> callback, DataFromKeys keys = DataFromKeys.From_Network) {
        // The DataFromKeys value is passed as its int, defaulting to From_Network.
        return videoSDKHelper.Call(GET_FILTER_CONDITION, callback, columnId, categoryId, (int)keys);
    }

    /*
     * 获取筛选内容
     * searchFilter 筛选条件，SearchFilter对象的json字符串，若不需要筛选，则传null
     * offset 起始位置
     * count 请求个数
     * returnListener
     */
    public long GetFilteredContent(string searchFilter, int offset, int count, System.Action<string, long> callback) {
        return videoSDKHelper.Call(GET_FILTERED_CONTENT, callback, searchFilter, offset, count);
    }
}

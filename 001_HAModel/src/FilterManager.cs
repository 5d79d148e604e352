/*
 * Keeps search-filter state for a search page and turns VOD lists into page item data.
 * InitMainSearchFilter takes the filter handed over by the main page and keeps it as
 * MainSearchFilter. It then builds MSearchFilter from at most countItem accepted entries, each
 * trimmed to its first id and value, and indexes the full original entries by filterId in
 * dicFilterIDItem. GetSearchFilterItemByFilterID and GetItemValueByFilterIDAndItemid read that
 * index, so they find nothing until InitMainSearchFilter has run. CreateListPageItemData does not
 * touch this state.
 */
using LanroVel;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 搜索条件管理器，store the search filter item
/// </summary>
public class FilterManager {

    /// <summary>
    /// Created lazily by the Instance getter, since the constructor is private.
    /// </summary>
    private static FilterManager instance;

    /// <summary>
    /// 主页面传入的完整搜索条件
    /// </summary>
    public SearchFilter MainSearchFilter;
    /// <summary>
    /// 搜索页面使用的条件
    /// </summary>
    public SearchFilter MSearchFilter;

    /// <summary>
    /// Maps filterId to the untrimmed entry from MainSearchFilter, with all its ids and values;
    /// cleared and refilled on each InitMainSearchFilter call.
    /// </summary>
    private Dictionary<string, SearchFilterItem> dicFilterIDItem = new Dictionary<string, SearchFilterItem>();
    /// <summary>
    /// 显示多少个筛选项 count Filter Item
    /// </summary>
    private int countItem = 5;
    /// <summary>
    /// log tag
    /// </summary>
    private const string TAG_Filter = "TAG_Filter:FilterManager：";

    private FilterManager() {

    }

    public static FilterManager Instance {
        get {
            // The first access creates the instance and later accesses return the same one;
            // nothing resets it.
            if (instance == null) {
                instance = new FilterManager();
            }
            return instance;
        }
    }
    /// <summary>
    /// Create PageItemData, simple params
    /// </summary>
    /// <param name="vodInfos"></param>
    /// <param name="action"></param>
    /// <returns></returns>
    public List<PageItemData> CreateListPageItemData(VodBriefInfo[] vodInfos, Action<object, PageItemData> action) {
        List<PageItemData> posterComDatas = new List<PageItemData>();
        // A null vodInfos array throws here; null entries are skipped with an error log, so the
        // result can be shorter than the input, e.g. three entries with one null give two items.
        for (int i = 0; i < vodInfos.Length; i++) {
            VodBriefInfo vodInfo = vodInfos[i];
            if (vodInfo != null) {
                Dictionary<string, object> posterItem = new Dictionary<string, object>();
                posterItem.Add("name", Utils.BlankIfEmpty(vodInfo.vodName));
                // When picture is null, each poster URL key is still added, holding null.
                posterItem.Add("horzPosterurlS", vodInfo.picture?.GetTitle(PictureSize.S));
                posterItem.Add("vertiPosterurlS", vodInfo.picture?.GetVerticalPoster(PictureSize.S));
                posterItem.Add("horzPosterurlM", vodInfo.picture?.GetTitle(PictureSize.M));
                posterItem.Add("vertiPosterurlM", vodInfo.picture?.GetVerticalPoster(PictureSize.M));
                posterItem.Add("vodType", vodInfo.vodType);
                posterItem.Add("score", vodInfo.score);
                posterItem.Add("summary", vodInfo.summary);
                posterItem.Add("sum", vodInfo.sum);
                posterItem.Add("beOverFlag", vodInfo.beOverFlag);
                posterItem.Add("contentType", ContentType.VOD);
                // Only the first tag is read; later tags are ignored.
                if (vodInfo.picture != null && vodInfo.picture.tags != null && vodInfo.picture.tags.Length > 0) {
                    posterItem.Add("tagStyle", vodInfo.picture.tags[0].style);
                    posterItem.Add("tagText", vodInfo.picture.tags[0].text);
                    VRLogger.Log(" tagStyle " + vodInfo.picture.tags[0].style + " tagText " + vodInfo.picture.tags[0].text);
                }

                // The source VodBriefInfo, the key/value map and the callback travel together in
                // each PageItemData.
                posterComDatas.Add(new PageItemData(vodInfo, posterItem, action));
            } else {
                VRLogger.LogError("CreatePosterGridListData, currentVideo is null！");
            }
        }

        VRLogger.LogDebug(" posterComDatas Count:" + posterComDatas.Count);
        return posterComDatas;
    }

    public SearchFilterItem GetSearchFilterItemByFilterID(string filterid) {
        if (String.IsNullOrEmpty(filterid)) {
            return null;
        }
        // Returns the full original entry stored by InitMainSearchFilter, or null for an empty id
        // or an id that was not accepted, the latter also logging an error.
        if (dicFilterIDItem.ContainsKey(filterid)) {
            return dicFilterIDItem[filterid];
        } else {
            VRLogger.LogError("not find filterid:" + filterid);
        }
        return null;
    }
    /// <summary>
    /// 初始化主页面传来的搜索条件
    /// Init the searchfilteritem form Main Search Filter
    /// </summary>
    /// <param name="filter"></param>
    public void InitMainSearchFilter(SearchFilter filter) {
        MainSearchFilter = filter;
        // MSearchFilter is replaced before the null check, so a call with no items still discards
        // the previous page filter.
        MSearchFilter = new SearchFilter();
        dicFilterIDItem.Clear();
        SearchFilterItem item = null;
        List<SearchFilterItem> liSearchFilterItem = new List<SearchFilterItem>();
        // Returning here skips the categoryId copy, leaving MSearchFilter an empty new filter; a
        // null filter argument throws on this line.
        if (MainSearchFilter.searchFilterItems == null) {
            return;
        }
        for (int i = 0; i < MainSearchFilter.searchFilterItems.Length; i++) {
            // Entries whose filterId is outside the accepted set are skipped.
            if (ContainFilterID(MainSearchFilter.searchFilterItems[i].filterId)) {
                item = new SearchFilterItem();
                item.filterId = MainSearchFilter.searchFilterItems[i].filterId;//key
                if (MainSearchFilter.searchFilterItems[i].itemId == null || MainSearchFilter.searchFilterItems[i].itemId.Length <= 0) {
                    VRLogger.LogError("itemId is null or length ==0!!!");
                    continue;
                }
                // Only the first id and, below, the first value go into MSearchFilter; an entry
                // failing any later check is dropped even though item was partly filled.
                item.itemId = new string[] { MainSearchFilter.searchFilterItems[i].itemId[0] };
                if (MainSearchFilter.searchFilterItems[i].itemValues == null || MainSearchFilter.searchFilterItems[i].itemValues.Length <= 0) {
                    VRLogger.LogError("itemValues is null or length ==0!!!");
                    continue;
                }
                // Equal lengths let GetItemValueByFilterIDAndItemid index itemValues with the
                // position found in itemId.
                if (MainSearchFilter.searchFilterItems[i].itemId.Length != MainSearchFilter.searchFilterItems[i].itemValues.Length) {
                    VRLogger.LogError("itemValues Length is not equal itemId Length!!!");
                    continue;
                }

                if (String.IsNullOrEmpty(MainSearchFilter.searchFilterItems[i].itemValues[0])) {
                    VRLogger.LogError("MainSearchFilter.searchFilterItems[i].itemValues[0]==kong!!!");
                    continue;
                }
                item.itemValues = new string[] { MainSearchFilter.searchFilterItems[i].itemValues[0] };
                // The dictionary keeps the whole source entry, not the trimmed item; a repeated
                // filterId makes Add throw ArgumentException.
                dicFilterIDItem.Add(item.filterId, MainSearchFilter.searchFilterItems[i]);
                liSearchFilterItem.Add(item);
                // With countItem at 5, seven valid entries yield five: the loop stops once the
                // fifth is stored.
                if (dicFilterIDItem.Count >= countItem) {
                    break;
                }
            }
        }
        MSearchFilter.categoryId = MainSearchFilter.categoryId;
        MSearchFilter.searchFilterItems = liSearchFilterItem.ToArray();
    }
    private bool ContainFilterID(string filterid) {
        // Accepts the ids 1 to 6 and 8; any other value, null included, is logged and rejected.
        switch (filterid) {
            case "1":
            case "2":
            case "3":
            case "4":
            case "5":
            case "6":
            case "8":
                return true;
            default:
                VRLogger.LogError(TAG_Filter + "ContainFilterID~~filterid:" + filterid);

                break;
        }
        return false;
    }
    /// <summary>
    /// Gets the under filterID and itemid value.
    /// </summary>
    /// <returns>The under filterI d and itemid value.</returns>
    /// <param name="filterid">Filterid.</param>
    /// <param name="itemid">Itemid.</param>
    public string GetItemValueByFilterIDAndItemid(string filterid, string itemid) {
        if (String.IsNullOrEmpty(filterid) || String.IsNullOrEmpty(itemid)) {
            return String.Empty;
        }
        SearchFilterItem item = GetSearchFilterItemByFilterID(filterid);
        if (item == null) {
            return String.Empty;
        }
        // Scans the stored ids in order and returns the value at the same position; for ids {a, b}
        // and values {x, y}, itemid b returns y. No match logs an error and yields an empty
        // string.
        for (int i = 0; i < item.itemId.Length; i++) {
            if (item.itemId[i] == itemid) {
                return item.itemValues[i];
            }
        }
        VRLogger.LogError("not find GetItemValueByFilterIDAndItemid:" + filterid + ";itemid:" + itemid);
        return String.Empty;
    }
}

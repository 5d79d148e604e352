/*
 * Holds the play-history data. QueryHistoryResult is a server reply that wraps a newest-first list
 * of AggregationPlayHistory records and a separate totalNum count. Refresh moves a record to the
 * front, removes any earlier entry with the same vodId, and trims the list to 100 entries. Delete
 * and Clear adjust totalNum, RemoveRange does not, and Refresh clamps it afterwards. Both
 * CompareTo methods act as equality tests that return 0 or -1; the list one calls the record one,
 * which checks progress, duration, name, shelf state and poster. HistoryDataBean is a separate
 * JSON holder for a VodInfo, a VolumeInfo and progress values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 查询历史记录的返回数据
/// 已经实现了接口IOperateCollection< AggregationPlayHistory >
/// </summary>
[Serializable]
public class QueryHistoryResult : Model.BaseResult, IOperateCollection<AggregationPlayHistory>, IComparable
{
    /// <summary>
    /// Records, newest first; stays null until the first Refresh, so read it through GetList, which
    /// never returns null.
    /// </summary>
    public List<AggregationPlayHistory> list;
    /// <summary>
    /// Count kept alongside list rather than read from it; Refresh clamps it to at most
    /// MAX_TOTAL_NUM and Delete keeps it at zero or above, while RemoveRange leaves it unchanged.
    /// </summary>
    public int totalNum = 0;
    /// <summary>
    /// When true, IsNetResultError reports no error even if the request failed or the device is
    /// offline.
    /// </summary>
    public bool cache = false;

    /// <summary>
    /// Cap that Refresh applies to both the list length and totalNum.
    /// </summary>
    private const int MAX_TOTAL_NUM = 100;
    /// <summary>
    /// 无网络错误返回码
    /// </summary>
    private const int NO_NET_ERROR_RETCODE = -4;
    private const string TAG = "[QueryHistoryResult]:";

    private bool canUseRefresh = true;
    public bool CanUseRefresh
    {
        get
        {
            return canUseRefresh;
        }

        set
        {
            canUseRefresh = value;
        }
    }

    /// <summary>
    /// 返回错误
    /// </summary>
    /// <returns></returns>
    public bool IsNetResultError()
    {
        if (!cache)//如果使用了缓存，则可以忽略网络error
        {
            // An error is reported when GetReqSuccess is false or when Unity reports no network
            // reachability, whichever holds.
            if (!GetReqSuccess() || UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取列表
    /// </summary>
    /// <returns></returns>
    public List<AggregationPlayHistory> GetList()
    {
        // Returns a fresh empty list without storing it, so anything added to the returned list is
        // lost while list is still null.
        if (list == null)
        {
            return new List<AggregationPlayHistory>();
        }
        return list;
    }
    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="data"></param>
    public void Refresh(AggregationPlayHistory data)
    {
        // A null record is only logged and nothing changes.
        if (data != null)
        {
            //设置状态为默认状态
            data.SetOperateState(AggregationPlayHistory.OperateState.STATE_DEFAULT);
            if (list == null)
            {
                // The first record starts the list; the Max lifts a negative totalNum to 0 before
                // the increment, so the count becomes at least 1.
                list = new List<AggregationPlayHistory>();
                list.Add(data);
                totalNum = Math.Max(0, totalNum);
                totalNum++;
            }
            else
            {
                // Deleting by vodId first keeps one entry per content. If the entry existed,
                // Delete decrements totalNum and the increment below restores it, so watching an
                // item again leaves the count unchanged.
                Delete(data);
                list.Insert(0, data);
                totalNum++;
                // Example: with 100 records and a new vodId the insert gives 101, so
                // RemoveRange(100, 1) drops the oldest record at the tail and totalNum is clamped
                // back to 100.
                if (list.Count > MAX_TOTAL_NUM)
                {
                    VRLogger.Log(TAG + "history list count is max!");
                    int difCount = list.Count - MAX_TOTAL_NUM;
                    RemoveRange(MAX_TOTAL_NUM, difCount);
                }
                totalNum = Math.Min(totalNum, MAX_TOTAL_NUM);
            }
        }
        else
        {
            VRLogger.Log(TAG + "Refresh input data is null.");
        }
    }

    public void Delete(AggregationPlayHistory data)
    {
        if (data != null)
        {
            // Matches by vodId only, so a record of the same content is removed whatever its
            // volume or progress.
            int index = list.FindIndex(d => d.vodId.Equals(data.vodId));
            Delete(index);
        }

    }

    private void Delete(int index)
    {
        // FindIndex gives -1 when nothing matched, and that case is only logged.
        if (index > -1)
        {
            list.RemoveAt(index);
            totalNum--;
            // The clamp keeps totalNum from going below zero when it was already 0.
            totalNum = Math.Max(0, totalNum);
            VRLogger.Log(TAG + "Delete Success.");
        }
        else
        {
            VRLogger.Log(TAG + "not found history record..");
        }
    }

    public bool Contain(AggregationPlayHistory data)
    {
        if (data != null)
        {
            // Goes through GetList, so a null list simply yields not found.
            int index = GetList().FindIndex(d => d.vodId.Equals(data.vodId));
            if (index > -1)
            {
                VRLogger.Log(TAG + "Contain " + data.vodId);
                return true;
            }
            VRLogger.LogWarning(TAG + "Contain not found id is [" +
                    data.vodId + "] history.");

            return false;
        }
        return false;
    }

    public void RemoveRange(int index, int count)
    {
        if (GetList() != null)
        {
            // Invalid ranges are ignored silently instead of throwing. For example, index 7 and
            // count 5 on 10 items fails 10 - 7 < 5, so nothing is removed. totalNum is not
            // adjusted here.
            if (index < 0 || count < 0 || GetList().Count - index < count)
            {
                return;
            }
            GetList().RemoveRange(index, count);
        }
    }

    public void Clear()
    {
        if (list != null)
        {
            list.Clear();
        }
        // totalNum is reset even when list is null.
        totalNum = 0;
    }

    /// <summary>
    /// Works as an equality test: 0 means the same and -1 means different, and it never returns a
    /// positive value. An argument that is not a QueryHistoryResult yields 0.
    /// </summary>
    public int CompareTo(object obj)
    {
        int compareResult = 0;
        if (obj is QueryHistoryResult)
        {
            QueryHistoryResult otherResult = obj as QueryHistoryResult;
            // Different lengths or totals count as different without looking at the items.
            if (!list.Count.Equals(otherResult.list.Count) ||
                !totalNum.Equals(otherResult.totalNum))
            {
                compareResult = -1;
                VRLogger.Log(TAG + "list length is not equals.");
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Each record of this list is looked up in the other list by vodId, so record
                    // order does not matter.
                    int index = otherResult.list.FindIndex(d => d.vodId == list[i].vodId);
                    if (index == -1)
                    {
                        compareResult = -1;
                        VRLogger.Log(TAG + "list not find [" + list[i].vodId + "]");
                        break;
                    }
                    else if (list[i].CompareTo(otherResult.list[index]) != 0)
                    {
                        // A differing record does not break the loop, so every mismatch is logged.
                        compareResult = -1;
                        VRLogger.Log(TAG + "history [" + list[i].vodId + "] is not same.");
                    }
                }
            }
        }
        return compareResult;
    }

    public bool IsNoNet()
    {
        // retCode comes from the base reply; it is compared with the -4 constant declared above.
        return retCode == NO_NET_ERROR_RETCODE;
    }
}
/// <summary>
/// 空的历史数据
/// 继续QueryHistoryResult
/// 实现null接口
/// </summary>
public class NullQueryHistoryResult : QueryHistoryResult, NullAble
{

}

/// <summary>
/// 历史记录操作的bean
/// </summary>
[Serializable]
public class AggregationPlayHistory : IComparable
{
    private long id;
    public string bookmarkType;
    /// <summary>
    /// Holds an OperateState value as an int; Refresh sets it to STATE_DEFAULT before inserting the
    /// record.
    /// </summary>
    public int state;
    /// <summary>
    /// Compared with IsDownState.STATE_OFF_SHELF (1) by GetIsDown; SetDefaultIsDown resets it to 0.
    /// </summary>
    public int isDown;
    public int progressTime;
    public int duration;
    public int seriesNum;
    public string watchDate;
    public string lastContentId;
    public int loginState;
    public string ratingId;
    public string vodId;
    public string volumeId;
    public int spId;
    public string spVodId;
    public string spVolumeId;
    public string vodName;
    public string volumeName;
    public string dateGroup;
    public bool @checked;
    public string spVod;
    public string picture;
    public string vodType;
    public string url;
    public string categoryType;
    public string template;
    public string queryDetail;
    /// <summary>
    /// VodInfo stored as a JSON string; GetVodInfo parses it on demand and caches the result in
    /// curVodInfo.
    /// </summary>
    public string vodInfo;

    //自己记录，不保存到服务端的数据
    /// <summary>
    /// 当前内容
    /// </summary>
    private LanroVel.VodInfo curVodInfo = null;

    /// <summary>
    /// 默认书签类型
    /// </summary>
    public const string DEFAULT_BOOKMARK_TYPE = "0";

    public AggregationPlayHistory()
    {

    }

    /// <summary>
    /// The parameter vodInfo shadows the string field, hence this.vodInfo. The object is stored as
    /// JsonUtility JSON and its name is copied, and the volume name is copied only when volumeInfo
    /// is given.
    /// </summary>
    public AggregationPlayHistory(string vodId, string volumeId, int progressTime, string watchDate,
            int spId, string spVodId, string spVolumeId, string vodType,
            LanroVel.VodInfo vodInfo, LanroVel.VolumeInfo volumeInfo)
    {
        this.vodId = vodId;
        this.volumeId = volumeId;
        this.progressTime = progressTime;
        this.watchDate = watchDate;
        this.spId = spId;
        this.spVodId = spVodId;
        this.spVolumeId = spVolumeId;
        this.vodType = vodType;
        if (vodInfo != null)
        {
            this.vodInfo = JsonUtility.ToJson(vodInfo);
            this.vodName = vodInfo.vodName;
        }
        if (volumeInfo != null)
        {
            this.volumeName = volumeInfo.volumeName;
        }
    }
    public LanroVel.VodInfo GetVodInfo()
    {
        // Parsing happens on first use; when it yields null the cache stays empty, so the next
        // call parses again.
        if (curVodInfo == null)
        {
            this.curVodInfo = Tools.ConvertStringToObj<LanroVel.VodInfo>(vodInfo);
            if (vodInfo == null)
            {
                VRLogger.Log("[AggregationPlayHistory]:vodInfo is null.");
            }
        }
        return curVodInfo;
    }

    public LanroVel.Picture GetPicture()
    {
        if (string.IsNullOrEmpty(picture))
        {
            return null;
        }
        // Parsed afresh on every call, unlike GetVodInfo, which caches its result.
        return Tools.ConvertStringToObj<LanroVel.Picture>(picture);
    }

    public LanroVel.VodBriefInfo GetVodBriefInfo()
    {
        LanroVel.VodBriefInfo info = null;
        // When no content details can be parsed, a brief info carrying only vodId is built
        // instead.
        if (this.GetVodInfo() == null)
        {
            info = new LanroVel.VodBriefInfo
            {
                vodId = this.vodId
            };
        }
        else
        {
            info = GetVodInfo().GetVodBriefInfo();
        }
        return info;
    }
    /// <summary>
    /// Replaces only the cached object, leaving the vodInfo JSON string as it was; from now on
    /// GetVodInfo returns this object.
    /// </summary>
    public void SetVodInfo(LanroVel.VodInfo vodInfoData)
    {
        this.curVodInfo = vodInfoData;
    }
    public override string ToString()
    {
        string result = "[AggregationPlayHistory]:";
        result += "vodId : " + vodId + ", vodName : " + vodName +
               ",progressTime : " + progressTime + ", duration : " + duration;
        return result;
    }

    public bool GetIsDown()
    {
        return isDown.Equals((int)IsDownState.STATE_OFF_SHELF);
    }

    public string GetVodName()
    {
        // A null or empty name falls back to the localized unknown-content text.
        if (string.IsNullOrEmpty(vodName))
        {
            return StringResource.Get("UnknownContent");
        }
        return vodName;
    }

    /// <summary>
    /// 设置操作状态
    /// </summary>
    /// <param name="state">状态，增，删，默认</param>
    public void SetOperateState(OperateState state)
    {
        this.state = (int)state;
    }

    /// <summary>
    /// 设置操作类型
    /// </summary>
    /// 
    public void SetDefaultBookmarkType()
    {
        bookmarkType = DEFAULT_BOOKMARK_TYPE;
    }

    public void SetDefaultIsDown()
    {
        isDown = 0;
    }

    /// <summary>
    /// 是否是未知的内容
    /// </summary>
    /// <returns></returns>
    public bool IsUnknown()
    {
        // An empty name counts as unknown, whereas IsErrorData below flags only a null name.
        if (string.IsNullOrEmpty(vodName))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否有错误数据
    /// </summary>
    /// <returns></returns>
    public bool IsErrorData()
    {
        if (vodName == null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 比较海报
    /// </summary>
    /// <param name="comVodInfo"></param>
    /// <returns></returns>
    private bool ComparePicture(LanroVel.VodInfo comVodInfo)
    {
        // Uses this record's cached VodInfo and the other record's, so both must parse for the
        // pictures to match.
        LanroVel.VodInfo curVodInfo = GetVodInfo();

        // A missing VodInfo on either side makes the pictures count as different.
        if (curVodInfo == null || comVodInfo == null)
        {
            return false;
        }

        LanroVel.Picture curPicture = curVodInfo.picture;
        LanroVel.Picture comPicutre = comVodInfo.picture;
        if (curPicture != null && comPicutre != null)
        {
            bool isPosterSame = curPicture.GetSmallestTitlePosterUrl() ==
                    comPicutre.GetSmallestTitlePosterUrl();

            bool isTagSame = true;

            // Tags are compared only when both sides have at least one; if either side has none,
            // only the poster URL decides.
            if (curPicture.tags != null && curPicture.tags.Length > 0 &&
                    comPicutre.tags != null && comPicutre.tags.Length > 0)
            {
                // Only the first tag's text and style are checked.
                isTagSame = curPicture.tags[0].text == comPicutre.tags[0].text &&
                                curPicture.tags[0].style == comPicutre.tags[0].style;
            }

            return isPosterSame && isTagSame;
        }
        else
        {
            VRLogger.Log("[AggregationPlayHistory]:ComparePicture, result = false");
            return false;
        }


    }

    /// <summary>
    /// Returns -1 when the records differ and 0 otherwise, including when obj is null or of another
    /// type; it defines no ordering.
    /// </summary>
    public int CompareTo(object obj)
    {
        int compareResult = 0;
        if (obj != null && obj is AggregationPlayHistory)
        {
            AggregationPlayHistory other = obj as AggregationPlayHistory;

            // Checked first because CompareCondition calls vodName.Equals, which needs a non-null
            // vodName on this side.
            if (IsErrorData() || other.IsErrorData())
            {
                compareResult = -1;
            }
            else if (!CompareCondition(other))
            {
                compareResult = -1;
            }
        }
        return compareResult;
    }

    private bool CompareCondition(AggregationPlayHistory playHistory)
    {
        // Example: two records with the same progress, duration, name and shelf state still give
        // false if either has no picture, because ComparePicture fails.
        return progressTime.Equals(playHistory.progressTime) &&
                duration.Equals(playHistory.duration) &&
                this.vodName.Equals(playHistory.vodName) &&
                isDown.Equals(playHistory.isDown) &&
                ComparePicture(playHistory.GetVodInfo());
    }

    /// <summary>
    /// SetOperateState stores these as the ints 0, 1 and 2 in state.
    /// </summary>
    public enum OperateState
    {
        STATE_DEFAULT,
        STATE_ADD,
        STATE_DELETE
    }

    public enum IsDownState
    {
        STATE_ON_SHELF = 0,
        STATE_OFF_SHELF = 1
    }
}

/// <summary>
/// 存储历史记录的bean类
/// </summary>
[Serializable]
public class HistoryDataBean
{
    public LanroVel.VodInfo vodInfo;
    public LanroVel.VolumeInfo volumeInfo;
    public string spVolumeId;
    public int progressTime;
    public int duration;

    public HistoryDataBean()
    {

    }

    /// <summary>
    ///转为json格式
    /// </summary>
    /// <returns></returns>
    public string ToJson()
    {
        // JsonUtility writes the public fields, including the nested VodInfo and VolumeInfo
        // objects, whereas AggregationPlayHistory keeps its VodInfo as a string.
        return JsonUtility.ToJson(this);
    }
}

/*
 * Holds one page of collection query results together with the server's totalNum, and also serves
 * as the local cache that the presenter edits in place. Clear, Refresh and the two Delete
 * overloads keep totalNum in step with list edits, matching items by vodId. CompareTo only tells
 * equal from different: it returns 0 when both lists hold the same vodIds with equal items and
 * totalNum matches, and -1 otherwise.
 */
using System;
using System.Collections.Generic;
using Model;
/// <summary>
/// 收藏查询结果
/// </summary>

public class QueryCollectionResult : BaseResult, IOperateCollection<CollectionListInfo>, IComparable
{

    
    /// <summary>
    /// Marks a reply served from cache rather than live; the presenter filters and remembers the
    /// two kinds differently.
    /// </summary>
    public bool cache = false;
    public List<CollectionListInfo> list;
    public int totalNum;

    public int lastVersion;
    private const int NO_NET_ERROR_RETCODE = -4;
    public QueryCollectionResult()
    {
    }

    public bool IsNoNet()
    {
        // A retCode of -4 means no network.
        return retCode == NO_NET_ERROR_RETCODE;
    }

    public void DebugData() {
        for (int i = 0; i < list.Count; ++i) {
            VRLogger.LogDebug("CollectionListInfo vodId:" + list[i].vodId);
            VRLogger.LogDebug("CollectionListInfo contentName:" + list[i].contentName);
            VRLogger.LogDebug("vodbriefinfo: vodid:" + list[i].vodBriefInfo.vodId + " vodname: " + list[i].vodBriefInfo.vodName);
        }
    }

    public void Clear() {
        if (list != null) {
            list.Clear();
        }
        this.totalNum = 0;
    }

    public void Refresh(CollectionListInfo data) {
        if (data != null) {
            // With no list, a new one is created and totalNum is raised to at least 0 before one
            // is added, so -1 becomes 1. Otherwise any entry with the same vodId is removed,
            // lowering totalNum, and the item is inserted first. A re-added item therefore leaves
            // totalNum unchanged.
            if (this.list == null) {
                this.list = new List<CollectionListInfo>();
                this.list.Add(data);
                this.totalNum = Math.Max(0, this.totalNum);
                this.totalNum += 1;
            }
            else {
                Delete(data);
                this.list.Insert(0, data);
                this.totalNum += 1;
            }
        }
        else {
            VRLogger.LogDebug("[QueryCollectionResult] :Refresh input data is null.");
        }
    }

    public void Delete(CollectionListInfo data) {
        if (data != null) {
            // The list must be non-null. Only the first entry with a matching vodId is removed,
            // and a miss is only logged.
            int pos = this.list.FindIndex(delegate(CollectionListInfo d) {
                return d.vodId == data.vodId;
            });

            if (pos > -1) {
                this.list.RemoveAt(pos);
                this.totalNum -= 1;
                VRLogger.LogDebug("[QueryCollectionResult]:Delete " + data.vodId);
            }
            else {
                VRLogger.LogDebug("[QueryCollectionResult]:not found id is " + data.vodId + "collection.");
            }
        }

    }

    public void Delete(LanroVel.VodBriefInfo data) {
        if (data != null) {
            // Same as the overload above, but matches on a VodBriefInfo's vodId.
            int pos = this.list.FindIndex(delegate(CollectionListInfo d) {
                return d.vodId == data.vodId;
            });

            if (pos > -1) {
                this.list.RemoveAt(pos);
                this.totalNum -= 1;
                VRLogger.LogDebug("[QueryCollectionResult]:Delete " + data.vodId);
            }
            else {
                VRLogger.LogDebug("[QueryCollectionResult]:not found id is " + data.vodId + "collection.");
            }
        }

    }

    public int CompareTo(object obj)
    {
        VRLogger.LogDebug("QueryCollectionResult CompareTo ");
        int compareResult = 0;
        
        // An argument of any other type compares as equal and returns 0.
        if (obj is QueryCollectionResult) {
            QueryCollectionResult t = obj as QueryCollectionResult;

            // Example: both lists hold 3 items and totalNum is 3 in both. Each vodId of this list
            // is then looked up in the other, so order does not matter. A mismatch in count or
            // total gives -1 at once.
            if (this.list.Count == t.list.Count && this.totalNum == t.totalNum) {
                VRLogger.LogDebug("[QueryCollectionResult]: list length is equals.");

                for (int i = 0; i < this.list.Count; ++ i) {
                    int index = t.list.FindIndex(delegate (CollectionListInfo d) {
                        return d.vodId == this.list[i].vodId;
                    });

                    if (index == -1) {
                        // 找不到
                        compareResult = -1;
                        VRLogger.LogDebug("[QueryCollectionResult]: list not find [" + this.list[i].vodId + "]");
                        break;
                    }
                    else {
                        VRLogger.LogDebug("[QueryCollectionResult]: list compare start");
                        // An item mismatch sets -1 but the loop keeps going; only a missing id
                        // stops it early.
                        if (this.list[i].CompareTo (t.list[index]) != 0) {
                            compareResult = -1;
                             VRLogger.LogDebug("[QueryCollectionResult]: collection is not same.");
                        }
                        else {
                            VRLogger.LogDebug("[QueryCollectionResult]: collection is same.");
                        }
                    }
                }
            } else {
                compareResult = -1;
                VRLogger.LogDebug("[QueryCollectionResult]: list length is not equals.");
            }
        }

        VRLogger.LogDebug("[CollectionModel] QueryCollectionResult  CompareTo compareResult : " + compareResult);
        return compareResult;
    }

}

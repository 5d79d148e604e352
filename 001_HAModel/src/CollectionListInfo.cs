/*
 * A serializable record of one favorite entry, holding the video and source ids, its state and a
 * VodBriefInfo. Helper methods decide whether that brief info is usable and whether the title
 * counts as offline. CompareTo works as an equality test and not as an ordering. It returns 0 when
 * two entries match on id, name, smallest title poster and first tag, and -1 otherwise.
 */
using System;
using LanroVel;

/// <summary>
/// 收藏具体信息
/// </summary>
/// <remarks>？返回的新旧两个发现不能同步</remarks>
[Serializable]
public class CollectionListInfo : IComparable
{
    public string contentName;
    //订阅时间
    public long createTime;
    public string createTimeUTC;
    public string spId;
    public string spVodId;
    public int state;
    public string type;
    public string vodId;
    public string category;
    public string volumeId;
    //影片信息xml
    public string extra;
    // 场景类型
    public int sourceType;
    // 场景id
    public string sourceId;
    //？这个版本没有发现
    public string versionCode;

    //模板特有字段    
    public VodBriefInfo vodBriefInfo;
    /// <summary>
    /// GetIsDown returns this flag as its answer when the brief info has neither a name nor an id.
    /// </summary>
    public bool detailAvailable;//黑白版之前是 isDown 但是名字需要直接对应字段 这里兼容之前key为isDowm

    //================excute=================
    /// <summary>
    /// 是否是有效的VodBriefInfo
    /// </summary>
    /// <returns></returns>
    public bool IsNullVodBriefInfo()
    {
        // A null vodBriefInfo counts as null.
        return vodBriefInfo == null || (string.IsNullOrEmpty(vodBriefInfo.vodName) && string.IsNullOrEmpty(vodBriefInfo.vodId));
    }

    /// <summary>
    /// CompareTo接口
    /// </summary>
    public int CompareTo(object obj)
    {
        VRLogger.LogDebug("CollectionListInfo CompareTo");

        // The result starts at 0, so a null argument or one of another type returns 0, the same as
        // a match.
        int compareResult = 0; //0相等,-1 不相等
        if (obj != null && obj is CollectionListInfo)
        {
            VRLogger.LogDebug("CollectionListInfo CompareTo obj is not null and obj is CollectionListInfo");
            // When this entry has no vodId, or its brief info has neither name nor id, the result
            // is -1 whatever the other entry holds.
            if (vodId == null || IsNullVodBriefInfo())
            {
                VRLogger.LogDebug("CollectionListInfo obj : vodid is null or vodbriefinfo is null");
                compareResult = -1;
            }
            else
            {
                VRLogger.LogDebug("CollectionListInfo CompareTo vodId vodBriefInfo spId type is not null");
                CollectionListInfo c = obj as CollectionListInfo;
                // Only null is checked on the other side; a brief info with empty fields still
                // goes on to the field comparison.
                if (c.vodBriefInfo == null)
                {
                    VRLogger.Log("CollectionListInfo CompareTo collection.vodBriefInfo == null");
                    compareResult = -1;
                }
                else
                {
                    compareResult = CompareToVodBriefInfo(c);
                }
            }
        }
        VRLogger.LogDebug("CollectionListInfo CompareTo compareResult " + compareResult);

        return compareResult;
    }

    /// <summary>
    /// 比较VodBriefInfo
    /// </summary>
    /// <param name="collection"></param>
    /// <returns></returns>
    private int CompareToVodBriefInfo(CollectionListInfo collection)
    {
        int compareResult = 0;
        // The == operator on strings compares values, so two entries that differ in vodId or
        // vodName give -1 before any picture data is read.
        if (vodId != collection.vodId || vodBriefInfo.vodName != collection.vodBriefInfo.vodName)
        {
            compareResult = -1;
        }
        else if (vodBriefInfo.picture.GetSmallestTitlePosterUrl() != collection.vodBriefInfo.picture.GetSmallestTitlePosterUrl())
        {
            VRLogger.LogDebug("CollectionListInfo THIS :" + vodBriefInfo.picture.GetSmallestTitlePosterUrl() + "CollectionListInfo LAST :" + collection.vodBriefInfo.picture.GetSmallestTitlePosterUrl());
            compareResult = -1;
        }
        else if (vodBriefInfo.picture.HavaTag() && collection.vodBriefInfo.picture.HavaTag())
        {
            // When both entries have tags, only the first tag's text and style are compared. Any
            // further tags are ignored.
            if (vodBriefInfo.picture.tags[0].text != collection.vodBriefInfo.picture.tags[0].text || vodBriefInfo.picture.tags[0].style != collection.vodBriefInfo.picture.tags[0].style)
            {
                compareResult = -1;
            }
        }
        else if ((!vodBriefInfo.picture.HavaTag() && collection.vodBriefInfo.picture.HavaTag()) || (vodBriefInfo.picture.HavaTag() && !collection.vodBriefInfo.picture.HavaTag()))
        {
            // Exactly one entry being tagged counts as a difference. When neither entry is tagged,
            // the result stays 0.
            compareResult = -1;
        }

        VRLogger.LogDebug("CollectionListInfo  CompareTo   vodid: " + vodId + " collection vodid: " + collection.vodId);

        VRLogger.LogDebug(" CollectionListInfo CompareTo THIS :" + vodBriefInfo.picture.GetSmallestTitlePosterUrl() + " CollectionListInfo LAST :" + collection.vodBriefInfo.picture.GetSmallestTitlePosterUrl());

        return compareResult;
    }

    /// <summary>
    /// 媒资是否已下线
    /// </summary>
    /// <returns></returns>
    public bool GetIsDown()
    {
        VRLogger.LogDebug("GetIsDown state : " + state + " vodname :" + (vodBriefInfo != null ? vodBriefInfo.vodName : null) + "isDetailAvailable : " + detailAvailable);
        //增加异常判断，解决收藏数据偶现问题
        bool isdown = false;
        // With no brief info the title is never treated as down.
        if (vodBriefInfo != null)
        {
            // This is a null check and not an empty check. For example, vodName null, vodId null
            // and detailAvailable true give true, but vodName "" gives false.
            if ((vodBriefInfo.vodName == null) && (vodBriefInfo.vodId == null))
            {//如果下线的，返回时vodBriefInfo.vodName == null
                isdown = detailAvailable;
            }

            if (isdown)
            {
                VRLogger.LogDebug("GetIsDown  is down vodid:" + vodId);
            }
        }
        else
        {
            return false;
        }

        return isdown;
    }

    /// <summary>
    /// 媒资是否有效
    /// </summary>
    /// <returns></returns>
    public bool HaveVodBriefInfo()
    {
        bool isHave = true;
        if (vodBriefInfo != null)
        {
            // Empty strings count as present here, unlike IsNullVodBriefInfo, which treats empty
            // name and id as missing.
            if (vodBriefInfo.vodName != null && vodBriefInfo.vodId != null)
            {
                isHave = true;
            }
            else
            {
                isHave = false;
            }
        }
        else
        {
            isHave = false;
        }
        VRLogger.LogDebug("CollectionListInfo HaveVodBriefInfo have vodbriefinfo:" + isHave);
        return isHave;
    }

}

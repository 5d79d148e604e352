/*
 * Models locally stored playback history. A Bookmark records where a piece of content was left off
 * and works out where to resume, HistoryRecord pairs a bookmark with the content's VodInfo, and
 * LocalHistoryRecordList keeps those records newest first. Bookmarks are matched by vodId alone,
 * so a newer bookmark for another episode of the same content replaces the older entry.
 * GetStartPlayInfo picks the episode and start time from the saved playTime and a duration taken
 * from the volume list, or for films from a separate source info, and moves the start back by
 * StartPlayBackTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class Bookmark
{
    [NonSerialized]
    private static readonly int StartPlayBackTime = 3;

    public string vodId;
    //可为空
    public string volumeId = string.Empty;
    public int playTime;
    public long createTime;
    public string spId;
    public string spVodId;
    public string spVolumeId;
    /// <summary>
    /// 1 means off shelf and is tested by GetIsDown; the default is 0.
    /// </summary>
    public int isDown = 0;

    public Bookmark()
    {
    }

    public Bookmark(string vodId, long createTime, string spId, int playTime, string spVodId)
    {
        this.vodId = vodId;
        this.createTime = createTime;
        this.spId = spId;
        this.playTime = playTime;
        this.spVodId = spVodId;
    }

    public Bookmark(string vodId, long createTime, string spId, int playTime, string spVodId,
            string volumeId, string spVolumeId)
    {
        this.vodId = vodId;
        this.createTime = createTime;
        this.spId = spId;
        this.playTime = playTime;
        this.spVodId = spVodId;
        this.volumeId = volumeId;
        this.spVolumeId = spVolumeId;
    }

    public bool GetIsDown()
    {
        return isDown.Equals(1);
    }

    /// <summary>
    /// 根据合集id获取当前看到的集数编号
    /// 1. 正片播放：根据碎片时间的以上几种情况，获取下一集的集数
    /// 2. 指定集播放：指定播放哪个剧集编号
    /// </summary>
    /// <returns>
    /// 正片播放：获取下一集的集数
    /// 指定集播放：指定播放哪个剧集编号
    /// </returns>
    public int GetPlayDramaNumByVolumeId(LanroVel.VolumeInfo[] volumeInfos)
    {
        // A null volume list gives episode 0.
        if (volumeInfos == null)
        {
            return 0;
        }
        int dramaIndex = 0;
        // Returns the first index whose volumeId matches. With no match the result stays 0, the
        // same as a match on the first episode.
        for (int i = 0; i < volumeInfos.Length; i++)
        {
            if (volumeInfos[i].volumeId.Equals(this.volumeId))
            {
                dramaIndex = i;
                break;
            }
        }
        return dramaIndex;
    }

    /// <summary>
    /// 转为Json
    /// </summary>
    /// <returns></returns>
    public string ToJson()
    {
        return JsonUtility.ToJson(this);
    }

    /// <summary>
    /// Result of GetStartPlayInfo; the one-argument constructor leaves the episode number at 0.
    /// </summary>
    public class StartPlayInfo
    {
        private int startPlayTime;
        private int startPlayDramaNum;

        public StartPlayInfo(int startPlayTime)
        {
            this.startPlayTime = startPlayTime;
        }

        public StartPlayInfo(int startPlayTime, int startPlayDramaNum)
        {
            this.startPlayTime = startPlayTime;
            this.startPlayDramaNum = startPlayDramaNum;
        }

        public int GetStartPlayTime()
        {
            return this.startPlayTime;
        }

        public int GetStartPlayDramaNum()
        {
            return this.startPlayDramaNum;
        }

        public override string ToString()
        {
            string result = string.Format("startPlayTime = {0}, startPlayDramaNum = {1}",
                    this.startPlayTime, this.startPlayDramaNum);
            return result;
        }
    }

    /// <summary>
    /// 获取开始播放的重要参数(枚举需要的信息，指定集数、开始时间)
    /// </summary>
    /// <param name="volumeInfos">合集列表</param>
    /// <param name="isDrama">是否是剧</param>
    /// <param name="volumeSourceInfo">格式信息,如果volumeInfos为null或者为空时有效</param>
    /// <returns></returns>
    public StartPlayInfo GetStartPlayInfo(
            LanroVel.VolumeInfo[] volumeInfos,
            bool isDrama,LanroVel.VolumeSourceInfo volumeSourceInfo)
    {
        StartPlayInfo startPlayInfo = null;
        int totalTime = 0;
        if (isDrama)
        {
            VRLogger.Log("[Bookmark]:GetStartPlayInfo， calculate drama satrtPlayInfo.");
            // A series without a volume list cannot be resolved, so the caller gets null instead
            // of a StartPlayInfo.
            if (volumeInfos == null ||
                    volumeInfos.Length == 0)
            {
                VRLogger.Log("[Bookmark]:GetStartPlayInfo volumeInfos is null or empty.");
                return null;
            }
            //先计算剧，确定当前集数
            int dramaIndex = GetDramaTotalTime(volumeInfos, out totalTime);
            // If the volumeId is not found, totalTime stays 0 and playback resumes in episode 0.
            if (volumeInfos[dramaIndex].volumeId == this.volumeId && this.playTime >= totalTime)
            {
                // A finished episode moves to the next one at time 0, or from the last episode
                // back to episode 0. Example: with three episodes and playTime 1500, a bookmark on
                // index 1 whose duration is 1500 gives (0, 2), while one on index 2 gives (0, 0).
                if (dramaIndex == volumeInfos.Length - 1)
                {
                    startPlayInfo = new StartPlayInfo(0);

                    VRLogger.Log("[Bookmark]:GetStartPlayInfo dramaIndex1 = 0");
                }
                else
                {
                    startPlayInfo = new StartPlayInfo(
                        0, dramaIndex + 1);
                    VRLogger.Log("[Bookmark]:GetStartPlayInfo dramaIndex2 = " + (dramaIndex + 1));
                }
            }
            else
            {
                // An unfinished episode resumes StartPlayBackTime before the saved time in the
                // same episode.
                startPlayInfo = new StartPlayInfo(
                    Mathf.Max(this.playTime - StartPlayBackTime, 0), dramaIndex);
                VRLogger.Log("[Bookmark]:GetStartPlayInfo dramaIndex3 = " + dramaIndex);
            }
        }
        else
        {
            VRLogger.Log("[Bookmark]:GetStartPlayInfo，calculate film startPlayInfo.");
            // The duration comes from the first volume's first source; otherwise from
            // volumeSourceInfo; otherwise it stays 0.
            GetMovieTotalTime(volumeInfos, volumeSourceInfo, out totalTime);
            VRLogger.Log("[Bookmark]:GetStartPlayInfo，totalTime = " + totalTime);

            // When no duration is found totalTime is 0, so every bookmark restarts the film from
            // 0; a finished film also restarts from the beginning.
            if (this.playTime >= totalTime)
            {
                startPlayInfo = new StartPlayInfo(0);
                VRLogger.Log("[Bookmark]:GetStartPlayInfo，from start play.");
            }
            else
            {
                startPlayInfo = new StartPlayInfo(
                        Mathf.Max(this.playTime - StartPlayBackTime, 0));
            }
        }

        return startPlayInfo;
    }
    /// <summary>
    /// 计算剧的进度
    /// </summary>
    /// <param name="volumeInfos">集数列表</param>
    /// <param name="totalTime">总时长</param>
    ///<returns>总时间轴</returns>
    private int GetDramaTotalTime(LanroVel.VolumeInfo[] volumeInfos, out int totalTime)
    {
        // Only the first matching volume counts, and its first source's duration is the episode
        // length, or 0 if it has no sources.
        totalTime = 0;
        int dramaIndex = 0;
        for (int i = 0; i < volumeInfos.Length; i++)
        {
            if (volumeInfos[i].volumeId == this.volumeId)
            {
                dramaIndex = i;
                if (volumeInfos[i].volumeSourceInfos != null &&
                        volumeInfos[i].volumeSourceInfos.Length > 0 &&
                        volumeInfos[i].volumeSourceInfos[0] != null)
                {
                    totalTime = volumeInfos[i].volumeSourceInfos[0].duration;
                }
                break;
            }
        }
        return dramaIndex;
    }

    /// <summary>
    /// 计算电影的进度
    /// </summary>
    /// <param name="volumeInfos">集数列表</param>
    /// <param name="volumeSourceInfo">Http请求返回的格式列表</param>
    /// <param name="totalTime">总时间轴</param>
    private void GetMovieTotalTime(LanroVel.VolumeInfo[] volumeInfos,
                            LanroVel.VolumeSourceInfo volumeSourceInfo, out int totalTime)
    {
        totalTime = 0;

        if (volumeInfos != null && volumeInfos.Length > 0 &&
                volumeInfos[0] != null && volumeInfos[0].volumeSourceInfos != null &&
                volumeInfos[0].volumeSourceInfos.Length > 0 &&
                volumeInfos[0].volumeSourceInfos[0] != null)
        {
            totalTime = volumeInfos[0].volumeSourceInfos[0].duration;
        }
        else if (volumeSourceInfo != null)
        {
            totalTime = volumeSourceInfo.duration;
        }
    }

    public override string ToString()
    {
        return ToJson();
    }

    /// <summary>
    /// Equality is by vodId only and ignores volume and time; LocalHistoryRecordList relies on this
    /// to find the entry to replace.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is Bookmark)
        {
            Bookmark otherBookmark = obj as Bookmark;
            return otherBookmark.vodId.Equals(this.vodId);
        }
        return false;
    }
}

/// <summary>
/// 历史记录文件的record
/// </summary>
[Serializable]
public class HistoryRecord
{

    public LanroVel.VodInfo vodInfo;
    public Bookmark bookmark;

    public HistoryRecord()
    {
    }

    //静态方法，创建HistoryRecord
    public static HistoryRecord CreatVideo(LanroVel.VodInfo _vodInfo, Bookmark _bookmark)
    {
        return new HistoryRecord { vodInfo = _vodInfo, bookmark = _bookmark };
    }

    public LanroVel.VodBriefInfo GetVodBriefInfo()
    {
        // Without VodInfo, returns a brief info carrying only the bookmark's vodId, or an empty id
        // when there is no bookmark.
        return vodInfo != null ? vodInfo.GetVodBriefInfo() :
                                    new LanroVel.VodBriefInfo
                                    {
                                        vodId = bookmark != null ? bookmark.vodId : string.Empty
                                    };
    }

    public override bool Equals(object obj)
    {
        if (obj is HistoryRecord)
        {
            HistoryRecord record = obj as HistoryRecord;
            // Compares vodInfo.vodId, whereas the list lookups go through Bookmark.Equals.
            return record.vodInfo.vodId.Equals(this.vodInfo.vodId);
        }
        return false;
    }
}

/// <summary>
/// 本地历史记录集合
/// 
/// </summary>
[Serializable]
public class LocalHistoryRecordList
{
    public List<HistoryRecord> videoList;

    public LocalHistoryRecordList()
    {
    }

    public List<HistoryRecord> GetVideoList()
    {
        // Creates and stores the list on first access, unlike QueryHistoryResult.GetList, which
        // does not keep its empty list.
        if (videoList == null)
        {
            videoList = new List<HistoryRecord>();
        }
        return videoList;
    }

    public void Refresh(HistoryRecord video)
    {
        // Null input is ignored.
        if (video == null)
        {
            return;
        }
        if (videoList == null)
        {
            videoList = new List<HistoryRecord>();
            VRLogger.Log("[LocalHistoryRecordList]:videoList is null " + video.bookmark.vodId + " " + video.bookmark.playTime);
            videoList.Add(video);
        }
        else
        {
            VRLogger.Log("[LocalHistoryRecordList]:Refresh " + video.bookmark.vodId + " " + video.bookmark.playTime);
            // Removing any entry with the same vodId first keeps one record per content, now at
            // index 0; no size cap is applied here.
            DeleteOneHistoryFromVideoList(video);
            videoList.Insert(0, video);
        }
    }

    public void DeleteOneHistoryFromVideoList(HistoryRecord historyData)
    {
        if (historyData == null)
        {
            return;
        }
        // Only the first match is removed.
        int index = videoList.FindIndex(d => d.bookmark.Equals(historyData.bookmark));
        if (index > -1)
        {
            videoList.RemoveAt(index);
            VRLogger.LogWarning("[DeleteOneHistoryFromVideoList]:remove " + historyData.bookmark.vodId);
        }
        else
        {
            return;
        }
    }

    public void RemoveRange(int index, int count)
    {
        if (GetVideoList() != null)
        {
            // Out-of-range requests are ignored silently; for example, index 3 and count 4 on 5
            // records fails 5 - 3 < 4.
            if (index < 0 || count < 0 || GetVideoList().Count - index < count)
            {
                return;
            }
            GetVideoList().RemoveRange(index, count);
        }
    }

    public void Clear()
    {
        if (videoList != null)
        {
            videoList.Clear();
        }
    }

}

/// <summary>
/// 空的本地记录集合
/// </summary>
public class NullLocalHistoryRecordList : LocalHistoryRecordList, NullAble
{

}

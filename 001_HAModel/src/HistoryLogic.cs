/*
 * Converts online play-history entries into local HistoryRecord and Bookmark pairs, builds new
 * entries to be added, and produces the progress text and fraction shown for a history item.
 * GetProcessText gets the video length from GetHistoryDuration and passes it with the played time
 * to GetPlayProcess. GetPlayProcess then picks a localized template through GetPlayProcessStr. A
 * length of zero or less counts as unknown, and the text then shows the elapsed time instead of a
 * percentage.
 */
using LanroVel;
using Model;
using System;
using System.Collections.Generic;
using ViewModel;

public static class HistoryLogic
{
    /// <summary>
    /// 将线上历史数据转换为本地历史数据
    /// </summary>
    public static LocalHistoryRecordList ConvertBookmarkListFromOnlineToLocal(QueryHistoryResult queryHistoryResult)
    {
        // A null result gives null, and so does a result with an empty list, so callers must read
        // null as no history rather than expect an empty container.
        if (queryHistoryResult == null)
        {
            return null;
        }

        LocalHistoryRecordList localHistoryRecordList = null;

        if (queryHistoryResult.list.Count > 0)
        {
            localHistoryRecordList = new LocalHistoryRecordList();
            localHistoryRecordList.videoList = new List<HistoryRecord>();
            for (int i = 0; i < queryHistoryResult.list.Count; i++)
            {
                // Entries keep their online order, and a null entry adds a null record instead of
                // being skipped.
                localHistoryRecordList.videoList.Add(ConvertBookmarkFromOnlineToLocal(queryHistoryResult.list[i]));
            }
        }

        return localHistoryRecordList;
    }

    /// <summary>
    /// Copies the bookmark fields from the online entry, storing the numeric spId as a string and
    /// progressTime as playTime. A null entry is logged and gives null.
    /// </summary>
    public static HistoryRecord ConvertBookmarkFromOnlineToLocal(AggregationPlayHistory history)
    {
        HistoryRecord localHistoryData = null;

        if (history != null)
        {
            localHistoryData = new HistoryRecord();
            Bookmark bookmark = new Bookmark();
            bookmark.vodId = history.vodId;
            bookmark.volumeId = history.volumeId;
            bookmark.playTime = history.progressTime;
            bookmark.spId = history.spId.ToString();
            bookmark.spVodId = history.spVodId;
            bookmark.spVolumeId = history.spVolumeId;
            bookmark.isDown = history.isDown;
            localHistoryData.bookmark = bookmark;
            VodInfo vodInfo = history.GetVodInfo();

            // When the entry carries no VodInfo, a bare one holding only vodName is created, so a
            // record built from a non-null entry never has a null vodInfo.
            localHistoryData.vodInfo = vodInfo == null ? new VodInfo() { vodName = history.vodName } : vodInfo;
        }
        else
        {
            VRLogger.Log(TAG + "ConvertBookmarkFromOnlineToLocal, history is null.", null);
        }

        return localHistoryData;
    }

    public static AggregationPlayHistory CreateAddHistoryData(string vodId, string volumeId, int progressTime, string watchDate,
        int spId, string spVodId, string spVolumeId, string vodType, VodInfo vodInfo, VolumeInfo volumeInfo)
    {
        AggregationPlayHistory historyData = new AggregationPlayHistory(vodId, volumeId, progressTime, watchDate,
            spId, spVodId, spVolumeId, vodType, vodInfo, volumeInfo);
        // The entry is marked STATE_ADD and given the default bookmark type and isDown flag.
        // vodInfo goes both to the constructor and to SetVodInfo.
        historyData.SetOperateState(AggregationPlayHistory.OperateState.STATE_ADD);
        historyData.SetDefaultBookmarkType();
        historyData.SetDefaultIsDown();
        historyData.SetVodInfo(vodInfo);
        return historyData;
    }

    public static string GetProcessText(VodInfo vodInfo, string volumeId, int playTime)
    {
        string result = string.Empty;
        int totalTime = 0;
        if (vodInfo != null)
        {
            // With a null vodInfo, totalTime stays 0 and no episode prefix is added, so only the
            // elapsed-time text is returned.
            totalTime = GetHistoryDuration(vodInfo, volumeId);

            if (vodInfo.GetVideoType() == VideoType.Drama)
            {
                VolumeInfo volumeInfo = vodInfo.GetVolumeInfoById(volumeId);

                if (volumeInfo != null)
                {
                    VRLogger.Log(TAG + "GetProcessText, drama " + volumeInfo.volumeIndex, null);
                    result = string.Format(StringResource.Get("LookVideoNum"), volumeInfo.volumeIndex) + " ";
                }
            }
        }

        result = result + GetPlayProcess(playTime, totalTime);
        return result;
    }

    /// <summary>
    /// vodInfo is dereferenced without a check, so callers must pass a non-null value. Dramas use
    /// the first source of the volume matching volumeId, and other types use the first source of
    /// the first volume. Any missing volume or source leaves the result at 0.
    /// </summary>
    public static int GetHistoryDuration(VodInfo vodInfo, string volumeId)
    {
        int duration = 0;

        if (vodInfo.GetVideoType() == VideoType.Drama)
        {
            VolumeInfo volumeInfo = vodInfo.GetVolumeInfoById(volumeId);

            if (volumeInfo != null)
            {
                VolumeSourceInfo volumeSourceInfo = volumeInfo.GetVolumeSourceInfo(0);

                if (volumeSourceInfo != null)
                {
                    duration = volumeSourceInfo.duration;
                }
            }
            else
            {
                VRLogger.LogWarning("[HIstoryItem]:volume is null.", null);
            }
        }
        else
        {
            if (vodInfo.volume != null && vodInfo.volume.Length > 0 && vodInfo.volume[0].volumeSourceInfos != null && vodInfo.volume[0].volumeSourceInfos.Length > 0)
            {
                duration = vodInfo.volume[0].volumeSourceInfos[0].duration;
            }
        }

        return duration;
    }

    public static string GetExceptionPlayTimeStr(int playTime = 0)
    {
        string playTimeText = Tools.ParseSecondToStr(playTime);
        return GetPlayProcessStr(0, playTimeText);
    }

    public static string GetPlayProcess(int playTime, int totalTime)
    {
        if (totalTime > 0)
        {
            // Raising totalTime to playTime caps the share at 100%: 150 s played of 120 s becomes
            // 150/150 and prints 100.
            totalTime = totalTime > playTime ? totalTime : playTime;
            float percentage = 1.0f * playTime / totalTime;
            float roundPercentage = Math.Min(percentage, 1.0f);
            float intPercentage = roundPercentage * 100;
            int process = (int)intPercentage;

            // The share is truncated, so 1 s of 600 s (about 0.17%) becomes 0 and is shown through
            // the LookLessOne template with "1". By contrast, 30 s of 120 s prints 25.
            if (process.Equals(0))
            {
                process = 1;
                return GetPlayProcessStr(1, process.ToString()) + "%";
            }

            return GetPlayProcessStr(0, process.ToString()) + "%";
        }

        return GetExceptionPlayTimeStr(playTime);
    }

    /// <summary>
    /// Rounds the share to two places, then cuts it to whole hundredths: 30 of 120 gives 0.25,
    /// while 1 of 600 rounds to 0 and is raised to 0.01. A totalTime of zero or less gives 0.
    /// </summary>
    public static float GetPlayProcessPrecent(int playTime, int totalTime)
    {
        float process = 0;

        if (totalTime > 0)
        {
            totalTime = totalTime > playTime ? totalTime : playTime;
            double percentage = 1.0f * playTime / totalTime;
            double roundPercentage = Math.Round(percentage, 2);//截取小数，保留两位.
            double roundPercentageValid = Math.Min(roundPercentage, 1.0f);//取最小值，保证不超过100%.
            int intPercentage = (int)(roundPercentageValid * 100);//向下取整
            process = ((float)intPercentage / 100f);

            if (process.Equals(0))
            {
                process = 0.01f;
            }
        }

        return process;
    }

    /// <summary>
    /// 获取播放进度文本
    /// </summary>
    ///
    /// 参数类型：0 正常播放进度，“已播放 n %”
    /// 参数类型：1 播放进度不足1%，“不足1%”
    private static string GetPlayProcessStr(int type, string num)
    {
        string processStr = string.Empty;
        // A type other than 0 or 1 yields an empty string.
        if (type == 0)
        {
            processStr = string.Format(StringResource.Get("PlayVideoProcess"), num);
        }
        else if (type == 1)
        {
            processStr = string.Format(StringResource.Get("LookLessOne"), num);
        }
        return processStr;
    }

    private static string TAG = "[HistoryLogic]:";
}

/*
 * Holds the state of one playback session, which is either an online video described by
 * vodBriefInfo or a local file in localVideo. Assigning HviVodBriefInfo or LocalVideo sets
 * isLocal, nulls the other source and calls CleanOnlineData. So detail, URL response, category and
 * volume data must be assigned again after switching. PlayUrl, IsDrama and GetVideoFormat read
 * whichever source is present, falling back to an empty string, false and V_PLANE.
 */
using LanroVel;
using Model;
using System;
using ViewModel;

public class HviPlayViewModelData
{
    protected LocalVideoInfo localVideo;

    private RecmSubject recmSubject;
    protected bool isLocal;

    protected string currentCategoryId;
    private VodBriefInfo vodBriefInfo;

    private VodDetail vodDetail;
    private PlayVodResp playUrlResp;
    /// <summary>
    /// current video info
    /// </summary>
    ///
    private VodInfo currentVodInfo;
    private HistoryRecord curHistoryData;
    /// <summary>
    /// play info include bookmark and timestamp ,etc.
    /// </summary>
    ///
    private Bookmark.StartPlayInfo startPlayInfo;
    private int dramaSum;
    private VolumeInfo[] volumeInfos;

    // current volume
    private VolumeInfo currentVolumeInfo;

    public HviPlayViewModelData()
    {
    }

    #region Prop

    public bool IsLocal
    {
        get
        {
            return isLocal;
        }
    }

    public string CurrentCategoryId
    {
        get
        {
            return currentCategoryId;
        }
        set
        {
            currentCategoryId = value;
        }
    }

    public VodBriefInfo HviVodBriefInfo
    {
        get
        {
            return vodBriefInfo;
        }
        set
        {
            vodBriefInfo = value;
            isLocal = false;
            localVideo = null;
            // CleanOnlineData runs after vodBriefInfo is set, so the new brief info stays while
            // the previous video's detail, URL response and volumes are dropped.
            CleanOnlineData();
        }
    }

    public LocalVideoInfo LocalVideo
    {
        get
        {
            return localVideo;
        }
        set
        {
            localVideo = value;
            isLocal = true;
            vodBriefInfo = null;
            CleanOnlineData();
        }
    }

    public string VodId
    {
        get
        {
            // Local videos have no brief info and so give an empty id, as GetVideoId does.
            if (vodBriefInfo == null)
            {
                return string.Empty;
            }
            return vodBriefInfo.vodId;
        }
    }

    public VodDetail VodDetail
    {
        get
        {
            return vodDetail;
        }
        set
        {
            vodDetail = value;
        }
    }

    public PlayVodResp PlayUrlResp
    {
        get
        {
            return playUrlResp;
        }
        set
        {
            playUrlResp = value;
        }
    }

    public RecmSubject RecmSubject
    {
        get
        {
            return recmSubject;
        }
        set
        {
            recmSubject = value;
        }
    }
    public VodInfo CurrentVodInfo
    {
        get
        {
            return currentVodInfo;
        }
        set
        {
            currentVodInfo = value;
        }
    }

    public HistoryRecord CurrentHistoryData
    {
        get
        {
            return curHistoryData;
        }
        set
        {
            curHistoryData = value;
        }
    }

    public Bookmark.StartPlayInfo StartPlayInfo
    {
        get
        {
            return startPlayInfo;
        }
        set
        {
            startPlayInfo = value;
        }
    }

    public string PlayUrl
    {
        get
        {
            // The online URL needs both the brief info and the response. A local video gives its
            // path, and anything else gives an empty string.
            if (vodBriefInfo != null && PlayUrlResp != null)
            {
                return PlayUrlResp.GetFirstValidPlayUrl();
            }
            else if (localVideo != null)
            {
                return localVideo.path;
            }
            return string.Empty;
        }
    }

    public bool IsDrama
    {
        get
        {
            // currentVodInfo takes precedence over the brief info when both are set.
            if (currentVodInfo != null)
            {
                return currentVodInfo.GetVideoType() == VideoType.Drama;
            }
            else if (vodBriefInfo != null)
            {
                return vodBriefInfo.IsDrama();
            }
            return false;
        }
    }

    public VolumeInfo[] VolumeInfos
    {
        get
        {
            return volumeInfos;
        }
        set
        {
            volumeInfos = value;
        }
    }

    public VolumeInfo CurrentVolumInfo
    {
        get
        {
            return currentVolumeInfo;
        }
        set
        {
            currentVolumeInfo = value;
        }
    }
    #endregion Prop

    /// <summary>
    /// Precondition: volume[0] exists and has at least one source, yet callers check only the
    /// volume array. Empty or non-numeric text gives V_PLANE, and a number is cast directly, so "2"
    /// becomes (VideoFormat)2 without any check that such a member exists.
    /// </summary>
    private VideoFormat GetVideoFormatByVolume(VolumeInfo[] volume)
    {
        string formatTxt = volume[0].volumeSourceInfos[0].videoFormat;
        VideoFormat format;
        if (string.IsNullOrEmpty(formatTxt))
        {
            format = VideoFormat.V_PLANE;
        }
        else
        {
            int formatInt = 0;
            if (Int32.TryParse(formatTxt, out formatInt))
            {
                format = (VideoFormat)formatInt;
            }
            else
            {
                format = VideoFormat.V_PLANE;
            }
        }
        return format;
    }

    public VideoFormat GetVideoFormat()
    {
        // Lookup order is the local file, then currentVodInfo, then the brief info.
        if (localVideo != null)
        {
            return GetVideoFormat(localVideo);
        }
        else if (currentVodInfo != null && currentVodInfo.volume != null && currentVodInfo.volume.Length > 0)
        {
            VideoFormat format = GetVideoFormatByVolume(currentVodInfo.volume);
            VRLogger.LogWarning("[HviPlayViewModel]: GetVideoFormat video format from vodInfo is " + format.ToString(), null);
            return format;
        }
        else if (vodBriefInfo != null && vodBriefInfo.volume != null && vodBriefInfo.volume.Length > 0)
        {
            VideoFormat format = GetVideoFormatByVolume(vodBriefInfo.volume);
            VRLogger.LogWarning("[HviPlayViewModel]: GetVideoFormat video format from briefInfo is " + format.ToString(), null);
            return format;
        }
        return VideoFormat.V_PLANE;
    }

    public string GetVideoId()
    {
        if (vodBriefInfo == null)
        {
            return string.Empty;
        }
        return vodBriefInfo.vodId;
    }

    protected VideoFormat GetVideoFormat(LocalVideoInfo video)
    {
        LocalVideoFormat format = Tools.GetLocalVideoFormat(video);

        // VR with 3D gives V_360_TB or V_360_SBS by the TB flag, and VR alone gives V_360. 3D
        // alone gives V_PLANE_TB or V_PLANE_SBS, and everything else gives V_PLANE.
        if (format.IsVR())
        {
            if (format.Is3D())
            {
                if (format.IsTB())
                {
                    return VideoFormat.V_360_TB;
                }
                else
                {
                    return VideoFormat.V_360_SBS;
                }
            }
            else
            {
                return VideoFormat.V_360;
            }
        }
        else if (format.Is3D())
        {
            if (format.IsTB())
            {
                return VideoFormat.V_PLANE_TB;
            }
            else
            {
                return VideoFormat.V_PLANE_SBS;
            }
        }

        return VideoFormat.V_PLANE;
    }

    protected void CleanOnlineData()
    {
        // Clears category, detail, URL response, recommendation, vod info and volumes. It leaves
        // both source fields, curHistoryData, startPlayInfo and dramaSum untouched.
        currentCategoryId = null;
        vodDetail = null;
        PlayUrlResp = null;
        recmSubject = null;
        currentVodInfo = null;
        CurrentVolumInfo = null;
        VolumeInfos = null;
    }
}

// Stands in for the analytics side of the Java SDK: the event classes the app builds
// (com.galvorio.himovie.vrsdk.hvi.monitor.type.*: the page view events, V004…V055, their mapping
// enums and PageViewStatus), the play events (…hvi.monitor.playevent.*: PlayEventAPI, PlayEventInfo,
// and the enums ActionScene and MappingKey) and the init parameters (…hvi.configs.InitParam).
// An event keeps the values set on it; the SDK records what it is handed (AndroidHost.Records).
using System;
using System.Collections.Generic;
using Android;
using Newtonsoft.Json;

namespace Android
{
    /// <summary>An analytics event of the SDK: its values by name, as the app set them.</summary>
    public abstract class AnalyticsEvent
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        private readonly Dictionary<string, string> m_Details = new Dictionary<string, string>();

        /// <summary>Names and values in turn.</summary>
        protected AnalyticsEvent(params string[] namesAndValues)
        {
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
            {
                Values[namesAndValues[i]] = namesAndValues[i + 1];
            }
        }

        /// <summary>Sets the value of a mapping key (a constant of the event's mapping enum).</summary>
        public void modifyInfoInMap(Enum key, string value)
        {
            Values[key.ToString()] = value;
        }

        public void removeInfoInMap(string key)
        {
            Values.Remove(key);
        }

        public void putDetail(string key, string value)
        {
            m_Details[key] = value;
        }

        /// <summary>Puts the details gathered by putDetail into the event, as one JSON object.</summary>
        public void modifyDetailsInMap()
        {
            Values["details"] = JsonConvert.SerializeObject(m_Details);
        }
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.type
{
    public enum PageViewStatus { ONPAUSE, ONRESUME }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.type.egpview
{
    public class EGPViewEvent : AnalyticsEvent
    {
        public EGPViewEvent(PageViewStatus status, string catalogId, string columnId, string pageNum)
            : base("status", status.ToString(), "catalogId", catalogId, "columnId", columnId, "pageNum", pageNum)
        {
        }
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.type.playdetail
{
    public class PlayDetailEvent : AnalyticsEvent
    {
        public PlayDetailEvent(PageViewStatus status, string contentId, string playSourceType, string playSourceId)
            : base("status", status.ToString(), "contentId", contentId, "playSourceType", playSourceType, "playSourceId", playSourceId)
        {
        }
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.type.albumview
{
    public class AlbumViewEvent : AnalyticsEvent
    {
        public AlbumViewEvent(PageViewStatus status, string albumId)
            : base("status", status.ToString(), "albumId", albumId)
        {
        }
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.type.filterview
{
    public class FilterViewEvent : AnalyticsEvent
    {
        public FilterViewEvent(PageViewStatus status)
            : base("status", status.ToString())
        {
        }
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.type.columnvodview
{
    public class ColumnVodViewEvent : AnalyticsEvent
    {
        public ColumnVodViewEvent(PageViewStatus status, string columnId, string pageNum)
            : base("status", status.ToString(), "columnId", columnId, "pageNum", pageNum)
        {
        }
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.type.columnalbumview
{
    public class ColumnAlbumEvent : AnalyticsEvent
    {
        public ColumnAlbumEvent(PageViewStatus status, string columnId, string albumId, string pageNum)
            : base("status", status.ToString(), "columnId", columnId, "albumId", albumId, "pageNum", pageNum)
        {
        }
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.type.v004
{
    public class V004ChannelFilter : AnalyticsEvent
    {
        public V004ChannelFilter(string categoryId, string filterItem, string contentList)
            : base("categoryId", categoryId, "filterItem", filterItem, "contentList", contentList)
        {
        }
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.type.v005
{
    public enum V005Mapping { actionValue }

    public class V005DetailPageClick : AnalyticsEvent
    {
        public V005DetailPageClick(string srcType, string srcId, string action, string playSourceId, string playSourceType)
            : base("srcType", srcType, "srcId", srcId, "action", action, "playSourceId", playSourceId, "playSourceType", playSourceType)
        {
        }
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.type.v007
{
    public enum V007Mapping { from, to, playSourceId, playSourceType }

    public class V007PlayCtrl : AnalyticsEvent
    {
        public V007PlayCtrl(string srcType, string srcId, string action, string actionCatalog, string playType)
            : base("srcType", srcType, "srcId", srcId, "action", action, "actionCatalog", actionCatalog, "playType", playType)
        {
        }
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.type.v013
{
    public enum V013Mapping { viewID, pageID, pagePos }

    public class V013Display : AnalyticsEvent
    {
        public V013Display(string viewType, string contList, string screenType)
            : base("viewType", viewType, "contList", contList, "screenType", screenType)
        {
        }
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.type.v014
{
    public class V014ListsClick : AnalyticsEvent
    {
        public V014ListsClick(string actionType)
            : base("actionType", actionType)
        {
        }
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.type.v015
{
    public class V015OpenAbility : AnalyticsEvent
    {
        public V015OpenAbility(string from, string toPath)
            : base("from", from, "toPath", toPath)
        {
        }
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.type.v018
{
    public enum V018Mapping { from, to, Handw, Type, duration, currentDuration }

    public class V018LocalVideoPlay : AnalyticsEvent
    {
        public V018LocalVideoPlay(string action)
            : base("action", action)
        {
        }
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.type.v037
{
    public class V037OpenApp : AnalyticsEvent
    {
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.type.v038
{
    public class V038Exit : AnalyticsEvent
    {
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.type.v055
{
    public class V055AppGalleryUpdateWindow : AnalyticsEvent
    {
        public V055AppGalleryUpdateWindow(string type, string appMode, string action)
            : base("type", type, "appMode", appMode, "action", action)
        {
        }
    }
}

namespace com.galvorio.hvi.logic.api.stats.playevent.constant
{
    public enum ActionScene { click, earphoneOper, keyboardOper, doubleTap, netSwitch, cover, audioFocus, singleLiveDetail, singleLive, videoAdvertPlay }

    public enum MappingKey
    {
        PLAY_EVENT_ID, SUB_PLAY_EVENT_ID, ACTION, ACTION_TIME, VOD_ID, VOD_TYPE, CATEGORY_TYPE, VIDEO_TYPE, VOLUME_ID,
        SP_ID, CP_ID, SP_VOD_ID, SP_VOLUME_ID, PAY_TYPE, SETTLEMENT_TYPE, PLAY_START_TIME, PLAY_END_TIME, DURATION,
        VOD_DURATION, PLAY_MODE, AUTH_TRANS_ID, PRODUCT_ID, SP_PRODUCT_ID, DELAY_TAG, ACTIVE_ID, CHANNEL_TYPE,
        CHANNEL_ID, PLAY_SOURCE_ID, PLAY_SOURCE_TYPE, EXTRA, ACTION_SCENE, NET_TYPE, VOD_NAME, ARTIST_NAME, FILE_SIZE
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.playevent.bean
{
    /// <summary>The values of one play, by MappingKey.</summary>
    public class PlayEventInfo
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public void modifyInfoInMap(com.galvorio.hvi.logic.api.stats.playevent.constant.MappingKey key, string value)
        {
            Values[key.ToString()] = value;
        }
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.monitor.playevent.api
{
    using com.galvorio.himovie.vrsdk.hvi.monitor.playevent.bean;
    using com.galvorio.hvi.logic.api.stats.playevent.constant;

    /// <summary>The play event reports; each call is recorded as "playevent.&lt;method&gt;".</summary>
    public static class PlayEventAPI
    {
        public static void initPlayEvent() => Record("initPlayEvent");

        public static void initPlayEvent(string dbName, bool isDbExist) =>
            Record("initPlayEvent", new Dictionary<string, string> { ["dbName"] = dbName, ["isDbExist"] = isDbExist.ToString() });

        public static void notifyPlayEventStart(PlayEventInfo info) => Record("notifyPlayEventStart", info.Values);

        public static void notifyPlayEventSetParam(PlayEventInfo info) => Record("notifyPlayEventSetParam", info.Values);

        public static void modifyInfoInMap(PlayEventInfo info) => Record("modifyInfoInMap", info.Values);

        public static void notifyPlayEventActionScene(ActionScene scene) =>
            Record("notifyPlayEventActionScene", new Dictionary<string, string> { ["actionScene"] = scene.ToString() });

        public static void notifyPlayEventInit(string playEventId) =>
            Record("notifyPlayEventInit", new Dictionary<string, string> { ["playEventId"] = playEventId });

        public static void notifyPlayEventPause() => Record("notifyPlayEventPause");

        public static void notifyPlayEventPlay() => Record("notifyPlayEventPlay");

        public static void notifyPlayEventEnd() => Record("notifyPlayEventEnd");

        public static void notifyPlayEventPrepare() => Record("notifyPlayEventPrepare");

        public static void notifyPlayEventNoCount() => Record("notifyPlayEventNoCount");

        public static void notifyStatusEnterBackground() => Record("notifyStatusEnterBackground");

        public static void notifyStatusBackToForeground() => Record("notifyStatusBackToForeground");

        public static void notifyAppStart() => Record("notifyAppStart");

        public static void setDataBaseName(string dbName) =>
            Record("setDataBaseName", new Dictionary<string, string> { ["dbName"] = dbName });

        private static void Record(string method, Dictionary<string, string> values = null)
        {
            AndroidHost.Record("playevent." + method, null, values != null ? new Dictionary<string, string>(values) : null);
        }
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.configs
{
    public class InitParam
    {
        internal string ChannelType { get; private set; }
        internal string ChannelTypeId { get; private set; }

        public void setChannelType(string channelType)
        {
            ChannelType = channelType;
        }

        public void setChannelTypeId(string channelTypeId)
        {
            ChannelTypeId = channelTypeId;
        }
    }
}

// Stands in for the media players and their Java helpers: android.media.MediaPlayer (local files
// and packaged assets), the streaming player com.galvorio.playerinterface.DmpPlayer made by
// MediaFactory with its parameters (HASetParam, HAGetParam, HAPlayerConstant, DRMInfo,
// PESwitchMode) and the player service (com.galvorio.dmpbase.DmpBase, DmpLog).
// Nothing is decoded: a player plays one clip of known length in game time (Time.time). A clip is
// a media file of the catalog (its length from there), or an existing local file or asset (the
// length AndroidHost.ClipSeconds). It reports to the app's listener proxies on later frames:
// video size and prepared, start of playing and buffering (the streaming player), the first frame
// drawn (info), completion, seek, and errors (a missing file, a media file the server does not
// know, or one whose licence server refuses, as every licence server does here).
using System;
using System.Collections.Generic;
using System.IO;
using Android;
using com.galvorio.playerinterface.parameter;
using UnityEngine;

namespace Android
{
    /// <summary>The clip and the play state shared by the two players (Java names, as they are called).</summary>
    public abstract class Player
    {
        protected enum State { Idle, Initialized, Preparing, Prepared, Started, Paused, Stopped, Completed, Error, End }

        protected const int MEDIA_ERROR_UNKNOWN = 1;
        protected const int MEDIA_ERROR_IO = -1004;
        protected const int MEDIA_ERROR_UNSUPPORTED = -1010;
        protected const int MEDIA_INFO_VIDEO_RENDERING_START = 3;

        protected State m_State = State.Idle;
        protected string m_Source;
        protected int m_Duration;
        protected int m_Generation;

        private double m_Position;
        private float m_Since;
        private bool m_Looping;
        private int m_Ticket;

        protected AndroidJavaProxy m_OnPrepared;
        protected AndroidJavaProxy m_OnBuffering;
        protected AndroidJavaProxy m_OnCompletion;
        protected AndroidJavaProxy m_OnError;
        protected AndroidJavaProxy m_OnSeek;
        protected AndroidJavaProxy m_OnSize;
        protected AndroidJavaProxy m_OnInfo;

        public void setOnPreparedListener(AndroidJavaProxy listener) => m_OnPrepared = listener;

        public void setOnBufferingUpdateListener(AndroidJavaProxy listener) => m_OnBuffering = listener;

        public void setOnCompletionListener(AndroidJavaProxy listener) => m_OnCompletion = listener;

        public void setOnErrorListener(AndroidJavaProxy listener) => m_OnError = listener;

        public void setOnVideoSizeChangedListener(AndroidJavaProxy listener) => m_OnSize = listener;

        public void setOnInfoListener(AndroidJavaProxy listener) => m_OnInfo = listener;

        public void start()
        {
            if (m_State != State.Prepared && m_State != State.Paused && m_State != State.Completed)
            {
                return;
            }
            if (m_State == State.Completed && m_Position >= m_Duration)
            {
                m_Position = 0;
            }
            bool first = m_State == State.Prepared;
            m_State = State.Started;
            m_Since = Time.time;
            OnStarted();
            if (first)
            {
                AndroidHost.Callback(m_OnInfo, "onInfo", this, MEDIA_INFO_VIDEO_RENDERING_START, 0);
            }
            int ticket = ++m_Ticket;
            AndroidHost.Later(() => Tick(ticket));
        }

        public void pause()
        {
            Advance();
            if (m_State == State.Started)
            {
                m_State = State.Paused;
            }
        }

        public void stop()
        {
            Advance();
            if (m_State >= State.Prepared && m_State <= State.Completed)
            {
                m_State = State.Stopped;
            }
        }

        public void release()
        {
            m_State = State.End;
            m_Generation++;
        }

        public void reset()
        {
            m_State = State.Idle;
            m_Source = null;
            m_Duration = 0;
            m_Position = 0;
            m_Looping = false;
            m_Generation++;
        }

        public void setLooping(bool looping) => m_Looping = looping;

        public bool isPlaying()
        {
            Advance();
            return m_State == State.Started;
        }

        public int getCurrentPosition()
        {
            Advance();
            return (int)m_Position;
        }

        public int getDuration() => m_State >= State.Prepared && m_State <= State.Completed ? m_Duration : 0;

        public int getVideoWidth() => m_State >= State.Prepared && m_State <= State.Completed ? Width : 0;

        public int getVideoHeight() => m_State >= State.Prepared && m_State <= State.Completed ? Height : 0;

        protected abstract int Width { get; }

        protected abstract int Height { get; }

        /// <summary>The player starts playing (from prepared, paused or completed).</summary>
        protected virtual void OnStarted()
        {
        }

        /// <summary>The clip is ready, at that position: size, then prepared, to the listeners.</summary>
        protected void Prepared(int durationMs, int startMs)
        {
            m_Duration = durationMs;
            m_Position = Math.Max(0, Math.Min(startMs, durationMs));
            m_State = State.Prepared;
            AndroidHost.Callback(m_OnSize, "onVideoSizeChanged", this, Width, Height);
            AndroidHost.Callback(m_OnPrepared, "onPrepared", this);
        }

        protected void Fail(int extra)
        {
            m_State = State.Error;
            AndroidHost.Callback(m_OnError, "onError", this, MEDIA_ERROR_UNKNOWN, extra);
        }

        /// <summary>Moves the position; false in a state that cannot seek.</summary>
        protected bool Seek(int ms)
        {
            Advance();
            if (m_State < State.Prepared || m_State > State.Completed)
            {
                return false;
            }
            m_Position = Math.Max(0, Math.Min(ms, m_Duration));
            m_Since = Time.time;
            return true;
        }

        /// <summary>The clip length of a play URL: from the catalog, or an existing local file.</summary>
        protected static bool Resolve(string source, out int durationMs, out int definition, out string licenseUrl)
        {
            if (source != null && Catalog.Current.FindMedia(source, out durationMs, out definition, out licenseUrl))
            {
                return true;
            }
            durationMs = (int)(AndroidHost.ClipSeconds * 1000);
            definition = 3;
            licenseUrl = "";
            return source != null && File.Exists(LocalPath(source));
        }

        protected static string LocalPath(string source)
        {
            return source.StartsWith("file://", StringComparison.Ordinal) ? source.Substring(7) : source;
        }

        /// <summary>Game time passes while playing: at the end the clip loops or completes.</summary>
        private void Advance()
        {
            if (m_State != State.Started)
            {
                return;
            }
            float now = Time.time;
            m_Position += (now - m_Since) * 1000.0;
            m_Since = now;
            if (m_Position >= m_Duration)
            {
                if (m_Looping && m_Duration > 0)
                {
                    m_Position %= m_Duration;
                }
                else
                {
                    m_Position = m_Duration;
                    m_State = State.Completed;
                    AndroidHost.Callback(m_OnCompletion, "onCompletion", this);
                }
            }
        }

        private void Tick(int ticket)
        {
            if (ticket != m_Ticket || m_State != State.Started)
            {
                return;
            }
            Advance();
            if (m_State == State.Started)
            {
                AndroidHost.Later(() => Tick(ticket));
            }
        }
    }
}

namespace android.media
{
    /// <summary>The platform player: local files and packaged assets, prepared at once.</summary>
    public class MediaPlayer : Player
    {
        public MediaPlayer()
        {
        }

        protected override int Width => 1920;

        protected override int Height => 1080;

        /// <summary>A path, a file URI or a URL; a local file must exist.</summary>
        public void setDataSource(string path)
        {
            if (m_State != State.Idle)
            {
                throw new InvalidOperationException("setDataSource in state " + m_State);
            }
            if (!path.Contains("://") || path.StartsWith("file://", StringComparison.Ordinal))
            {
                if (!File.Exists(LocalPath(path)))
                {
                    throw new FileNotFoundException(path);
                }
            }
            m_Source = path;
            m_State = State.Initialized;
        }

        public void setDataSource(java.io.FileDescriptor fd, long offset, long length)
        {
            if (m_State != State.Idle)
            {
                throw new InvalidOperationException("setDataSource in state " + m_State);
            }
            m_Source = fd.Path;
            m_State = State.Initialized;
        }

        /// <summary>Prepares at once; the listeners hear of it on the next frame.</summary>
        public void prepare()
        {
            if (m_State != State.Initialized && m_State != State.Stopped)
            {
                throw new InvalidOperationException("prepare in state " + m_State);
            }
            if (!Resolve(m_Source, out int duration, out int definition, out string licenseUrl))
            {
                m_State = State.Error;
                throw new IOException("Prepare failed.: status=0x1");
            }
            Prepared(duration, 0);
        }

        public void seekTo(int msec)
        {
            if (Seek(msec))
            {
                AndroidHost.Callback(m_OnSeek, "onSeekComplete", this);
            }
        }

        public void setOnSeekCompleteListener(AndroidJavaProxy listener) => m_OnSeek = listener;

        /// <summary>The video surface of the plugin: nothing is drawn here.</summary>
        public void setSurface(object surface)
        {
        }
    }
}

namespace com.galvorio.playerinterface
{
    /// <summary>
    /// The streaming player: prepared on a later frame, an adaptive stream whose bitrates are the
    /// definitions up to the media file's (480p, 720p, 1080p, 2160p).
    /// </summary>
    public class DmpPlayer : Player
    {
        private static readonly int[] Heights = { 0, 480, 720, 1080, 2160 };
        private static readonly int[] Widths = { 0, 854, 1280, 1920, 3840 };
        private static readonly int[] Bitrates = { 0, 1200000, 2500000, 5000000, 15000000 };
        private const int Fps = 30;

        private readonly Dictionary<HASetParam, object> m_Params = new Dictionary<HASetParam, object>();
        private int m_Definition;
        private int m_Rung;

        internal DmpPlayer()
        {
        }

        protected override int Width => Widths[m_Rung];

        protected override int Height => Heights[m_Rung];

        public void setDataSource(string url)
        {
            m_Source = url;
            m_State = State.Initialized;
            m_Generation++;
        }

        /// <summary>Opens the stream on a later frame, from the history point if one was set.</summary>
        public void prepare()
        {
            m_State = State.Preparing;
            int generation = m_Generation;
            AndroidHost.Later(() =>
            {
                if (generation != m_Generation || m_State != State.Preparing)
                {
                    return;
                }
                if (!Resolve(m_Source, out int duration, out int definition, out string licenseUrl))
                {
                    Fail(MEDIA_ERROR_IO);
                    return;
                }
                if (licenseUrl != "")
                {
                    // The licence server refuses every request.
                    Fail(MEDIA_ERROR_UNSUPPORTED);
                    return;
                }
                m_Definition = Math.Max(1, Math.Min(4, definition));
                m_Rung = m_Definition;
                Prepared(duration, IntParam(HASetParam.HISTORY_PLAY_POINT, 0));
            });
        }

        public void seekTo(int msec, int mode)
        {
            AndroidHost.Callback(m_OnSeek, "onSeekStart", this);
            if (Seek(msec))
            {
                AndroidHost.Callback(m_OnSeek, "onSeekComplete", this);
            }
        }

        public void setOnSeekListener(AndroidJavaProxy listener) => m_OnSeek = listener;

        public void setSurfaceSize(object surface, android.graphics.Rect rect)
        {
        }

        public int setProperties(HASetParam key, object value)
        {
            m_Params[key] = value;
            int number = value is java.lang.Integer i ? i.Value : 0;
            switch (key)
            {
                case HASetParam.DESIGNATED_BITRATE:
                case HASetParam.SWITCH_BANDWIDTH_SMOOTH:
                    int rung = Array.IndexOf(Bitrates, number);
                    if (rung < 1 || rung > m_Definition)
                    {
                        return -1;
                    }
                    SwitchTo(rung);
                    break;
                case HASetParam.SWITCH_BANDWIDTH_MODE:
                    if (number == PEPlayerInterface.PESwitchMode.PE_SWITCH_MODE_AUTO && m_Definition > 0)
                    {
                        SwitchTo(m_Definition);
                    }
                    break;
            }
            return 0;
        }

        public object getProperties(HAGetParam key)
        {
            bool ready = m_State >= State.Prepared && m_State <= State.Completed;
            switch (key)
            {
                case HAGetParam.MEDIA_BITRATES:
                    int[] rates = new int[m_Definition];
                    Array.Copy(Bitrates, 1, rates, 0, m_Definition);
                    return rates;
                case HAGetParam.PLAY_BITRATE:
                    return new java.lang.Integer(ready ? Bitrates[m_Rung] : 0);
                case HAGetParam.DOWNLOAD_SPEED:
                    return new java.lang.Integer(isPlaying() ? Bitrates[m_Rung] : 0);
                case HAGetParam.BUFFER_LENTH:
                    int ahead = IntParam(HASetParam.SET_BUFFERING_TIME, 40) * 1000;
                    return new java.lang.Integer(ready ? Math.Min(ahead, m_Duration - getCurrentPosition()) : 0);
                default:
                    return new java.lang.Integer(ready ? Fps : 0);
            }
        }

        public int getVideoHeightByBitrate(int bitrate)
        {
            int rung = Array.IndexOf(Bitrates, bitrate);
            return rung > 0 ? Heights[rung] : 0;
        }

        public int getVideoWidthByBitrate(int bitrate)
        {
            int rung = Array.IndexOf(Bitrates, bitrate);
            return rung > 0 ? Widths[rung] : 0;
        }

        /// <summary>Playing starts with the buffer full.</summary>
        protected override void OnStarted()
        {
            AndroidHost.Callback(m_OnBuffering, "onBufferingUpdate", this, 100);
            AndroidHost.Callback(m_OnBuffering, "onStartPlaying", this);
        }

        private void SwitchTo(int rung)
        {
            if (rung != m_Rung)
            {
                m_Rung = rung;
                AndroidHost.Callback(m_OnSize, "onVideoSizeChanged", this, Width, Height);
            }
        }

        private int IntParam(HASetParam key, int fallback)
        {
            return m_Params.TryGetValue(key, out object value) && value is java.lang.Integer i ? i.Value : fallback;
        }
    }

    public static class MediaFactory
    {
        public const int PLAYER_CODEC_MEDIACODE = 1;

        public static DmpPlayer create(android.app.Activity activity, int codec, string extra)
        {
            return new DmpPlayer();
        }
    }
}

namespace com.galvorio.playerinterface.parameter
{
    public enum HASetParam
    {
        VIDEO_TYPE, SCALE_MODE, DEFAULT_BUFFER_SIZE, SET_BUFFERING_TIME, SET_THREE_TCP_THREADS, SET_HTTP_LONG_CONNECTION,
        REPLAY_BUFFER_SIZE, REPLAY_STALLING_TIME, SET_PLAY_BUFFER_PARA, HISTORY_PLAY_POINT, DRM,
        SWITCH_BANDWIDTH_SMOOTH, DESIGNATED_BITRATE, MIN_PLAYER_BITRATE, SWITCH_BANDWIDTH_MODE
    }

    public enum HAGetParam { VIDEO_INFO_FPS, DOWNLOAD_SPEED, BUFFER_LENTH, PLAY_BITRATE, MEDIA_BITRATES }

    public static class HAPlayerConstant
    {
        public static class VideoType
        {
            public const int VOD = 0;
        }

        public static class ScaleMode
        {
            public const int KEEP_SCALE = 1;
        }
    }
}

namespace com.galvorio.playerinterface.entity
{
    /// <summary>The DRM of a stream: its type, licence server and the data for the licence request.</summary>
    public class DRMInfo
    {
        public const string DRM_PLAYREADY = "PLAYREADY";

        internal readonly string Type;
        internal readonly string LicenseUrl;
        internal readonly string CustomData;

        public DRMInfo(string drmType, string licenseUrl, string customData, string keyId, string extra)
        {
            Type = drmType;
            LicenseUrl = licenseUrl;
            CustomData = customData;
        }
    }
}

namespace com.galvorio.PEPlayerInterface
{
    public static class PESwitchMode
    {
        public const int PE_SWITCH_MODE_AUTO = 0;
        public const int PE_SWITCH_MODE_MANUAL = 1;
    }
}

namespace com.galvorio.dmpbase
{
    /// <summary>The player service; opened with the activity, a log level and a log folder.</summary>
    public static class DmpBase
    {
        public static int open(android.app.Activity activity, int logLevel, string logPath)
        {
            return activity != null ? 0 : -1;
        }

        public static void close()
        {
        }
    }

    public static class DmpLog
    {
        public const int LOG_INFO = 1;
    }
}

// Stands in for the Android platform and the app's own Java classes around it: the Unity player
// and its activity (com.unity3d.player.UnityPlayer.currentActivity: the launch intent, assets,
// starting other activities), android.content.Intent, android.net.Uri, the assets, the intent
// cache of launches from other apps (com.galvorio.vrlab.IntentCache), the controller service
// (com.galvorio.vrlab.controller.HVRController), the platform queries of the SDK
// (com.galvorio.himovie.vrsdk.hvi.utils.UnityUtils) and java.lang.String/Integer.
using System;
using System.Collections.Generic;
using System.IO;
using Android;
using Newtonsoft.Json;
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static android.app.Activity currentActivity { get; private set; } = new android.app.Activity();

        internal static void ResetState()
        {
            currentActivity = new android.app.Activity();
        }
    }
}

namespace android.app
{
    /// <summary>The app's activity.</summary>
    public class Activity
    {
        // Started by a launch from another app (AndroidHost.StartIntent), or from the launcher.
        private content.Intent m_Intent = AndroidHost.StartIntent ?? new content.Intent();
        private bool m_Refresh = AndroidHost.StartIntent != null;

        /// <summary>The intent the activity was last started with.</summary>
        public content.Intent getIntent()
        {
            return m_Intent;
        }

        /// <summary>True from a launch by intent until the activity next goes to the background.</summary>
        public bool isRefresh()
        {
            return m_Refresh;
        }

        public content.res.AssetManager getAssets()
        {
            return new content.res.AssetManager();
        }

        public void startActivity(content.Intent intent)
        {
            AndroidHost.Record("startActivity", null, new Dictionary<string, string> { ["action"] = intent.Action, ["data"] = intent.Data?.toString() });
        }

        /// <summary>Asks the activity to push the local video list to Unity; kept for the record.</summary>
        public void onGetVideo()
        {
            AndroidHost.Record("onGetVideo", null, null);
        }

        /// <summary>A new intent for the running activity (onNewIntent).</summary>
        internal void NewIntent(content.Intent intent)
        {
            m_Intent = intent;
            m_Refresh = true;
        }

        internal void Lifecycle(bool paused)
        {
            if (paused)
            {
                m_Refresh = false;
                com.galvorio.himovie.vrsdk.hvi.VrSdk.OnLifecycle("onActivityPause");
                com.galvorio.himovie.vrsdk.hvi.VrSdk.OnLifecycle("onActivityStop");
            }
            else
            {
                com.galvorio.himovie.vrsdk.hvi.VrSdk.OnLifecycle("onActivityStart");
                com.galvorio.himovie.vrsdk.hvi.VrSdk.OnLifecycle("onActivityResume");
            }
        }
    }
}

namespace android.content
{
    public class Intent
    {
        private readonly Dictionary<string, string> m_Extras = new Dictionary<string, string>();

        internal string Action { get; }
        internal net.Uri Data { get; }

        public Intent()
        {
        }

        public Intent(string action, net.Uri data)
        {
            Action = action;
            Data = data;
        }

        public Intent putExtra(string name, string value)
        {
            m_Extras[name] = value;
            return this;
        }

        /// <summary>Null when the intent has no such extra.</summary>
        public string getStringExtra(string name)
        {
            return name != null && m_Extras.TryGetValue(name, out string value) ? value : null;
        }
    }
}

namespace android.content.res
{
    /// <summary>The app's packaged assets: the files of AndroidHost.AssetsFolder (Unity packs its StreamingAssets there).</summary>
    public class AssetManager
    {
        public AssetFileDescriptor openFd(string fileName)
        {
            string path = Path.Combine(AndroidHost.AssetsFolder ?? Host.StreamingAssetsPath, fileName);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(fileName);
            }
            return new AssetFileDescriptor(new java.io.FileDescriptor(Path.GetFullPath(path)), new FileInfo(path).Length);
        }
    }

    public class AssetFileDescriptor
    {
        private readonly java.io.FileDescriptor m_Fd;
        private readonly long m_Length;

        internal AssetFileDescriptor(java.io.FileDescriptor fd, long length)
        {
            m_Fd = fd;
            m_Length = length;
        }

        public java.io.FileDescriptor getFileDescriptor() => m_Fd;

        public long getStartOffset() => 0;

        public long getLength() => m_Length;
    }
}

namespace android.net
{
    public class Uri
    {
        private readonly string m_Text;

        private Uri(string text)
        {
            m_Text = text;
        }

        public static Uri parse(string uriString)
        {
            return new Uri(uriString);
        }

        public string toString() => m_Text;

        public override string ToString() => m_Text;
    }
}

namespace android.graphics
{
    public class Rect
    {
        internal readonly int Left, Top, Right, Bottom;

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}

namespace java.io
{
    /// <summary>An open file, by its path.</summary>
    public class FileDescriptor
    {
        internal string Path { get; }

        internal FileDescriptor(string path)
        {
            Path = path;
        }
    }
}

namespace java.lang
{
    public class String
    {
        private readonly string m_Value;

        public String(string value)
        {
            m_Value = value;
        }

        public string toString() => m_Value;

        public override string ToString() => m_Value;
    }

    public class Integer
    {
        internal int Value { get; }

        public Integer(int value)
        {
            Value = value;
        }

        public string toString() => Value.ToString();

        public override string ToString() => Value.ToString();
    }
}

namespace com.galvorio.vrlab
{
    /// <summary>The intent of the last launch from another app.</summary>
    public static class IntentCache
    {
        private static android.content.Intent s_Intent = new android.content.Intent();

        public static android.content.Intent getIntent()
        {
            return s_Intent;
        }

        /// <summary>Host side: another app launches this one with the intent (the activity gets it as new).</summary>
        public static void setIntent(android.content.Intent intent)
        {
            s_Intent = intent ?? new android.content.Intent();
            com.unity3d.player.UnityPlayer.currentActivity.NewIntent(s_Intent);
        }

        internal static void ResetState()
        {
            s_Intent = new android.content.Intent();
        }
    }
}

namespace com.galvorio.vrlab.controller
{
    /// <summary>The controller service: one controller (0) or two (1).</summary>
    public static class HVRController
    {
        /// <summary>0 when the service runs in that mode, -1 when it cannot.</summary>
        public static int Init(android.app.Activity activity, int controllers)
        {
            return activity != null && controllers >= 0 && controllers <= 1 ? 0 : -1;
        }

        public static void Exit()
        {
        }
    }
}

namespace com.galvorio.himovie.vrsdk.hvi.utils
{
    using Newtonsoft.Json.Linq;

    /// <summary>The SDK's platform queries: device, account, permissions, media choice.</summary>
    public static class UnityUtils
    {
        /// <summary>This build of the app, for the compat rules of the catalog.</summary>
        private const long AppVersion = 100000;

        /// <summary>The device type that compat rules name (makers-X-model).</summary>
        private const string Device = "VR-X-HEADSET";

        /// <summary>CompatResult for a CompatInfo.</summary>
        public static string getCompatResult(string compatInfo)
        {
            JObject info = Json.Object(compatInfo) ?? new JObject();
            long min = (long?)info["minVersion"] ?? 0;
            long max = (long?)info["maxVersion"] ?? 999999999L;
            string devices = (string)info["compatDevice"] ?? "*";
            bool device = false;
            foreach (string d in devices.Split('|', ','))
            {
                device |= d.Trim() == "*" || d.Trim() == Device;
            }
            return new JObject
            {
                ["overHighVersion"] = AppVersion > max,
                ["meetMinVersion"] = AppVersion >= min,
                ["versionCompatMode"] = (string)info["compatMode"] ?? "1",
                ["compatDevice"] = device
            }.ToString(Formatting.None);
        }

        /// <summary>Of a JSON array of VolumeSourceInfo, the one this device plays best.</summary>
        public static string getCorrectMediaFileId(string volumeSourceInfos)
        {
            return Catalog.CorrectMediaFile(volumeSourceInfos).ToString(Formatting.None);
        }

        public static bool isDeviceSupportHDR() => AndroidHost.SupportsHdr;

        public static bool isDeviceSupportDolby() => AndroidHost.SupportsDolby;

        public static bool isSupportHisten() => AndroidHost.SupportsHisten;

        /// <summary>Whether a VolumeSourceInfo carries Dolby audio.</summary>
        public static bool isVodDolby(string volumeSourceInfo) => HasAudio(volumeSourceInfo, "dolby");

        /// <summary>Whether a VolumeSourceInfo carries Histen (AAC SWS) audio.</summary>
        public static bool isVodAacSws(string volumeSourceInfo) => HasAudio(volumeSourceInfo, "aacsws");

        private static bool HasAudio(string volumeSourceInfo, string sample)
        {
            JObject source = Json.Object(volumeSourceInfo);
            foreach (JToken audio in source?["audio"] as JArray ?? new JArray())
            {
                if (string.Equals((string)audio["audioSample"], sample, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool isRoot() => AndroidHost.Rooted;

        public static bool checkPhoneStatusPermission() => AndroidHost.PhonePermission;

        public static bool checkStoragePermission() => AndroidHost.StoragePermission;

        public static bool isAccountLogin() => AndroidHost.Account != null;

        public static bool hasUserLogin() => VrSdk.HasUserLogin;

        public static string getNickName() => AndroidHost.Account ?? "";

        public static string getHeadPicUrl() => "";

        /// <summary>The VIP expiry date: none, nothing is sold here.</summary>
        public static string getVip() => "";

        public static string getDmpLogPath() => Path.Combine(Host.PersistentDataPath, "dmplog");

        public static string getChannelType() => VrSdk.ChannelType ?? "";

        /// <summary>The analytics id of this install.</summary>
        public static string getActiveId() => VrSdk.ActiveId;
    }
}

// Part of the stand-in for the app's Java side. NOT a Java class: the host side of the Android
// stand-ins, used by the host example and the tests. It holds the settings (read from the
// environment), the device facts, the record of what the app handed to the Java side (each record
// also a line "[sdk] …" in the log), and the delivery of Java callbacks on a later frame.
//
// Settings (environment variables, read on first use and again by Reset; the properties can also
// be set directly):
//   VRSDK_CATALOG       the catalog file of the video server (default: catalog.json beside this
//                       assembly)
//   VRSDK_LOCAL_VIDEOS  the folder that getLocalVideos lists (default: none, no local videos)
//   VRSDK_ASSETS        the folder that stands for the app's packaged assets, e.g. the welcome
//                       videos (default: Unity's StreamingAssets folder, Host.StreamingAssetsPath)
//   VRSDK_IMAGES        the folder where downLoadImage finds a poster by the file name of its URL
//                       (default: none, so every download fails)
//   VRSDK_ACCOUNT       the nickname of the account signed in on the device (default: none, so the
//                       app logs in as a guest)
//   VRSDK_CLIP_SECONDS  the length of a clip that the catalog does not know, e.g. a local file
//                       (default 10)
//   VRSDK_UPGRADE       what the app store has: "optional" or "force" for a newer version, or
//                       nothing (default)
//   VRSDK_INTENT        a JSON object of extras: the intent the activity is started with, as by a
//                       launch from another app (default: none, a start from the launcher)
//   VRSDK_DENIED        the permissions refused, comma-separated: "phone", "storage" (default:
//                       none, both granted)
//   VRSDK_LATENCY       seconds of game time the SDK takes before it answers a call (default 0:
//                       on the next frame)
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Android
{
    /// <summary>One call that the app made on the Java side, kept for the tests.</summary>
    public sealed class Recorded
    {
        /// <summary>The Java method, e.g. "onAnalyticsEvent", "initComData", "playevent.notifyPlayEventStart".</summary>
        public string Call;

        /// <summary>The event class (short Java name, e.g. "V007PlayCtrl"), or null for a plain call.</summary>
        public string Event;

        /// <summary>The values handed over, by name.</summary>
        public Dictionary<string, string> Values;

        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, string> kv in Values)
            {
                parts.Add(kv.Key + "=" + kv.Value);
            }
            return Call + (Event != null ? " " + Event : "") + " {" + string.Join(", ", parts) + "}";
        }
    }

    public static class AndroidHost
    {
        public static string CatalogPath { get; set; }
        public static string LocalVideosFolder { get; set; }
        public static string AssetsFolder { get; set; }
        public static string ImagesFolder { get; set; }
        public static string Upgrade { get; set; }
        public static float ClipSeconds { get; set; }

        /// <summary>Seconds of game time before the SDK answers a call.</summary>
        public static float Latency { get; set; }

        /// <summary>The intent the activity is started with (null: a start from the launcher).</summary>
        public static android.content.Intent StartIntent { get; set; }

        /// <summary>The account signed in on the device (null: none).</summary>
        public static string Account { get; set; }

        /// <summary>Device facts and permissions.</summary>
        public static bool SupportsHdr { get; set; }
        public static bool SupportsDolby { get; set; }
        public static bool SupportsHisten { get; set; }
        public static bool Rooted { get; set; }
        public static bool PhonePermission { get; set; }
        public static bool StoragePermission { get; set; }
        public static bool HeadsetPlugged { get; set; }

        /// <summary>The system media volume (0-15).</summary>
        public static int Volume { get; private set; }

        /// <summary>Everything the app handed over for the record (analytics, channel data, upgrade checks, …).</summary>
        public static List<Recorded> Records { get; } = new List<Recorded>();

        static AndroidHost()
        {
            Settings();
        }

        /// <summary>Back to a fresh install: settings from the environment, no stored state.</summary>
        public static void Reset()
        {
            Settings();
            Records.Clear();
            com.galvorio.himovie.vrsdk.hvi.VrSdk.ResetState();
            com.unity3d.player.UnityPlayer.ResetState();
            com.galvorio.vrlab.IntentCache.ResetState();
        }

        private static void Settings()
        {
            CatalogPath = Env("VRSDK_CATALOG") ?? Path.Combine(Path.GetDirectoryName(typeof(AndroidHost).Assembly.Location) ?? ".", "catalog.json");
            LocalVideosFolder = Env("VRSDK_LOCAL_VIDEOS");
            AssetsFolder = Env("VRSDK_ASSETS");
            ImagesFolder = Env("VRSDK_IMAGES");
            Account = Env("VRSDK_ACCOUNT");
            Upgrade = Env("VRSDK_UPGRADE");
            float seconds;
            ClipSeconds = float.TryParse(Env("VRSDK_CLIP_SECONDS"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) && seconds > 0 ? seconds : 10f;
            SupportsHdr = false;
            SupportsDolby = false;
            SupportsHisten = false;
            Rooted = false;
            Latency = float.TryParse(Env("VRSDK_LATENCY"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) && seconds > 0 ? seconds : 0f;
            StartIntent = null;
            if (Env("VRSDK_INTENT") != null)
            {
                StartIntent = new android.content.Intent();
                foreach (KeyValuePair<string, JToken> kv in JObject.Parse(Env("VRSDK_INTENT")))
                {
                    StartIntent.putExtra(kv.Key, (string)kv.Value);
                }
            }
            List<string> denied = new List<string>((Env("VRSDK_DENIED") ?? "").Split(','));
            PhonePermission = !denied.Exists(p => p.Trim() == "phone");
            StoragePermission = !denied.Exists(p => p.Trim() == "storage");
            HeadsetPlugged = false;
            Volume = 7;
        }

        /// <summary>
        /// The app goes to the background (true) or comes back (false): the activity's lifecycle
        /// callbacks, then Unity's OnApplicationPause/OnApplicationFocus.
        /// </summary>
        public static void Pause(bool paused)
        {
            com.unity3d.player.UnityPlayer.currentActivity.Lifecycle(paused);
            Host.Pause(paused);
        }

        /// <summary>Another app launches this one with an intent while it runs.</summary>
        public static void Launch(android.content.Intent intent)
        {
            Pause(true);
            com.galvorio.vrlab.IntentCache.setIntent(intent);
            Pause(false);
        }

        /// <summary>The user changes the system volume; a registered receiver hears of it.</summary>
        public static void SetVolume(int volume)
        {
            int previous = Volume;
            Volume = Math.Max(0, Math.Min(15, volume));
            com.galvorio.himovie.vrsdk.hvi.VrSdk.OnVolumeChanged(previous, Volume);
        }

        internal static void Record(string call, string evt, Dictionary<string, string> values)
        {
            Recorded record = new Recorded { Call = call, Event = evt, Values = values ?? new Dictionary<string, string>() };
            Records.Add(record);
            Log("[sdk] " + record);
        }

        /// <summary>Calls a method of a Java interface implemented by the app, on the next frame.</summary>
        internal static void Callback(AndroidJavaProxy proxy, string method, params object[] args)
        {
            if (proxy != null)
            {
                Host.Post(() => proxy.Invoke(method, args));
            }
        }

        /// <summary>The SDK answers a call: the method of the app's proxy, Latency seconds of game time later (at least a frame).</summary>
        internal static void Answer(AndroidJavaProxy proxy, string method, params object[] args)
        {
            float due = Time.time + Latency;
            Action wait = null;
            wait = () =>
            {
                if (Time.time >= due)
                {
                    proxy.Invoke(method, args);
                }
                else
                {
                    Host.Post(wait);
                }
            };
            if (proxy != null)
            {
                Host.Post(wait);
            }
        }

        internal static void Later(Action action)
        {
            Host.Post(action);
        }

        internal static void Log(string line)
        {
            TextWriter log = Host.Log;
            if (log != null)
            {
                lock (log)
                {
                    log.WriteLine(line);
                }
            }
        }

        private static string Env(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? null : value;
        }
    }
}

// Stands in for the Java video SDK of the app (com.galvorio.himovie.vrsdk.hvi.VrSdk) and, behind
// it, the video server: the catalog calls answer from the catalog (Catalog.cs), the history,
// favourite, terms and login calls from what earlier calls stored, and every answer goes to the
// app's VrSdkCallback proxy (onResult(String)) on a later frame (after AndroidHost.Latency), as
// from the real SDK. Calls that only hand data over (analytics, channel data, upgrade checks) are
// kept in AndroidHost.Records.
using System;
using System.Collections.Generic;
using System.IO;
using Android;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace com.galvorio.himovie.vrsdk.hvi
{
    public class VrSdk
    {
        private const int MaxHistory = 100;
        private const int MaxFavorites = 100;
        private const int FavoriteLimitCode = 1003;
        private const int NoNewVersion = 3;
        private const int NewVersion = 7;

        private static readonly string[] VideoExtensions = { ".mp4", ".mkv", ".mov", ".avi", ".3gp", ".webm", ".m4v", ".ts", ".flv", ".wmv" };
        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png" };

        private static readonly VrSdk s_Instance = new VrSdk();

        // The SDK's state is static, so that the instances the app keeps see it after ResetState.
        /// <summary>Newest first.</summary>
        private static readonly List<JObject> s_History = new List<JObject>();
        private static readonly List<JObject> s_Favorites = new List<JObject>();
        private static int s_FavoritesVersion;
        private static readonly Dictionary<string, long> s_Agreed = new Dictionary<string, long>();
        private static readonly Dictionary<string, long> s_SignTime = new Dictionary<string, long>();
        private static bool s_LoggedIn;
        private static string s_LoginAccount;
        private static AndroidJavaProxy s_VolumeReceiver;
        private static AndroidJavaProxy s_Lifecycle;

        internal static string ChannelType { get; private set; }

        internal static string ActiveId { get; private set; } = Guid.NewGuid().ToString("N");

        /// <summary>Logged in with the device's account, not as a guest.</summary>
        internal static bool HasUserLogin => s_LoggedIn && s_LoginAccount != null;

        public static VrSdk getInstance()
        {
            return s_Instance;
        }

        internal static void ResetState()
        {
            s_History.Clear();
            s_Favorites.Clear();
            s_FavoritesVersion = 0;
            s_Agreed.Clear();
            s_SignTime.Clear();
            s_LoggedIn = false;
            s_LoginAccount = null;
            s_VolumeReceiver = null;
            s_Lifecycle = null;
            ChannelType = null;
            ActiveId = Guid.NewGuid().ToString("N");
        }

        #region catalog

        public void getCategoryList(int dataFrom, AndroidJavaProxy callback)
        {
            Answer(callback, Catalog.Current.RootCategories());
        }

        public void getRootCategoryInfo(string categoryId, int size, int offset, int dataFrom, AndroidJavaProxy callback)
        {
            Answer(callback, Catalog.Current.RootCategoryInfo(categoryId, size, offset));
        }

        public void getVodList(string columnId, int offset, int count, int dataFrom, AndroidJavaProxy callback)
        {
            Answer(callback, Catalog.Current.VodList(columnId, offset, count));
        }

        public void getAlbum(string albumId, int offset, int count, int dataFrom, AndroidJavaProxy callback)
        {
            Answer(callback, Catalog.Current.Album(albumId, offset, count));
        }

        public void getVodDetail(string vodId, AndroidJavaProxy callback)
        {
            Answer(callback, Catalog.Current.VodDetail(vodId));
        }

        public void getRecmVodList(string subjectId, string contentId, int entrance, int pageSize, int picType, int pageNum, AndroidJavaProxy callback)
        {
            Answer(callback, Catalog.Current.Recommend(subjectId, contentId, pageSize, pageNum));
        }

        public void getFilterCondition(string columnId, string categoryId, int dataFrom, AndroidJavaProxy callback)
        {
            Answer(callback, Catalog.Current.FilterCondition(categoryId));
        }

        public void getFilteredContent(string searchFilter, int offset, int count, AndroidJavaProxy callback)
        {
            Answer(callback, Catalog.Current.FilteredContent(searchFilter, offset, count));
        }

        public void getPlayAuth(string vodId, string spVolumeId, string mediaId, AndroidJavaProxy callback)
        {
            Answer(callback, Catalog.Current.PlayAuth(vodId, spVolumeId, mediaId));
        }

        #endregion

        #region local files

        /// <summary>LocalVideos: the video files of the local videos folder, by name.</summary>
        public void getLocalVideos(AndroidJavaProxy callback)
        {
            JArray data = new JArray();
            string folder = AndroidHost.LocalVideosFolder;
            if (folder != null && Directory.Exists(folder))
            {
                List<string> files = new List<string>(Directory.GetFiles(folder));
                files.Sort(StringComparer.Ordinal);
                foreach (string file in files)
                {
                    if (Array.IndexOf(VideoExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                    {
                        data.Add(LocalVideo(file));
                    }
                }
            }
            Answer(callback, Catalog.Ok(new JObject { ["data"] = data }));
        }

        /// <summary>LocalVideos with the thumbnail of one video: an image of the same name beside it.</summary>
        public void getThumbByPaths(string path, AndroidJavaProxy callback)
        {
            JObject video = path != null && File.Exists(path) ? LocalVideo(path) : null;
            JArray data = new JArray();
            if (video != null && (string)video["thumbPath"] != "")
            {
                data.Add(video);
            }
            Answer(callback, Catalog.Ok(new JObject { ["data"] = data }));
        }

        public void downLoadImage(string url, AndroidJavaProxy callback)
        {
            Answer(callback, Image(url));
        }

        public void downLoadImage(string url, int width, int height, AndroidJavaProxy callback)
        {
            Answer(callback, Image(url));
        }

        /// <summary>ImageDownloadInfo: a local image as it is, a poster URL from the images folder by its file name.</summary>
        private static JObject Image(string url)
        {
            string path = null;
            if (!string.IsNullOrEmpty(url))
            {
                string local = url.StartsWith("file://", StringComparison.Ordinal) ? url.Substring(7) : url;
                if (File.Exists(local))
                {
                    path = local;
                }
                else if (AndroidHost.ImagesFolder != null && Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
                {
                    string cached = Path.Combine(AndroidHost.ImagesFolder, Path.GetFileName(uri.AbsolutePath));
                    path = File.Exists(cached) ? Path.GetFullPath(cached) : null;
                }
            }
            return path != null ? Catalog.Ok(new JObject { ["path"] = path }) : new JObject { ["retCode"] = Catalog.ContentNotExist, ["path"] = "" };
        }

        private static JObject LocalVideo(string file)
        {
            string thumb = "";
            foreach (string ext in ImageExtensions)
            {
                string candidate = Path.ChangeExtension(file, ext);
                if (File.Exists(candidate))
                {
                    thumb = Path.GetFullPath(candidate);
                    break;
                }
            }
            return new JObject { ["name"] = Path.GetFileName(file), ["path"] = Path.GetFullPath(file), ["thumbPath"] = thumb };
        }

        #endregion

        #region history

        /// <summary>Stores an AggregationPlayHistory, replacing the one of the same VOD; at most 100, newest first.</summary>
        public void addHistory(string history)
        {
            JObject entry = Json.Object(history);
            string vodId = entry != null ? (string)entry["vodId"] : null;
            if (string.IsNullOrEmpty(vodId))
            {
                return;
            }
            RemoveByVodId(s_History, vodId);
            entry["state"] = 0;
            s_History.Insert(0, entry);
            if (s_History.Count > MaxHistory)
            {
                s_History.RemoveRange(MaxHistory, s_History.Count - MaxHistory);
            }
        }

        /// <summary>QueryHistoryResult: a page of the history.</summary>
        public void queryHistoryList(int offset, int size, AndroidJavaProxy callback)
        {
            JArray list = new JArray();
            foreach (JObject entry in Catalog.Page(s_History, offset, size, out bool more))
            {
                list.Add(History(entry));
            }
            Answer(callback, Catalog.Ok(new JObject { ["cache"] = false, ["totalNum"] = s_History.Count, ["list"] = list }));
        }

        /// <summary>The AggregationPlayHistory of one VOD, or an empty answer when it has none.</summary>
        public void getHistoryInfoAsync(string vodId, AndroidJavaProxy callback)
        {
            JObject entry = FindByVodId(s_History, vodId);
            Answer(callback, entry != null ? History(entry).ToString(Formatting.None) : "");
        }

        /// <summary>Deletes the listed entries (by vodId); answers the deleted ones, written as the list came.</summary>
        public void deleteHistoryList(string histories, AndroidJavaProxy callback)
        {
            JArray deleted = new JArray();
            JArray list = Json.Array(histories, out string field);
            foreach (JToken t in list)
            {
                JObject entry = FindByVodId(s_History, (string)t["vodId"]);
                if (entry != null)
                {
                    s_History.Remove(entry);
                    deleted.Add(History(entry));
                }
            }
            Answer(callback, Json.Write(deleted, field));
        }

        /// <summary>Moves the history kept before login to the account: one list here, so it answers what it holds.</summary>
        public void transferBookmark(AndroidJavaProxy callback)
        {
            Answer(callback, Catalog.Ok(new JObject { ["totalNum"] = s_History.Count }));
        }

        /// <summary>A watch-together record; only kept.</summary>
        public void playRecord(string recordType, string videoId)
        {
            AndroidHost.Record("playRecord", null, new Dictionary<string, string> { ["recordType"] = recordType, ["videoId"] = videoId });
        }

        /// <summary>An entry as answered: off shelf (isDown 1) once the catalog no longer has the VOD.</summary>
        private static JObject History(JObject entry)
        {
            JObject copy = (JObject)entry.DeepClone();
            copy["isDown"] = Catalog.Current.HasVod((string)entry["vodId"]) ? 0 : 1;
            return copy;
        }

        #endregion

        #region favourites

        /// <summary>Adds a VodBriefInfo to the favourites (at most 100); answers [AddCancleCollectionResult].</summary>
        public void addFavoriteVod(string vodBriefInfo, AndroidJavaProxy callback)
        {
            JObject brief = Json.Object(vodBriefInfo);
            string vodId = brief != null ? (string)brief["vodId"] : null;
            JObject result;
            if (string.IsNullOrEmpty(vodId))
            {
                result = FavoriteResult("ADD", Catalog.ContentNotExist);
            }
            else if (FindByVodId(s_Favorites, vodId) == null && s_Favorites.Count >= MaxFavorites)
            {
                result = FavoriteResult("ADD", FavoriteLimitCode);
            }
            else
            {
                RemoveByVodId(s_Favorites, vodId);
                long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                s_Favorites.Insert(0, new JObject
                {
                    ["contentName"] = brief["vodName"],
                    ["createTime"] = now,
                    ["createTimeUTC"] = DateTimeOffset.FromUnixTimeMilliseconds(now).ToString("yyyyMMddHHmmss"),
                    ["spId"] = Catalog.SpId.ToString(),
                    ["spVodId"] = vodId,
                    ["state"] = 0,
                    ["type"] = "VOD",
                    ["vodId"] = vodId,
                    ["category"] = "DEFAULT",
                    ["volumeId"] = "",
                    ["extra"] = "",
                    ["sourceType"] = 0,
                    ["sourceId"] = "",
                    ["versionCode"] = "",
                    ["vodBriefInfo"] = brief
                });
                s_FavoritesVersion++;
                result = FavoriteResult("ADD", 0);
            }
            Answer(callback, new JArray(result));
        }

        public void cancelFavorite(string vodBriefInfo)
        {
            CancelFavorite(vodBriefInfo);
        }

        public void cancelFavorite(string vodBriefInfo, AndroidJavaProxy callback)
        {
            Answer(callback, new JArray(CancelFavorite(vodBriefInfo)));
        }

        /// <summary>Cancels a list of VodBriefInfo; answers one AddCancleCollectionResult each.</summary>
        public void cancelFavoriteList(string vodBriefInfoList, AndroidJavaProxy callback)
        {
            JArray results = new JArray();
            foreach (JToken t in Json.Array(vodBriefInfoList))
            {
                results.Add(CancelFavorite(t.ToString(Formatting.None)));
            }
            Answer(callback, results);
        }

        public bool isFavorite(string vodId)
        {
            return FindByVodId(s_Favorites, vodId) != null;
        }

        public void queryVodFavoriteList(int offset, int size, AndroidJavaProxy callback)
        {
            Answer(callback, Favorites(offset, size));
        }

        public void queryVodFavoriteListWithCategory(int offset, int size, string category, AndroidJavaProxy callback)
        {
            Answer(callback, Favorites(offset, size));
        }

        /// <summary>Loads the favourites into the SDK's cache: they are held here already.</summary>
        public void queryFavoriteList()
        {
        }

        /// <summary>QueryCollectionResult: a page of the favourites.</summary>
        private static JObject Favorites(int offset, int size)
        {
            JArray list = new JArray();
            foreach (JObject entry in Catalog.Page(s_Favorites, offset, size, out bool more))
            {
                JObject copy = (JObject)entry.DeepClone();
                copy["detailAvailable"] = Catalog.Current.HasVod((string)entry["vodId"]);
                list.Add(copy);
            }
            return Catalog.Ok(new JObject { ["cache"] = false, ["totalNum"] = s_Favorites.Count, ["lastVersion"] = s_FavoritesVersion, ["list"] = list });
        }

        private static JObject CancelFavorite(string vodBriefInfo)
        {
            JObject brief = Json.Object(vodBriefInfo);
            string vodId = brief != null ? (string)brief["vodId"] : vodBriefInfo;
            if (!RemoveByVodId(s_Favorites, vodId))
            {
                return FavoriteResult("CANCEL", Catalog.ContentNotExist);
            }
            s_FavoritesVersion++;
            return FavoriteResult("CANCEL", 0);
        }

        private static JObject FavoriteResult(string type, int errorCode)
        {
            return new JObject { ["errorCode"] = errorCode, ["retCode"] = errorCode, ["result"] = errorCode == 0 ? "SUCCESS" : "FAILED", ["type"] = type };
        }

        #endregion

        #region login, terms, upgrade

        /// <summary>
        /// Logs in with the device's account, or as a guest without one: LoginInfo to the first
        /// callback, then the account and the VIP state to the second and third.
        /// </summary>
        public void loginAuto(bool silent, AndroidJavaProxy onLogin, AndroidJavaProxy onAccount, AndroidJavaProxy onVip)
        {
            s_LoggedIn = true;
            s_LoginAccount = AndroidHost.Account;
            Answer(onLogin, Catalog.Ok(new JObject { ["errorCode"] = 0, ["loginStatus"] = HasUserLogin ? "ACCOUNT" : "GUEST", ["success"] = true }));
            Answer(onAccount, Catalog.Ok(new JObject { ["nickName"] = s_LoginAccount ?? "", ["headPicUrl"] = "", ["isLogin"] = HasUserLogin }));
            Answer(onVip, Catalog.Ok(new JObject { ["vip"] = false, ["expireDate"] = "" }));
        }

        /// <summary>True once the device's account is not the one logged in.</summary>
        public bool needRelogin()
        {
            return s_LoggedIn && s_LoginAccount != AndroidHost.Account;
        }

        /// <summary>"NO_SIGN" while a term was never agreed, else "SIGNED".</summary>
        public void checkSignStatus(AndroidJavaProxy callback)
        {
            bool signed = true;
            foreach (JObject term in Catalog.Current.Terms)
            {
                signed &= Agreed((string)term["termsType"]) > 0;
            }
            Answer(callback, signed ? "SIGNED" : "NO_SIGN");
        }

        /// <summary>
        /// TermsStatus: the agreed terms that have a newer version since, with dialogType "confirm"
        /// when one of them must be confirmed, "notice" when not, empty when none changed.
        /// </summary>
        public void checkTermsStatus(AndroidJavaProxy callback)
        {
            JArray list = new JArray();
            bool force = false;
            foreach (JObject term in Catalog.Current.Terms)
            {
                string type = (string)term["termsType"];
                long latest = (long)term["latestVersion"];
                long agreed = Agreed(type);
                if (agreed > 0 && agreed < latest)
                {
                    list.Add(SignRecord(type, agreed, latest, true));
                    force |= (bool?)term["force"] ?? false;
                }
            }
            string dialog = list.Count == 0 ? "" : force ? "confirm" : "notice";
            Answer(callback, new JObject { ["dialogType"] = dialog, ["list"] = list });
        }

        /// <summary>Agrees to the latest version of the listed terms (all of them when none are listed); answers SignRecords.</summary>
        public void agreeTerms(string signRecords, AndroidJavaProxy callback)
        {
            JArray list = new JArray();
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            foreach (JObject term in Terms(signRecords))
            {
                string type = (string)term["termsType"];
                long latest = (long)term["latestVersion"];
                s_Agreed[type] = latest;
                s_SignTime[type] = now;
                list.Add(SignRecord(type, latest, latest, true));
            }
            Answer(callback, new JObject { ["list"] = list });
        }

        /// <summary>Withdraws the agreement to the listed terms (all when none are listed); answers SignRecords.</summary>
        public void cancelTerms(string signRecords, AndroidJavaProxy callback)
        {
            JArray list = new JArray();
            foreach (JObject term in Terms(signRecords))
            {
                string type = (string)term["termsType"];
                list.Add(SignRecord(type, Agreed(type), (long)term["latestVersion"], false));
                s_Agreed.Remove(type);
                s_SignTime.Remove(type);
            }
            Answer(callback, new JObject { ["list"] = list });
        }

        public void updateAgreement(bool agreed)
        {
            AndroidHost.Record("updateAgreement", null, new Dictionary<string, string> { ["agreed"] = agreed.ToString() });
        }

        /// <summary>UpdateCheckBack: status 7 when the app store has a newer version.</summary>
        public void checkUpgrade(AndroidJavaProxy callback)
        {
            bool newer = AndroidHost.Upgrade == "optional" || AndroidHost.Upgrade == "force";
            AndroidHost.Record("checkUpgrade", null, new Dictionary<string, string> { ["store"] = AndroidHost.Upgrade ?? "" });
            Answer(callback, new JObject { ["status"] = newer ? NewVersion : NoNewVersion, ["rtnCode"] = 0, ["isExit"] = AndroidHost.Upgrade == "force" });
        }

        public bool checkForceUpgrade()
        {
            return AndroidHost.Upgrade == "force";
        }

        private static long Agreed(string termsType)
        {
            return termsType != null && s_Agreed.TryGetValue(termsType, out long version) ? version : 0;
        }

        private static JObject SignRecord(string type, long version, long latest, bool agree)
        {
            long time = s_SignTime.TryGetValue(type, out long t) ? t : 0;
            return new JObject
            {
                ["signTime"] = time,
                ["signTimeForShow"] = time > 0 ? DateTimeOffset.FromUnixTimeMilliseconds(time).ToString("yyyy-MM-dd") : "",
                ["termsType"] = type,
                ["termsVersion"] = version,
                ["latestVersion"] = latest,
                ["isAgree"] = agree,
                ["encryptedUserId"] = "",
                ["isNeedSign"] = version < latest
            };
        }

        /// <summary>The catalog's terms named in a SignRecord list, or all of them.</summary>
        private static List<JObject> Terms(string signRecords)
        {
            HashSet<string> named = new HashSet<string>();
            foreach (JToken t in Json.Array(signRecords))
            {
                named.Add((string)t["termsType"]);
            }
            List<JObject> terms = new List<JObject>();
            foreach (JObject term in Catalog.Current.Terms)
            {
                if (named.Count == 0 || named.Contains((string)term["termsType"]))
                {
                    terms.Add(term);
                }
            }
            return terms;
        }

        #endregion

        #region analytics and channel

        public void initAnalytics(configs.InitParam param)
        {
            ChannelType = param.ChannelType;
            AndroidHost.Record("initAnalytics", null, new Dictionary<string, string> { ["channelType"] = param.ChannelType, ["channelTypeId"] = param.ChannelTypeId });
        }

        public void initComData(string channelType, string channelTypeId)
        {
            ChannelType = channelType;
            AndroidHost.Record("initComData", null, new Dictionary<string, string> { ["channelType"] = channelType, ["channelTypeId"] = channelTypeId });
        }

        public void synChannelTypeAndId(string channelType, string channelTypeId)
        {
            ChannelType = channelType;
            AndroidHost.Record("synChannelTypeAndId", null, new Dictionary<string, string> { ["channelType"] = channelType, ["channelTypeId"] = channelTypeId });
        }

        public void onAnalyticsEvent(AnalyticsEvent evt)
        {
            AndroidHost.Record("onAnalyticsEvent", evt.GetType().Name, new Dictionary<string, string>(evt.Values));
        }

        public void onPVEvent(AnalyticsEvent evt)
        {
            AndroidHost.Record("onPVEvent", evt.GetType().Name, new Dictionary<string, string>(evt.Values));
        }

        /// <summary>The SDK's log: the level (0 debug, 1 info, 2 warning, 3 error) as Debug.Log marks it.</summary>
        public void vrLogger(int level, string tag, string message)
        {
            AndroidHost.Log((level == 2 ? "Warning: " : level == 3 ? "Error: " : "") + message);
        }

        #endregion

        #region system

        public void registerVolChangedReceiver(AndroidJavaProxy callback)
        {
            s_VolumeReceiver = callback;
        }

        public void unRegisterVolChangedReceiver()
        {
            s_VolumeReceiver = null;
        }

        /// <summary>Answers whether the audio now goes to a headset ("true") or not ("false").</summary>
        public void requestAudioFocus(AndroidJavaProxy callback)
        {
            Answer(callback, AndroidHost.HeadsetPlugged ? "true" : "false");
        }

        public void registerLifecycleCallback(AndroidJavaProxy callback)
        {
            s_Lifecycle = callback;
        }

        public void unRegisterLifecycleCallback()
        {
            s_Lifecycle = null;
        }

        /// <summary>SystemVolume to the registered receiver.</summary>
        internal static void OnVolumeChanged(int previous, int volume)
        {
            if (s_VolumeReceiver != null)
            {
                AndroidHost.Callback(s_VolumeReceiver, "onResult", new JObject { ["preVolumeValue"] = previous.ToString(), ["volumeValue"] = volume.ToString() }.ToString(Formatting.None));
            }
        }

        /// <summary>Tells the registered lifecycle callback, e.g. "onActivityPause".</summary>
        internal static void OnLifecycle(string method)
        {
            if (s_Lifecycle != null)
            {
                AndroidHost.Callback(s_Lifecycle, method);
            }
        }

        #endregion

        private static void Answer(AndroidJavaProxy callback, JToken result)
        {
            Answer(callback, result.ToString(Formatting.None));
        }

        private static void Answer(AndroidJavaProxy callback, string result)
        {
            AndroidHost.Answer(callback, "onResult", result);
        }

        private static JObject FindByVodId(List<JObject> list, string vodId)
        {
            return list.Find(e => vodId != null && (string)e["vodId"] == vodId);
        }

        private static bool RemoveByVodId(List<JObject> list, string vodId)
        {
            return list.RemoveAll(e => vodId != null && (string)e["vodId"] == vodId) > 0;
        }
    }
}

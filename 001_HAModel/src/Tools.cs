/*
 * Static helpers shared across the player: wrappers for Unity lookup and logging, an MD5 hex
 * digest of a file, letterbox margin maths, time and title formatting, JSON and number parsing,
 * and per-video format memory for local files. The format memory is a list passed in through
 * SetLocalVideoFormatSettings; the save and get methods look up entries in it by the video's path,
 * and saving then asks PlayerConfigure to persist the settings. The list is held by reference, so
 * whoever supplied it sees every change made here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using PluginsTools;
using ViewModel;
using Model;
using System.IO;


public static class Tools
{
    public static T Load<T>(string path) where T : UnityEngine.Object
    {
        return Resources.Load<T>(path);
    }

    public static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    public static void Log(string log)
    {
        VRLogger.Log(log);
    }

    public static GameObject FindGameObjectWithTag(string tag)
    {
        return GameObject.FindGameObjectWithTag(tag);
    }

    /// <summary>
    /// Returns exactly what Transform.Find returns; no null check is done here.
    /// </summary>
    public static Transform FindNotNull(this Transform trans, string path)
    {
        return trans.Find(path);
    }

    #region MD5
    /// <summary>
    /// Opens the file with FileMode.Open, so a missing path throws before any hashing.
    /// </summary>
    public static string GetMD5HashFromFile(string path)
    {
        System.IO.FileStream file = new System.IO.FileStream(path, System.IO.FileMode.Open);
        System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] retVal = md5.ComputeHash(file);
        file.Close();

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < retVal.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, so the 16-byte MD5 digest yields a
            // 32-character string.
            sb.Append(retVal[i].ToString("x2"));
        }
        return sb.ToString();
    }
    #endregion

    /// <summary>
    /// Returns the fraction of the 16:9 frame to leave blank on each side: x for left and right
    /// bars, y for top and bottom bars. One of them is always 0.
    /// </summary>
    public static Vector2 ReturnScreenScale(float width, float height, VideoFormat currentVideoFormat, bool local)
    {
        if (!local)
        {
            // For streamed video, the passed width and height are replaced by the player manager's
            // current stream size.
            PluginsVideoPlayerManager.GetCurrentSizeBitrate(ref width, ref height);
        }

        float videoScale = width / height;

        VRLogger.Log("width: " + width + "   height : " + height + "   video ratio : " + videoScale);

        //PC播放界面暂时按照16:9来，所以写死
        float sliceY = 16f / 9f;
        float x = 0;
        float y = 0;

        // A 21:9 video (ratio 2.333) is wider than 16:9, so y = (1 - 1.778/2.333)/2 ≈ 0.119. A 4:3
        // video (1.333) gives x = (1 - 0.75)/2 = 0.125.
        if (videoScale >= sliceY)
        {
            y = (1 - (sliceY / videoScale)) / 2;
        }
        else
        {
            x = (1 - (videoScale / sliceY)) / 2;
        }

        return new Vector2(x, y);

    }

    /// <summary>
    /// Example: 3725 gives hour 1, minutes 62 % 60 = 2 and seconds 5, so "01:02:05". Hours never
    /// wrap, so 100 hours or more prints three digits.
    /// </summary>
    public static string ParseSecondToStr(int second)
    {
        int hour = second / ONE_HOUR_SECOND;
        int minutes = (second / ONE_MINUTER_SECOND) % ONE_MINUTER_SECOND;
        int seconds = second % ONE_MINUTER_SECOND;

        return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minutes, seconds);
    }

    /// <summary>
    /// 字符超长处理方法,中文和非中文
    /// </summary>
    /// <param name="superString">要判断的字符串</param>
    /// <param name="ChineseTextMaxTitleLength">中文字符判断的最大长度</param>
    /// <param name="NoChineseTextMaxTitleLength">非中文字符判断的最大长度</param>
    /// <returns></returns>
    public static string StringSuperLongProcessing(string superString, int ChineseTextMaxTitleLength = 7, int NoChineseTextMaxTitleLength = 10)
    {
        string endTest = superString;
        // A single character in the common CJK range is enough to apply the shorter Chinese limit
        // to the whole string.
        System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(superString, @"[\u4e00-\u9fa5]");//是否含有中文
        if (m.Success)
        {                                 //含有汉字的标题
            if (superString.Length > ChineseTextMaxTitleLength)
            {
                endTest = superString.Substring(0, ChineseTextMaxTitleLength) + "...";
            }
        }
        else
        {
            // Example: "ABCDEFGHIJKL" has 12 characters, which is more than 10, so it becomes
            // "ABCDEFGHIJ...". A string of exactly 10 characters is returned unchanged.
            if (superString.Length > NoChineseTextMaxTitleLength)
            {
                endTest = superString.Substring(0, NoChineseTextMaxTitleLength) + "...";
            }
        }
        return endTest;
    }

    /// <summary>
    /// With a null action the loop still walks every entry but does nothing. Changing the
    /// dictionary inside the action makes the next MoveNext throw.
    /// </summary>
    public static void DicForeach<TKey, TValue>(this Dictionary<TKey, TValue> dic, System.Action<TKey, TValue> foreachAction = null)
    {
        Dictionary<TKey, TValue>.Enumerator iter = dic.GetEnumerator();

        while (iter.MoveNext())
        {
            TKey tempKey = iter.Current.Key;
            TValue tempValue = iter.Current.Value;
            if (foreachAction != null)
            {
                foreachAction(tempKey, tempValue);
            }

        }
        iter.Dispose();
    }


    #region 本地视频项目变量保存
    static Dictionary<string, string> localMovieSettingDic = new Dictionary<string, string>();

    private static List<VideoSetting> localVideoFormatDic;
    #endregion


    private static bool notice4G = false;

    public const int ONE_HOUR_SECOND = 3600;
    public const int ONE_MINUTER_SECOND = 60;

    public const string BACKSLANT = @"\";
    public const string FORWARDSLANT = @"/";

    public static string GetStreamingAssetsPath()
    {
        return Application.streamingAssetsPath;
    }

    #region 保存本地视频上次选择的视频格式 本地视频独客
    /// <summary>
    /// If userData is not a LocalVideoInfo, nothing is stored and nothing is persisted. Otherwise
    /// the entry for that path is overwritten or added, then written out.
    /// </summary>
    public static void SaveLocalVideoFormat(object userData, LocalVideoFormat localVideoFormat)
    {
        LocalVideoInfo localVideoInfo = userData as LocalVideoInfo;

        if (localVideoInfo == null)
        {
            return;
        }

        if (ListVideoSettingEx.ContainsKey(localVideoFormatDic, localVideoInfo.path))
        {
            ListVideoSettingEx.SetKeyValue(localVideoFormatDic, localVideoInfo.path, localVideoFormat);
        }
        else
        {
            ListVideoSettingEx.Add(localVideoFormatDic, localVideoInfo.path, localVideoFormat);
        }

        PlayerConfigure.Instance.SaveVideoSettings();
    }

    /// <summary>
    /// When no entry is found, a new default LocalVideoFormat is returned, so callers always get a
    /// non-null value.
    /// </summary>
    public static LocalVideoFormat GetLocalVideoFormat(object userData)
    {

        LocalVideoInfo localVideoInfo = userData as LocalVideoInfo;

        if (localVideoInfo == null)
        {
            return new LocalVideoFormat();
        }

        if (!ListVideoSettingEx.ContainsKey(localVideoFormatDic, localVideoInfo.path))
        {
            return new LocalVideoFormat();
        }

        return ListVideoSettingEx.GetKeyValue(localVideoFormatDic, localVideoInfo.path);
    }

    /// <summary>
    /// Same lookup as the object overload, but typed so the caller skips the cast.
    /// </summary>
    public static LocalVideoFormat GetLocalVideoFormat(LocalVideoInfo localVideoInfo)
    {

        if (localVideoInfo == null)
        {
            return new LocalVideoFormat();
        }

        if (!ListVideoSettingEx.ContainsKey(localVideoFormatDic, localVideoInfo.path))
        {
            return new LocalVideoFormat();
        }

        return ListVideoSettingEx.GetKeyValue(localVideoFormatDic, localVideoInfo.path);
    }
    #endregion

    /// <summary>
    /// 获取当前网络的网速显示
    /// </summary>
    /// <param name="speedNum">带宽，单位kb</param>
    /// <returns>KB/s</returns>
    public static int ConvertToKB(int speedNum)
    {
        // Divides by 8 and then by 1024 using integer division. Example: 16384 gives 2048 and then
        // 2, while any input below 8192 gives 0.
        if (speedNum <= 0)
        {
            return 0;
        }

        int byteKB = speedNum / 8;
        return byteKB / 1024;
    }

    /// <summary>
    /// 字符串转对象
    /// </summary>
    /// <typeparam name="T">T对象类型需要有[System.Serializable]</typeparam>
    /// <param name="str"></param>
    /// <returns></returns>
    public static T ConvertStringToObj<T>(string str)
    {
        object obj = null;
        if (!string.IsNullOrEmpty(str))
        {
            try
            {
                // A parse exception is only logged as a warning; obj stays null, so the method
                // falls through to the failure path and returns default(T).
                obj = JsonUtility.FromJson<T>(str);
            }
            catch (Exception ex)
            {
                VRLogger.LogWarning("[Tools]:ConvertStringToObj have exception:" + ex.Message);
            }

            if (obj != null && obj is T)
            {
                T retObj = (T)obj;
                VRLogger.Log("[Tools]:ConvertStringToObj sccess.");
                return retObj;
            }
            VRLogger.Log("[Tools]:ConvertStringToObj failed.");
            return default(T);
        }
        else
        {
            VRLogger.Log("[Tools]:ConvertStringToObj:str is null or empty.");
            return default(T);
        }


    }

    /// <summary>
    /// Returns -1 on failure, so callers cannot tell a failed parse from the text "-1".
    /// </summary>
    public static int SafeParseInt(this string str)
    {
        int ret;
        if (int.TryParse(str, out ret))
        {
            return ret;
        }
        else
        {
            VRLogger.Log("[SafeParseInt]:parse string error.");
            return -1;
        }
    }

    public static float SafeParseFloat(this string str)
    {
        float ret;
        // float.TryParse uses the current culture, so the decimal separator it accepts depends on
        // the machine's settings.
        if (float.TryParse(str, out ret))
        {
            return ret;
        }
        else
        {
            VRLogger.Log("[SafeParseFloat]:parse string error.");
            return -1;
        }
    }


    /// <summary>
    /// Stores the caller's list itself, not a copy.
    /// </summary>
    public static void SetLocalVideoFormatSettings(List<VideoSetting> dic)
    {
        localVideoFormatDic = dic;
    }

    public static List<VideoSetting> GetlocalVideoFormatDic()
    {
        return localVideoFormatDic;
    }
}

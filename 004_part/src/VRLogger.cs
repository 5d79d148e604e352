/*
 * Sends log messages to the Unity console when running in the editor, and otherwise to a logging
 * method on an Android SDK singleton. The static constructor fetches that singleton once, so every
 * later call reuses it. The public methods differ only in the level they pass to the shared Logger
 * method.
 */
using System;
using UnityEngine;

public class VRLogger
{
    /// <summary>
    /// The numeric values matter: on device the level is cast to int and passed to the Java logging
    /// call.
    /// </summary>
    public enum AndroidLogType
    {
        debug=0,
        info = 1,
        wran = 2,
        error = 3,
    }


    /// <summary>
    /// Stays null in the editor, where Logger never touches it.
    /// </summary>
    private static readonly AndroidJavaObject videoSDK;
    private const string VrSDKClass = "com.galvorio.himovie.vrsdk.hvi.VrSdk";
    private const string VideoSDKVrLogger ="vrLogger";
    private const string Tag="Unity";


    public static readonly VRLogger Instance;

    static VRLogger()
    {
        Instance = new VRLogger();

        if (Application.isEditor)
        {
        
        }
        else
        {
            using (var videoSDKClass = new AndroidJavaClass(VrSDKClass))
            {
                videoSDK = videoSDKClass.CallStatic<AndroidJavaObject>("getInstance");
            }
        }

    }

    /// <summary>
    /// In the editor the level picks a Unity Debug method and obj is used as context. On device obj
    /// is dropped, and the level is sent as an int under the fixed tag.
    /// </summary>
    static void Logger(AndroidLogType level, string message, UnityEngine.Object obj=null)
    {
        if (Application.isEditor)
        {
            switch (level)
            {
                //调试信息
                case AndroidLogType.debug:
                    Debug.Log(message, obj);
                    break;
                //一般错误
                case AndroidLogType.error:
                    Debug.LogError(message, obj);
                    break;
                //一般信息
                case AndroidLogType.info:
                    Debug.Log(message, obj);
                    break;
                //警告
                case AndroidLogType.wran:
                    Debug.LogWarning(message, obj);
                    break;
                // Catches a level cast from an undefined int, such as (AndroidLogType)7.
                default:
                     Debug.Log(message, obj);
                    break;
            }
        }
        else
        {
            videoSDK.Call(VideoSDKVrLogger, (int)level, Tag, message);
       }
    }

    public  static void LogDebug(string message, UnityEngine.Object obj = null)
    {
        Logger(AndroidLogType.debug, message, obj);
    }

    public static void Log(string message, UnityEngine.Object obj = null)
    {
        Logger(AndroidLogType.info, message, obj);
    }

    public static void LogWarning(string message, UnityEngine.Object obj = null)
    {
        Logger(AndroidLogType.wran, message, obj);
    }

    public static void LogError(string message, UnityEngine.Object obj = null)
    {
        Logger(AndroidLogType.error, message, obj);
    }
    /// <summary>
    /// There is no separate assertion level, so assertions are logged at error level.
    /// </summary>
    public static void LogAssertion(string message, UnityEngine.Object obj = null)
    {
        Logger(AndroidLogType.error, message, obj);
    }
}

/*
 * Implements the platform utilities by calling static methods of a Java UnityUtils class through
 * AndroidJavaClass. Method names come from constants or from the type argument; CompatInfo and
 * VolumeSourceInfo go to Java as JSON, and the compat result comes back as JSON.
 */
using UnityEngine;
using LanroVel;

public class JavaUtils : AbstractPlatformUtils
{
    public static AndroidJavaClass GetJavaUtilClass()
    {
        // A new AndroidJavaClass is created on each call.
        return new AndroidJavaClass("com.galvorio.himovie.vrsdk.hvi.utils.UnityUtils");
    }

    public override CompatResult GetCompatResult(CompatInfo compatInfo)
    {
        string result = GetJavaUtilClass().CallStatic<string>(GETCOMPATRESULT, JsonUtility.ToJson(compatInfo));
        // JsonUtility leaves fields missing from the reply at their default values.
        return JsonUtility.FromJson<CompatResult>(result);
    }


    public override bool IsSupport(string type, VolumeSourceInfo volumeSourceInfo)
    {
        // type is itself the Java method name, so the caller picks which static check runs.
        return GetJavaUtilClass().CallStatic<bool>(type, JsonUtility.ToJson(volumeSourceInfo));
    }

    public override bool IsSupport(string type)
    {
        return GetJavaUtilClass().CallStatic<bool>(type);
    }

    public override string GetAccountInfo(string type)
    {
        return GetJavaUtilClass().CallStatic<string>(type);
    }

    public override bool IsHwidLogin()
    {
        return GetJavaUtilClass().CallStatic<bool>(ISACCOUNTLOGIN);
    }

    public override string GetVip()
    {
        return GetJavaUtilClass().CallStatic<string>(GETVIP);
    }

    public override bool isDeviceSupportHDR()
    {
        return GetJavaUtilClass().CallStatic<bool>(ISDEVICESUPPORTHDR);
    }

    public override bool isRoot()
    {
        return GetJavaUtilClass().CallStatic<bool>(ISROOT);
    }

    public override string getDmpLogPath()
    {
        return GetJavaUtilClass().CallStatic<string>(GET_DMPLOGPATH);
    }

    public override bool HasUserLogin()
    {
        return GetJavaUtilClass().CallStatic<bool>(HAS_USER_LOGIN);
    }
}

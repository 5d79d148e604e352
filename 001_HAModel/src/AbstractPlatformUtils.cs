/*
 * Defines the platform queries the app relies on (compatibility results, feature support, account
 * details, VIP status, HDR support, root state and the DMP log path) and hands out one shared
 * implementation of them. Callers reach it through GetPlatformUtils, which returns the JavaUtils
 * instance created when the class is first initialised.
 */
using UnityEngine;

public abstract class AbstractPlatformUtils
{
    /// <summary>
    /// Named query strings kept beside the abstract methods; the two IsSupport overloads and
    /// GetAccountInfo take a string type argument.
    /// </summary>
    public const string GETCOMPATRESULT = "getCompatResult";
    public const string ISVODAACSWS = "isVodAacSws";
    public const string ISVODDOLBY = "isVodDolby";
    public const string ISSUPPORTHISTEN = "isSupportHisten";
    public const string ISDEVICESUPPORDOLBY = "isDeviceSupportDolby";
    public const string UPDATE_ACCOUNT = "updateAccount";
    public const string GETNICKNAME = "getNickName";
    public const string GETHEADPICURL = "getHeadPicUrl";
    public const string ISACCOUNTLOGIN = "isAccountLogin";
    public const string GETVIP = "getVip";
    public const string ISDEVICESUPPORTHDR = "isDeviceSupportHDR";
    public const string ISROOT = "isRoot";
    public const string GET_DMPLOGPATH = "getDmpLogPath";
    public const string HAS_USER_LOGIN = "hasUserLogin";

    /// <summary>
    /// Assigned only by this initialiser, so every caller of GetPlatformUtils shares the same
    /// object.
    /// </summary>
    private static AbstractPlatformUtils abstractPlatformUtils = new JavaUtils();

    public static AbstractPlatformUtils GetPlatformUtils()
    {
        return abstractPlatformUtils;
    }

    public abstract LanroVel.CompatResult GetCompatResult(LanroVel.CompatInfo compatInfo);

    public abstract bool IsSupport(string type, LanroVel.VolumeSourceInfo volumeSourceInfo);

    public abstract bool IsSupport(string type);

    public abstract string GetAccountInfo(string type);

    public abstract bool IsHwidLogin();
    public abstract bool HasUserLogin();

    public abstract string GetVip();

    public abstract bool isDeviceSupportHDR();

    public abstract bool isRoot();

    public abstract string getDmpLogPath();


}

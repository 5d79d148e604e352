/*
 * Static helpers that turn server return codes and network state into notices for the user. Some
 * map a code to a string-resource key, others open AllView.NoticeView through UIMgr with a
 * NoticeParams built from those keys and callbacks, and a few show toasts instead. IsVodCanPlay
 * ties them together: it tests a VOD detail's code against the public codes 1–5, then against no
 * network or timeout, then against playback-specific codes, and picks a one-button or a retry
 * dialog. Many dialogs take ReturnToPrevious as a callback, which only dispatches an event. No
 * state is kept besides the log tag.
 */
using System;
using Model;
using UnityEngine;

/**
 * 包含常用的工具方法
 */
public class Utils
{
    /// <summary>
    /// Prefix for log lines; some methods below write the same text inline instead of using it.
    /// </summary>
    private const string TAG = "[Utils]: ";

    public static int GetErrorCode(BaseResult result)
    {
        // Constant.Default marks a field the server did not send; retCode is checked before
        // retcode, and if neither is set the code falls back to 20.
        return result.retCode != Constant.Default
            ? result.retCode
            : result.retcode != Constant.Default ? result.retcode : 20;
    }

    public static void GetDataFailedNotice(int errorCode, Action retry)
    {
        // Both the retry callback and the Exit path are wired here, and ReturnToPrevious is passed
        // twice, so leaving the dialog sends the user back a view.
        UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams("GetDataFailed", retry, ReturnToPrevious, "Retry",
            "Exit", true, null, null, 20, ReturnToPrevious));
    }

    public static void AuthFailedNotice(int retCode, int payType)
    {
        string tipMsg;
        // The network check runs first, so a missing connection or a timeout code replaces the
        // per-code authentication text looked up by ErrorCodes.
        if (!GetNoNetOrNetOutTimeTip(retCode, out tipMsg))
        {
            //正常retCode网络正常
            VRLogger.Log(TAG + "AuthFailedNotice, normal retCode.");
            // The code is turned into a string and combined with payType, so the same retCode can
            // yield different text for different pay types.
            tipMsg = ErrorCodes.Instance.GetAuthenticateOrPlayErrors(retCode + "", payType);
        }
        else
        {
            VRLogger.Log(TAG + "AuthFailedNotice, no net or oyt time retCode.");
        }

        UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams(tipMsg, "OK", ReturnToPrevious, null, 20, null, false));
    }

    public static void GetDataFailedNotice(int errorCode, Action retry, Action local)
    {
        // Same dialog text as the two-argument overload, but the second button offers local videos
        // and runs the given local action instead of returning.
        UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams("GetDataFailed", retry, local, "Retry",
            "LocalVideos", true, null, null, 20, null, false));
    }

    /***
     * 根据错误码获取提示文本，只适用于登录和认证、播放等
     */
    public static string GetTipsByRetCode(int retCode)
    {
        var resultMsg = string.Empty;
        VRLogger.LogDebug("GetTipsByRetCode:" + retCode);
        // Cases 1–5 all fall into default, so every retCode, known or not, yields the
        // "SystemError" text.
        switch (retCode)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            default:
                VRLogger.LogDebug("[Utils]: GetTipsByRetCode ShowToast SYSTEM_ERROR");
                resultMsg = StringResource.Get("SystemError");
                break;
        }

        return resultMsg;
    }

    public static bool GetTipsByPublicRetCode(int retCode, out string tipMsg)
    {
        tipMsg = string.Empty;
        var has = false;
        VRLogger.LogDebug("GetTipsByRetCode:" + retCode);
        // Returns true and the "SystemError" text only for codes 1 to 5; any other code returns
        // false with tipMsg left empty, letting callers try other mappings.
        switch (retCode)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                has = true;
                tipMsg = StringResource.Get("SystemError");
                break;
            default:
                has = false;
                break;
        }

        return has;
    }
    
    public static bool IsRetryByPublicRetCode(int retCode)
    {
        var isRetry = true;
        VRLogger.LogDebug("IsRetryByPublicRetCode:" + retCode);
        // Only 1, 2 and 5 turn retrying off; 3, 4 and every unlisted code keep the default of
        // true, so an unknown code is treated as retryable.
        switch (retCode)
        {
            //无法重试的错误码
            case 1:
            case 2:
            case 5:
                isRetry = false;
                break;
            //需要重试的错误码
            case 3:
            case 4:
                break;
            default:
                break;
        }

        return isRetry;
    }

    public static bool GetNetAnomalyTip(int retCode, out string tipMsg)
    {
        tipMsg = string.Empty;
        var isNetErrorRetCode = false;
        VRLogger.LogDebug(TAG + "GetNetAnomalyTip:" + retCode);
        // Only the two timeout constants count as a network anomaly; tipMsg stays empty otherwise.
        switch (retCode)
        {
            case LanroVel.PublicErrorCode.NET_TIMEOUT_NOMAL:
            case LanroVel.PublicErrorCode.NET_TIMEOUT_FILTER:
                isNetErrorRetCode = true;
                tipMsg = StringResource.Get("NetworkAnomaly");
                break;
            default:
                isNetErrorRetCode = false;
                break;
        }
        VRLogger.LogDebug(TAG + "toast  tipMsg :" + tipMsg + " isNetErrorRetCode " + isNetErrorRetCode);
        return isNetErrorRetCode;
    }

    /**
     * 是否无网或请求超时
     */
    public static bool GetNoNetOrNetOutTimeTip(int retCode, out string tipMsg)
    {
        // Reachability is checked before the code, so with no network the "NoNet" text is returned
        // whatever retCode says.
        if (IsNoNet())
        {
            VRLogger.LogDebug(TAG + "no net tip.");
            tipMsg = StringResource.Get("NoNet");
            return true;
        }

        return GetNetAnomalyTip(retCode, out tipMsg);
    }

    public static bool IsNoNet()
    {
        // Reflects Unity's view of the device's connectivity, not whether the server itself can be
        // reached.
        return Application.internetReachability == NetworkReachability.NotReachable;
    }

    public static void LoginFailedNotice(int errorCode, Action retry, Action local)
    {
        UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams("LoginTimeout", retry, local, "Relogin",
            "LocalVideos", true, null, null, 20, null, false));
    }

    public static void GetDataFailedNotice(Action retry)
    {
        UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams("GetDataFailed", retry, null, "Retry",
            "TryAgainLater", true, null, null, 20, null, false));
    }

    public static void PlayViewLoginFailedNotice(Action retry, Action back)
    {
        UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams("LoginTimeout", retry, back, "Relogin",
            "Return", true, null, null, 20, null, false));
    }

    public static void ConnectServerFailedNotice(int errorCode, Action back, Action retry)
    {
        UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams("CannotConnectToTheServer", retry, back, "Replay",
            "Return", true, null, null, 20, null, false));
    }

    public static void AccountChangeNotice(Action ok)
    {
        // Unlike the other single-button notices, this one passes 30 rather than 20 in that
        // position.
        UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams("AccountChange", "OK", ok, null, 30, null, false));
    }

    public static void STLoseEffectNotice(Action ok)
    {
        UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams("STLoseEffect", "OK", ok, null, 20, null, false));
    }

    public static void IsAudioCanPlay(int retCode)
    {
        string contentKey = null;
        switch (retCode)
        {
            // Unlisted codes fall back to the generic "SomethingError" key, so a dialog always
            // opens.
            case 80003:
                contentKey = "AACNotSurpport";
                break;
            case 80004:
                contentKey = "DolbyNotSurpport";
                break;
            default:
                contentKey = "SomethingError";
                break;
        }

        UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams(contentKey, "OK", ReturnToPrevious, null, 20, null, false));
    }

    public static void IsVodCanPlay(HviPlayViewModelData data, Action cacheAction)
    {
        string contentKey = null;
        // A missing VodDetail becomes -999, which is outside 1–5 and so never takes the
        // public-code branch.
        var retCode = data.VodDetail == null ? -999 : GetErrorCode(data.VodDetail);
        // Checks run in a fixed order: public codes, then no network or timeout, then
        // playback-specific codes. For example, retCode 3 stops at the first step with
        // "SystemError" and, being retryable, gets the Retry/Exit dialog that reruns cacheAction;
        // retCode 5 gets an OK-only dialog.
        if (!GetTipsByPublicRetCode(retCode, out contentKey))
        {
            //无网络或请求超时
            if (!GetNoNetOrNetOutTimeTip(retCode, out contentKey))
            {
                VRLogger.Log(TAG + "IsVodCanPlay:other error retCode.");
                //播放界面换pvs需求特殊处理，返回Detail中的特殊retCode
                if (IsVodCanPlaySwitchPart(data, cacheAction, retCode, out contentKey))
                {
                    VRLogger.Log(TAG + "IsVodCanPlay:special retCode failed.");
                    UIMgr.Instance.OpenView(AllView.NoticeView,
                        new NoticeParams(contentKey, "OK", ReturnToPrevious, null, 20, null, false));
                }
                else
                {
                    VRLogger.Log(TAG + "IsVodCanPlay:data failed.");
                }
            }
            else
            {
                VRLogger.Log(TAG + "IsVodCanPlay:nonet or net out time.");
                // Network failures always offer a retry that runs cacheAction, with Exit and
                // dismissal both returning to the previous view.
                UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams(contentKey, cacheAction,
                    ReturnToPrevious, "Retry", "Exit", true, null, null, 20, ReturnToPrevious));
            }
        }
        else
        {
            if (!IsRetryByPublicRetCode(retCode))
            {
                VRLogger.Log(TAG + "IsVodCanPlay:public retCode, don't have retry.");
                UIMgr.Instance.OpenView(AllView.NoticeView,
                    new NoticeParams(contentKey, "OK", ReturnToPrevious, null, 20, null, false));
            }
            else
            {
                VRLogger.Log(TAG + "IsVodCanPlay:public retCode, have retry.");
                UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams(contentKey, cacheAction,
                    ReturnToPrevious, "Retry", "Exit", true, null, null, 20, ReturnToPrevious));
            }
        }
    }

    private static bool IsVodCanPlaySwitchPart(HviPlayViewModelData data, Action cacheAction, int retCode,
        out string contentKey)
    {
        contentKey = string.Empty;
        // Each listed code only sets a content key and returns true so the caller shows an OK
        // dialog; nothing is displayed here for them.
        switch (retCode)
        {
            case 80002:
                contentKey = "HDRNotSurpport";
                break;
            case 80005:
                contentKey = "DeviceNotSupport";
                break;
            case 80006:
                contentKey = "MeetMinVersion";
                break;
            case 80007:
                contentKey = "OverHighVersion";
                break;
            case LanroVel.PublicErrorCode.CONTENT_NOT_EXIST:
                contentKey = "VideoNotExist";
                break;
            case 206401:
                contentKey = "ChannelNotExist";
                break;
            case 204105:
                contentKey = "CacheNotExist";
                break;
            case 204106:
                contentKey = "GetDataFailed";
                break;
            default:
                // Recomputes the same code the caller passed and opens the retry dialog that exits
                // back, then returns false so the caller does not open a second dialog.
                GetDataFailedNotice(data.VodDetail == null ? -999 : GetErrorCode(data.VodDetail),
                    cacheAction);
                return false;
        }

        return true;
    }

    public static void ForceUpdateNotice(Action ok)
    {
        UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams("ForceUpdateNotice", "OK", ok, null, 20, null, false));
    }

    public static void AlterProtocolNotice(Action reject, Action confirm, string content)
    {
        // The confirm action is passed before reject, matching the order of the "Agree" and
        // "Reject" keys.
        NoticeParams noticeParams = new NoticeParams(content, confirm, reject, "Agree",
            "Reject", true, null, null, 20, null, false);
        // Set after construction because the constructor calls here do not take this flag.
        noticeParams.isMiddleLeft = true;
        UIMgr.Instance.OpenView(AllView.NoticeView, noticeParams);
    }

    public static void AlterProtocolTwiceNotice(Action quit, Action confirm, string content)
    {
        NoticeParams noticeParams = new NoticeParams(content, confirm, quit, "Agree",
            "Exit", true, null, null, 20, null, false);
        noticeParams.isMiddleLeft = true;
        UIMgr.Instance.OpenView(AllView.NoticeView, noticeParams);
    }

    public static void AlterProtocolLightNotice(Action ok, string content)
    {
        // Single-button form: one "IKnow" key and one callback.
        NoticeParams noticeParams = new NoticeParams(content, "IKnow", ok, null, 20, null,
            false);
        noticeParams.isMiddleLeft = true;
        UIMgr.Instance.OpenView(AllView.NoticeView, noticeParams);
    }

    public static void HistoryDataClearNotcie(Action ok, string content)
    {
        // The Cancel side has a null callback, so only OK runs an action.
        NoticeParams noticeParams = new NoticeParams(content, ok, null, "OK",
            "Cancel", true, null, null, 20, null, false);
        UIMgr.Instance.OpenView(AllView.NoticeView, noticeParams);
    }

    public static void CallPowerNotice(Action ok)
    {
        NoticeParams noticeParams = new NoticeParams("CallNoticeDialog", ok, null, "IKnow",
            "Cancel", false, null, null, 20, null, false);
        UIMgr.Instance.OpenView(AllView.NoticeView, noticeParams);
    }

    public static string BlankIfEmpty(string str)
    {
        // Only null is replaced; an empty or whitespace string is returned as is.
        return str == null ? string.Empty : str;
    }

    private static void ReturnToPrevious()
    {
        // Shared callback for many dialogs above; whatever listens for the event decides where
        // "previous" is.
        EventDispatcher.Instance.DispatchEvent(MyEventType.ReturnToPrevious);
    }

    public static bool IsPassCompatInfoFilter(LanroVel.CompatInfo compatInfo)
    {
        bool isCompat = true;
        // A null compatInfo passes the filter with no toast.
        if (compatInfo != null)
        {
            var cresult = AbstractPlatformUtils.GetPlatformUtils().GetCompatResult(compatInfo);
            isCompat = cresult.IsCompat();
            // Notices are shown whether or not the result is compatible, so a passing result can
            // still raise toasts for individual flags.
            ShowCompatInfoNotice(cresult);
        }

        VRLogger.Log("[Utils]: IsPassCompatInfoFilter, isCompat = " + isCompat);
        return isCompat;
    }

    /**
     * 显示CompatInfo相关提示
     */
    public static void ShowCompatInfoNotice(LanroVel.CompatResult cresult)
    {
        // Each failed check shows its own toast, so up to three can appear one after another.
        if (!cresult.meetMinVersion)
        {
            ToastView.ShowToast(StringResource.Get("ForceUpdateNotice"));
        }
        if (!cresult.compatDevice)
        {
            ToastView.ShowToast(StringResource.Get("DeviceNotSupport"));
        }
        if (cresult.overHighVersion)
        {
            ToastView.ShowToast(StringResource.Get("OverHighVersion"));
        }
    }

    public static void GetStackTraceModelName()
    {
        // Only writes a fixed debug line; no stack or model name is read or returned.
        VRLogger.LogDebug("Cannot print stack.");
    }
}

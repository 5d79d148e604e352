/*
 * Checks Android permissions by calling static boolean methods on a Java utility class, and shows
 * a notice view when a check fails. The lazily created singleton gets the Java class handle once,
 * in its constructor. OpenPhoneNotice runs the caller's action directly when the phone-status
 * check passes. Otherwise it opens the authority view and dispatches the data-loaded-or-interrupt
 * event. OpenStorageNotice always shows its notice and uses the caller's action as the OK
 * callback.
 */
using System;
using UnityEngine;

/// <summary>
/// 用户权限管理
/// </summary>
public class UserAuthorityMgr
{
    /// <summary>
    /// Both permission constants are Java static method names, and checkPermission invokes them by
    /// name.
    /// </summary>
    private const string checkPhoneStatusPermission = "checkPhoneStatusPermission";

    private const string checkStoragePermission = "checkStoragePermission";

    private const string TAG = "UserAuthorityMgr:";

    private AndroidJavaClass javaClass;

    private static UserAuthorityMgr instance;

    private UserAuthorityMgr()
    {
        // The handle is fetched only here. If it is null, every later check logs an error and
        // returns false.
        javaClass = JavaUtils.GetJavaUtilClass();
    }

    public static UserAuthorityMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UserAuthorityMgr();
            }
            return instance;
        }
    }

    
    private bool CheckPhone()
    {
        return checkPermission(checkPhoneStatusPermission);
    }

    public void OpenPhoneNotice(Action action)
    {
        bool boolPhone = CheckPhone();
        VRLogger.LogDebug(TAG + ";CheckPhone:" + boolPhone);
        if (boolPhone)
        {
            action();
        }
        else
        {
            // In this failing branch the OK callback is AppQuitOrBackstage.QuitAndHa, not the
            // caller's action, so the action does not run from this path.
            UIMgr.Instance.OpenView(AllView.UserAuthorityView,
                new NoticeParams("CallNoticeDialog",
                         AppQuitOrBackstage.QuitAndHa, null,
                         "OK", "Cancel", false));
            EventDispatcher.Instance.DispatchEventOnce(MyEventType.SetDataLoadedOrInterrupt);
        }
    }

    public bool CheckStorage()
    {
        return checkPermission(checkStoragePermission);
    }

    
    public void OpenStorageNotice(Action ok)
    {
        UIMgr.Instance.OpenView(AllView.UserAuthorityView,
            new NoticeParams("StorageNoticeDialog",
                     ok, null,
                     "OK", "Cancel", false));
        EventDispatcher.Instance.DispatchEventOnce(MyEventType.SetDataLoadedOrInterrupt);
    }

    private bool checkPermission(string name)
    {
        if (javaClass == null)
        {
            VRLogger.LogError("UserAuthorityMgr:error javaClass==null");
            return false;
        }
        VRLogger.LogDebug("UserAuthorityMgr:checkPermission:" + name);
        // The string is used as the method name on the Java class, and its boolean return value is
        // passed straight back.
        return javaClass.CallStatic<bool>(name);
    }

}

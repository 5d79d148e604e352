/*
 * Drives user login through the video SDK from a single shared instance. Login(IEventParams) and
 * ReLogin(IEventParams) record the attempt type and the view to notify, show a loading indicator
 * and call the SDK auto-login, whose result arrives in OnLogin. OnLogin handles a forced update
 * first, then resets the login flags and goes either to OnLoginFailed or, after the user-protocol
 * check, to OnLoginSuccess. Both of these open or notify CurLoginOpenView through ILoginResult and
 * then reset it to None. A successful login also requests the bookmark transfer, whose callback
 * runs the actions registered with RegisterLoginEndAction.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using PluginsTools;
using HAModel;
using LanroVel;

public class LoginManager
{
    /// <summary>
    /// Eagerly created singleton, so the state below lives as long as the process.
    /// </summary>
    private static LoginManager instance = new LoginManager();
    public static LoginManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Resolved once when the class is first used and reused for every SDK call except
    /// GetNeedRelogin, which fetches the helper again.
    /// </summary>
    protected static IVideoSDKHelper videoSDKHelper = VideoSDKManager.GetVideoSDKHelper();
    /// <summary>
    /// SDK method names passed to videoSDKHelper.Call and CallSync.
    /// </summary>
    protected const string VideoSDKLogin = "loginAuto";
    protected const string NeedRelogin = "needRelogin";
    protected const string TransferBookmark = "transferBookmark";
    private LanroVel.LoginInfo loginInfo = null;
    /// <summary>
    /// Set only after a successful login that did not need a forced update. ResetLoginData clears
    /// it each time a non-update result is handled.
    /// </summary>
    private bool isLoginSuccessed = false;
    public bool IsLoginSuccessed
    {
        get
        {
            return isLoginSuccessed;
        }
    }
    public bool IsAccountLogin
    {
        get
        {
            return AbstractPlatformUtils.GetPlatformUtils().IsHwidLogin();
        }
    }

    public bool HasUserLogin
    {
        get
        {
            return AbstractPlatformUtils.GetPlatformUtils().HasUserLogin();
        }
    }
    private bool isRelogin = false;
    public bool IsRelogin
    {
        get
        {
            return isRelogin;
        }
        set
        {
            // Assigning false is ignored; only ResetLoginData clears the flag.
            if (value)
            {
                isRelogin = true;
            }
            VRLogger.Log(TAG + "isRelogin = " + isRelogin);
        }
    }

    /// <summary>
    /// Records whether the latest attempt came from Login(IEventParams) or ReLogin(IEventParams).
    /// Retries from OnNetStatusChangeToNet do not change it.
    /// </summary>
    private LoginType lastLoginType;

    public LoginType LastLoginType
    {
        get
        {
            return lastLoginType;
        }
    }

    public bool GetNeedRelogin()
    {
        return VideoSDKManager.GetVideoSDKHelper().CallSync<bool>(NeedRelogin);
    }

    /// <summary>
    /// Guards AppStartHA so that ProjectMgr.AppStartHa is reported at most once for this singleton.
    /// </summary>
    private bool isReport = false;
    /// <summary>
    /// View to notify through ILoginResult when the login result arrives; reset to None after
    /// notification.
    /// </summary>
    private AllView curLoginOpenView;
    public AllView CurLoginOpenView
    {
        get
        {
            return curLoginOpenView;
        }

        set
        {
            curLoginOpenView = value;
        }
    }

    private bool isChangeAccount;
    public bool IsChangeAccount
    {
        get
        {
            return isChangeAccount;
        }
        set
        {
            isChangeAccount = value;
        }
    }
    /// <summary>
    /// Callbacks run after the bookmark transfer that follows a successful login. They are kept
    /// across logins, and duplicates are rejected.
    /// </summary>
    private List<Action> loginSuccessActionList = new List<Action>();

    /// <summary>
    /// Service-token error code checked by CheckoutSTLoseEffect; it has the same value as
    /// PublicErrorCode.INVALID_SERVICE_TOKEN.
    /// </summary>
    private readonly string stLoseEffectErrorCode = "1002";
    private readonly string TAG = "[LoginManager]:";
    /// <summary>
    /// IntentData.from value for which AppStartHA skips the app-start report.
    /// </summary>
    private readonly string launcher2D = "launcher.2D";
    public LoginManager()
    {
    }

    /// <summary>
    /// Starts the SDK auto-login with three callbacks in this order: login result, account info
    /// update, VIP time update. The login result arrives asynchronously in OnLogin.
    /// </summary>
    private void Login()
    {
        VRLogger.Log(TAG + "call loginAuto.");
        Action<string, long>[] callback = new Action<string, long>[3];
        callback[0] = OnLogin;
        callback[1] = OnUpdateAccountInfo;
        callback[2] = OnUpdateVipTime;
        videoSDKHelper.Call(VideoSDKLogin, callback, false);
    }

    /// <summary>
    /// IE must be null or an EnumEventParam. Any other type makes the as-cast yield null, and
    /// reading value then throws.
    /// </summary>
    private void LoginAction(IEventParams IE)
    {
        if (IE == null)
        {
            VRLogger.LogWarning(TAG + "Login:param is null.");
            curLoginOpenView = AllView.None;
        }

        else
        {
            CurLoginOpenView = (AllView)(IE as EnumEventParam).value;
        }

        Login();
        // The loading indicator shown here is hidden in OnLogin on success or in OnLoginFailed.
        UIMgr.Instance.LoadingShow("RequestingLogin");
    }
    public void Login(IEventParams IE)
    {
        lastLoginType = LoginType.NormalLogin;
        LoginAction(IE);
    }
    public void ReLogin(IEventParams IE)
    {
        lastLoginType = LoginType.ReLogin;
        LoginAction(IE);
    }

    /// <summary>
    /// Order matters here. The force-update check runs before ResetLoginData, so when an update is
    /// required the method returns with the previous login flags intact, and neither the success
    /// path nor the failure path runs.
    /// </summary>
    protected void OnLogin(string result, long callIndex)
    {
        VRLogger.Log(TAG + "OnLoginCallBack");
        loginInfo = DeserializeLoginInfo(result);

        if (loginInfo.IsLoginSuccess())
        {
            ProjectMgr.UploadPublicParam();
        }
        else
        {
            VRLogger.LogDebug(TAG + "login failed ,dont need ha");
        }

        if (UpdateCheckMgr.GetInstance().CheckForceUpdate())
        {
            VRLogger.LogDebug(TAG + "need update");
            // On the forced-update path, the ability entrance opens only when an intent pull is
            // pending and the app has been paused at most once.
            if (IntentManager.JudgeIntentPull() && ProjectMgr.Instance.GetApplicatioPausenNum() <= 1)
            {
                VRLogger.LogDebug(TAG + " OnLogin CheckForceUpdate ,will open ability ha");
                OpenAbility.OpenAbilityEntrance();
            }
            AppStartHA();
            return;
        }

        // Clearing first means a failed response always leaves both IsLoginSuccessed and IsRelogin
        // false.
        ResetLoginData();
        if (!loginInfo.IsLoginSuccess())
        {
            OnLoginFailed(loginInfo.errorCode);
            return;
        }
        // The flag is set before the user-protocol check, so IsLoginSuccessed is already true
        // while JudgeSignStatus is pending. OnLoginSuccess runs only from its callback.
        isLoginSuccessed = true;
        UIMgr.Instance.LoadingHide();

        UserProtocolMgr.GetInstance().JudgeSignStatus(() =>
        {
            VRLogger.Log("dmpSevice :call dmpbase open in unity，if already called onCreat,ignore this");
            PluginsVideoPlayerManager.StartDmpService();
            AppStartHA();

            if (IntentManager.JudgeIntentPull())
            {
                VRLogger.LogDebug(TAG + " Onlogin JudgeSignStatus JudgeIntentPull OpenAbility");
                OpenAbility.OpenAbilityEntrance();
            }
            OnLoginSuccess();
        }
        );
    }

    /// <summary>
    /// Both account update callbacks only broadcast AccountUpdate and ignore their arguments.
    /// </summary>
    protected void OnUpdateAccountInfo(string result, long callIndex)
    {
        VRLogger.LogWarning(TAG + "OnUpdateAccountInfo");
        EventDispatcher.Instance.DispatchEvent(MyEventType.AccountUpdate);
    }

    protected void OnUpdateVipTime(string result, long callIndex)
    {
        VRLogger.LogWarning(TAG + "OnUpdateVipTime");
        EventDispatcher.Instance.DispatchEvent(MyEventType.AccountUpdate);
    }
    /// <summary>
    /// 启动HA
    /// </summary>
    private void AppStartHA()
    {
        VRLogger.Log("HA: HVI_STATS OnLogin ");
        // Skipped when from equals launcher.2D, and after the first report.
        if (IntentData.from != launcher2D && !isReport)
        {
            isReport = true;

            ProjectMgr.AppStartHa();
        }
    }
    private void ResetLoginData()
    {
        isLoginSuccessed = false;
        isRelogin = false;
    }
    /// <summary>
    /// Never returns null. A parse exception is logged and swallowed, and a null result is replaced
    /// by a LoginInfo with retCode -1.
    /// </summary>
    private LanroVel.LoginInfo DeserializeLoginInfo(string result)
    {
        LanroVel.LoginInfo info = null;
        try
        {
            info = JsonUtility.FromJson<LanroVel.LoginInfo>(result);
        }
        catch (Exception e)
        {
            VRLogger.Log(TAG + e.Message);
        }

        if (info == null)
        {
            info = new LanroVel.LoginInfo() { retCode = -1 };
        }
        return info;
    }

    private void OnLoginSuccess()
    {
        VRLogger.LogWarning(TAG + "OnLoginSuccess.");
        // Bookmark transfer is requested first. Its callback, ExcuteLoginSuccessEndAction, runs
        // the registered end actions when the SDK replies.
        videoSDKHelper.Call("transferBookmark", ExcuteLoginSuccessEndAction, null);
        PersonalCenterPresenter.SetAllowEnterPersonalCenter();
        EventDispatcher.Instance.DispatchEventOnce(MyEventType.HVILoginSuccess, new BoolEventParam(true));
        ProjectMgr.Instance.CheckIsRoot();

        // If the target view is not open yet, it is opened and notified from the open callback; a
        // view that is already open is notified at once.
        if (curLoginOpenView == AllView.None)
        {
            VRLogger.Log(TAG + "CurLoginOpenView is none, don't open view.");
        }

        else
        {
            ViewBase curOpenView = UIMgr.Instance.GetViewBaseObj(curLoginOpenView);
            if (curOpenView == null)
            {
                VRLogger.Log(TAG + "OnLoginSuccess, CurLoginOpenView is " + curLoginOpenView.ToString() + " open.");
                UIMgr.Instance.OpenView(CurLoginOpenView, null, () =>
                {
                    ViewLoginSuccessAction(UIMgr.Instance.GetViewBaseObj(curLoginOpenView));
                });
            }

            else
            {
                VRLogger.Log(TAG + "OnLoginSuccess, CurLoginOpenView is " + curLoginOpenView.ToString() + " view loginSuccess.");
                ViewLoginSuccessAction(curOpenView);
            }
        }
        VRLogger.Log("HA: HVI_STATS LoginManager OnLoginSuccess");
        // One-shot: the flag is cleared before the privacy-display analytics event is sent, so
        // each set of the flag is reported once.
        if (HAHelper.showUserProtocol)
        {
            HAHelper.showUserProtocol = false;
            AndroidJavaObject v013 = new V013Display(((int)V013ViewType.USER_PRIVACY).ToString("D"), null, null, null, null, null).AjObj;
            HACaller.CallAnalyticsEvent(v013);
        }
    }

    /// <summary>
    /// A view that does not implement ILoginResult is not notified, but the target is still cleared
    /// so that a later result does not reach the same view.
    /// </summary>
    private void ViewLoginSuccessAction(ViewBase curOpenView)
    {
        if (curOpenView != null)
        {
            if (curOpenView is ILoginResult)
            {
                (curOpenView as ILoginResult).OnLoginSuccess();
            }
        }

        curLoginOpenView = AllView.None;
    }

    private void OnLoginFailed(int errorCode)
    {
        VRLogger.LogWarning(TAG + "OnLoginFailed.");
        EventDispatcher.Instance.DispatchEventOnce(MyEventType.HVILoginFailed);
        ProjectMgr.Instance.CheckIsRoot();
        UIMgr.Instance.LoadingHide();

        // A network failure registers OnNetStatusChangeToNet so login can be retried once the
        // network returns. The HasEventListener check avoids registering a second listener.
        if (errorCode == LoginErrorCode.EXCEPTION_NETWORK_ERROR
            && !EventDispatcher.Instance.HasEventListener(MyEventType.NetStatusChangeToNet))
        {
            EventDispatcher.Instance.AddEventListener(MyEventType.NetStatusChangeToNet,
                new EventDelegate(Instance.OnNetStatusChangeToNet));
        }

        if (CurLoginOpenView == AllView.None)
        {
            VRLogger.Log(TAG + "CurLoginOpenView is none, don't open view.");
        }

        else
        {
            ViewBase curOpenView = UIMgr.Instance.GetViewBaseObj(curLoginOpenView);
            if (curOpenView == null)
            {
                VRLogger.Log(TAG + "OnLoginFailed, CurLoginOpenView is " + curLoginOpenView.ToString() + " open.");
                UIMgr.Instance.OpenView(CurLoginOpenView, null, () =>
                {
                    ViewLoginFailedAction(UIMgr.Instance.GetViewBaseObj(curLoginOpenView));
                });
            }

            else
            {
                VRLogger.Log(TAG + "OnLoginFailed, CurLoginOpenView is " + curLoginOpenView.ToString() + " loginFailed.");
                ViewLoginFailedAction(curOpenView);
            }
        }
    }

    private void ViewLoginFailedAction(ViewBase curOpenView)
    {
        if (curOpenView != null)
        {
            if (curOpenView is ILoginResult)
            {
                (curOpenView as ILoginResult).OnLoginFailed();
            }
        }

        curLoginOpenView = AllView.None;
    }

    /// <summary>
    /// Runs every registered action in registration order, skipping nulls. The list is not cleared,
    /// so the same actions run again after each later successful login.
    /// </summary>
    private void ExcuteLoginSuccessEndAction(string str, long index, object obj)
    {
        VRLogger.Log(TAG + "ExcuteLoginSuccessEndAction.");
        loginSuccessActionList.ForEach((d) =>
        {
            if (d != null)
            {
                d();
            }
        });
    }

    public void RegisterLoginEndAction(Action action)
    {
        if (action == null)
        {
            VRLogger.Log(TAG + "RegisterLoginEndAction, action is null.");
            return;
        }

        // Delegate equality matches the same method on the same target, so registering one handler
        // twice keeps a single entry.
        int index = loginSuccessActionList.FindIndex((d) => { return d == action; });
        if (index < 0)
        {
            loginSuccessActionList.Add(action);
            VRLogger.Log(TAG + "RegisterLoginEndAction, action add success.");
        }

        else
        {
            VRLogger.Log(TAG + "RegisterLoginEndAction, action is in loginSuccessActionList.");
        }
    }

    public void UnRegisterLoginEndAction(Action action)
    {
        if (action == null)
        {
            VRLogger.Log(TAG + "UnRegisterLoginEndAction, action is null.");
            return;
        }

        // Removes only the first matching entry; RegisterLoginEndAction keeps at most one.
        int index = loginSuccessActionList.FindIndex((d) => { return d == action; });
        if (index >= 0)
        {
            loginSuccessActionList.RemoveAt(index);
            VRLogger.Log(TAG + "UnRegisterLoginEndAction, action remove success.");
        }

        else
        {
            VRLogger.Log(TAG + "UnRegisterLoginEndAction, action is not in loginSuccessActionList.");
        }
    }

    /// <summary>
    /// Closes the notice view, then either re-broadcasts LoginSuccess if already logged in or calls
    /// the SDK login again. The retry does not reset CurLoginOpenView or show the loading view.
    /// </summary>
    public void OnNetStatusChangeToNet(IEventParams IE)
    {
        UIMgr.Instance.CloseView(AllView.NoticeView);
        if (IsLoginSuccessed)
        {
            EventDispatcher.Instance.DispatchEvent(MyEventType.LoginSuccess);
        }

        else
        {
            VRLogger.Log(TAG + "OnNetStatusChangeToNet Login.");
            Login();
        }
    }
    /// <summary>
    /// 查询用户便否切换帐户
    /// </summary>
    public void CheckoutAccountChange()
    {
        // Synchronous SDK query; its result decides whether AccountChangeNotice shows a prompt.
        bool isChangeAccount = GetNeedRelogin();
        AccountChangeNotice(isChangeAccount);
    }

    /// <summary>
    /// 处理是否切换用户
    /// </summary>
    /// <param name="isChangeAccount"></param>
    public void AccountChangeNotice(bool isChangeAccount)
    {
        // A prompt is shown only when the account changed and a login has already succeeded; the
        // flag is stored either way.
        if (isChangeAccount && IsLoginSuccessed)
        {
            Utils.AccountChangeNotice(ReLogin);
        }

        this.IsChangeAccount = isChangeAccount;
        VRLogger.LogWarning(TAG + "AccountUtil isChangeAccount." + isChangeAccount + "   IsLoginSuccessed:" + IsLoginSuccessed);
    }

    /// <summary>
    /// 处理ST是否失效
    /// </summary>
    /// <param name="errorCode"></param>
    public void CheckoutSTLoseEffect(string errorCode)
    {
        // errorCode must be non-null, because Equals is called on it. Only the exact string "1002"
        // triggers the re-login notice.
        if (errorCode.Equals(stLoseEffectErrorCode))
        {
            VRLogger.LogWarning(TAG + "ST lose effect.");
            Utils.STLoseEffectNotice(ReLogin);
        }

        else
        {
            VRLogger.LogWarning(TAG + "ST is effect.");
        }
    }

    /// <summary>
    /// 登录标记，切换账户
    /// </summary>
    public void ReLogin()
    {
        // A null back handler is pushed here and popped only inside the fade callback, so the push
        // and pop stay paired across the view close and the fade. The ReLogin event then carries
        // EPGView as its target view.
        VRLogger.LogWarning(TAG + "OnAccountChange.");
        PluginsHvrInputManager.PushRegisterNullOnBack();
        UIMgr.Instance.CloseAllView(AllView.NoticeView, () =>
        {
            // ClearViewData is dispatched after the views close and before the fade, so listeners
            // reset their data before the next login starts.
            EventDispatcher.Instance.DispatchEvent(MyEventType.ClearViewData);
            UIFadeInOut.instance.SetInOut(in_Out.In, null, () =>
            {
                PluginsHvrInputManager.PopRegisterNullOnBack();
                UserProtocolMgr.GetInstance().ResetCheckTermChangeFlag();
                EventDispatcher.Instance.DispatchEvent(MyEventType.ReLogin, new EnumEventParam(AllView.EPGView));
            }
            , 1, false);
        }
        );
    }
}

/*
 * Runs the user-agreement flow against a video SDK. UserProtocolMgr sends string-named commands
 * through videoSDKHelper and gets string replies in callbacks. From those replies it decides
 * whether to open the first-sign view, show a light or strong update dialog, or carry on by
 * running a stored continuation action. UserProtocolAction builds the dialog texts from the sign
 * records cached in the manager, and it wires the dialog buttons back to the manager's
 * AgreeProtocol and CancelProtocol. TermsStatus, SignRecord and SignRecords are
 * JsonUtility-serializable shapes for the SDK replies. Agreeing ends by running the continuation,
 * and cancelling quits the application.
 */
using System.Collections.Generic;
/// <summary>
/// 动作
/// </summary>
public class UserProtocolAction
{
    private static readonly string TAG = "[UserProtocolAction]:";
    private static readonly string userProtocolColor = "FF7500";
    /// <summary>
    /// This full-width comma joins the two agreement names in the combined dialog text.
    /// </summary>
    private const string CHINESS_COMMA = "，";

    //重度提示：去协议，3DSurround协议首次展示
    public static void RejectProtocolNotice()
    {
        string notice2D = GetNotcieInfoBySignRecordList();
        // In the strong dialog, reject does not cancel at once. It opens a second confirmation
        // through OnClickRejectBtn, while confirm agrees straight away.
        Utils.AlterProtocolNotice(OnClickRejectBtn, OnClickConfirmBtn, GetAlterProtocolStr(notice2D));
    }

    //轻度提示：开始去协议，但换成重度非修改过的提示
    public static void OpenLightNotice()
    {
        VRLogger.Log(TAG + "OpenLightNotice.");
        string notice2D = GetNotcieInfoBySignRecordList();
        // The light dialog gets only an agree callback, which is the manager's public
        // AgreeProtocol passed as a method group.
        Utils.AlterProtocolLightNotice(UserProtocolMgr.GetInstance().AgreeProtocol, GetLightNoticeStr(notice2D));
    }

    /// <summary>
    /// 点击拒绝按钮会回调此方法，再次提示弹窗后
    /// </summary>
    private static void OnClickRejectBtn()
    {
        VRLogger.LogWarning(TAG + "OnClickRejectBtn.");
        string notice2D = GetNotcieInfoBySignRecordList();
        // In the second dialog, rejecting again sends cancelTerms and the app quits after the
        // reply. Confirming still agrees.
        Utils.AlterProtocolTwiceNotice(OnClickRejectTwiceBtn, OnClickConfirmBtn, GetAlterProtocolTwiceStr(notice2D));
    }

    private static void OnClickConfirmBtn()
    {
        VRLogger.LogWarning(TAG + "OnClickConfirmBtn.");
        UserProtocolMgr.GetInstance().AgreeProtocol();
    }

    private static void OnClickRejectTwiceBtn()
    {
        VRLogger.LogWarning(TAG + "OnClickRejectTwiceBtn.");
        UserProtocolMgr.GetInstance().CancelProtocol();
    }

    private static string GetNotcieInfoBySignRecordList()
    {
        // Picks the agreement names from the records cached by OnCheckTermsStatus. If nothing is
        // cached, the result is an empty string, so the templates are formatted with no names.
        // Exactly one record gives the user-agreement text when its type maps to UserProtocol, and
        // the privacy text otherwise, including for None. Any other count gives the combined text.
        // For example, a single record whose termsType maps to SecretPrivacy yields
        // GetSecretPrivacy().
        List<SignRecord> signRecords = UserProtocolMgr.GetInstance().GetSignRecordList();
        if (signRecords == null)
        {
            VRLogger.Log(TAG + "signrecords is null.");
            return System.String.Empty;
        }
        //单协议  
        if (signRecords.Count == 1)
        {
            if (signRecords[0].GetProtocolType() == GalvoRioProtocolType.UserProtocol)
            {
                return GetUserProtocolStr();
            }
            else
            {
                return GetSecretPrivacy();
            }
        }
        //双协议更新
        return GetUserProtocolAndSecretPrivacy();
    }

    /// <summary>
    /// 首次升级至重度弹窗，调用方法
    /// </summary>
    /// <returns></returns>
    private static string GetAlterProtocolStr(string notice2D)
    {
        // notice2D fills placeholder {0} of the localized template. The three Get*Str helpers
        // differ only in which resource key they use.
        string alterProtocolStr = string.Format(StringResource.Get("ProtocolForceUpdate"), notice2D);
        return alterProtocolStr;
    }

    /// <summary>
    /// 重度弹窗再次弹窗，调用方法
    /// </summary>
    /// <returns></returns>
    private static string GetAlterProtocolTwiceStr(string notice2D)
    {
        string alterProtocolTwiceStr = string.Format(StringResource.Get("ProtocolForceUpdateConfirm"), notice2D);
        return alterProtocolTwiceStr;
    }

    /// <summary>
    /// 轻度弹窗下的协议说明语句
    /// </summary>
    private static string GetLightNoticeStr(string notice2D)
    {
        string lightNoticeStr = string.Format(StringResource.Get("ProtocolUpdatePrompt"), notice2D);
        return lightNoticeStr;
    }

    private static string GetUserProtocolStr()
    {
        // Produces two lines: the agreement name, then the prompt in parentheses, as in
        // "Name\n(Prompt)".
        string str = string.Format("{0}\n({1})", StringResource.Get("GalvoRioVideoUserProtocol"), StringResource.Get("Look2DProtocolPrompt"));
        return str;
    }

    private static string GetSecretPrivacy()
    {
        string str = string.Format("{0}\n({1})", StringResource.Get("GalvoRioVRVideoSecretPrivacy"), StringResource.Get("Look2DProtocolPrompt"));
        return str;
    }

    private static string GetUserProtocolAndSecretPrivacy()
    {
        // The combined form is "UserName，PrivacyName\n(Prompt)", using the same prompt suffix as
        // the single forms.
        string protocol = StringResource.Get("GalvoRioVideoUserProtocol") + CHINESS_COMMA +
            StringResource.Get("GalvoRioVRVideoSecretPrivacy");
        string str = string.Format("{0}\n({1})", protocol, StringResource.Get("Look2DProtocolPrompt"));
        return str;
    }
}//class

/// <summary>
/// A singleton that caches the SDK terms reply and the continuation to run once the agreement state
/// is settled.
/// </summary>
public class UserProtocolMgr
{
    private readonly string TAG = "[UserProtocolMgr]:";
    #region 事件注册
    /// <summary>
    /// 协议回调函数
    /// </summary>
    private System.Action<IEventParams> accedeProtocolAction = null;

    /// <summary>
    /// 协议回调函数
    /// </summary>
    private System.Action accedeProtocolVoidAction = null;

    /// <summary>
    /// 首次签署使用的回调参数类型
    /// </summary>
    private IEventParams accedeProtocolIEventParams = null;
    #endregion 事件注册

    #region 协议状态判断
    /// <summary>
    /// 新协议，且未签署
    /// </summary>
    private bool needUserProtocolSign = false;
    /// <summary>
    /// NOMAL：正常。协议无变化，弹窗，弹LOGO
    /// UPDATE：已更新。协议有更新，轻度弹窗
    /// FORCE：已更新。协议有更新，重度弹窗
    /// </summary>
    private TermsStatus termsStatus = null;
    /// <summary>
    /// 已经调用过SDK提供的【协议状态判断】:TermsState接口，确认是否已协议内容更新
    /// </summary>
    private bool calledProtocolChange = false;
    /// <summary>
    /// 当前协议签署的数量
    /// </summary>
    private int changeProtocolSize = 0;
    #endregion 协议状态判断

    private static UserProtocolMgr ins;
    /// <summary>
    /// These four names are passed as the command argument to videoSDKHelper.Call.
    /// </summary>
    private readonly string checkSignStatus = "checkSignStatus";
    private readonly string checkTermsStatus = "checkTermsStatus";
    private readonly string agreeTerms = "agreeTerms";
    private readonly string cancelTerms = "cancelTerms";
    /// <summary>
    /// The helper is fetched once, when the type initializes, and every instance shares it.
    /// </summary>
    protected static PluginsTools.IVideoSDKHelper videoSDKHelper = PluginsTools.VideoSDKManager.GetVideoSDKHelper();

    /// <summary>
    /// 当call SDK接口时的序列号
    /// </summary>
    private long checkProtocolIndex = 0;

    public UserProtocolMgr() { }


    public static UserProtocolMgr GetInstance()
    {
        if (ins == null)
        {
            ins = new UserProtocolMgr();
        }
        return ins;
    }

    /// <summary>
    /// 是否需要签署协议
    /// </summary>
    public bool NeedUserProtocolSign
    {
        get
        {
            return needUserProtocolSign;
        }
    }

    public void ResetNeedUserProtocolSign()
    {
        needUserProtocolSign = false;
    }

    /// <summary>
    /// Returns null when no terms reply has been parsed or the parsed reply has no list.
    /// UserProtocolAction turns null into empty text.
    /// </summary>
    public List<SignRecord> GetSignRecordList()
    {
        if (termsStatus != null && termsStatus.list != null)
        {
            return termsStatus.list;
        }
        return null;
    }

    /// <summary>
    /// 添加协议全称回调（判断签署状态）
    /// </summary>
    /// <param name="action"></param>
    public void AddAccedeProtocolAction(System.Action<IEventParams> action, IEventParams IE)
    {
        // Each call overwrites the previous action and params, so only the latest pair is kept.
        accedeProtocolAction = action;
        accedeProtocolIEventParams = IE;
    }

    /// <summary>
    /// 添加协议全称回调（判断签署状态）
    /// </summary>
    /// <param name="action"></param>
    public void AddAccedeProtocolAction(System.Action action)
    {
        // Replaces any earlier continuation. NoConfirmProtocolAction runs whichever one is stored
        // last.
        accedeProtocolVoidAction = action;
    }

    /// <summary>
    /// 查询协议状态后回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="callIndex"></param>
    private void OnCheckProtocol(string state, long callIndex)
    {
        // Only the reply to the most recent JudgeSignStatus is handled. If a reply with index 3
        // arrives after a newer call returned 4, it is logged and dropped.
        if (!callIndex.Equals(checkProtocolIndex))
        {
            VRLogger.Log(TAG + "checkProtocolIndex = " + checkProtocolIndex + " is not same with " + callIndex);
            return;
        }
        string info = state;
        VRLogger.Log(TAG + "OnCheckProtocol callIndex = " + callIndex);
        // Only a state equal to the NO_SIGN enum name starts the sign flow. A null or empty state,
        // or any other value, counts as signed and runs the continuation.
        if (!string.IsNullOrEmpty(state))
        {
            //1.初次签署或者协议有更新协议内容
            if (info.Equals(SignStatus.NO_SIGN.ToString()))
            {
                VRLogger.Log(TAG + "no sign protocol.");
                needUserProtocolSign = true;
                // On this path the continuation is not run here. It runs later, when the view's
                // agree button leads through AgreeProtocol to OnAgreeProtocol.
                EventDispatcher.Instance.DispatchEventOnce(MyEventType.SetDataLoadedOrInterrupt);
                //登录成功的状态下，用户切换账号之后要打开协议界面
                if (LoginManager.Instance.IsLoginSuccessed)
                {
                    //2D播放器中需要弹出视频动态监测提示
                    if (LoginManager.Instance.CurLoginOpenView == AllView.PlayView)
                    {
                        // In the playback view, the user gets the account-change notice instead of
                        // the protocol view.
                        LoginManager.Instance.AccountChangeNotice(true);
                    }
                    else//EPG or usercenter
                    {
                        // An active EPG view is hidden first, so the protocol view is not shown on
                        // top of it.
                        ViewBase epgView = UIMgr.Instance.GetViewBaseObj(AllView.EPGView);
                        if (epgView != null && epgView.isActiveAndEnabled)
                        {
                            epgView.gameObject.SetActive(false);
                        }
                        UIMgr.Instance.OpenView(AllView.UserProtocolView);
                    }
                }
                else
                {//首次安装登录之前需要同意协议
                    UIMgr.Instance.OpenView(AllView.UserProtocolView);
                }
            }
            else
            {
                
                VRLogger.Log(TAG + "signed protocol.");
                NoConfirmProtocolAction();
            }
        }
        else //2.已签署
        {
            VRLogger.Log(TAG + "signed protocol.");
            NoConfirmProtocolAction();
        }
    }

    public void JudgeSignStatus(System.Action action)
    {
        VRLogger.Log(TAG + "check protocol already.");
        AddAccedeProtocolAction(action);
        // Call returns the index that later replies are matched against in OnCheckProtocol.
        checkProtocolIndex =  videoSDKHelper.Call(checkSignStatus, OnCheckProtocol);
        VRLogger.Log(TAG + "JudgeSignStatus callIndex = " + checkProtocolIndex);
    }

    public void JudgeProtocolChange(System.Action action)
    {
        //如果没有调用过终端SDK提供的【协议状态判断】:TermsState接口
        if (!calledProtocolChange)
        {
            VRLogger.Log(TAG + "check protocol change.");
            // The flag is set before the call, so only the first JudgeProtocolChange after a reset
            // queries the SDK. Later calls run the continuation immediately until
            // ResetCheckTermChangeFlag clears the flag.
            calledProtocolChange = true;
            AddAccedeProtocolAction(action);
            videoSDKHelper.Call(checkTermsStatus, OnCheckTermsStatus);
        }
        else
        {//之前已经确认过一次了
            VRLogger.Log(TAG + "don't check protocol change.");
            AddAccedeProtocolAction(action);
            NoConfirmProtocolAction();
        }
    }


    /// <summary>
    /// 回调
    /// </summary>
    /// <param name="info"></param>
    /// <param name="callIndex"></param>
    private void OnCheckTermsStatus(string info, long callIndex)
    {
        VRLogger.Log(TAG + "OnCheckTermsStatus. info is " + info);
        TermsStatus states = null;
        try
        {
            // Malformed JSON raises ArgumentException, which is logged, and states stays null.
            states = UnityEngine.JsonUtility.FromJson<TermsStatus>(info);
        }
        catch (System.ArgumentException e)
        {
            VRLogger.LogWarning(TAG + "OnCheckTermsStatus parse failed: " + e.Message);
        }
        // The cache is replaced even by null, so GetSignRecordList then returns null.
        termsStatus = states;
        string type = termsStatus != null ? termsStatus.getDialogType() : null;

        // A missing dialog type, or no records, is treated as unchanged terms, and the
        // continuation runs immediately.
        if (string.IsNullOrEmpty(type) || termsStatus.list == null || termsStatus.list.Count == 0)
        {
            NoConfirmProtocolAction();
            VRLogger.Log(TAG + "check protocol nochange.");
            return;
        }
        UnityEngine.AndroidJavaObject obj;
        //1：轻度提示
        if (type.Equals(DialogType.notice.ToString()))
        {
            VRLogger.Log(TAG + "check protocol change light notice.");
            UserProtocolAction.OpenLightNotice();
            // Both branches build the same analytics object, which is reported once after the
            // branch.
            obj = new HAModel.V013Display(((int)V013ViewType.USER_PRIVACY).ToString("D"), null, null, null, null, null).AjObj;
        }
        else
        {//2：重度提示
            VRLogger.Log(TAG + "check protocol change stronger notice.");
            UserProtocolAction.RejectProtocolNotice();
            obj = new HAModel.V013Display(((int)V013ViewType.USER_PRIVACY).ToString("D"), null, null, null, null, null).AjObj;
        }
        HACaller.CallAnalyticsEvent(obj);
    }



    /// <summary>
    /// 签署协议
    /// </summary>
    private void AgreeProtocol(string signRecord, System.Action<string, long> callAction)
    {
        VRLogger.Log(TAG + "AgreeProtocol.");
        // The serialized records travel as the extra argument, and the reply goes to callAction.
        videoSDKHelper.Call(agreeTerms, callAction, signRecord);
    }


    public void AgreeProtocol()
    {
        string targetJson = null;
        // termsStatus is set only by OnCheckTermsStatus. After a sign-status check alone it can
        // still be null, and then null is sent as the record argument.
        if (termsStatus != null)
        {
            targetJson = StringTools.ToJsonArray(termsStatus.list);
        }
        AgreeProtocol(targetJson, OnAgreeProtocol);
    }

    /// <summary>
    /// 签署协议回调
    /// </summary>
    private void OnAgreeProtocol(string result, long callIndex)
    {
        VRLogger.Log(TAG + "OnAgreeProtocol.");
        // The reply content is not inspected. Any agree reply runs the stored continuation.
        NoConfirmProtocolAction();
    }



    /// <summary>
    /// 取消签署协议
    /// </summary>
    private void CancelProtocol(string signRecord)
    {
        VRLogger.Log(TAG + "CancelProtocol.");
        videoSDKHelper.Call(cancelTerms, OnCancelProtocol, signRecord);
    }

    /// <summary>
    /// 取消签署协议回调
    /// </summary>
    private void OnCancelProtocol(string result, long callIndex)
    {
        // The result text is ignored, and the application quits once the SDK answers.
        VRLogger.Log(TAG + "OnCancelProtocol.");
        //退出App
        UnityEngine.Application.Quit();
    }

    public void CancelProtocol()
    {
        // If no terms reply is cached, an empty string is sent rather than null.
        string signRecord = string.Empty;
        if (termsStatus != null)
        {
            signRecord = StringTools.ToJsonArray(termsStatus.list);
        }
        CancelProtocol(signRecord);
    }

    /// <summary>
    /// 已经签署协议，后续按正常的逻辑走
    /// </summary>
    public void NoConfirmProtocolAction()
    {
        //非第一次签署用户协议的动作
        if (accedeProtocolVoidAction != null)
        {
            // When no continuation is stored, nothing happens and the flow stops here.
            accedeProtocolVoidAction();
        }
    }

    /// <summary>
    /// 点击接受协议
    /// </summary>
    /// <param name="btnType"></param>
    public void AccedeProtocol(ButtonContentType btnType)
    {
        // Cancel quits the app at once without telling the SDK. Any other button closes the view
        // and then sends agreeTerms.
        if (btnType == ButtonContentType.Cancel)
        {
            VRLogger.Log(TAG + "first sign protocol refuse.");
            UnityEngine.Application.Quit();
        }
        else
        {
            VRLogger.Log(TAG + "first sign protocol agree.");
            UIMgr.Instance.CloseView(AllView.UserProtocolView);
            AgreeProtocol();
        }
    }


    public void ClearAccedeProtocolAction()
    {
        // Clears both callback forms and the stored params, so a later reply cannot run an earlier
        // caller's action.
        VRLogger.Log(TAG + "ClearAccedeProtocol.");
        //清除掉之前的残留参数
        accedeProtocolAction = null;
        accedeProtocolIEventParams = null;
        accedeProtocolVoidAction = null;
    }


    /// <summary>
    /// 重置Check term %change flag
    /// </summary>
    public void ResetCheckTermChangeFlag()
    {
        // Lets the next JudgeProtocolChange query the SDK again instead of continuing immediately.
        calledProtocolChange = false;

    }
}

/// <summary>
/// JsonUtility fills these public fields by name, so they must match the keys in the SDK reply.
/// </summary>
[System.Serializable]
public class TermsStatus
{
    public string dialogType;

    public System.Collections.Generic.List<SignRecord> list;

    public string getDialogType()
    {
        return this.dialogType;
    }

    public void setDialogType(string dialogType)
    {
        this.dialogType = dialogType;
    }
}


/// <summary>
/// Has the same list shape as TermsStatus, without dialogType.
/// </summary>
[System.Serializable]
public class SignRecords
{
    public System.Collections.Generic.List<SignRecord> list;
}

/// <summary>
/// Holds one entry from the terms reply list. GetNotcieInfoBySignRecordList counts these entries
/// and reads their type.
/// </summary>
[System.Serializable]
public class SignRecord
{
    /// <summary>
    /// 签署时间
    /// </summary>
    public long signTime;
    public string signTimeForShow;
    public string termsType;
    public long termsVersion;
    public long latestVersion;
    public bool isAgree;
    public string encryptedUserId;

    public bool isNeedSign;

    public GalvoRioProtocolType GetProtocolType()
    {
        // termsType is compared with two fixed code strings. Anything else maps to None, and for a
        // single record None still selects the privacy text.
        if (termsType.Equals("146"))
        {
            return GalvoRioProtocolType.UserProtocol;
        }
        else if (termsType.Equals("10037"))
        {
            return GalvoRioProtocolType.SecretPrivacy;
        }
        else
        {
            return GalvoRioProtocolType.None;
        }
    }
}

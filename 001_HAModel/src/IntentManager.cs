/*
 * Routes an Android launch intent to the matching app view. ShowUIByIntent(bool) reads the current
 * activity's intent through JNI and falls back to a cached intent when no path extra is present.
 * It copies the extras into both a Model.Intent and the static IntentData, then hands the result
 * to ShowUIByIntent(intent, flag), which builds an OpenViewEventParam for each known path. Apart
 * from the vod path, the view opens only after login: if the user is not logged in, it subscribes
 * to the login success and failure events and dispatches Login. CurIntent and
 * curOpenViewEventParam carry the state between these steps until OnLoginSuccess dispatches
 * OpenViewFromOtherApp.
 */
using System;
using UnityEngine;

/// <summary>
/// 通过APP入口路径，定位到相关的界面
/// </summary>
public class IntentManager
{
    /// <summary>
    /// APP入口路径
    /// </summary>
    public const string Showextvod = "/showextvod";
    public const string Showpage = "/showpage";
    public const string Showcolumn = "/showcolumn";
    public const string Showextalbum = "/showextalbum";
    public const string Showcollect = "/showcollect";
    public const string Showhistory = "/showhistory";
    public const string Showfilter = "/showfilter";

    public const string TAG = "IntentManager:";
    /// <summary>
    /// 临时属性
    /// </summary>
    private string temp;
    /// <summary>
    /// GetIntentValue returns this empty string for an id extra only when the Java call throws.
    /// </summary>
    private string defaultValue = string.Empty;
    /// <summary>
    /// Holds the param built by the latest ShowUIByIntent call. OnLoginSuccess dispatches it later,
    /// possibly after a login round trip, and may first rewrite it for the personal-center paths.
    /// </summary>
    private OpenViewEventParam curOpenViewEventParam;
    private static IntentManager instance = null;
    /// <summary>
    /// This is the intent being handled. IntentNeedBack sets it to null once its path is reported,
    /// so readers other than OnLoginSuccess check for null first.
    /// </summary>
    public static Model.Intent CurIntent = new Model.Intent();

    /// <summary>
    /// The constructor runs once through Instance, so the IntentNeedBack listener is registered a
    /// single time for the app's lifetime.
    /// </summary>
    private IntentManager()
    {
        EventDispatcher.Instance.AddEventListener(MyEventType.IntentNeedBack, IntentNeedBack);
    }
    public static IntentManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new IntentManager();
            }
            return instance;
        }
    }
    /// <summary>
    /// 通过intent进入用户需要看到的那个界面
    /// intent的内容，主要包含了：
    /// path：标记
    /// 进入某个界面相关的内容
    /// from：从那个应用发送过来的
    /// </summary>
    /// <param name="intent" ></param>
    public void ShowUIByIntent(Model.Intent intent, bool fromBackPullFlag)
    {
        VRLogger.LogDebug(TAG + "ShowUIByIntent");
        // CurIntent is set before the switch runs. An unknown path that hits the default return
        // still replaces it, but curOpenViewEventParam keeps its previous value.
        CurIntent = intent;
        OpenViewEventParam param = new OpenViewEventParam();
        param.Intent = intent;

        switch (intent.path)
        {
            case Showextvod:
                EventDispatcher.Instance.DispatchEvent(MyEventType.SetDataLoadedOrInterrupt);
                // Only the vod path sets this flag here. The bool overload sets it for any
                // non-empty path before calling this method.
                HAHelper.openViewFromOtherApp = true;
                param.OpenView = AllView.PlayView;
                // Action is stored in the param and not run here. It captures intent, so the vod
                // id is read whenever the receiver of OpenViewFromOtherApp invokes it.
                param.Action = () =>
                {
                    EventDispatcher.Instance.DispatchEvent(MyEventType.OnGetStatPlayVideoIntent, new ObjectEventParam(intent));
                    //跳转到播放界面
                    EventDispatcher.Instance.DispatchEvent(MyEventType.SetOnlinePlayModelData,
                        new ObjectEventParam(new LanroVel.VodBriefInfo() { vodId = intent.vodId }));//传入播放节目的ID
                };
                break;
            case Showpage:
                param.OpenView = AllView.EPGView;
                param.Action = () =>
                {
                    EventDispatcher.Instance.DispatchEvent(MyEventType.SetEPGcategoryId,
                        new StringEventParam(intent.pageid));
                };
                break;
            case Showcolumn:
                param.Action = () =>
                {
                    EventDispatcher.Instance.DispatchEvent(MyEventType.SetColumnDetlViewColumnId, new StringEventParam(intent.columnid));
                };
                param.OpenView = AllView.ColumnDetailView;
                break;
            case Showextalbum:
                param.Action = () =>
                {
                    EventDispatcher.Instance.DispatchEvent(MyEventType.SetColumnDetlViewAlbumId,
                        new StringEventParam(intent.albumid));
                };
                param.OpenView = AllView.ColumnDetailView;
                break;
            case Showcollect:
                param.OpenView = AllView.PersonalCenterView;
                // Personal-center paths carry their tab in param.param rather than in an Action.
                // OnLoginSuccess may replace this with the EPG view when entry is not allowed.
                param.param = new EnterViewDataParam(new PersonalCenterViewEnterParam() { enterType = PersonalCenterColumnType.MyCollection });
                break;
            case Showhistory:
                param.OpenView = AllView.PersonalCenterView;
                param.param = new EnterViewDataParam(new PersonalCenterViewEnterParam() { enterType = PersonalCenterColumnType.HistoryRecord });

                break;
            case Showfilter:
                param.OpenView = AllView.FilterView;
                param.param = new FilterViewDataParam(intent.categoryid, intent.filterid, intent.itemid);
                break;
            // For an unknown path the method logs and returns before storing the param, so no view
            // is opened and no login is attempted.
            default:
                VRLogger.LogError("IntentManager:PATH :" + intent.path);
                return;
        }
        param.fromBackPull = fromBackPullFlag;
        curOpenViewEventParam = param;

        // The vod path opens without any login check. Every other path requires a logged-in state,
        // or a relogin in progress, before the view is dispatched.
        if (intent.path != Showextvod)
        {
            if (JudgeIsLogined())
            {
                OnLoginSuccess(null);
            }
            else
            {
                VRLogger.Log(TAG + "JudgeIsLogined Login." );//如果登陆没有退出就同步请求登陆
                // Both listeners are added before Login is dispatched, so a reply raised
                // synchronously during that dispatch is still caught.
                EventDispatcher.Instance.AddEventListener(MyEventType.HVILoginSuccess, OnLoginSuccess);
                EventDispatcher.Instance.AddEventListener(MyEventType.HVILoginFailed, OnLoginFailed);
                EventDispatcher.Instance.DispatchEvent(MyEventType.Login);
            }
        }
        else
        {
            OnLoginSuccess(null);
        }

    }
    /// <summary>
    /// Calls isRefresh on the current Android activity through UnityPlayer.currentActivity and
    /// returns its boolean.
    /// </summary>
    public bool BRefresh()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        bool bsuccee = jo.Call<bool>("isRefresh");
        VRLogger.LogDebug(TAG+ "bRefresh:" + bsuccee);
        return bsuccee;
    }
    /// <summary>
    /// Returns true only when isRefresh is true and the fetched intent has a non-empty path.
    /// GetIntent also overwrites the static IntentData fields as a side effect.
    /// </summary>
    public static bool JudgeIntentPull()
    {
        if (Instance.BRefresh())
        {
            Model.Intent intent = Instance.GetIntent();
            if (string.IsNullOrEmpty(intent.path))
            {
                return false;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// This is the entry point that reads the intent from Android itself. fromBackPullFlag marks a
    /// call made when the app is pulled back from the background.
    /// </summary>
    public void ShowUIByIntent(bool fromBackPullFlag)
    {
        Model.Intent intent = GetIntent();
        VRLogger.LogDebug(TAG + "fromBackPullFlag:" + fromBackPullFlag);
        if (!String.IsNullOrEmpty(intent.path))
        {
            
            HAHelper.openViewFromOtherApp = true;
            // Exit is dispatched before the new view is requested, so the current UI is closed
            // first.
            EventDispatcher.Instance.DispatchEvent(MyEventType.Exit);
            ShowUIByIntent(intent, fromBackPullFlag);
            VRLogger.LogDebug("IntentManager: intent path is not null ");
        }
        else
        {
            // A background pull with no path keeps the current state: no login is dispatched and
            // no view is opened.
            if (fromBackPullFlag)
            {
                VRLogger.LogDebug("IntentManager: fromBackPullFlag is true ,dont need login");
                return;
            }
            // A plain launch with no path logs in and targets the EPG view through the Login
            // event's parameter.
            EventDispatcher.Instance.DispatchEvent(MyEventType.Login, new EnumEventParam(AllView.EPGView));
        }
    }

    private Model.Intent GetIntent()
    {
        return Createntent();
    }
    /// <summary>
    /// Handles IntentNeedBack, whose StringEventParam value is the path of the view being left.
    /// </summary>
    private void IntentNeedBack(IEventParams IE)
    {
        if (CurIntent == null)
        {
            return;
        }
        StringEventParam eventParam = IE as StringEventParam;
        if (eventParam == null)
        {
            return;
        }
        // For example, with needback "1", inSide false and a value of "/showpage" matching
        // CurIntent.path, the app quits through QuitAndHa.
        if (CurIntent.needback == "1" && !CurIntent.inSide && eventParam.value == CurIntent.path)
        {
            AppQuitOrBackstage.QuitAndHa();
        }
        // A matching path clears CurIntent whatever needback says, so later back events no longer
        // trigger a quit.
        if (eventParam.value == CurIntent.path)
        {
            CurIntent = null;
        }
    }
    /// <summary>
    /// This static query has a side effect: when it returns true it has already called QuitAndHa.
    /// It returns false when CurIntent is null, needback is not "1", the path differs or inSide is
    /// set.
    /// </summary>
    public static bool IsNeedback(string path)
    {
        if (CurIntent == null)
        {
            return false;
        }
        if (CurIntent.needback != "1")
        {
            return false;
        }
        if (path == CurIntent.path && !CurIntent.inSide)
        {
            AppQuitOrBackstage.QuitAndHa();
            return true;
        }
        return false;
    }


    /// <summary>
    /// This runs either directly, with IE null, when login is not needed, or as the HVILoginSuccess
    /// event handler. The per-path cases are empty apart from collect and history.
    /// </summary>
    private void OnLoginSuccess(IEventParams IE)
    {
        VRLogger.Log(TAG + "palyView onloginSuccess.");
        switch (CurIntent.path)
        {
            case Showextvod:
                {

                }
                break;
            case Showpage:
                {

                }
                break;
            case Showcolumn:
                {

                }
                break;
            case Showextalbum:
                {

                }
                break;
            case Showcollect:
            case Showhistory:
                // When personal-center entry is refused on a normal launch, a toast is shown and
                // the app returns to the entry view without dispatching. On a background pull it
                // is redirected to the EPG view, and the toast moves into Action.
                if (!PersonalCenterPresenter.AllowEnterPersonalCenter())
                {
                    if (!curOpenViewEventParam.fromBackPull)
                    {
                        ToastView.ShowToast(StringResource.Get("NetErrorRetry"));
                        ReturnToNeedEnterView();
                        return;
                    }
                    else
                    {
                        // param.param is cleared along with the redirect, so the EPG view does not
                        // receive the personal-center tab argument.
                        curOpenViewEventParam.OpenView = AllView.EPGView;
                        curOpenViewEventParam.Action= ()=> 
                        {
                            ToastView.ShowToast(StringResource.Get("NetErrorRetry"));
                        };
                        curOpenViewEventParam.param = null;
                    }
                }
                break;
            case Showfilter:
                {

                }
                break;
            default:
                VRLogger.LogDebug("CurIntent.path:default");
                break;
        }

        // The param is dispatched through the singleton's field, which is the same object as this
        // instance's field.
        EventDispatcher.Instance.DispatchEvent(MyEventType.OpenViewFromOtherApp, Instance.curOpenViewEventParam);
        // IE is non-null only on the event path. Only then are protocol changes checked and the
        // failure listener removed; the success listener stays registered.
        if (IE != null)
        {
            UserProtocolMgr.GetInstance().JudgeProtocolChange(null);
            EventDispatcher.Instance.RemoveEventListener(MyEventType.HVILoginFailed, OnLoginFailed);
        }
    }

    /// <summary>
    /// Removes the success listener first, so a later success event cannot open the view while the
    /// failure notice is shown.
    /// </summary>
    private  void OnLoginFailed(IEventParams IE)
    {
        EventDispatcher.Instance.RemoveEventListener(MyEventType.HVILoginSuccess, OnLoginSuccess);
        switch (CurIntent.path)
        {
            case Showextvod:
                {
                }
                break;
            case Showpage:
                {
                   
                }
                break;
            case Showcolumn:
                {

                }
                break;
            case Showextalbum:
                {

                }
                break;
            case Showcollect:
                ToastView.ShowToast(StringResource.Get("NetErrorRetry"));
                break;
            case Showhistory:
                ToastView.ShowToast(StringResource.Get("NetErrorRetry"));
                break;
            case Showfilter:
                {

                }
                break;
            default:
                VRLogger.LogDebug("CurIntent.path:default");
                break;
        }
       
        // The notice receives two callbacks. Retry re-subscribes both handlers and dispatches
        // Login again, while the second callback returns to the entry view.
        Utils.PlayViewLoginFailedNotice(()=> {
            EventDispatcher.Instance.AddEventListener(MyEventType.HVILoginSuccess, OnLoginSuccess);
            EventDispatcher.Instance.AddEventListener(MyEventType.HVILoginFailed, OnLoginFailed);
            EventDispatcher.Instance.DispatchEvent(MyEventType.Login);
        }, ReturnToNeedEnterView);

    }

    private  void ReturnToNeedEnterView()
    {
        UIMgr.Instance.OpenView(ViewMgr.NeedEnterView());
    }

    /// <summary>
    /// Treats a relogin in progress as logged in, so the view is dispatched at once instead of
    /// waiting for another login.
    /// </summary>
    private  bool JudgeIsLogined()
    {
        if (!LoginManager.Instance.IsLoginSuccessed)
        {
            if (LoginManager.Instance.IsRelogin)
            {
                return true;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获取拉起应用的intent
    /// </summary>
    /// <returns></returns>
    private Model.Intent Createntent()
    {
        // Each call builds a fresh Model.Intent and marks it, and IntentData, as coming from
        // outside the app (inSide false).
        Model.Intent typeIntent = new Model.Intent();
        typeIntent.inSide = false;
        IntentData.inSide = false;
        string path = string.Empty;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject intent = jo.Call<AndroidJavaObject>("getIntent");
        try
        {
            path = intent.Call<string>("getStringExtra", "path");
        }
        catch (Exception)
        {
            VRLogger.LogWarning("use default startType instead");
        }

        // An empty or failed path read from the activity intent switches to the intent returned by
        // the fallback Java class's static getIntent.
        if (string.IsNullOrEmpty(path))
        {
            AndroidJavaClass jc1 = new AndroidJavaClass("com.galvorio.vrlab.IntentCache");
            intent = jc1.CallStatic<AndroidJavaObject>("getIntent");
        }

        // The path is read again from whichever intent is now in use. The finally block assigns
        // path even when this call throws, keeping the earlier value in that case.
        try
        {
            path = intent.Call<string>("getStringExtra", "path");
        }
        catch (Exception)
        {
            VRLogger.LogWarning("use default startType instead");
        }
        finally
        {
            typeIntent.path = path;
        }

        // The shared temp field carries each extra into both IntentData and the returned intent.
        // GetIntentValue passes through whatever the Java call returns.
        temp = GetIntentValue(intent, "from", defaultValue);
        IntentData.from = temp;
        typeIntent.from = temp;

        temp = GetIntentValue(intent, "channelId", defaultValue);
        IntentData.channelId = temp;
        typeIntent.channelId = temp;

        temp = GetIntentValue(intent, "needback", defaultValue);
        IntentData.needback = temp;
        typeIntent.needback = temp;

        // Path-specific extras are read only for the known paths. An unknown path is logged here
        // and again in ShowUIByIntent.
        GetIntentByPath(intent, typeIntent);

        string json = JsonUtility.ToJson(typeIntent);
        VRLogger.LogDebug(TAG + "intent json:" + json);
        return typeIntent;
    }

    /// <summary>
    /// IntentData.toPath records the route as a number: vod 1, page 2, column 3, album 4, collect
    /// 5, history 6, filter 7. An unknown path leaves it unchanged.
    /// </summary>
    private  void GetIntentByPath(AndroidJavaObject intent, Model.Intent typeIntent)
    {
        switch (typeIntent.path)
        {
            case Showextvod:
                GetVodIntent(intent, typeIntent);
                IntentData.toPath = 1;
                break;
            case Showpage:
                GetPageIntent(intent, typeIntent);
                IntentData.toPath = 2;
                break;
            case Showcolumn:
                GetColumnIntent(intent, typeIntent);
                IntentData.toPath = 3;
                break;
            case Showextalbum:
                GetVAlbumIntent(intent, typeIntent);
                IntentData.toPath = 4;
                break;
            case Showcollect:
                IntentData.toPath = 5;
                break;
            case Showhistory:
                IntentData.toPath = 6;
                break;
            case Showfilter:
                GetFilterIntent(intent, typeIntent);
                IntentData.toPath = 7;
                break;
            default:
                VRLogger.LogError("IntentManager:PATH :" + typeIntent.path);
                break;
        }
    }

    private  void GetVodIntent(AndroidJavaObject intent, Model.Intent typeIntent)
    {
        temp = GetIntentValue(intent, "vodid", defaultValue);
        IntentData.vodId = temp;
        typeIntent.vodId = temp;

        // The fallback for episode and index is the text of int.MinValue. It is used only if the
        // Java call throws, and the text is then parsed with Tools.SafeParseInt.
        temp = GetIntentValue(intent, "episode", int.MinValue.ToString());
        IntentData.episode = temp;
        typeIntent.episode = Tools.SafeParseInt(temp);

        temp = GetIntentValue(intent, "index", int.MinValue.ToString());
        IntentData.index = temp;
        typeIntent.index = Tools.SafeParseInt(temp);
    }

    private  void GetPageIntent(AndroidJavaObject intent, Model.Intent typeIntent)
    {
        temp = GetIntentValue(intent, "pageid", defaultValue);
        typeIntent.pageid = temp;
        IntentData.pageid = temp;
    }

    private  void GetColumnIntent(AndroidJavaObject intent, Model.Intent typeIntent)
    {
        temp = GetIntentValue(intent, "columnid", defaultValue);
        typeIntent.columnid = temp;
        IntentData.columnid = temp;
    }

    private  void GetVAlbumIntent(AndroidJavaObject intent, Model.Intent typeIntent)
    {
        temp = GetIntentValue(intent, "albumid", defaultValue);
        typeIntent.albumid = temp;
        IntentData.albumid = temp;
    }

    private  void GetFilterIntent(AndroidJavaObject intent, Model.Intent typeIntent)
    {
        temp = GetIntentValue(intent, "categoryid", defaultValue);
        typeIntent.categoryid = temp;
        IntentData.categoryid = temp;
        temp = GetIntentValue(intent, "filterid", defaultValue);
        typeIntent.filterid = temp;
        IntentData.filterid = temp;
        temp = GetIntentValue(intent, "itemid", defaultValue);
        typeIntent.itemid = temp;
        IntentData.itemid = temp;
    }

    /// <summary>
    /// The default is returned only when getStringExtra throws. A missing extra gives whatever the
    /// Java call returns instead of the default.
    /// </summary>
    private static string GetIntentValue(AndroidJavaObject intent, string name, string defaultValue)
    {
        try
        {

            string value = intent.Call<string>("getStringExtra", name);
            VRLogger.LogDebug("IntentManager:attr:" + name + ":" + value);
            return value;
        }
        catch (Exception)
        {
            VRLogger.LogError(name + ",get failed,use default value");
        }
        return defaultValue;
    }
}

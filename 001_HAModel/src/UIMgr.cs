/*
 * Manages the lifetime of UI views. Each view prefab is loaded once and kept in loadViewDic, and
 * after that it is only shown or hidden. OpenView records pending loads in loadingViewList, which
 * CloseView can cancel before they finish. CloseView runs a view's exit and tracks it in
 * closingViewList, with a blocking back handler registered until the exit ends. Dispatcher events
 * route view switches, login, intent playback and openings requested by other apps to these
 * methods. A launch from the background destroys every view and clears this state before
 * reopening. Default textures and scene objects such as the background and the controller are also
 * held here.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;


public class UIMgr : MonoBehaviour
{
    //应用显示时间 
    private float appShowTime = 0.5f;

    //切换显示关闭间隔时间
    public float hideTime = 0.05f;

    private Texture defaultTexture;
    public Texture DefaultTexture
    {
        get
        {
            return defaultTexture;
        }
    }
    private Texture defaultPosterTextureHorizontal;
    public Texture DefaultPosterTextureHorizontal
    {
        get
        {
            return defaultPosterTextureHorizontal;
        }
    }
    private Texture defaultPosterTextureVertical;
    public Texture DefaultPosterTextureVertical
    {
        get
        {
            return defaultPosterTextureVertical;
        }
    }

    // 背景地面
    private GameObject background;
    public GameObject Background
    {
        get
        {
            return background;
        }
    }

    // 控制器激光
    private GameObject controllerLaser;
    public GameObject ControllerLaser
    {
        get
        {
            return controllerLaser;
        }
    }

    // 控制器模型
    private GameObject controllerModel;
    public GameObject ControllerModel
    {
        get
        {
            return controllerModel;
        }
    }

    // 背景地球
    public GameObject backgroundEarth;
    public GameObject BackgroundEarth
    {
        get
        {
            return backgroundEarth;
        }
    }

    public bool Noticed4G = false;
    private static UIMgr instance;
    public static UIMgr Instance
    {
        get
        {
            if (instance == null)
            {
                // Fetched from the object Tools.Find returns for "ProjectMgr", then cached.
                instance = Tools.Find("ProjectMgr").GetComponent<UIMgr>();
            }
            return instance;
        }
    }

    private string loadingTipCode;
    /// <summary>
    /// Back handler registered in Awake. While any view is still loading it does nothing.
    /// Otherwise, unless IntentManager.IsNeedback matches "/showpage", it opens an exit notice
    /// using AppQuitOrBackstage.QuitAndHa.
    /// </summary>
    private void OnBack()
    {
        if (loadingViewList.Count == 0)
        {
            //临时封堵showpage的返回
            if (IntentManager.IsNeedback("/showpage"))
            {
                return;
            }
            UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams("IsExit", AppQuitOrBackstage.QuitAndHa, null, "OK", "Cancel", true));
        }
    }

    private Transform uiCanvas;
    public Transform UICanvas
    {
        get
        {
            if (uiCanvas == null)
            {
                // Found lazily as a child of this object's parent and cached once found.
                uiCanvas = transform.parent.Find("UICanvas");
            }
            return uiCanvas;
        }
    }

    void Awake()
    {
        InitResource();
        AddListener();
        // Paired with PopUnRegisterOnBack in OnDestroy, so the handler is removed together with
        // the component.
        PluginsTools.PluginsHvrInputManager.PushRegisterOnBack(OnBack);
    }

    void OnDestroy()
    {
        RemoveListener();
        PluginsTools.PluginsHvrInputManager.PopUnRegisterOnBack(OnBack);
    }

    void InitResource()
    {
        // Textures and scene objects are resolved once here; the getters above return these cached
        // references.
        defaultTexture = Tools.Load<Texture>(AssetsMgr.Instance.TexturePath + "DefaultTexture");
        defaultPosterTextureHorizontal = Tools.Load<Texture>(AssetsMgr.Instance.TexturePath + "DefaultPosterHorizontal");
        defaultPosterTextureVertical = Tools.Load<Texture>(AssetsMgr.Instance.TexturePath + "DefaultPosterVertical");
        background = Tools.Find("MyProject/Background/Ground");
        backgroundEarth = Tools.Find("MyProject/Background/Space/Earth");
        controllerModel = Tools.Find("HVR/CameraAndControllers/Controller/Model");
        controllerLaser = Tools.Find("HVR/CameraAndControllers/Controller/HVR_Laser");
    }

    void AddListener()
    {
        EventDispatcher.Instance.AddEventListener(MyEventType.ViewSwitch, ViewSwitch);
        // Login and ReLogin go straight to LoginManager handlers, and RemoveListener passes the
        // same delegates to unsubscribe them.
        EventDispatcher.Instance.AddEventListener(MyEventType.Login, LoginManager.Instance.Login);
        EventDispatcher.Instance.AddEventListener(MyEventType.ReLogin, LoginManager.Instance.ReLogin);
        EventDispatcher.Instance.AddEventListener(MyEventType.StartPlayViewWithIntent, StartPlayViewWithIntent);
        EventDispatcher.Instance.AddEventListener(MyEventType.OpenViewFromOtherApp, OpenViewFromOtherApp);
    }
    void RemoveListener()
    {
        EventDispatcher.Instance.RemoveEventListener(MyEventType.ViewSwitch, ViewSwitch);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.Login, LoginManager.Instance.Login);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.ReLogin, LoginManager.Instance.ReLogin);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.StartPlayViewWithIntent, StartPlayViewWithIntent);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OpenViewFromOtherApp, OpenViewFromOtherApp);
    }

    public void OnStartUpApplication()
    {
        // Missing textures are filled first, then EPGView is closed; at start-up, if EPGView is
        // not loaded yet, that close only logs.
        SetBlankTextrue();
        HideAllViews();
    }

    public void HideAllViews()
    {
        CloseView(AllView.EPGView);
    }

    public void SetBlankTextrue()
    {
        Transform canvas = Tools.Find("MyProject").transform;
        // The true argument includes inactive children, so hidden UI also gets the default
        // texture; textures that are already set are left alone.
        UITexture[] rawLogos = canvas.GetComponentsInChildren<UITexture>(true);
        foreach (UITexture rawLogo in rawLogos)
        {
            if (rawLogo.mainTexture == null)
            {
                rawLogo.mainTexture = defaultTexture;
            }
        }
    }

    void ViewSwitch(IEventParams IE)
    {
        // Expects a ViewPiarEventParam; any other type throws InvalidCastException.
        SwithView(((ViewPiarEventParam)IE).from, ((ViewPiarEventParam)IE).to);
    }

    public bool isSwitch = false;
    /// <summary>
    /// 切换界面
    /// </summary>
    /// <param name="from">From.</param>
    /// <param name="to">To.</param>
    public void SwithView(AllView from, AllView to)
    {
        // isSwitch is cleared as soon as CloseView returns, so it only refuses a switch requested
        // while CloseView itself is running. Opening the target happens later, from the exit
        // callback.
        if(isSwitch)
        {
            return;
        }
        isSwitch = true;
        // The target opens only when from finishes its exit. If from is not shown, CloseView never
        // calls the callback and to is not opened.
        CloseView(from, () =>
        {
            OpenView(to);
        });
        isSwitch = false;
    }

    //开启Loading提示
    public void LoadingShow(string code)
    {
        loadingTipCode = code;
        // Delayed by 0.2 s, so a LoadingHide within that time cancels it and no notice is shown.
        Invoke("DelayShowLoadingTip", 0.2f);
    }

    private void DelayShowLoadingTip()
    {
        // loadingTipCode holds the code from the latest LoadingShow, and the notice gets no
        // action.
        OpenView(AllView.NoticeView, new NoticeParams(loadingTipCode, (Action)null));
    }

    //关闭Loading提示
    public void LoadingHide()
    {
        CancelInvoke("DelayShowLoadingTip");
        // Passes 10 to NoticeView.IsCanCloseNoticeView; when that returns false, the notice now
        // shown is left open.
        if (NoticeView.IsCanCloseNoticeView(10))
        {
            VRLogger.LogWarning("[UIMgr]:LoadingHide.");
            CloseView(AllView.NoticeView);
        }
        else
        {
            VRLogger.LogWarning("[UIMgr]:current NoticeView priority is bigger than LoadingNotice!");
        }

    }


    Dictionary<AllView, ViewBase> loadViewDic = new Dictionary<AllView, ViewBase>();  //打开过的界面,主要用来用来直接显隐使用
    /// <summary>
    /// Holds at most one entry per view, because OpenView replaces an existing one. If CloseView
    /// removes an entry before its load finishes, the loaded view starts hidden, and OnBack does
    /// nothing while this list is not empty.
    /// </summary>
    List<LoadingViewParam> loadingViewList = new List<LoadingViewParam>();  //正在loading的界面

    private bool LoadingViewContains(AllView view)
    {
        for (int i = 0; i < loadingViewList.Count; i++)
        {
            if (loadingViewList[i].viewType == view)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Removes only the first match, which is enough because OpenView keeps at most one entry per
    /// view.
    /// </summary>
    private void LoadingViewRemove(AllView view)
    {
        for (int i = 0; i < loadingViewList.Count; i++)
        {
            LoadingViewParam param = loadingViewList[i];
            if (param.viewType == view)
            {
                loadingViewList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Returns null when the view has no pending load.
    /// </summary>
    public LoadingViewParam GetLoadingViewParam(AllView view)
    {
        for (int i = 0; i < loadingViewList.Count; i++)
        {
            LoadingViewParam param = loadingViewList[i];
            if (param.viewType == view)
            {
                return param;
            }
        }
        return null;
    }

    /// <summary>
    /// Prefab names under UIPrefabPath. OpenView indexes this dictionary directly, so opening a
    /// view not listed here throws KeyNotFoundException, whereas GetViewPath returns an empty
    /// string.
    /// </summary>
    private static readonly Dictionary<AllView, string> viewPath = new Dictionary<AllView, string>
    {
            {AllView.NoticeView,                                         "NoticeView"},
            {AllView.UserProtocolView,                                   "UserProtocolView"},
            {AllView.EPGView,                                            "EPGView"},
            {AllView.PlayView,                                           "PlayView" },
            {AllView.ToastView,                                          "ToastView" },
            {AllView.AboutView,                                          "AboutView" },
            {AllView.PersonalCenterView,                                "PersonalCenterView" },
            {AllView.ColumnDetailView,                                  "ColumnDetailView" },
            {AllView.UserAuthorityView,                                 "UserAuthorityView" },
            {AllView.FilterView,                                        "FilterView" }
    };
    /// <summary>
    /// For a loaded view, a non-null param is re-applied and enterAction runs before activation;
    /// OnEnterView runs only if the view was hidden, so a view already shown takes the new data
    /// without entering again. Otherwise the prefab loads asynchronously and the view is entered
    /// from the load callback.
    /// </summary>
    public void OpenView(AllView view, IEventParams param = null, Action enterAction = null)
    {
        if (loadViewDic.ContainsKey(view))
        {
            ViewBase viewBase = loadViewDic[view];
            if (param != null)
            {
                viewBase.InitMsg(param);
                viewBase.EnterViewSetData(param);
            }
            if (enterAction != null)
            {
                enterAction.Invoke();
            }
            if (!viewBase.gameObject.activeSelf)
            {
                VRLogger.LogWarning("[UIMgr]: Open " + view.ToString());
                viewBase.gameObject.SetActive(true);
                viewBase.OnEnterView();
            }
        }
        else
        {
            if (!LoadingViewContains(view))
            {
                loadingViewList.Add(new LoadingViewParam(view, param));
            }
            else
            {
                // A repeated open replaces the pending entry, so the latest param and its
                // NoticeView priority are recorded; the load request is still issued again.
                LoadingViewRemove(view);
                loadingViewList.Add(new LoadingViewParam(view, param));
                VRLogger.LogWarning("[UIMgr]:" + view.ToString() + " is loading.");
            }

            string path = UIPrefabPath + viewPath[view];

            AssetLoadMgr.GetInstance().LoadAsset(path, transform.parent, delegate (GameObject o)
            {

                // Each open call while loading starts another load; a later copy is discarded and
                // only refreshes the loaded view if that view is shown.
                if (loadViewDic.ContainsKey(view))
                {
                    Destroy(o);
                    if (loadViewDic[view].gameObject.activeSelf)
                    {
                        OpenView(view, param, enterAction);
                    }
                    return;
                }

                ViewBase viewBase = o.GetComponent<ViewBase>();
                viewBase.name = view.ToString();
                viewBase.SetInitPos();
                loadViewDic.Add(view, viewBase);

                // The pending entry is missing only if CloseView cancelled it during loading, so
                // the new view is registered but kept hidden.
                if (!LoadingViewContains(view))
                {
                    VRLogger.LogWarning("[UIMgr]:view " + view.ToString() + " Open already and close.");
                    viewBase.gameObject.SetActive(false);
                }
                else
                {
                    VRLogger.LogWarning("[UIMgr]: Open " + view.ToString() + " First.");
                    // First entry order is data, activation, enterAction, then OnEnterView; the
                    // loaded-view path above runs enterAction before activation.
                    viewBase.InitMsg(param);
                    viewBase.EnterViewSetData(param);
                    if (!viewBase.gameObject.activeSelf)
                    {
                        viewBase.gameObject.SetActive(true);
                    }
                    if (enterAction != null)
                    {
                        enterAction.Invoke();
                    }
                    viewBase.OnEnterView();
                }
                // Removed in both cases, so a later open of the same view is not taken for a
                // pending load.
                LoadingViewRemove(view);
            });
        }
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="view">View.</param>
    /// <param name="endAction">End action.</param>
    public void CloseView(AllView view, Action endAction = null)
    {
        if (!loadViewDic.ContainsKey(view))
        {
            if (LoadingViewContains(view))
            {
                LoadingViewRemove(view);
                VRLogger.LogWarning("[UIMgr]:view " + view.ToString() + " is loading.");
            }
            else
            {
                VRLogger.LogWarning("[UIMgr]:view " + view.ToString() + " don't have, close error!");
            }
            return;
        }

        if (closingViewList.Contains(view))
        {
            VRLogger.LogWarning("[CloseView]:" + view.ToString() + " is closing!");
            return;
        }

        if (loadViewDic[view].gameObject.activeSelf)
        {
            VRLogger.LogWarning("[UIMgr]: Close " + view.ToString());
            closingViewList.Add(view);
            AddBackBlockAction();
            if (endAction != null)
            {
                // Multicast delegates run in subscription order, so endAction runs before the back
                // handler is popped and before the view leaves closingViewList.
                loadViewDic[view].OnExitViewEndAction += endAction;
            }
            loadViewDic[view].OnExitViewEndAction += RemoveBackBlockAction;
            loadViewDic[view].OnExitViewEndAction += delegate ()
            {
                closingViewList.Remove(view);
            };
            loadViewDic[view].OnExitView();

        }
    }

    /// <summary>
    /// Closes every active loaded view except ignoreView. closeAction is attached only to the last
    /// view collected, so it fires when that view's exit ends, which need not be the last exit to
    /// finish; with nothing to close, it runs at once. Example: with EPGView and AboutView shown
    /// and EPGView ignored, only AboutView closes, and it carries closeAction.
    /// </summary>
    public void CloseAllView(AllView ignoreView, Action closeAction)
    {
        List<AllView> needCloseView = new List<AllView>();
        string viewName = string.Empty;

        Tools.DicForeach<AllView, ViewBase>(loadViewDic, delegate (AllView view, ViewBase viewBase)
        {
            if (viewBase.isActiveAndEnabled && view != ignoreView)
            {
                needCloseView.Add(view);
                viewName += viewBase + "_";
            }
        });
        VRLogger.LogWarning("[UIMgr]:CLose View Name is " + viewName);
        for (int i = 0; i < needCloseView.Count; i++)
        {
            ViewBase viewBase = loadViewDic[needCloseView[i]];
            if (i == needCloseView.Count - 1) //最后一个回调
            {
                CloseView(needCloseView[i], closeAction);
            }
            else
            {
                CloseView(needCloseView[i]);
            }

        }
        if (needCloseView.Count == 0 && closeAction != null)
        {
            closeAction.Invoke();
        }
        VRLogger.LogWarning("[UIMgr]:CloseAllView over.");
    }

    //没有就返回空，不抛出异常
    public ViewBase GetViewBaseObj(AllView view)
    {
        return this.GetViewBaseObj<ViewBase>(view) ;
    }

    /// <summary>
    /// A null ViewBase casts to null for any T, so an unloaded view returns null; a loaded view
    /// that is not a T throws InvalidCastException.
    /// </summary>
    public T GetViewBaseObj<T>(AllView view) where T:ViewBase
    {
        ViewBase viewBase = null;
        if (loadViewDic.ContainsKey(view))
        {
            viewBase = loadViewDic[view];
            return (T)viewBase;
        }
        else
        {
            VRLogger.LogError("[UIMgr]:the view " + view.ToString() + " is not Load!.");
        }
        return (T)viewBase;
    }
    public bool GetClosingView(AllView view)
    {
        if (closingViewList.Contains(view))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Number of back-block handlers pushed and not yet popped, one per view in its exit; used only
    /// for logging.
    /// </summary>
    int viewNum = 0;

    void AddBackBlockAction()
    {
        // While a view exits, a back press reaches ExitBlockAction and only logs instead of
        // reaching OnBack. Each close pushes one handler and the end of its exit pops one.
        PluginsTools.PluginsHvrInputManager.PushRegisterOnBack(ExitBlockAction);
        VRLogger.Log("[UIMgr]:addView = " + ++viewNum);
    }

    void RemoveBackBlockAction()
    {
        PluginsTools.PluginsHvrInputManager.PopUnRegisterOnBack(ExitBlockAction);
        VRLogger.Log("[UIMgr]:delView = " + --viewNum);
    }

    void ExitBlockAction()
    {
        VRLogger.LogWarning("[ExitBlockAction]: have view closing or opening.");
    }

    private const string UIPrefabPath = "Prefab/View/";
    private const string TAG = "[UIMgr]:";
    private string GetViewPath(AllView view)
    {
        if (viewPath.ContainsKey(view))
        {
            return UIPrefabPath + viewPath[view];
        }
        return string.Empty;
    }

    /// <summary>
    /// Loaded synchronously by PreLoadView at start-up, so these three views exist before anything
    /// opens them.
    /// </summary>
    private readonly List<AllView> preLoadViews = new List<AllView>
    {
        AllView.NoticeView,
        AllView.ToastView,
        AllView.EPGView
    };
    public void PreLoadView()
    {
        if(preLoadViews != null && preLoadViews.Count>0)
        {
            AllView view;
            for (int i = 0; i < preLoadViews.Count; i++)
            {
                view = preLoadViews[i];
                if (!loadViewDic.ContainsKey(view))
                {
                    if (viewPath.ContainsKey(preLoadViews[i]))
                    {
                        // Each view is loaded synchronously and stored hidden after InitMsg(null),
                        // so a later OpenView only has to activate it. An object without a
                        // ViewBase is named but not registered.
                        AssetLoadMgr.GetInstance().LoadSynAsset(GetViewPath(view), transform.parent, delegate (GameObject o)
                        {
                            o.name = view.ToString();
                            ViewBase viewBase = o.GetComponent<ViewBase>();
                            if (viewBase != null)
                            {
                                viewBase.InitMsg(null);
                                viewBase.SetInitPos();
                                o.SetActive(false);
                                loadViewDic.Add(view, viewBase);
                                VRLogger.LogWarning("[UIMgr]:PreLoad " + view.ToString());
                            }
                        });
                    }
                }
            }
        }

        VRLogger.LogWarning("[UIMgr]:PreLoadView End."); 
    }

    /// <summary>
    /// Views whose exit has begun but not yet ended; CloseView refuses to close them again.
    /// </summary>
    List<AllView> closingViewList = new List<AllView>();

    private void OpenViewFromOtherApp(IEventParams param)
    {
        OpenViewEventParam OVEP = (OpenViewEventParam)param;
        //增加用于判断是否来自于桌面还是运营平台，如果是桌面，那么需要进入屏蔽外部输入，同VDFO逻辑相同
        if (!OVEP.Intent.inSide)
        {
            // Input stays intercepted until WaitForResetInput finishes.
            GlobalMask.Instance.InterceptAllInput();
        }
        StartCoroutine(WaitForResetInput(OVEP));
    }

    private IEnumerator WaitForResetInput(IEventParams param)
    {
        // Waits one frame before rebuilding the UI.
        yield return null;
        OpenViewEventParam openViewParams = (OpenViewEventParam)param;
        if (openViewParams.fromBackPull)
        {
            // For a launch from the background, every view is destroyed and ViewMgr is reset
            // before opening; the protocol-change check is skipped when PlayView is requested.
            ClearDataFromBackPull();
            ViewMgr.Init();
            ResetToDefaultAndOpenViewByParam(openViewParams);
            if (openViewParams.OpenView != AllView.PlayView)
            {
                UserProtocolMgr.GetInstance().JudgeProtocolChange(null);
            }
        }
        else
        {
            ResetToDefaultAndOpenViewByParam(openViewParams);
        }
        if (!openViewParams.Intent.inSide)
        {
            // Releases the interception from OpenViewFromOtherApp under the same inSide test.
            GlobalMask.Instance.RecoverInput();
        }
    }

    private void ResetToDefaultAndOpenViewByParam(OpenViewEventParam openViewParams)
    {
        VRLogger.LogError("OpenViewAndCloseCurView:" + ViewMgr.NowView());
        if (!openViewParams.Intent.inSide)
        {
            //处理来自桌面拉起,此时视频已经被拉起
            ResetToDefault();
            OpenView(openViewParams.OpenView, openViewParams.param, openViewParams.Action);
        }
        else
        {
            //处理运营平台拉起,当前的界面可能已被隐藏
            AllView nowView = ViewMgr.NowView();
            if (nowView != AllView.None && loadViewDic.ContainsKey(nowView) && loadViewDic[nowView].gameObject.activeSelf)
            {
                // From the platform, a shown current view is closed first and the requested view
                // opens only when its exit ends.
                CloseView(ViewMgr.NowView(), () =>
                 {
                     OpenView(openViewParams.OpenView, openViewParams.param, openViewParams.Action);
                 });
            }
            else
            {
                OpenView(openViewParams.OpenView, openViewParams.param, openViewParams.Action);
            }
        }
    }


    /// <summary>
    /// 清除后台拉起时 各界面的信息 不清理统计部分
    /// </summary>
    private void ClearDataFromBackPull()
    {
        VRLogger.Log("[UIMgr]:ClearDataFromBackPull.");
        HWTweenEngine.StopAllTween();
        //这里需要停止loading带来的倒记时问题。
        LoadingHide();
        // Each loaded view is deactivated and then destroyed immediately. Clearing the three
        // collections afterwards makes the next OpenView load each prefab again.
        foreach (AllView item in Enum.GetValues(typeof(AllView)))
        {
            if (loadViewDic.ContainsKey(item))
            {
                loadViewDic[item].gameObject.SetActive(false);
                DestroyImmediate(loadViewDic[item].gameObject);
            }
        }
        loadViewDic.Clear();
        closingViewList.Clear();
        loadingViewList.Clear();
    }

    private void StartPlayViewWithIntent(IEventParams IE)
    {
        OpenViewEventParam OVEP = (OpenViewEventParam)IE;
        // Opens the intent's view directly, without resetting or closing the current view.
        OpenView(OVEP.OpenView, OVEP.param, OVEP.Action);
    }

    private void ResetToDefault()
    {
        //销毁脚本导致dmpbase关闭, 比dmpplayer还慢的问题，需要在unity中调用，确保阻塞进程。
        VRLogger.Log("OpenViewFromOtherApp dmpSevice :call dmpbase open in unity");
        PluginsTools.PluginsVideoPlayerManager.StartDmpService();

        UIFadeInOut.instance.Init();
        ShowControllerLaserAndModel();

        Background.transform.parent.gameObject.SetActive(true);
        backgroundEarth.SetActive(true);
        Background.SetActive(true);

    }

    public void HideControllerLaserAndModel()
    {
        ControllerModel.SetActive(false);
        ControllerLaser.SetActive(false);
    }

    public void ShowControllerLaserAndModel()
    {
        ControllerModel.SetActive(true);
        ControllerLaser.SetActive(true);
    }
}
/// <summary>
/// Record of a pending load. prority is copied from NoticeParams only for NoticeView and stays 0
/// otherwise; for example, a ToastView entry always has 0.
/// </summary>
public class LoadingViewParam
{
    public AllView viewType;
    public int prority = 0;
    public LoadingViewParam(AllView view, IEventParams ie)
    {
        viewType = view;
        if (view == AllView.NoticeView && ie != null && ie is NoticeParams)
        {
            NoticeParams noticeParam = ie as NoticeParams;
            prority = noticeParam.priority;
        }
    }
}

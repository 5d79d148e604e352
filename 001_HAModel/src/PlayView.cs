/*
 * Drives the video player screen, which holds two control hierarchies: a 2D cinema with a flat
 * screen, and a 360 sphere. Init finds every child component by hierarchy path. SetVideoFormat
 * then picks one hierarchy and points the shared "current" fields at its buttons, slider, settings
 * panel and speed display. Dispatcher handlers and public methods act only through those fields.
 * OnEnterView shows the screen and schedules OnEnterViewEnd one second later. OnExitView runs
 * OnExit, then a fade chain through WaitForCleanFrame, OnExitEnd and OnExitViewEnd. Init must run
 * before SetVideoFormat, and most "current" members stay null until the first SetVideoFormat call.
 */
using HVRCORE;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.XR;

/// <summary>
/// Besides player control, it implements ILoginResult by forwarding login outcomes as dispatcher
/// events.
/// </summary>
public class PlayView : ViewBase, IPlayView, ILoginResult
{
    /// <summary>
    /// Init formats this transform's world z to three decimals and stores it in
    /// HAHelper.curScreenDistance; for example, z = 3.5 becomes "3.500".
    /// </summary>
    public UnityEngine.Transform RealScreenObj;

    private PosterList recommendVideoList;

    private PlayVideoType playVideoType;

    /// <summary>
    /// Both queue values go to UIFadeInOut.SetLayer: 1900 once entering has finished, and 3100 when
    /// OnExit starts.
    /// </summary>
    private const int RenderQueue3100 = 3100;

    private const int RenderQueue1900 = 1900;

    /// <summary>
    /// Set by SetVideoFormat. When true, the details panel is hidden, the anthology button is
    /// closed, GetKBps does nothing, and OnExit skips closing the episode group.
    /// </summary>
    private bool isLocal;

    /// <summary>
    /// Built once in OnAwakeEvent, so OnEnableEvent and OnDisableEvent register and unregister the
    /// same delegate instance.
    /// </summary>
    private Action onClickAction;

    private bool isPlay360;

    /// <summary>
    /// Together with localVideoWide and currentVideoFormat, these values feed
    /// Tools.ReturnScreenScale in SetScreen.
    /// </summary>
    private int localVideoHigh;

    private int localVideoWide;

    private GameObject detailsAndRecommend;

    /// <summary>
    /// Passed to OnEnterEventHandler as a BoolEventParam in OnEnterView, then cleared in
    /// OnExitView, so it covers only one visit to the screen.
    /// </summary>
    private bool isIgnoreBookmark;

    public PlayDownLoadSpeedCom playDownLoadSpeed_2D;

    public PlayDownLoadSpeedCom playDownLoadSpeed_3D;

    /// <summary>
    /// The current* fields hold either the 2D set or the 360 set, chosen in
    /// SetCurrentComponentAndInit. Every later call acts on whichever set was chosen last.
    /// </summary>
    private GameObject currentParentGameObject;

    [HideInInspector]
    public SetUpButton currentSetUpButton;

    [HideInInspector]
    public SetUpView currentSetUpView;

    /// <summary>
    /// Stays null until the first SetVideoFormat. Until then, StartShowDownLoadSpeed only logs, and
    /// StopShowDownLoadSpeed hides both the 2D and the 3D displays.
    /// </summary>
    private PlayDownLoadSpeedCom curPlayDownLoadSpeedCom;

    private SWSButton currentSWSBtn;

    [HideInInspector]
    private VideoPlaySliderAndTime currentSliderAndTime;

    private VideoPlayBtn currentVideoPlayBtn;

    private CollectionBtn currentCollectionBtn;

    private GameObject TVScreenObj;

    private Renderer playScreen16_9_HW;

    [HideInInspector]
    public LightOffOnBtn mLightOffOnBtn;

    private TVDetailsPage mediaDetailsPage;

    private TvSeriesEpisodesOpenButton mTvSeriesEpisodesOpenBtn;

    [HideInInspector]
    public TvSeriesEpisodesGroup mTvSeriesEpisodesGroup;

    private GameObject cinemaGameObject;

    [HideInInspector]
    public SetUpButton mSetUpButton;

    [HideInInspector]
    public SetUpView mSetUpView;

    private SWSButton SWSBtn2D;

    private VideoPlaySliderAndTime sliderAndTime2D;

    private VideoPlayBtn videoPlayBtn2D;

    public CollectionBtn collectionBtn;

    public Image ScrollViewImage;

    private GameObject play360VideoGameObject;

    private SetUpButton setUpButton360;

    private SetUpView setUpView360;

    private SWSButton SWSBtn360;

    private VideoPlaySliderAndTime sliderAndTime360;

    private VideoPlayBtn videoPlayBtn360;

    private LockViewBtn lockViewBtn;

    public CollectionBtn collectionBtn360;

    /// <summary>
    /// Invoked with Finish from both OnExitEnd and OnDestroy. A subscriber therefore gets Finish
    /// once per exit and once more when the object is destroyed.
    /// </summary>
    public Action<V007V018Action> HAReturnAction { get; set; }

    public event Action<IEventParams> OnEnterEventHandler;

    public PlayVideoType GetPlayVideoType()
    {
        return this.playVideoType;
    }

    public void SetIsIgnoreBookmark(bool isignore)
    {
        this.isIgnoreBookmark = isignore;
    }

    public int LocalVideoHigh
    {
        get
        {
            return this.localVideoHigh;
        }
        set
        {
            this.localVideoHigh = value;
        }
    }

    public int LocalVideoWide
    {
        get
        {
            return this.localVideoWide;
        }
        set
        {
            this.localVideoWide = value;
        }
    }

    public int GetLocalHeight()
    {
        return this.localVideoHigh;
    }

    public int GetLocalWidth()
    {
        return this.localVideoWide;
    }

    public void StartShowDownLoadSpeed(IEventParams IE)
    {
        if(curPlayDownLoadSpeedCom != null)
        {
            curPlayDownLoadSpeedCom.gameObject.SetActive(true);
            curPlayDownLoadSpeedCom.StartShowDownLoadSpeed();
        }
        else
        {
            VRLogger.Log("[PlayView]:StartShowDownLoadSpeed: curPlayDownLoadSpeedCom is null.");
        }
    }

    /// <summary>
    /// Which branch runs depends on the field, not on the argument. OnEnterView passes null here
    /// and still takes the first branch once a mode has been chosen.
    /// </summary>
    public void StopShowDownLoadSpeed(IEventParams IE)
    {
        if(curPlayDownLoadSpeedCom != null)
        {
            curPlayDownLoadSpeedCom.StopShowDownLoadSpeed();
            curPlayDownLoadSpeedCom.gameObject.SetActive(false);
        }
        else
        {
            playDownLoadSpeed_2D.gameObject.SetActive(false);
            playDownLoadSpeed_3D.gameObject.SetActive(false);
        }
    }

    public VideoFormat currentVideoFormat { get; set; }

    public VideoPlayBtn CurrentVideoPlayBtn
    {
        get
        {
            return this.currentVideoPlayBtn;
        }
    }

    /// <summary>
    /// The ReturnToPrevious listener, the back handler and the confirm-click handler exist only
    /// while the view is enabled. OnDisableEvent removes them with matching calls.
    /// </summary>
    protected override void OnEnableEvent()
    {
        base.OnEnableEvent();
        EventDispatcher.Instance.AddEventListener(MyEventType.ReturnToPrevious, new EventDelegate(this.ReturnToPrevious));
        PluginsTools.PluginsHvrInputManager.PushRegisterOnBack(this.OnBack);
        PluginsTools.PluginsHvrInputManager.RegisterOnClickConfirm(this.onClickAction);
    }

    protected override void OnDisableEvent()
    {
        base.OnDisableEvent();
        EventDispatcher.Instance.RemoveEventListener(MyEventType.ReturnToPrevious, new EventDelegate(this.ReturnToPrevious));
        // Unlike the other removals, this call passes no delegate and has no matching add in this
        // class.
        EventDispatcher.Instance.RemoveEventListener(MyEventType.ShowTVDetail);
        PluginsTools.PluginsHvrInputManager.PopUnRegisterOnBack(this.OnBack);
        PluginsTools.PluginsHvrInputManager.UnRegisterOnClickConfirm(this.onClickAction);
    }

    /// <summary>
    /// These listeners are added once per object and removed only in OnDestroy, so they stay
    /// attached while the view is disabled. Their handlers use the current* fields, which are null
    /// before SetVideoFormat.
    /// </summary>
    protected override void OnAwakeEvent()
    {
        this.onClickAction = new Action(this.CloseSetUpViewAction);
        EventDispatcher.Instance.AddEventListener(MyEventType.TVSetScreenType, new EventDelegate(this.SetScreen));
        EventDispatcher.Instance.AddEventListener(MyEventType.GetKBps, new EventDelegate(this.GetKBps));
        EventDispatcher.Instance.AddEventListener(MyEventType.SWSAudioInit, new EventDelegate(this.SWSAudioInit));
        EventDispatcher.Instance.AddEventListener(MyEventType.OnEndSeek, new EventDelegate(this.OnEndSeek));
        EventDispatcher.Instance.AddEventListener(MyEventType.CancelLockView, new EventDelegate(this.CancelLockView));
        EventDispatcher.Instance.AddEventListener(MyEventType.ShowDownLoadSpeed, new EventDelegate(this.StartShowDownLoadSpeed));
        EventDispatcher.Instance.AddEventListener(MyEventType.HideDownLoadSpeed, new EventDelegate(this.StopShowDownLoadSpeed));
    }

    public override void InitMsg(IEventParams ie)
    {
        base.InitMsg(ie);
        this.Init();
    }

    /// <summary>
    /// Each path must match the prefab hierarchy. The 2D lookups hang off the ".../VideoPlay/Root"
    /// transform and the 360 lookups off ".../Root_HW". The anthology button starts closed and the
    /// recommend list is initialised once here.
    /// </summary>
    public override void Init()
    {
        base.Init();
        UnityEngine.Transform playVideoTimeLineControl = Tools.FindNotNull(this.transform, "2D/VideoPlayManager/VideoPlayManager/VideoPlay/Root");
        UnityEngine.Transform playVideoGroupHW = Tools.FindNotNull(this.transform, "360_HW_Video/VideoPlayManager_HW/VideoPlay_HW/Root_HW");
        this.TVScreenObj = Tools.FindNotNull(this.transform, "2D/Screen").gameObject;
        UnityEngine.Vector3 position = this.RealScreenObj.position;
        HAHelper.curScreenDistance = position.z.ToString("F3");
        this.cinemaGameObject = Tools.FindNotNull(this.transform, "2D").gameObject;
        this.play360VideoGameObject = Tools.FindNotNull(this.transform, "360_HW_Video").gameObject;
        this.videoPlayBtn2D = Tools.FindNotNull(playVideoTimeLineControl, "Play_Button").GetComponent<VideoPlayBtn>();
        this.videoPlayBtn360 = Tools.FindNotNull(playVideoGroupHW, "Play_Button_HW").GetComponent<VideoPlayBtn>();
        this.sliderAndTime2D = Tools.FindNotNull(this.transform, "2D/VideoPlayManager/VideoPlayManager/VideoPlay/Root/VideoSeekSlider").GetComponent<VideoPlaySliderAndTime>();
        this.sliderAndTime360 = Tools.FindNotNull(this.transform, "360_HW_Video/VideoPlayManager_HW/VideoPlay_HW/Root_HW/VideoSeekSlider").GetComponent<VideoPlaySliderAndTime>();
        this.mLightOffOnBtn = Tools.FindNotNull(playVideoTimeLineControl, "switchLight_Button").GetComponent<LightOffOnBtn>();
        this.mSetUpView = Tools.FindNotNull(playVideoTimeLineControl, "SetUp_View").GetComponent<SetUpView>();
        this.setUpView360 = Tools.FindNotNull(playVideoGroupHW, "SetUp_Panel_HW").GetComponent<SetUpView>();
        this.mSetUpButton = Tools.FindNotNull(playVideoTimeLineControl, "SetUp_Button").GetComponent<SetUpButton>();
        this.setUpButton360 = Tools.FindNotNull(playVideoGroupHW, "SetUp_button_HW").GetComponent<SetUpButton>();
        this.playScreen16_9_HW = Tools.FindNotNull(this.transform, "2D/Screen/2DMoviePlay/Screen_16-9_HW").GetComponent<Renderer>();
        this.mediaDetailsPage = Tools.FindNotNull(this.transform, "2D/Screen/BgInfoPanel/LeftAlphaDetailsPageCanvas").GetComponent<TVDetailsPage>();
        this.mTvSeriesEpisodesGroup = Tools.FindNotNull(playVideoTimeLineControl.transform, "AnthologView").GetComponent<TvSeriesEpisodesGroup>();
        this.mTvSeriesEpisodesOpenBtn = Tools.FindNotNull(playVideoTimeLineControl.transform, "AnthologyButton").GetComponent<TvSeriesEpisodesOpenButton>();
        this.mTvSeriesEpisodesOpenBtn.Close();
        this.SWSBtn2D = Tools.FindNotNull(this.mSetUpView.transform, "Panel/SWSButton").GetComponent<SWSButton>();
        this.SWSBtn360 = Tools.FindNotNull(this.setUpView360.transform, "Panel/SWSButton").GetComponent<SWSButton>();
        this.recommendVideoList = Tools.FindNotNull(TVScreenObj.transform, "BgInfoPanel/RightTextCanvas/RecommendVideoList").GetComponent<PosterList>();
        this.recommendVideoList.Init();
        this.detailsAndRecommend = Tools.FindNotNull(TVScreenObj.transform, "BgInfoPanel").gameObject;
        // The lock-view button sits beside the 2D Root, under its parent, not inside it.
        this.lockViewBtn = Tools.FindNotNull(playVideoTimeLineControl.transform.parent, "lockViewBtn").GetComponent<LockViewBtn>();
    }

    /// <summary>
    /// Repeats the exit cleanup in case the object is destroyed without a normal exit: it sends
    /// Finish, restores backgrounds, releases the player, and then removes the OnAwakeEvent
    /// listeners.
    /// </summary>
    protected override void OnDestroy()
    {
        Action<V007V018Action> hAReturnAction = this.HAReturnAction;
        if (hAReturnAction != null)
        {
            hAReturnAction(V007V018Action.Finish);
        }
        this.ResetScene();
        EventDispatcher.Instance.DispatchEvent(MyEventType.ExitPlayView);
        PluginsTools.PluginsHVRCOREManager.EnableSvsEffect(false);
        PluginsTools.PluginsVideoPlayerManager.OnRelease();
        PluginsTools.PluginsVideoPlayerManager.CleanFrame();
        IntelligenceLightManager.instance.OnExit();
        EventDispatcher.Instance.RemoveEventListener(MyEventType.TVSetScreenType, new EventDelegate(this.SetScreen));
        EventDispatcher.Instance.RemoveEventListener(MyEventType.GetKBps, new EventDelegate(this.GetKBps));
        EventDispatcher.Instance.RemoveEventListener(MyEventType.SWSAudioInit, new EventDelegate(this.SWSAudioInit));
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnEndSeek, new EventDelegate(this.OnEndSeek));
        EventDispatcher.Instance.RemoveEventListener(MyEventType.CancelLockView, new EventDelegate(this.CancelLockView));
        EventDispatcher.Instance.RemoveEventListener(MyEventType.ShowDownLoadSpeed, new EventDelegate(this.StartShowDownLoadSpeed));
        EventDispatcher.Instance.RemoveEventListener(MyEventType.HideDownLoadSpeed, new EventDelegate(this.StopShowDownLoadSpeed));
    }

    /// <summary>
    /// Handles TVSetScreenType. The x scale goes to the shader's _UScale and the y scale to
    /// _VScale. The texture scale and offset are reset to identity so the shader parameters are the
    /// only scaling applied to the flat screen.
    /// </summary>
    public void SetScreen(IEventParams IE)
    {
        UnityEngine.Vector2 screentype = Tools.ReturnScreenScale(this.localVideoWide, this.localVideoHigh, this.currentVideoFormat, this.isLocal);
        VRLogger.Log("screentype:" + screentype.ToString() + "__" + localVideoWide + "___" + localVideoHigh);
        this.playScreen16_9_HW.material.SetFloat("_VScale", screentype.y);
        this.playScreen16_9_HW.material.SetFloat("_UScale", screentype.x);
        this.playScreen16_9_HW.material.mainTextureScale = new UnityEngine.Vector2(1f, 1f);
        this.playScreen16_9_HW.material.mainTextureOffset = new UnityEngine.Vector2(0f, 0f);
    }

    /// <summary>
    /// The mode must be set before SetComponentByIsLocal runs, because that step reads isLocal.
    /// playVideoType stays Loading until GetKBps sets Play. The loading indicator shown here is
    /// hidden straight away only for local playback.
    /// </summary>
    public void SetVideoFormat(VideoMode videomode, bool local)
    {
        LoadingManager.Instance.ShowLoading();
        this.isPlay360 = (videomode == VideoMode.Video360);
        this.isLocal = local;
        this.playVideoType = PlayVideoType.Loading;
        this.SetCurrentComponentAndInit();
        this.SetComponentByIsLocal();
        IntelligenceLightManager.instance.Init(new Action(this.OpenLight), new Action(this.CloseLight));
        UIMgr.Instance.Background.SetActive(false);
        UIMgr.Instance.backgroundEarth.SetActive(false);
        this.mTvSeriesEpisodesGroup.gameObject.SetActive(false);
    }

    private void SetCurrentComponentAndInit()
    {
        // The else-if is simply the 360 case. ScrollViewImage raycasting is set only on the 2D
        // path, and only when ChangeVRType reports HVR.
        if (!this.isPlay360)
        {
            this.play360VideoGameObject.SetActive(false);
            // Both modes write _IsSphere: 0 on the flat screen material here, and 1 on the 360
            // object's renderer below.
            this.playScreen16_9_HW.material.SetInt("_IsSphere", 0);// 2D materital
            this.currentParentGameObject = this.cinemaGameObject;
            this.currentSetUpButton = this.mSetUpButton;
            this.currentSetUpView = this.mSetUpView;
            this.currentSWSBtn = this.SWSBtn2D;
            this.currentSliderAndTime = this.sliderAndTime2D;
            this.currentVideoPlayBtn = this.videoPlayBtn2D;
            this.curPlayDownLoadSpeedCom = this.playDownLoadSpeed_2D;
            this.currentCollectionBtn = this.collectionBtn;
            if (ChangeVRType.Instance.CurrentIsHVR)
            {
                ScrollViewImage.raycastTarget = true;
            }
            else
            {
                ScrollViewImage.raycastTarget = false;
            }
        }
        else if (this.isPlay360)
        {
            // The 2D branch hides only the 360 object, and this branch hides only the cinema.
            // InitCurrentCompment then activates the chosen parent.
            this.cinemaGameObject.SetActive(false);
            this.currentParentGameObject = this.play360VideoGameObject;
            this.play360VideoGameObject.GetComponent<Renderer>().material.SetInt("_IsSphere", 1);//  360 materital
            this.currentSetUpButton = this.setUpButton360;
            this.currentSetUpView = this.setUpView360;
            this.currentSWSBtn = this.SWSBtn360;
            this.currentSliderAndTime = this.sliderAndTime360;
            this.currentVideoPlayBtn = this.videoPlayBtn360;
            this.curPlayDownLoadSpeedCom = this.playDownLoadSpeed_3D;
            this.currentCollectionBtn = this.collectionBtn360;
        }
        this.InitCurrentCompment();
    }

    /// <summary>
    /// The chosen parent is activated before its children are initialised. The settings panel
    /// builds its buttons before the settings button is linked to it and to the episode group.
    /// </summary>
    private void InitCurrentCompment()
    {
        if (!this.currentParentGameObject.activeInHierarchy)
        {
            this.currentParentGameObject.SetActive(true);
        }
        this.currentSetUpView.InitButtons();
        this.currentSetUpButton.Init(this.currentSetUpView, this.mTvSeriesEpisodesGroup, this.isLocal);

        this.currentSliderAndTime.ResetTime();
    }

    /// <summary>
    /// In local mode the loading indicator is hidden and onPlayVideo is set on the light manager
    /// here. For online mode, neither happens in this class.
    /// </summary>
    private void SetComponentByIsLocal()
    {
        if (this.isLocal)
        {
            this.AnthologyButtonClose();
            IntelligenceLightManager.instance.onPlayVideo = true;
            LoadingManager.Instance.HideLoading();
            this.detailsAndRecommend.SetActive(false);
        }
        else
        {
            this.detailsAndRecommend.SetActive(true);
        }
    }

    /// <summary>
    /// Back input is ignored while UIMgr reports a view switch in progress.
    /// </summary>
    private void OnBack()
    {
        if (!UIMgr.Instance.isSwitch)
        {
            this.ReturnToPrevious(null);
        }
    }

    /// <summary>
    /// Returns without doing anything when IntentManager.IsNeedback("/showextvod") is true.
    /// Otherwise it closes this view, then in the close callback opens ViewMgr.NeedEnterView().
    /// When that opening completes, CancelLockView(null) runs, which passes false.
    /// </summary>
    public void ReturnToPrevious(IEventParams ie)
    {
        if (IntentManager.IsNeedback("/showextvod"))
        {
            return;
        }
        EventDispatcher.Instance.DispatchEvent(MyEventType.Exit);
        UIMgr.Instance.CloseView(AllView.PlayView, delegate
        {
            EventDispatcher.Instance.DispatchEvent(MyEventType.OnPausePlayViewToEPG);
            UIMgr.Instance.OpenView(ViewMgr.NeedEnterView(), null, delegate
            {
                this.CancelLockView(null);
            });
        });
    }

    /// <summary>
    /// A null argument means false. A non-null argument must be a BoolEventParam, because the "as"
    /// cast yields null for any other type and reading .value then throws.
    /// </summary>
    public void CancelLockView(IEventParams IE)
    {
        bool cancelLockView = false;
        if (IE != null)
        {
            BoolEventParam boolEventParam = IE as BoolEventParam;
            cancelLockView = boolEventParam.value;
        }
        this.lockViewBtn.CancelLockView(cancelLockView);
    }

    public void SWSAudioInit(IEventParams IE)
    {
        this.currentSWSBtn.Init();
    }

    /// <summary>
    /// Arrival of a KBps event in online mode is taken as playback having started: the state
    /// becomes Play and the rate buttons are refreshed.
    /// </summary>
    private void GetKBps(IEventParams IE)
    {
        if (this.isLocal)
        {
            return;
        }
        this.SetIsPlayVideo(PlayVideoType.Play);
        this.currentSetUpView.UpdateRateButtons();
    }

    /// <summary>
    /// Requires SetVideoFormat to have chosen a mode first, because the current slider and play
    /// button are used.
    /// </summary>
    public void SetOnPrepared()
    {
        this.currentSliderAndTime.Init();
        this.currentVideoPlayBtn.Init();
    }

    public void SetOnError()
    {
        this.currentVideoPlayBtn.OnEnd();
    }

    /// <summary>
    /// Runs at the start of OnExitView. It raises the fade layer to 3100, closes the settings UI,
    /// closes the episode group only for online 2D playback, saves player settings, and unregisters
    /// this view's preload tasks.
    /// </summary>
    public void OnExit()
    {
        EventDispatcher.Instance.DispatchEvent(MyEventType.ExitPlayView);
        PluginsTools.PluginsHVRCOREManager.EnableSvsEffect(false);
        this.SetRenderQueue(RenderQueue3100);
        IntelligenceLightManager.instance.OnExit();
        UIMgr.Instance.ShowControllerLaserAndModel();
        if (this.currentSetUpView != null)
        {
            this.currentSetUpView.CloseView();
        }
        if (this.currentSetUpButton != null)
        {
            this.currentSetUpButton.Close();
        }
        if (!this.isPlay360 && !this.isLocal)
        {
            this.mTvSeriesEpisodesGroup.CloseGroupView();
        }
        EventDispatcher.Instance.DispatchEvent(MyEventType.ClearIntent);
        PlayerConfigure.Instance.SaveAll();
        PreLoadRequestMgr.GetInstance().UnResisterReqTask(AllView.PlayView.ToString());
    }

    private void SetRenderQueue(int queue)
    {
        UIFadeInOut.instance.SetLayer(queue);
    }

    /// <summary>
    /// Runs after the first exit fade. Null checks guard the current* fields because the view may
    /// exit before any SetVideoFormat. Passing null clears the recommend list, and isPlay360 goes
    /// back to false for the next entry.
    /// </summary>
    public void OnExitEnd()
    {
        Action<V007V018Action> hAReturnAction = this.HAReturnAction;
        if (hAReturnAction != null)
        {
            hAReturnAction(V007V018Action.Finish);
        }
        PluginsTools.PluginsVideoPlayerManager.OnRelease();
        if (this.currentVideoPlayBtn != null)
        {
            this.currentVideoPlayBtn.OnEnd();
        }
        if (this.currentSliderAndTime != null)
        {
            this.currentSliderAndTime.ResetTime();
        }
        this.ResetScene();
        this.isPlay360 = false;
        this.UpdateRecommendVideoListData(null);
        this.mediaDetailsPage.ClearPanel();
        if (this.currentCollectionBtn != null)
        {
            this.currentCollectionBtn.gameObject.SetActive(false);
        }
        UIMgr.Instance.CloseView(AllView.NoticeView, null);
    }

    private void ResetScene()
    {
        UIMgr.Instance.backgroundEarth.SetActive(true);
        UIMgr.Instance.Background.SetActive(true);
    }

    /// <summary>
    /// Registered as the confirm-click handler. Clicks over any UI object are ignored, so only a
    /// click elsewhere closes an open settings panel and deselects its button.
    /// </summary>
    public void CloseSetUpViewAction()
    {
        if (EventSystem.current.IsPointerOverGameObject() || this.currentSetUpView == null)
        {
            return;
        }
        if (this.currentSetUpView.gameObject.activeSelf)
        {
            this.currentSetUpView.Close();
            this.currentSetUpButton.DisSelected();
        }
    }

    public bool GetIsPlay360()
    {
        return this.isPlay360;
    }

    public void SetIsPlayVideo(PlayVideoType playtype)
    {
        this.playVideoType = playtype;
    }

    /// <summary>
    /// On completion, the play button is reset, the state becomes EndPlay, and the slider shows
    /// completion.
    /// </summary>
    public void SetVideoCompletionInit()
    {
        this.currentVideoPlayBtn.OnEnd();
        this.playVideoType = PlayVideoType.EndPlay;
        this.currentSliderAndTime.OnVideoCompletion();
    }

    public void OnEndSeek(IEventParams ie)
    {
        this.currentVideoPlayBtn.OnEndSeek();
    }

    /// <summary>
    /// 播放器详情页面
    /// </summary>
    public void TVDetailsPageInit(
        string moviename,
        string gradeText,
        string gradeType,
        long playTimes,
        string yearText,
        string themeText,
        string countryText,
        string directorNameText,
        string actorNameText,
        string describeText)
    {
        this.mediaDetailsPage.Init(moviename, gradeText, gradeType, playTimes, yearText, themeText, countryText, directorNameText, actorNameText, describeText);
    }

    /// <summary>
    /// Requires a chosen mode. It shows the current collection button and records the id with
    /// CollectionPresenter.
    /// </summary>
    public void InitCollection(string vodId)
    {
        VRLogger.Log("playView InitCollection");
        this.currentCollectionBtn.gameObject.SetActive(true);
        this.currentCollectionBtn.InitCollection(vodId);
        CollectionPresenter.SetNowPlayVideoId(vodId);
    }

    public void AnthologyViewSetCurrentID(int id)
    {
        this.mTvSeriesEpisodesGroup.groupData.CurSelectDramaNum = id;
    }

    public int AnthologyViewGetCurrentID()
    {
        return this.mTvSeriesEpisodesGroup.groupData.CurSelectDramaNum;
    }

    /// <summary>
    /// Stores -1 as the current episode number.
    /// </summary>
    public void ResetAnthlogyCurrentID()
    {
        AnthologyViewSetCurrentID(-1);
    }

    public int AnthologyViewGetMaxNum()
    {
        return this.mTvSeriesEpisodesGroup.groupData.TvSeriesDramaMaxNum;
    }

    public void AnthologyViewInit(int max)
    {
        this.mTvSeriesEpisodesGroup.SetSeriesDramaMaxNum(max);
    }

    /// <summary>
    /// 关闭选集面板
    /// </summary>
    public void CloseAnthologyView()
    {
        this.mTvSeriesEpisodesGroup.CloseGroupView();
    }

    /// <summary>
    /// 选集按钮打开
    /// </summary>
    public void AnthologyButtonOpen()
    {
        this.mTvSeriesEpisodesOpenBtn.Open();
    }

    /// <summary>
    /// 选集按钮关闭
    /// </summary>
    public void AnthologyButtonClose()
    {
        this.mTvSeriesEpisodesOpenBtn.Close();
    }

    /// <summary>
    /// 推荐视频列表长度
    /// </summary>
    public int GetRecommendVideoSize()
    {
        return this.recommendVideoList.Size;
    }

    /// <summary>
    /// 更新推荐列表
    /// </summary>
    public void UpdateRecommendVideoListData(PosterListData recommendVideoListData)
    {
        recommendVideoList.SetData(recommendVideoListData);
    }

    /// <summary>
    /// Each entry starts in the 2D layout with the 360 object hidden, whatever mode was used
    /// before. SetVideoFormat switches the layout when it is called. OnEnterViewEnd is scheduled by
    /// name through Invoke, so renaming that method breaks the call without any compile error.
    /// </summary>
    public override void OnEnterView()
    {
        ViewMgr.AddStack(AllView.PlayView);

        VRLogger.Log("PlayView: OnEnterView");
        if (IntentManager.JudgeIntentPull())
        {
            EventDispatcher.Instance.DispatchEventOnce(MyEventType.SetDataLoadedOrInterrupt);
        }
        this.StopShowDownLoadSpeed(null);
        this.cinemaGameObject.SetActive(true);
        this.play360VideoGameObject.SetActive(false);
        this.gameObject.SetActive(true);
        this.mTvSeriesEpisodesGroup.gameObject.SetActive(false);
        UIMgr.Instance.Background.SetActive(false);
        UIMgr.Instance.backgroundEarth.SetActive(false);

        if(this.OnEnterEventHandler != null)
        {
            this.OnEnterEventHandler(new BoolEventParam(this.isIgnoreBookmark));
        }

        // The OpenLightAndUI event is skipped while the input manager's view lock is on.
        if(!PluginsTools.PluginsHvrInputManager.LockView)
        {
            EventDispatcher.Instance.DispatchEvent(MyEventType.OpenLightAndUI, new BoolEventParam(true));
        }
        base.Invoke("OnEnterViewEnd", 1f);
    }

    /// <summary>
    /// Fires one second after entry. It drops the fade layer to 1900 and, for 360 playback, shows
    /// the 360 play UI.
    /// </summary>
    protected override void OnEnterViewEnd()
    {
        base.OnEnterViewEnd();
        SetRenderQueue(RenderQueue1900);
        if (this.isPlay360)
        {
            IntelligenceLightManager.instance.Show360PlayUI();
        }
    }

    /// <summary>
    /// Cancels any pending OnEnterViewEnd, so a quick exit cannot lower the render queue after
    /// OnExit has raised it. A one-second fade then leads to WaitForCleanFrame.
    /// </summary>
    public override void OnExitView()
    {
        VRLogger.Log("PlayView: OnExitView");
        base.CancelInvoke("OnEnterViewEnd");
        this.OnExit();
        this.isIgnoreBookmark = false;
        UIFadeInOut.instance.SetInOut(in_Out.Out, null, new Action(WaitForCleanFrame), 1f, false);
    }

    /// <summary>
    /// Second stage of the exit chain: it runs OnExitEnd, then a 0.05-second fade, then
    /// OnExitViewEnd.
    /// </summary>
    private void WaitForCleanFrame()
    {
        OnExitEnd();
        UIFadeInOut.instance.SetInOut(in_Out.Out, null, new Action(OnExitViewEnd), 0.05f, false);
    }

    /// <summary>
    /// The last frame is cleared before the object is deactivated, so the next entry does not show
    /// a stale frame.
    /// </summary>
    protected override void OnExitViewEnd()
    {
        PluginsTools.PluginsVideoPlayerManager.CleanFrame();
        gameObject.SetActive(false);
        base.OnExitViewEnd();
    }

    public void OnClickBtnOpenEpisodesPanel(LanroVel.VolumeInfo[] volumeinfos)
    {
        this.mTvSeriesEpisodesGroup.OpenGroupView(volumeinfos);
    }

    /// <summary>
    /// Given to IntelligenceLightManager in SetVideoFormat. CloseLight and OpenLight toggle the
    /// same three objects: the parent of the UI background, the cinema model and the screen
    /// background.
    /// </summary>
    private void CloseLight()
    {
        UIMgr.Instance.Background.transform.parent.gameObject.SetActive(false);
        this.cinemaGameObject.transform.Find("CinemaModel").gameObject.SetActive(false);
        this.TVScreenObj.transform.Find("ScreenBackground").gameObject.SetActive(false);
    }

    private void OpenLight()
    {
        UIMgr.Instance.Background.transform.parent.gameObject.SetActive(true);
        this.cinemaGameObject.transform.Find("CinemaModel").gameObject.SetActive(true);
        this.TVScreenObj.transform.Find("ScreenBackground").gameObject.SetActive(true);
    }

    /// <summary>
    /// LoginSuccess is dispatched only from UserProtocolMgr's callback, after the protocol-change
    /// check has finished.
    /// </summary>
    public void OnLoginSuccess()
    {
        VRLogger.Log("[PlayView]:OnLoginSuccess.");
        UserProtocolMgr.GetInstance().JudgeProtocolChange(delegate ()
        {
            EventDispatcher.Instance.DispatchEvent(MyEventType.LoginSuccess);
        });
    }

    public void OnLoginFailed()
    {
        VRLogger.Log("[PlayView]:OnLoginFailed.");
        EventDispatcher.Instance.DispatchEvent(MyEventType.LoginFailed);
    }
}

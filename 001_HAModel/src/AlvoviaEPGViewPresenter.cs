/*
 * Drives the EPG browsing screen. It listens for model result events, turns catalog, column, VOD,
 * recommendation and local-video data into PageItemData lists for the view, and routes poster
 * clicks to the play view or to advert handling. Entering the view loads first-level categories. A
 * category click requests that category's column info, first from local cache and then from the
 * network. A column click either shows the column's embedded content or requests recommendations
 * or local videos, and paging requests append more posters. Async replies are checked against
 * stored call indexes, so replies for an earlier selection are dropped.
 * EPGCacheManager.RemainRequestCount is shared with neighbour preloading, and poster images are
 * batch-preloaded when it returns to zero.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Model;
using LanroVel;
using AlvoviaModel = LanroVel;
using HAModel;
/// <summary>
/// mView and mModel are not declared here; every view update and data request below goes through
/// them, typed by the IEPGView and IHviEPGModel arguments.
/// </summary>
public class AlvoviaEPGViewPresenter : ViewPresenterBase<IEPGView, IHviEPGModel>
{
	[HideInInspector]
	public const string RECOMMEND_CATALOG_ID = "CatalogRecommend";
	[HideInInspector]
	public const string ONLINE_COLUMN_ID = "OnlineColumn";
	[HideInInspector]
	public const int RECM_COLUMN_TYPE = 11;
	private readonly string TAG = "[AlvoviaEPGViewPresenter]:";
	/// <summary>
	/// When true, EPGViewHAEvent accepts only a status whose int value is 1; when false, only 0.
	/// Each accepted event flips it, so reported page-view events alternate.
	/// </summary>
	private bool nextOnResume = true;
	/// <summary>
	/// Passed as the column count to every GetRootCategInfo, PreloadRootCategInfo and
	/// GetIntentRootCategInfo call.
	/// </summary>
	private int numOfColumns = 10;
	/// <summary>
	/// Page size for GetVodlist and GetMoreRecm, and also the step by which curOffset grows after
	/// each accepted VOD page.
	/// </summary>
	private int numOfVods = 10;
	/// <summary>
	/// Page number sent with the next GetMoreRecm. A column click sets it to 2 because
	/// GetRecmVodList already fetched the first page, and each accepted reply in OnGetMoreRecommend
	/// raises it by one.
	/// </summary>
	private int curRecmPageNum = 2;
	/// <summary>
	/// Token returned by GetVodlist. OnGetVodList and OnGetVodListFailed drop any reply whose token
	/// differs. Setting it to null on category change, column change or disable makes every pending
	/// reply stale.
	/// </summary>
	private string columnCallIndex;
	/// <summary>
	/// One token shared by the network GetRootCategInfo request, GetLocalVideos and GetMoreRecm.
	/// Storing a new token for any of these makes a pending reply of the other kinds stale.
	/// </summary>
	private long posterGridListDataCallIndex;
	private int remainRequestCount;
	/// <summary>
	/// Token from GetRecmVodList, compared in OnGetRecommendVodList and OnGetRecommedVodListFailed.
	/// </summary>
	private string recmCallIndex;
	/// <summary>
	/// Id of the selected first-level category. The neighbour preload, analytics indexes and
	/// failure filtering all compare against it.
	/// </summary>
	private string currentCategoryId;
	private string currentCategoryName;
	/// <summary>
	/// Id of the selected column. It may also hold the synthetic ids "LOCAL_VIDEO_CATEGORY" or
	/// ONLINE_COLUMN_ID, which several methods test before making network or analytics calls.
	/// </summary>
	private string currentColumnId;
	/// <summary>
	/// Runs in the play view's open callback and hands it the model data for the clicked item.
	/// </summary>
	private System.Action switchPlayViewAction;
	private bool firstEnter;
	private PageViewStatusEnum neexStatus;

	/// <summary>
	/// When a failure carries this code, the handlers below re-issue the same request with
	/// DataFromKeys.From_Cache instead of showing an error.
	/// </summary>
	public const int CACHE_NOT_EXPIRE_CODE = 900007;//数据没过期
	public const int COLUMN_NOT_EXIST = 204100;//这表示栏目不存在。一般有两种可能情况，一是传入的栏目ID在后台不存在，需要检查是否传入了不正确的ID；二是这个栏目被下架了
	public const int COLUMN_CONTENT_NOT_EXIST = 204101; //这表示栏目下内容不存在，需要和内容编排人员进一步确认
	public const int WAY_NOT_EXIST = 206401;  //这个错误表示要么根本不存在这个取数方式，要么这个专题下没有这个取数方式下的内容
	/// <summary>
	/// This code and the next one are grouped with the other "not exist" codes, so they produce a
	/// "not exist" message rather than a generic error.
	/// </summary>
	public const int CATEGORY_CACHE_NOT_EXIST = 204109;
	public const int COLUMN_CACHE_NOT_EXIST = 204110;
	public const int SERACH_ERROR = 204103; //搜索条件非法
	public const int FITER_CACHE_NOT_EXIST = 204104;//筛选条件下的文稿为空

	/// <summary>
	/// Template of the selected column. It is passed to the view when posters are shown and is
	/// reported in the channel analytics event.
	/// </summary>
	private string currentColumnTemplate;
	/// <summary>
	/// Offset for the next GetVodlist. Example: a column with 12 embedded items sets it to 12 on
	/// click, so the first paged request starts at 12; after that reply it becomes 22.
	/// </summary>
	private int curOffset = 0;
	/// <summary>
	/// Position in the category bar of the intent category. SetExtraRootCategory sets it and
	/// RefreshCategoryList(true) selects it.
	/// </summary>
	private int intentCatagoryIndex;
	/// <summary>
	/// Size of the first recommendation page requested when a recommendation column is clicked.
	/// </summary>
	private const int NUM_OF_RECM_VODS = 20;
	/// <summary>
	/// Cap on the number of category bar entries. When the bar is full, the intent category takes
	/// slot 4, the last one.
	/// </summary>
	private const int MAX_CATEGORY_COUNT = 5;
	private bool currentCategoryIdIsFirst = false;	//当前焦点锁定的是否为一级目录栏目
	/// <summary>
	/// columnType of the selected column. SendGetVodListRequest uses it to choose between
	/// GetMoreRecm and GetVodlist paging.
	/// </summary>
	private int currentColunmType;

	/// <summary>
	/// Registers the model result and app events for the whole lifetime of the presenter, so they
	/// keep arriving while the view is disabled. OnDestroy removes exactly this set.
	/// </summary>
	protected override void OnAwakeEvent() {
		base.OnAwakeEvent();

		EventDispatcher.Instance.AddEventListener(MyEventType.StartUpApp, StartUpApp);

		EventDispatcher.Instance.AddEventListener(MyEventType.GetFirstRootCategories, OnGetFirstRootCategories);
		EventDispatcher.Instance.AddEventListener(MyEventType.GetFirstRootCategoriesFailed, OnGetFirstRootCategoriesFailed);
		EventDispatcher.Instance.AddEventListener(MyEventType.GetIntentCategoryInfo, OnGetIntentCategoryInfo);
		EventDispatcher.Instance.AddEventListener(MyEventType.GetIntentCategoryInfoFailed, OnGetIntentCategoryInfoFailed);
		EventDispatcher.Instance.AddEventListener(MyEventType.GetRootCategoryInfo, OnGetRootCategoryInfo);
		EventDispatcher.Instance.AddEventListener(MyEventType.GetRootCategoryInfoFailed, OnGetRootCategoryInfoFailed);
		EventDispatcher.Instance.AddEventListener(MyEventType.PreLoadColumnPic, PreLoadColumnPic);
		EventDispatcher.Instance.AddEventListener(MyEventType.GetColumnRecommendVodList, OnGetRecommendVodList);
		EventDispatcher.Instance.AddEventListener(MyEventType.GetColumnRecommendVodListFailed, OnGetRecommedVodListFailed);
		EventDispatcher.Instance.AddEventListener(MyEventType.GetMoreRecommend, OnGetMoreRecommend);
		EventDispatcher.Instance.AddEventListener(MyEventType.GetMoreRecommendFailed, OnGetMoreRecommedFailed);
		EventDispatcher.Instance.AddEventListener(MyEventType.GetVodList, OnGetVodList); 
		EventDispatcher.Instance.AddEventListener(MyEventType.GetVodListFailed, OnGetVodListFailed);
		EventDispatcher.Instance.AddEventListener(MyEventType.GetLocalVideos, OnGetLocalVideos);
		EventDispatcher.Instance.AddEventListener(MyEventType.SendGetVodListRequest, SendGetVodListRequest);

		EventDispatcher.Instance.AddEventListener(MyEventType.ClearViewData, OnClearData);

		// The view raises this event each time it is entered; OnEnterEPGView starts loading from
		// there.
		mView.OnEnterViewEventHandler += OnEnterEPGView;

		EventDispatcher.Instance.AddEventListener(MyEventType.EPGViewHAEvent, EPGViewHAEvent);
		EventDispatcher.Instance.AddEventListener(MyEventType.V013HAEventType1, V013ViewTypeChannel);
		EventDispatcher.Instance.AddEventListener(MyEventType.UpdateHistoryPanel, UpdateHistoryPanel);
		EventDispatcher.Instance.AddEventListener(MyEventType.ClearAllHistoryData, ClearAllHistoryData);
		EventDispatcher.Instance.AddEventListener(MyEventType.SetEPGcategoryId, SetEPGcategoryId);
	}

	/// <summary>
	/// Mirror of OnAwakeEvent. A listener added there must also be removed here, or the dispatcher
	/// keeps holding a handler of the destroyed presenter.
	/// </summary>
	protected override void OnDestroy() {
		EventDispatcher.Instance.RemoveEventListener(MyEventType.StartUpApp, StartUpApp);

		EventDispatcher.Instance.RemoveEventListener(MyEventType.GetFirstRootCategories, OnGetFirstRootCategories);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.GetFirstRootCategoriesFailed, OnGetFirstRootCategoriesFailed);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.GetIntentCategoryInfo, OnGetIntentCategoryInfo);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.GetIntentCategoryInfoFailed, OnGetIntentCategoryInfoFailed);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.GetRootCategoryInfo, OnGetRootCategoryInfo);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.GetRootCategoryInfoFailed, OnGetRootCategoryInfoFailed);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.PreLoadColumnPic, PreLoadColumnPic);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.GetColumnRecommendVodList, OnGetRecommendVodList);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.GetColumnRecommendVodListFailed, OnGetRecommedVodListFailed);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.GetMoreRecommend, OnGetMoreRecommend);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.GetMoreRecommendFailed, OnGetMoreRecommedFailed);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.GetVodList, OnGetVodList);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.GetVodListFailed, OnGetVodListFailed);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.GetLocalVideos, OnGetLocalVideos);

		EventDispatcher.Instance.RemoveEventListener(MyEventType.SendGetVodListRequest, SendGetVodListRequest);

		EventDispatcher.Instance.RemoveEventListener(MyEventType.ClearViewData, OnClearData);

		mView.OnEnterViewEventHandler -= OnEnterEPGView;
		EventDispatcher.Instance.RemoveEventListener(MyEventType.EPGViewHAEvent, EPGViewHAEvent);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.V013HAEventType1, V013ViewTypeChannel);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.UpdateHistoryPanel, UpdateHistoryPanel);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.ClearAllHistoryData, ClearAllHistoryData);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.SetEPGcategoryId, SetEPGcategoryId);
	}

	/// <summary>
	/// These listeners exist only while the view is enabled: account refresh, back key, touchpad
	/// swipes and history data. OnDisableEvent removes them one for one.
	/// </summary>
	protected override void OnEnableEvent() {
		base.OnEnableEvent();
		EventDispatcher.Instance.AddEventListener(MyEventType.AccountUpdate, UpdateAccount);
		EventDispatcher.Instance.AddEventListener(MyEventType.ReturnToPrevious, ReturnToPrevious);
		// A right swipe shows the previous page and a left swipe the next. They are unregistered
		// in the same pairing.
		PluginsTools.PluginsHvrInputManager.RegisterOnTouchpadSwipeRight(ShowPreviousPage);
		PluginsTools.PluginsHvrInputManager.RegisterOnTouchpadSwipeLeft(ShowNextPage);
		// History fetch results only update the panel while the view is enabled.
		EventDispatcher.Instance.AddEventListener(MyEventType.GetHistoryPanelData, OnGetHistoryPanelData);
		EventDispatcher.Instance.AddEventListener(MyEventType.GetHistoryPanelDataFailed, OnGetHistoryPanelDataFailed);
	}

	/// <summary>
	/// Clearing columnCallIndex here means a VOD page reply that arrives while the view is disabled
	/// fails the token match in OnGetVodList and is ignored.
	/// </summary>
	protected override void OnDisableEvent() {
		base.OnDisableEvent();
		EventDispatcher.Instance.RemoveEventListener(MyEventType.AccountUpdate, UpdateAccount);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.ReturnToPrevious, ReturnToPrevious);
		PluginsTools.PluginsHvrInputManager.UnRegisterOnTouchpadSwipeRight(ShowPreviousPage);
		PluginsTools.PluginsHvrInputManager.UnRegisterOnTouchpadSwipeLeft(ShowNextPage);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.GetHistoryPanelData, OnGetHistoryPanelData);
		EventDispatcher.Instance.RemoveEventListener(MyEventType.GetHistoryPanelDataFailed, OnGetHistoryPanelDataFailed);
		columnCallIndex = null;
	}

	#region StartUpApp
	private void StartUpApp(IEventParams IE) {
	}
	#endregion

	#region OnHisroryPanelEvent
    /// <summary>
    /// Click handler that UpdateHistoryPanel attaches to the history panel. It expects an
    /// AggregationPlayHistory, reports ONPAUSE for the EPG page and a play-detail event with the
    /// history source, then preloads play data and swaps to the play view. An item that fails the
    /// compat filter is only logged.
    /// </summary>
    private void OnHistoryPosterGridClickVideo(object obj)
	{
		if (obj == null)
		{
            VRLogger.LogError("OnHistoryPosterGridClickVideo obj is null");
			return;
		}
        AggregationPlayHistory video = obj as AggregationPlayHistory;
        if (video == null)
        {
            VRLogger.LogError("OnHistoryPosterGridClickVideo video is null");
			return;
		}
        VRLogger.LogDebug("OnHistoryPosterGridClickVideo");
        EventDispatcher.Instance.DispatchEvent(MyEventType.EPGViewHAEvent, new ObjectEventParam(PageViewStatusEnum.ONPAUSE));

        VRLogger.LogDebug("{Info} contentId = " + video.vodId);
        AndroidJavaObject pvAjo = new PlayDetailEvent(PageViewStatusEnum.ONRESUME, video.vodId,
		                                              HAHelper.GetPlaySourceType(PlaySource.History)).AjObj;
        HACaller.CallPVEvent(pvAjo);

        // The compatibility check uses the brief info built from the history record, so only
        // records that pass it open the play view.
        AlvoviaModel.VodBriefInfo briefInfo = video.GetVodBriefInfo();
        if (Utils.IsPassCompatInfoFilter(briefInfo.compat))
        {
            PlayViewPreRequestTask.PreLoadPlayViewData(briefInfo);

            // Both the VOD brief info and the history record reach the play view through events
            // raised in the open callback given to SwitchToPlayView.
            switchPlayViewAction = () =>
            {
                EventDispatcher.Instance.DispatchEvent(MyEventType.SetOnlinePlayModelData, new ObjectEventParam(briefInfo));
                EventDispatcher.Instance.DispatchEvent(MyEventType.SetPlayViewHistoryData, new ObjectEventParam(video));
            };
            SwitchToPlayView(switchPlayViewAction);
        }
        else
        {
            VRLogger.Log(TAG + "briefInfo is null or not pass compatInfo.");
        }
	}

    /// <summary>
    /// The play view is opened from CloseView's callback, so opening follows the EPG close. The
    /// action is passed on to OpenView.
    /// </summary>
    void SwitchToPlayView(System.Action action)
    {
        UIMgr.Instance.CloseView(AllView.EPGView, () => {
            UIMgr.Instance.OpenView(AllView.PlayView,null, action);
        });
    }

    private void ShowNextPage()
    {
        mView.SwitchToNextPage();
    }

    private void ShowPreviousPage()
    {
        mView.SwitchToPreviousPage();
    }

    /// <summary>
    /// The back key on this screen opens an exit confirmation notice instead of going back to
    /// another view.
    /// </summary>
    private void ReturnToPrevious(IEventParams IE)
    {
        UIMgr.Instance.OpenView(AllView.NoticeView, new NoticeParams("IsExit", AppQuitOrBackstage.QuitAndHa, null, "OK", "Cancel", true));
    }

    /// <summary>
    /// A successful history fetch re-dispatches UpdateHistoryPanel, which rebuilds the panel from
    /// HistoryPresenter.
    /// </summary>
    private void OnGetHistoryPanelData(IEventParams IE)
    {
        VRLogger.LogWarning(TAG + "OnGetHistoryPanelData get history data success.");
        EventDispatcher.Instance.DispatchEvent(MyEventType.UpdateHistoryPanel);
    }

    private void OnGetHistoryPanelDataFailed(IEventParams IE)
    {
        VRLogger.LogWarning(TAG + "OnGetHistoryPanelDataFailed get history data failed.");
    }

	#endregion

    #region OnEPGViewEvent
    

    /// <summary>
    /// Entry point when the view opens. If login has not succeeded, it calls
    /// OnGetFirstRootCategories directly with the data the model already holds. If login has
    /// succeeded, it requests first-level categories from the network only when none are loaded
    /// yet, and the reply comes back through the GetFirstRootCategories event. In both cases it
    /// then refreshes the account, the history panel and the resume analytics.
    /// </summary>
    private void OnEnterEPGView()
	{
		firstEnter = true;

		if(!LoginManager.Instance.IsLoginSuccessed) {
			OnGetFirstRootCategories(null);
			EventDispatcher.Instance.DispatchEvent(MyEventType.PersonalCenterNoLogin);
		} else {
			EventDispatcher.Instance.DispatchEvent(MyEventType.PersonalCenterLoginSuccess);
			if(mModel.FirstRootCategories == null) {
				mModel.GetFirstRootCategories(DataFromKeys.From_Network);
				UIMgr.Instance.LoadingShow("RequestingCatalogInfo");
			}
		}
        // The three events are dispatched on every entry. The ONRESUME status is accepted by
        // EPGViewHAEvent only when nextOnResume expects that status.
        EventDispatcher.Instance.DispatchEvent(MyEventType.AccountUpdate);
        EventDispatcher.Instance.DispatchEvent(MyEventType.UpdateHistoryPanel);
        EventDispatcher.Instance.DispatchEvent(MyEventType.EPGViewHAEvent, new ObjectEventParam(PageViewStatusEnum.ONRESUME));
	}

    /// <summary>
    /// When HistoryPresenter has no online history (a NullAble result), null goes to the view.
    /// Otherwise the list is wrapped together with the click handler that opens playback.
    /// </summary>
    private void UpdateHistoryPanel(IEventParams IE)
    {
        VRLogger.Log(TAG + "UpdateHistoryPanel.");
        HistoryPanelData historyPanelData = null;
        if (!(HistoryPresenter.GetOnlineHistoryData() is NullAble))
        {
            historyPanelData = new HistoryPanelData();
            historyPanelData.OnClickBtnToPlayVideo = OnHistoryPosterGridClickVideo;
            historyPanelData.videolistData = HistoryPresenter.GetOnlineHistoryDataList();
        }
        mView.UpdateHistoryPanel(historyPanelData);
    }

    void ClearAllHistoryData(IEventParams IE)
    {
        VRLogger.Log(TAG + "ClearAllHistoryData.");
        HistoryPresenter.DeleteAllHistoryRecord(null);
    }

    /// <summary>
    /// Reads the nickname, avatar URL, login state and VIP level from the platform utilities and
    /// pushes them to the view in one call.
    /// </summary>
    private void UpdateAccount(IEventParams IE)
    {
        VRLogger.Log(TAG + "UpdateAccount.");
        string nickName = AbstractPlatformUtils.GetPlatformUtils().GetAccountInfo("getNickName");
        string headPicUrl = AbstractPlatformUtils.GetPlatformUtils().GetAccountInfo("getHeadPicUrl");
        bool isLogin = AbstractPlatformUtils.GetPlatformUtils().HasUserLogin();
        string level = AbstractPlatformUtils.GetPlatformUtils().GetVip();
        mView.UpdateAccountInfo(nickName, headPicUrl, level, isLogin);
    }
    

    /// <summary>
    /// Resets the intent and selection state, the model data and the view panels, in that order.
    /// OnNetWorkRetry dispatches the event that runs this before logging in again.
    /// </summary>
    private void OnClearData(IEventParams IE)
    {
        ClearIntentData();
        mModel.ClearData();
        mView.InitPanelData();
    }

    /// <summary>
    /// With currentColumnId null, EPGViewHAEvent returns early until a column is clicked again. The
    /// paging counters restart here; a column click later sets curRecmPageNum to 2.
    /// </summary>
    private void ClearIntentData()
    {
        mModel.ClearIntentData();
        mView.ResetPoster();
        currentCategoryId = null;
        currentColumnId = null;
        curRecmPageNum = 0;
        curOffset = 0;
    }
    #endregion

    #region Private
    /// <summary>
    /// Unity focus message. Losing focus reports background analytics; regaining focus does
    /// nothing.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus) 
        {
            return;
        }
        AppQuitOrBackstage.BackstageHa();
    }

    /// <summary>
    /// Page-view analytics for the current column. It returns early until root category info, a
    /// selected column and first-level categories all exist. It also skips the local and online
    /// placeholder columns, and any status that is not the expected next one. The reported page
    /// number is one-based, so view page 0 is sent as "1".
    /// </summary>
    private void EPGViewHAEvent(IEventParams ie)
    {
        if (ie == null || mModel.RootCategoryInfo == null || currentColumnId == null || mModel.FirstRootCategories == null)
        {
            VRLogger.Log("HA: EPGViewHAEvent null");
            return;
        }

        if (InLocalColumn())
        {
            return;
        }

        // Every dispatch of this event in this file wraps a PageViewStatusEnum in an
        // ObjectEventParam.
        var status = (PageViewStatusEnum)(ie as ObjectEventParam).value;
        // Example: once a status with value 1 is accepted, nextOnResume is false, so a repeated
        // value 1 is rejected until a value 0 arrives.
        if ((int)status != (nextOnResume ? 1 : 0))
        {
            VRLogger.Log(TAG + "HA: status not match!");
            return;
        }

        VRLogger.Log("HA: START EPGViewHAEvent");
        nextOnResume = !nextOnResume;

        AndroidJavaObject pvAjo = new EGPViewEvent(status, HAHelper.currentHACategoryId, currentColumnId,
                                                  (mView.GetCurPageNum() + 1).ToString()).AjObj;
        HACaller.CallPVEvent(pvAjo);
        VRLogger.Log("HA: END EPGViewHAEvent");
    }

    /// <summary>
    /// Channel analytics. It builds one ContListChannel describing the current column and its
    /// displayed items, serialises it as a JSON array, and sends it with the category name, id and
    /// one-based category position.
    /// </summary>
    private void V013ViewTypeChannel(IEventParams ie)
    {
        if (InLocalColumn())
        {
            return;
        }

        VRLogger.LogDebug("HA: V013HAEvent, type 1 start");
        V013StructChannel structChannel = new V013StructChannel();
        ContListChannel cont = new ContListChannel();

        cont.categoryID = currentColumnId;
        cont.categoryPos = GetColumnIndex();
        cont.categoryTemp = currentColumnTemplate;
        cont.content = GetContentList();

        structChannel.contList = new ContListChannel[1] {cont};
        VRLogger.LogDebug("{Info} contentList = " + JsonUtility.ToJson(structChannel.contList));
        VRLogger.LogDebug("{Info} pagePos = " + GetCategoryIndex(currentCategoryId));
        AndroidJavaObject v013Ajo = new V013Display(((int)V013ViewType.CHANNEL).ToString("D"),
                                                                                     StringTools.ToJsonArray(structChannel.contList),
                                                                          currentCategoryName, currentCategoryId,
                                                                          GetCategoryIndex(currentCategoryId), null).AjObj;
        HACaller.CallAnalyticsEvent(v013Ajo);

        VRLogger.LogDebug("HA: V013HAEvent, type 1 end");
    }

    /// <summary>
    /// The view's column position as a string, with no offset added. GetCategoryIndex, by contrast,
    /// is one-based.
    /// </summary>
    private string GetColumnIndex()
    {
        return mView.GetCurColumnPos().ToString();
    }

    /// <summary>
    /// Linear search of HAHelper.curCategoryList, which CreateFirstRootCategoriesData fills. It
    /// returns the one-based position as a string, or null when the id is absent. Example: for the
    /// list [A, B, C], id B gives "2". PreloadNeighbourCatelog parses this value and stops when it
    /// is null.
    /// </summary>
    private string GetCategoryIndex(string currentCategoryId) 
    {
        List<CatalogBrief> catalogList = HAHelper.curCategoryList;
        for (int i = 0; i < catalogList.Count; ++i)
        {
            if (String.Equals(currentCategoryId, catalogList[i].catalogId))
            {
                return (i + 1).ToString();
            }
        }

        VRLogger.LogError("HA: cann't GetCategoryIndex");
        return null;
    }

    /// <summary>
    /// One entry per displayed item, in the form "vodId|algId|posN", where N is the one-based
    /// global position. Example: VOD "v1" with algorithm id "a9" at global position 3 gives
    /// "v1|a9|pos4". Adverts use their advertId with an empty algId, other items an empty id, and
    /// the local column returns null.
    /// </summary>
    private string[] GetContentList()
    {
        if (currentColumnId == "LOCAL_VIDEO_CATEGORY")
        {
            return null;
        }

        List<PageItem> pageItemDatas = mView.GetCurDispItems();
        VRLogger.LogDebug("HA: pageItemDatas count: " + pageItemDatas.Count);
        string[] contentList = new string[pageItemDatas.Count];
        for (int i = 0; i < pageItemDatas.Count; ++i)
        {
            VodBriefInfo video = pageItemDatas[i].Data.ItemData as VodBriefInfo;
            string vodId, algId;
            if (video == null)
            {
                Advert advert = pageItemDatas[i].Data.ItemData as Advert;
                vodId = advert == null ? string.Empty : advert.advertId;
                algId = string.Empty;
            }
            else
            {
                vodId = video.vodId;
                algId = video.algId;
            }
            // 这里是个特殊处理, 改用  mView.GetCurDispItemGlobalPos 方法获取焦点项的Position，而不是WaterFallHandler.GetDispItemGlobalPos
            var sb = new StringBuilder();
            sb.Append(vodId).Append("|").Append(algId).Append("|pos").Append(mView.GetCurDispItemGlobalPos(pageItemDatas[i]) + 1);
            contentList[i] = sb.ToString();
        }

        VRLogger.LogDebug("{Info} content = " + contentList);
        return contentList;
    }

    /// <summary>
    /// One-based global position of the displayed VOD with the given id. The scan ends with null at
    /// the first item that is not a VodBriefInfo, and also returns null when no VOD matches.
    /// </summary>
    private string GetContentIndex(string currentVodId)
    {
        List<PageItem> pageItemDatas = mView.GetCurDispItems();
        for (int i = 0; i < pageItemDatas.Count; ++i)
        {
            VodBriefInfo vod = pageItemDatas[i].Data.ItemData as VodBriefInfo;
            if (vod == null)
            {
                return null;
            }
            if (String.Equals(currentVodId, vod.vodId))
            {
                // 这里是个特殊处理, 改用  mView.GetCurDispItemGlobalPos 方法获取焦点项的Position，而不是WaterFallHandler.GetDispItemGlobalPos
                return (mView.GetCurDispItemGlobalPos(pageItemDatas[i]) + 1).ToString();
            }
        }

        VRLogger.LogError("HA: cann't GetContentIndex");
        return null;
    }

    /// <summary>
    /// True for the two synthetic columns, which have no server content; the analytics handlers
    /// return early for them.
    /// </summary>
    private bool InLocalColumn()
    {
        return currentColumnId == "LOCAL_VIDEO_CATEGORY" || currentColumnId == ONLINE_COLUMN_ID;
    }

    /// <summary>
    /// Stores the intent category id on the model after clearing the previous selection.
    /// OnGetFirstRootCategories later sees a non-empty CategoryId and requests the intent category.
    /// </summary>
    void SetEPGcategoryId(IEventParams ie)
    {
        if (ie == null)
        {
            return;
        }
        ClearIntentData();
        string epgCategoryID = (ie as StringEventParam).value;
        mModel.CategoryId = epgCategoryID;
    }
    #endregion

    #region RootCategory And Column Data
    /// <summary>
    /// With an intent category id set, it shows loading and requests the intent info; the reply
    /// arrives at OnGetIntentCategoryInfo or its failure handler. Without one, it builds the
    /// category bar at once and selects the first entry.
    /// </summary>
    private void OnGetFirstRootCategories(IEventParams IE) {
		VRLogger.Log(TAG + "OnGetFirstRootCategories");
		mView.HideNoNetTip();
		if(!string.IsNullOrEmpty(mModel.CategoryId)) {
			UIMgr.Instance.LoadingShow(StringResource.Get("RequestingColumnInfo"));
			mModel.GetIntentRootCategInfo(numOfColumns, DataFromKeys.From_Network);
		} else {
			UIMgr.Instance.LoadingHide();
			RefreshCategoryList(false);
		}
	}

	/// <summary>
    /// 当目录和栏目数据同时更新失败
	/// </summary>
    /// <param name="IE"></param>
	private void OnGetFirstRootCategoriesFailed(IEventParams IE) {
        VRLogger.Log("glog : OnGetFirstRootCategoriesFailed " + mModel.FirstRootCategories.retCode.ToString());
        // The reload from cache is reported through the same success and failure events, so it
        // runs through this handler again.
        if (mModel.FirstRootCategories.retCode == CACHE_NOT_EXPIRE_CODE)
        {
            mModel.GetFirstRootCategories(DataFromKeys.From_Cache);
            return;
        }
        UIMgr.Instance.LoadingHide();

        // xml解析错误或者请求目录数据错误 只显示 通过栏目分类btn
        List<PageItemData> catalogList = new List<PageItemData>();
        catalogList.Add(GetManualOnlineFirstRootCategory());
        mView.UpdateFirstRootCategoryList(catalogList);
        mView.FirstRootCategoryListSelectAtIndex(0, true);
	}

    /// <summary>
    /// Intent info arrived. The category bar is rebuilt with the intent category included, and the
    /// bar selects that category's index.
    /// </summary>
    private void OnGetIntentCategoryInfo(IEventParams ie)
    {
        UIMgr.Instance.LoadingHide();
        RefreshCategoryList(true);
    }

    /// <summary>
    /// On a not-expired code, the request is re-issued from cache. Otherwise the bar is built
    /// without the intent category and a toast explains the failure.
    /// </summary>
    private void OnGetIntentCategoryInfoFailed(IEventParams ie)
    {
        Model.BaseResult errorCode = (Model.BaseResult)(ie as ObjectEventParam).value;
        VRLogger.Log(TAG + " OnGetIntentCategoryInfoFailed: " + errorCode.retCode);
        if (errorCode.retCode == CACHE_NOT_EXPIRE_CODE)
        {
            mModel.GetIntentRootCategInfo(numOfColumns, DataFromKeys.From_Cache);
            return;
        }
        RefreshCategoryList(false);

        // Codes meaning the category or its content is missing show "CategoryNotExist"; every
        // other code shows "SystemError".
        if (errorCode.retCode == CATEGORY_CACHE_NOT_EXIST || errorCode.retCode == COLUMN_CACHE_NOT_EXIST ||
            errorCode.retCode == COLUMN_NOT_EXIST || errorCode.retCode == WAY_NOT_EXIST
            || errorCode.retCode == SERACH_ERROR || errorCode.retCode == FITER_CACHE_NOT_EXIST)
        {
            ToastView.ShowToast(StringResource.Get("CategoryNotExist"));
        }
        else
        {
            ToastView.ShowToast(StringResource.Get("SystemError"));
        }
    }

	//////////////////////////
	// Category List
	//////////////////////////
	private void OnFirstRootCategoryChange(string categoryId) {
        VRLogger.LogDebug("{Info} leaving_catelogId = " + currentCategoryId);
        currentCategoryId = categoryId;
        VRLogger.LogDebug("{Info} catelogId = " + categoryId);
		if(categoryId.Equals("LOCAL_VIDEO_CATEGORY")) {
			ChangeToLocalVideoList();
			mView.CleanPosterGridList();
			return;
		}

		mView.CleanPosterGridList();

		VRLogger.LogDebug(TAG + "OnFirstRootCategoryChange EPGCacheManager.Instance.RemainRequestCount++");
		// Raised once for each of the two requests issued here. PreLoadColumnPic and
		// PreloadCatalog lower it, and the image batch preload only runs when it is back at zero.
		EPGCacheManager.Instance.RemainRequestCount++;
		mModel.GetRootCategInfo(currentCategoryId, numOfColumns, DataFromKeys.From_LocalCache);

		RefreshColumnInfo();
        // 记下栏目的号
		EPGCacheManager.Instance.RemainRequestCount++;
		UIMgr.Instance.LoadingShow("RequestingColumnInfo");
		posterGridListDataCallIndex = mModel.GetRootCategInfo(currentCategoryId, numOfColumns, DataFromKeys.From_Network);
		VRLogger.LogDebug("REQUESTING_COLUMN_INFO callIndex: "+posterGridListDataCallIndex);
	}

	/// <summary>
	/// A network column-info reply, tagged with a long call index. Stale replies are ignored. A
	/// current reply redraws the columns and then starts preloading the neighbouring categories.
	/// </summary>
	private void OnGetRootCategoryInfo(IEventParams IE)
    {
        long callIndex = (IE as LongEventParam).value;
		mView.HideNoNetTip();

		if(posterGridListDataCallIndex != callIndex)
        {
			VRLogger.Log(TAG + "OnGetRootCategoryInfo return");
			return;
		}

		UIMgr.Instance.LoadingHide();

		RefreshColumnInfo();

	    PreloadNeighbourCatelog();
	}

	// NetRetry
	private void OnGetRootCategoryInfoFailed(IEventParams IE)
    {
        RootCategoryInfo categoryInfo = (RootCategoryInfo)(IE as ObjectEventParam).value;
        VRLogger.LogDebug("OnGetRootCategoryInfoFailed: " + categoryInfo);
        int errorCode = categoryInfo == null ? -999 : Utils.GetErrorCode(categoryInfo);
        VRLogger.Log("OnGetRootCategoryInfoFailed : " + errorCode);
        EventDispatcher.Instance.DispatchEventOnce(MyEventType.SetDataLoadedOrInterrupt);

		if(errorCode == CACHE_NOT_EXPIRE_CODE)
        {
			LoadCatagoryFromAlvovia(categoryInfo);
			return;
		}

		UIMgr.Instance.LoadingHide();
		// 本地仍有缓存时不显示错误提示
		if(mModel.HasLocalCache || (categoryInfo != null && categoryInfo.catalog.catalogId != currentCategoryId)) {
			return; 
		}

		mView.CleanPosterGridList();
		if(currentCategoryIdIsFirst) {
			HandleErrorFirstCategory(errorCode);
		} else {
			HandleError(errorCode);
		}
	}

	/// <summary>
	/// Handles a not-expired failure in four cases. For another category, either finish the preload
	/// from local cache or reload that category from cache without storing a token. For the current
	/// category, either use the local cache or reload from cache and store the token so
	/// OnGetRootCategoryInfo accepts the result.
	/// </summary>
	private void LoadCatagoryFromAlvovia(RootCategoryInfo tempInfo)
    {
		if(tempInfo.catalog.catalogId != currentCategoryId) {
			// 当缓存数据如果不是当前栏目，又有缓存则预加载数据
			if(tempInfo.HasLocalCache()) {
				PreloadCatalog();
			} else {
				VRLogger.LogDebug("Preload from alvovia cache.");
				mModel.GetRootCategInfo(tempInfo.catalog.catalogId, numOfColumns, DataFromKeys.From_Cache);
			}
		} else {
			// 当缓存数据如果是当前栏目，进入栏目数据数据获取流程
			if(mModel.HasLocalCache) {
				PreloadCatalog();
			} else {
                VRLogger.LogDebug(TAG + "OnGetRootCategoryInfoFailed EPGCacheManager.Instance.RemainRequestCount++");
				posterGridListDataCallIndex = mModel.GetRootCategInfo(currentCategoryId, numOfColumns, DataFromKeys.From_Cache);
			}
		}
	}

	/// <summary>
	/// Lowers the pending request counter for the request that ended here, clears the no-network
	/// tip and loading, then preloads the neighbouring categories as a successful reply would.
	/// </summary>
	private void PreloadCatalog()
	{
		EPGCacheManager.Instance.RemainRequestCount--;
		VRLogger.Log("OnGetRootCategoryInfoFailed: Has local cache.");
		mView.HideNoNetTip();
		UIMgr.Instance.LoadingHide();
		PreloadNeighbourCatelog();
	}

	// 错误显示
	private void HandleErrorFirstCategory(int errorCode)
    {
		List<PageItemData> columnDatas = new List<PageItemData>();
		columnDatas.Add(GetLocalVideoColumnData());
		mView.UpdateColumnListData(columnDatas);
		mView.SelectColomnItemByIndex(0, true);
        if (AlvoviaModel.PublicErrorCode.IsPublicErrorCode(errorCode))
        {
            ToastView.ShowToast(Utils.GetTipsByRetCode(errorCode));
		} else if (errorCode == COLUMN_CACHE_NOT_EXIST || errorCode == CATEGORY_CACHE_NOT_EXIST ||
			errorCode == COLUMN_NOT_EXIST || errorCode == WAY_NOT_EXIST
			|| errorCode == SERACH_ERROR || errorCode == FITER_CACHE_NOT_EXIST) {
			ToastView.ShowToast(StringResource.Get("ColumnNotExist"));
		} else {
			mView.ShowPageFailToast();
		}
	}

	/// <summary>
	/// Other categories show the error inside the grid. The public-error tip and the no-network tip
	/// both take OnGetRootCategoryInfoRetry, which re-runs the category change.
	/// </summary>
	private void HandleError(int errorCode)
    {
        if (AlvoviaModel.PublicErrorCode.IsPublicErrorCode(errorCode))
        {
            mView.ShowPublicErrorTip(errorCode, OnGetRootCategoryInfoRetry);
		} else if (errorCode == COLUMN_CACHE_NOT_EXIST || errorCode == CATEGORY_CACHE_NOT_EXIST ||
			errorCode == COLUMN_NOT_EXIST || errorCode == WAY_NOT_EXIST
			|| errorCode == SERACH_ERROR || errorCode == FITER_CACHE_NOT_EXIST) {
			mView.ShowNoContentTip(StringResource.Get("ColumnNotExist"));
		} else {
			mView.ShowNoNetTip(StringResource.Get("Retry"), OnGetRootCategoryInfoRetry);
		}
	}

	/// <summary>
	/// Handles column info loaded for preloading. The counter is lowered before any check, so even
	/// a null reply counts as finished. Each column's content becomes lightweight preload items.
	/// The view turns these into image URL, width and height lists, which are appended to the
	/// shared EPGCacheManager lists.
	/// </summary>
	private void PreLoadColumnPic(IEventParams IE)
    {
		EPGCacheManager.Instance.RemainRequestCount--;
		VRLogger.LogDebug(TAG + "EPGCacheManager.Instance.RemainRequestCount--: " + EPGCacheManager.Instance.RemainRequestCount);
		object value = (IE as ObjectEventParam).value;
		if(value == null) {
			VRLogger.LogError(TAG +"PreLoadColumnPic: value == null");
			return;
		}

		var tempCatelogInfo = (RootCategoryInfo)(IE as ObjectEventParam).value;

		if (tempCatelogInfo == null || tempCatelogInfo.catalog == null || tempCatelogInfo.catalog.columnList == null)
		{
			VRLogger.LogError(TAG +"PreLoadColumnPic: null CatelogInfo");
			return;
		}
		VRLogger.LogDebug(TAG + "PreLoadColumnPic,catalog name: "+tempCatelogInfo.catalog.catalogName);

		// 后台加载文件列表
		List<string> urlList = EPGCacheManager.Instance.UrlList;
		List<string> urlWidth = EPGCacheManager.Instance.UrlWidth;
        List<string> urlHeight = EPGCacheManager.Instance.UrlHeight;
        int len = tempCatelogInfo.catalog.columnList.Length;
		for (int i = 0; i < len; ++i)
		{
            RootCategInfo colInfo = tempCatelogInfo.catalog.columnList[i];
            List<PageItemData> posterComDatas = CreatePosterGridListData(colInfo.content, true);
			if(posterComDatas == null)
			{
				VRLogger.LogError(TAG +"PreLoadColumnPic: posterComDatas == null");
				// This return ends the whole method, so later columns and the batch check are
				// skipped for this reply.
				return;
			}
			VRLogger.LogDebug(TAG + "PreLoadColumnPic, columnName: "+ colInfo.columnName+ " | column vod count: "+colInfo.content.Length);
			// The three returned lists run in parallel: URLs, widths and heights. They are
			// appended together so indexes stay aligned in the shared lists.
			List<string>[] lists = mView.PreloadGridListData(posterComDatas, colInfo.template, false);
			urlList.AddRange(lists[0]);
			urlWidth.AddRange(lists[1]);
			urlHeight.AddRange(lists[2]);
		}

		// The batch goes to ImagePools only when no request remains and the data belongs to a
		// non-selected category. The lists are then cleared. Otherwise URLs keep accumulating for
		// a later batch.
		if(EPGCacheManager.Instance.RemainRequestCount == 0 && urlList != null
			&& tempCatelogInfo.catalog.catalogId != currentCategoryId)
		{
			VRLogger.LogWarning(TAG + "PreLoadColumnPic, total count: " + urlList.Count);
			ImagePools.Instance.PreloadImage(urlList, urlWidth, urlHeight);
			urlList.Clear();
			urlWidth.Clear();
            urlHeight.Clear();
		}
		else
		{
			VRLogger.LogDebug(TAG + "EPGCacheManager.Instance.RemainRequestCount:" + EPGCacheManager.Instance.RemainRequestCount
				+ " | urlList == null : " + (urlList == null) + " | tempCatelogInfo.catalog.catalogId:"
				+ tempCatelogInfo.catalog.catalogId + " | currentCategoryId: " + currentCategoryId
				);
		}
	}

	/// <summary>
	/// Rebuilds the column list from the model's current RootCategoryInfo. A null result leaves the
	/// view unchanged; otherwise the first column is selected.
	/// </summary>
	public void RefreshColumnInfo()
    {
		VRLogger.LogDebug("RefreshColumnInfo");
		List<PageItemData> columnListData = CreateRootCategoryInfo(mModel.RootCategoryInfo);
		if(columnListData == null) {
			VRLogger.Log("columnListData==null");
			return;
		}
		mView.UpdateColumnListData(columnListData);
		mView.SelectColomnItemByIndex(0, true);
	}

	/// <summary>
	/// Preloads the categories on either side of the current one. Both counter increments happen
	/// before either request, so an early reply cannot bring the counter to zero too soon. Example:
	/// five categories with the current one at "3" gives index 2, which preloads indexes 1 and 3.
	/// The first category preloads only the next one, the last only the previous one.
	/// </summary>
	private void PreloadNeighbourCatelog()
    {
		// preload
		int curCatelogIndex = 0;
		if(!int.TryParse(GetCategoryIndex(currentCategoryId), out curCatelogIndex)) {
			return;
		}
		--curCatelogIndex; // 角标需要
		int preIndex = curCatelogIndex - 1;
		int afterIndex = curCatelogIndex + 1;
		if(preIndex >= 0) {
			VRLogger.LogDebug("PreloadRootCategInfo, preIndex:" + preIndex);
			VRLogger.LogDebug(TAG + "PreloadNeighbourCatelog EPGCacheManager.Instance.RemainRequestCount++");
			EPGCacheManager.Instance.RemainRequestCount+=1;	// 向前预载数据栏目计数
		}
		if(afterIndex < HAHelper.curCategoryList.Count) {
			VRLogger.LogDebug("PreloadRootCategInfo, afterIndex:" + afterIndex);
			VRLogger.LogDebug(TAG + "PreloadNeighbourCatelog EPGCacheManager.Instance.RemainRequestCount++");
			EPGCacheManager.Instance.RemainRequestCount+=1;	// 向后预载数据栏目计数
		}
		// 预载相邻的栏目数据(前后各一个栏目）
		if(preIndex >= 0) {
			var preCategoryId = HAHelper.curCategoryList[preIndex];
			mModel.PreloadRootCategInfo(preCategoryId.catalogId, numOfColumns, DataFromKeys.From_Network);
		}
		if(afterIndex < HAHelper.curCategoryList.Count) {
			var afterCategoryId = HAHelper.curCategoryList[afterIndex];
			mModel.PreloadRootCategInfo(afterCategoryId.catalogId, numOfColumns, DataFromKeys.From_Network);
		}
	}

	/// <summary>
	/// The retry re-runs the full category change for the selected category, including the counter
	/// increments and both requests.
	/// </summary>
	private void OnGetRootCategoryInfoRetry(object arg1, PageItemData arg2)
    {
		OnFirstRootCategoryChange(currentCategoryId);
	}

    /// <summary>
    /// Overload without arguments for view callbacks that take no parameters.
    /// </summary>
    private void OnGetRootCategoryInfoRetry() {
        OnGetRootCategoryInfoRetry(null, null);
    }

	// 拉取文稿
    private void OnGetVodList(IEventParams IE) {
        var callIndex = (IE as StringEventParam).value;
        if (columnCallIndex != callIndex) {
            VRLogger.LogDebug("callIndex:"+callIndex);
            VRLogger.LogDebug("columnIdWhenCall:"+columnCallIndex);
            return;
        }
        curOffset += numOfVods;
        UIMgr.Instance.LoadingHide();
        List<PageItemData> posterComDatas = CreatePosterGridListData(mModel.Vodlist.content);

        VRLogger.Log(TAG + " mModel.Vodlist.hasNextPage " + mModel.Vodlist.hasNextPage);
        if (mModel.Vodlist.hasNextPage == 1)
        {
            mView.AddPosterGridListData(posterComDatas, true);
        }
        else
        {
            mView.AddPosterGridListData(posterComDatas, false);
        }
    }

    /// <summary>
    /// The error code comes from the model's Vodlist and the token from FailInfo. A not-expired
    /// code re-requests the same offset from cache before the stale check runs. After that, stale
    /// failures are ignored, page switching is re-enabled and an error is shown. Codes meaning the
    /// content is missing end paging instead of showing an error.
    /// </summary>
    private void OnGetVodListFailed(IEventParams IE)
    {
        GenericEventParam<FailInfo> param = IE as GenericEventParam<FailInfo>;
        if (param == null) 
        {
            return;
        }
        FailInfo failInfo = param.value;
        VRLogger.Log("glog : OnGetVodListFailed : " + mModel.Vodlist.retCode.ToString());
        if (mModel.Vodlist.retCode == CACHE_NOT_EXPIRE_CODE)
        {
            columnCallIndex = mModel.GetVodlist(currentColumnId, curOffset, numOfVods, DataFromKeys.From_Cache);
            return;
        }
        if (columnCallIndex != failInfo.callIndex)
        {
            VRLogger.LogDebug("callIndex:" + failInfo.callIndex);
            VRLogger.LogDebug("columnIdWhenCall:" + columnCallIndex);
            return;
        }

        RetryLater();
        UIMgr.Instance.LoadingHide();

        if (AlvoviaModel.PublicErrorCode.IsPublicErrorCode(mModel.Vodlist.retCode))
        {
            ToastView.ShowToast(Utils.GetTipsByRetCode(mModel.Vodlist.retCode));
        }
        else if (mModel.Vodlist.retCode == WAY_NOT_EXIST || mModel.Vodlist.retCode == COLUMN_NOT_EXIST
            || mModel.Vodlist.retCode == COLUMN_CONTENT_NOT_EXIST || mModel.Vodlist.retCode == FITER_CACHE_NOT_EXIST)
        {
            VRLogger.Log("glog: content not exist!");
            mView.SetHasNextPage(false); //没有文稿
        } else
        {
            mView.ShowPageFailToast();
        }
    }
    
    /// <summary>
    /// Re-enables page switching, which SendGetVodListRequest turned off while its request was
    /// pending.
    /// </summary>
    private void RetryLater() 
    {
		VRLogger.Log(TAG + "Retry later !  ");
		mView.SetCanSwitch(true);
	}
    #endregion

    #region OnCatalog
    /// <summary>
    /// Category bar click. Global index 0 marks the first category, which gets a Local Videos
    /// column and the toast-style errors. The column list and grid are cleared before the new data
    /// loads. The Recommend entry builds placeholder columns; any other entry goes through
    /// OnFirstRootCategoryChange.
    /// </summary>
    private void OnClickFirstRootCategoryButton(object sender, PageItemData userData) {

        ChannelItem item = (ChannelItem)sender;
        mView.FirstRootCategoryListSelectAtIndex(item.GlobalIndex, false);

		currentCategoryIdIsFirst = (item.GlobalIndex == 0);

		columnCallIndex = null; //切换目录禁止拉取更多文稿
		mView.ResetColumnList();
		mView.CleanPosterGridList();

        if (userData.ItemData == null)
            return;

        var categoryInfo = userData.ItemData as CatalogBrief;
        currentCategoryName = categoryInfo.catalogName;
        VRLogger.LogDebug("{Info} currentCategoryName = " + categoryInfo.catalogName);
        if (categoryInfo.catalogId == RECOMMEND_CATALOG_ID) {
            CreateOnlineWithLocalVideo();
		} else {
			OnFirstRootCategoryChange(categoryInfo.catalogId);
		}
	}

	/// <summary>
	/// Recommend entry content: an Online placeholder column and the Local Videos column, with the
	/// first one selected.
	/// </summary>
	private void CreateOnlineWithLocalVideo() {
		List<PageItemData> columnListDatas = new List<PageItemData>();
		columnListDatas.Add(GetEmptyOnlineColumnData());
		columnListDatas.Add(GetLocalVideoColumnData());
		mView.UpdateColumnListData(columnListDatas);
		mView.SelectColomnItemByIndex(0, true);
		UIMgr.Instance.LoadingHide();
	}

	/// <summary>
	/// Raised when the view needs another page. Switching is disabled until the reply.
	/// Recommendation columns page with GetMoreRecm, storing the token in the shared
	/// posterGridListDataCallIndex. Other columns call GetVodlist at curOffset.
	/// </summary>
	private void SendGetVodListRequest(object obj) {
		if(currentColumnId == "LOCAL_VIDEO_CATEGORY") {
			VRLogger.Log("gcj : is LocalVideo!");
			return;
		}
		mView.SetCanSwitch(false);
		VRLogger.Log("gcj :SendGetVodListRequest curOffset" + curOffset
			+ " mModel.GetVodlist "+ currentColumnId);
        if (currentColunmType == RECM_COLUMN_TYPE)
        {
            posterGridListDataCallIndex = mModel.GetMoreRecm(currentColumnId, curRecmPageNum, numOfVods, PicType.Both);
        }
        else
        {
            columnCallIndex = mModel.GetVodlist(currentColumnId, curOffset, numOfVods, DataFromKeys.From_Network);
        }
	}
    #endregion

    #region PosterCategory
    /// <summary>
    /// With an intent, the root category info is passed in so the intent category is placed in the
    /// bar and its index selected. Without one, the first entry is selected.
    /// </summary>
    private void RefreshCategoryList(bool hasIntent)
    {
		if(hasIntent)
        {
			mView.UpdateFirstRootCategoryList(CreateFirstRootCategoriesData(mModel.FirstRootCategories, mModel.RootCategoryInfo));
			mView.FirstRootCategoryListSelectAtIndex(intentCatagoryIndex, true);
		} else {
			mView.UpdateFirstRootCategoryList(CreateFirstRootCategoriesData(mModel.FirstRootCategories));
			mView.FirstRootCategoryListSelectAtIndex(0, true);
		}
	}

    /// <summary>
    /// Builds the category bar. Null data gives a single Recommend entry. Otherwise incompatible
    /// categories are dropped, an empty result falls back to Recommend, and the list is capped at
    /// five. The intent category is then placed. The final entries are copied to
    /// HAHelper.curCategoryList for index lookups. Example: seven compatible categories keep the
    /// first five.
    /// </summary>
    private List<PageItemData> CreateFirstRootCategoriesData(FirstRootCategories firstRootCategories,
	                                                         RootCategoryInfo extraCategoryInfo = null)
    {
		if (firstRootCategories == null)
        {
			List<PageItemData> catalogList = new List<PageItemData>();
		    catalogList.Add(GetManualOnlineFirstRootCategory());
			//当xml解析错误或者栏目请求失败时，初始监听网络状态，同时会移除登录里的监听
		    EventDispatcher.Instance.RemoveEventListener(MyEventType.NetStatusChangeToNet, LoginManager.Instance.OnNetStatusChangeToNet);
			return catalogList;
		}

		int len = 0;
		if (firstRootCategories.catalogList != null) {
			len = (firstRootCategories.catalogList).Length;
			//当目录请求成功时，初始监听网络状态，同时会移除登录里的监听
    		EventDispatcher.Instance.RemoveEventListener(MyEventType.NetStatusChangeToNet, LoginManager.Instance.OnNetStatusChangeToNet);
		}

		List<PageItemData> catalogListDatas = new List<PageItemData>();
		for (int i = 0; i < len; ++i) {
			var compatInfo = firstRootCategories.catalogList[i].compat;
			var compatResult = AbstractPlatformUtils.GetPlatformUtils().GetCompatResult(compatInfo);
			if(!compatResult.IsCompat()) {
				continue;
			}
			
			var extraData = new Dictionary<string, object>();
			extraData.Add("catalogName", firstRootCategories.catalogList[i].catalogName);
			catalogListDatas.Add(new PageItemData(firstRootCategories.catalogList[i], extraData, OnClickFirstRootCategoryButton));
		}
		if(catalogListDatas.Count == 0) {
			catalogListDatas.Add(GetManualOnlineFirstRootCategory());
		}
		
		if(catalogListDatas.Count > MAX_CATEGORY_COUNT) {
			catalogListDatas = catalogListDatas.GetRange(0, MAX_CATEGORY_COUNT);
			Array.ConstrainedCopy(firstRootCategories.catalogList, 0, firstRootCategories.catalogList, 0, MAX_CATEGORY_COUNT);
		}
		if(extraCategoryInfo != null) {
			catalogListDatas = SetExtraRootCategory(catalogListDatas, extraCategoryInfo);
		}
		HAHelper.curCategoryList = new List<CatalogBrief>();
		for(int i = 0; i < catalogListDatas.Count; ++i) {
			// The synthetic Recommend and intent entries also carry a CatalogBrief, so every bar
			// entry gets a list slot.
			HAHelper.curCategoryList.Add(catalogListDatas[i].ItemData as CatalogBrief);
		}
		return catalogListDatas;
	}

	/// <summary>
	/// Synthetic first-level entry with RECOMMEND_CATALOG_ID and a localised name. It is shown when
	/// categories are missing or all incompatible.
	/// </summary>
	private PageItemData GetManualOnlineFirstRootCategory()
    {
		CatalogBrief catalogBrief = new CatalogBrief();
		catalogBrief.catalogId = RECOMMEND_CATALOG_ID;
		catalogBrief.catalogName = StringResource.Get("Recommond");
		var extraData = new Dictionary<string, object>();
		extraData.Add("catalogName", StringResource.Get("Recommond"));
		PageItemData catalogData = new PageItemData(catalogBrief, extraData, OnClickFirstRootCategoryButton);
		return catalogData;
	}

	/// <summary>
	/// Builds a bar entry holding only the id and name from the intent category's catalog.
	/// </summary>
	private PageItemData GetExtraRootCategory(RootCategoryInfo extraCategoryInfo)
    {
		CatalogBrief catalogBrief = new CatalogBrief() {
			catalogId = extraCategoryInfo.catalog.catalogId,
			catalogName = extraCategoryInfo.catalog.catalogName
		};
		var extraData = new Dictionary<string, object>();
		extraData.Add("catalogName", catalogBrief.catalogName);
		return new PageItemData(catalogBrief, extraData, OnClickFirstRootCategoryButton);
	}

	/// <summary>
	/// Places the intent category in the bar. When it is already present, its position becomes the
	/// index to select. When it is new, it is appended, or, if the bar already holds
	/// MAX_CATEGORY_COUNT entries, it replaces the last slot, which is selected.
	/// </summary>
	private List<PageItemData> SetExtraRootCategory(List<PageItemData> catalogListDatas,
	                                                RootCategoryInfo extraCategoryInfo)
    {
		// 目录定位判断
		bool alreadyShown = false;
		// Only the entries shown in the category bar are searched. An intent category not among
		// them counts as new.
		int briefCount = catalogListDatas.Count;
		for(int i = 0; i < briefCount; ++i) {
			CatalogBrief shownBrief = catalogListDatas[i].ItemData as CatalogBrief;
			if(shownBrief.catalogId == extraCategoryInfo.catalog.catalogId) {
				alreadyShown = true;
				intentCatagoryIndex = i;
			}
		}
		if(!alreadyShown) {
			if(catalogListDatas.Count >= MAX_CATEGORY_COUNT) {
				intentCatagoryIndex = 4;
				catalogListDatas[4] = GetExtraRootCategory(extraCategoryInfo);
			} else {
				catalogListDatas.Add(GetExtraRootCategory(extraCategoryInfo));
			}
		}
		return catalogListDatas;
	}

	/// <summary>
	/// Builds the column list for a category. Null when data is missing or no column survives the
	/// filters. The first category shows at most seven columns plus Local Videos; other categories
	/// show at most eight. HAHelper.curColumnList records the columns used for analytics.
	/// </summary>
	private List<PageItemData> CreateRootCategoryInfo(RootCategoryInfo rootCategoryInfo)
    {
		if(rootCategoryInfo == null || rootCategoryInfo.catalog == null ||
			rootCategoryInfo.catalog.columnList == null) {
			VRLogger.Log("CreateRootCategoryInfo : " +
				"rootCategoryInfo==null || rootCategoryInfo.catalog == null " +
					"|| rootCategoryInfo.catalog.columnList == null");
			return null;
		}

		var columnListDatas = GetColumnDataList(rootCategoryInfo);
		if(currentCategoryIdIsFirst) {
			columnListDatas = GetFirstColumnList(columnListDatas);
		} else {
			if(columnListDatas.Count > 8) {
				return columnListDatas.GetRange(0, 8);
			} else {
				HAHelper.curColumnList = new List<RootCategInfo>();
				for(int i = 0; i < columnListDatas.Count; ++i) {
					var data = (RootCategInfo)columnListDatas[i].ItemData;
					HAHelper.curColumnList.Add(data);
				}
			}
		}

		if (columnListDatas.Count == 0) {
			VRLogger.Log("CreateRootCategoryInfo : columnListDatas.Count == 0");
			return null;
		}

		return columnListDatas;
	}

	/// <summary>
	/// Keeps only compatible columns. A recommendation column is kept regardless of content; a type
	/// 0 column only when it has at least one content item. All other column types are dropped.
	/// Example: a type 0 column with empty content is skipped.
	/// </summary>
	private List<PageItemData> GetColumnDataList(RootCategoryInfo rootCategoryInfo)
    {
		int len = rootCategoryInfo.catalog.columnList.Length;
		List<PageItemData> columnListDatas = new List<PageItemData>();
		for (int i = 0; i < len; i++)
        {
            RootCategInfo info = rootCategoryInfo.catalog.columnList[i];
			CompatInfo compatInfo = info.compat;
			CompatResult compatResult = AbstractPlatformUtils.GetPlatformUtils().GetCompatResult(compatInfo);
			if(!compatResult.IsCompat()) {
				continue;
			}
            List<PageItemData> posterComDatas = CreatePosterGridListData(info.content);
			if(info.columnType == RECM_COLUMN_TYPE || (info.columnType == 0 && posterComDatas != null && posterComDatas.Count > 0)) {
				var extraData = new Dictionary<string, object>();
				extraData.Add("columnName", info.columnName);
                extraData.Add("template", info.template);
                var columnData = new PageItemData(info, extraData, OnColumnItemClick);
                columnListDatas.Add(columnData);
            }
        }

		return columnListDatas;
	}

	/// <summary>
	/// Caps the list at seven and appends Local Videos, so the first category shows at most eight
	/// columns.
	/// </summary>
	private List<PageItemData> GetFirstColumnList(List<PageItemData> columnListDatas) {
		EventDispatcher.Instance.DispatchEventOnce(MyEventType.SetDataLoadedOrInterrupt);
		var tempColumnListDatas = new List<PageItemData>();
		// 栏目定位判断
		if(columnListDatas.Count > 7) {
			tempColumnListDatas = columnListDatas.GetRange(0, 7);
		} else {
			tempColumnListDatas = columnListDatas;
		}
		// add local video
		tempColumnListDatas.Add(GetLocalVideoColumnData());
		HAHelper.curColumnList = new List<RootCategInfo>();
		for(int i = 0; i < tempColumnListDatas.Count; ++i) {
			var data = (RootCategInfo)tempColumnListDatas[i].ItemData;
			HAHelper.curColumnList.Add(data);
		}
		return tempColumnListDatas;
	}

	/// <summary>
	/// Synthetic column with no template or content. OnColumnItemClick checks its id before
	/// touching content.
	/// </summary>
	private PageItemData GetLocalVideoColumnData()
    {
        RootCategInfo info = new RootCategInfo();
		info.columnId = "LOCAL_VIDEO_CATEGORY";
		info.columnName = StringResource.Get("LocalVideos");
		var extraData = new Dictionary<string, object>();
		extraData.Add("columnName", info.columnName);
		var columnData = new PageItemData(info, extraData, OnColumnItemClick);
		return columnData;
	}

	/// <summary>
	/// Placeholder column for the Recommend entry. Its click shows the catalog failure tip and
	/// makes no request.
	/// </summary>
	private PageItemData GetEmptyOnlineColumnData()
    {
        RootCategInfo info = new RootCategInfo();
		info.columnId = ONLINE_COLUMN_ID;
		info.columnName = StringResource.Get("Online");
		var extraData = new Dictionary<string, object>();
		extraData.Add("columnName", info.columnName);
		var columnData = new PageItemData(info, extraData, OnColumnItemClick);
		return columnData;
	}

	/// <summary>
	/// Column click. When the column changes, ONPAUSE is sent while currentColumnId still names the
	/// old column, and ONRESUME after it is updated, so each event reports its own column. Paging
	/// state is reset before the branch: local files, the online tip, a recommendation request, or
	/// the column's embedded content.
	/// </summary>
	private void OnColumnItemClick(object sender, PageItemData itemData)
    {
		ColumnItem item = (ColumnItem)sender;
		mView.SelectColomnItemByIndex(item.GlobalIndex, false);

        RootCategInfo info = (RootCategInfo)itemData.ItemData;
        if (currentColumnId != info.columnId)
        {
            VRLogger.LogDebug("{Info} leaving_columnId = " + currentColumnId);
            firstEnter = false;
            EventDispatcher.Instance.DispatchEvent(MyEventType.EPGViewHAEvent, new ObjectEventParam(PageViewStatusEnum.ONPAUSE));
        }
		// The category id for analytics is captured at column-click time.
		HAHelper.currentHACategoryId = currentCategoryId;

		currentColumnId = info.columnId;
		currentColunmType = info.columnType;
		currentColumnTemplate = info.template;
        VRLogger.LogDebug("{Info} columnId = " + currentColumnId);
		curOffset = 0;
        curRecmPageNum = 2;
		columnCallIndex = null; //禁止拉去文稿
		mView.ResetPageNum();
		mView.CleanPosterGridList();
		mView.HideNoNetTip();
		VRLogger.Log("HA: OnColumnItemClick");
		EventDispatcher.Instance.DispatchEvent(MyEventType.EPGViewHAEvent, new ObjectEventParam(PageViewStatusEnum.ONRESUME));

		if(info.columnId == "LOCAL_VIDEO_CATEGORY") {
			if(!UserAuthorityMgr.Instance.CheckStorage()) {
				UserAuthorityMgr.Instance.OpenStorageNotice(ChangeToLocalVideoList);
			} else {
				ChangeToLocalVideoList();
			}
		} else if (info.columnId == ONLINE_COLUMN_ID) {
			ShowCatelogListFailTip();
        }
		else if (info.columnType == RECM_COLUMN_TYPE) { //猜你喜欢
			UIMgr.Instance.LoadingShow("RequestingColumnInfo");
            // The first recommendation page is requested here; its reply is matched against
            // recmCallIndex.
            recmCallIndex = mModel.GetRecmVodList(currentColumnId, 0, NUM_OF_RECM_VODS, PicType.Both);
        }
        else
        {
            List<PageItemData> posterComDatas = CreatePosterGridListData(info.content);
            if (posterComDatas == null)
            {
                VRLogger.Log(TAG + " posterComDatas==null");
                return;
            }
            // Paging continues after the embedded content, because SendGetVodListRequest uses this
            // offset.
            curOffset = info.content.Length;
            mView.UpdatePosterGridListData(posterComDatas, currentColumnTemplate, false, true);
            EventDispatcher.Instance.DispatchEvent(MyEventType.V013HAEventType1);
        }
	}

	/// <summary>
	/// The tip text depends on the first-level category retCode: the public error text,
	/// "SystemError" for the listed codes, or the default retry tip. Each tip retries through
	/// OnNetWorkRetry.
	/// </summary>
	private void ShowCatelogListFailTip()
    {
		if (mModel.FirstRootCategories != null)
        {
			int errorCode = mModel.FirstRootCategories.retCode;
			if (AlvoviaModel.PublicErrorCode.IsPublicErrorCode(errorCode)) {
				mView.ShowNoNetTip(StringResource.Get("Retry"), OnNetWorkRetry, null, null, Utils.GetTipsByRetCode(errorCode));
			} else if (errorCode == WAY_NOT_EXIST || errorCode == 204108) {
				mView.ShowNoNetTip(StringResource.Get("Retry"), OnNetWorkRetry, null, null, StringResource.Get("SystemError"));
            }
            else{
				mView.ShowNoNetTip(StringResource.Get("Retry"), OnNetWorkRetry);
            }
		} else {
			mView.ShowNoNetTip(StringResource.Get("Retry"), OnNetWorkRetry);
		}
	}

    /// <summary>
    /// Without a successful login, it asks for login again. With one, it first clears all view
    /// data, then requests login again.
    /// </summary>
    private void OnNetWorkRetry(object arg1, PageItemData arg2)
    {
        VRLogger.Log(TAG + " OnNetWorkRetry Click");
        if (!LoginManager.Instance.IsLoginSuccessed)
        {
            VRLogger.Log(TAG + " OnNetWorkRetry Click DispatchEvent(MyEventType.Login)");
            EventDispatcher.Instance.DispatchEvent(MyEventType.Login, new EnumEventParam(AllView.EPGView));
        }
        else
        {
            VRLogger.Log(TAG + "OnNetWorkRetry Click mModel.FirstRootCategories == null " + (mModel.FirstRootCategories == null).ToString());
            EventDispatcher.Instance.DispatchEvent(MyEventType.ClearViewData);
            EventDispatcher.Instance.DispatchEvent(MyEventType.Login, new EnumEventParam(AllView.EPGView));
        }
    }

    private void OnNetWorkRetry() {
        OnNetWorkRetry(null, null);
    }

    /// <summary>
    /// Reloads categories unless the local column is shown, then refreshes the account, the history
    /// bookmarks and the collection cache, and reports that login succeeded.
    /// </summary>
    private void UpdateEpgView()
    {
        if (currentColumnId != "LOCAL_VIDEO_CATEGORY")
        {
            mModel.GetFirstRootCategories(DataFromKeys.From_Network);
            UIMgr.Instance.LoadingShow("RequestingCatalogInfo");
        }
        EventDispatcher.Instance.DispatchEvent(MyEventType.AccountUpdate);
        HistoryPresenter.QueryMulBookmarkFirst();
		VRLogger.Log(TAG + " OnNetWorkRetry QueryCollectionForCache  ");
        CollectionPresenter.QueryCollectionForCache();
        EventDispatcher.Instance.DispatchEvent(MyEventType.PersonalCenterLoginSuccess);
    }
    #endregion

    #region sectionC
    /// <summary>
    /// The local video token shares posterGridListDataCallIndex, so a pending column-info reply
    /// becomes stale.
    /// </summary>
    private void ChangeToLocalVideoList() {
		UIMgr.Instance.LoadingShow("RefreshingLocalVideos");
		posterGridListDataCallIndex = mModel.GetLocalVideos();
	}

	/// <summary>
	/// Local video list ready. An empty list shows the no-content tip and still passes the null
	/// item list to the view, using template "-100". The video settings are refreshed from the same
	/// data.
	/// </summary>
	private void OnGetLocalVideos(IEventParams IE)
    {
        long callIndex = (IE as LongEventParam).value;
		VRLogger.Log(TAG + " mModel.LocalVideos: " + (mModel.LocalVideos.data == null ? 0 : mModel.LocalVideos.data.Length));
		if(posterGridListDataCallIndex != callIndex) {
			return;
		}
		UIMgr.Instance.LoadingHide();

		if(mModel.LocalVideos.data == null || mModel.LocalVideos.data.Length == 0) {
			mView.ShowNoContentTip(StringResource.Get("NoLocalVideo"));
		}

		List<PageItemData> posterComDatas = CreatePosterGridListData(mModel.LocalVideos);

        PlayerConfigure.Instance.RefreshVideoSettings(mModel.LocalVideos.data);
		mView.UpdatePosterGridListData(posterComDatas, "-100", true, true);
	}
    #endregion

    #region sectionD
    /// <summary>
    /// 解析客户端显示用的数据
    /// </summary>
    private List<PageItemData> CreatePosterGridListData(AlvoviaModel.Content[] contenstArray, bool isPreload = false)
    {
        if (contenstArray == null || contenstArray.Length == 0)
        {
            VRLogger.LogWarning("CreatePosterGridListData: contenstArray == null || contenstArray.Length == 0");
            return null;
        }

        int len = contenstArray.Length;
        List<PageItemData> posterComDatas = new List<PageItemData>();
        for (int i = 0; i < len; ++i)
        {
            var content = contenstArray[i];
            posterComDatas.Add(CreatePageItemData(content, isPreload));
        }
        return posterComDatas;
    }

    /// <summary>
    /// Type 1 with a vod becomes a VOD item, type 2 with an advert an advert item, and anything
    /// else null. The content's compat is copied onto the payload so the click handlers can check
    /// compatibility. Only the first picture tag is shown.
    /// </summary>
    private PageItemData CreatePageItemData(AlvoviaModel.Content content, bool isPreload)
    {
        PageItemData posterComData = null;
        if (content.type == 1 && content.vod != null)
        {
            AlvoviaModel.VodBriefInfo video = content.vod;
            video.compat = content.compat;
            var extraData = new Dictionary<string, object>();
            extraData.Add("contentType", AlvoviaModel.ContentType.VOD);
            extraData.Add("horzPosterurlS", content.picture.GetTitle(AlvoviaModel.PictureSize.S));
            extraData.Add("vertiPosterurlS", content.picture.GetVerticalPoster(AlvoviaModel.PictureSize.S));
            extraData.Add("horzPosterurlM", content.picture.GetTitle(AlvoviaModel.PictureSize.M));
            extraData.Add("vertiPosterurlM", content.picture.GetVerticalPoster(AlvoviaModel.PictureSize.M));
            extraData.Add("name", Utils.BlankIfEmpty(content.contentName));

            if (isPreload)
            {
                posterComData = new PageItemData(extraData);
            }
            else
            {
                extraData.Add("vodType", video.vodType);
                extraData.Add("score", content.score);
                extraData.Add("summary", content.contentDes);
                extraData.Add("sum", video.sum);
                extraData.Add("beOverFlag", video.beOverFlag);
                if (content.picture != null && content.picture.tags != null && content.picture.tags.Length != 0)
                {
                    extraData.Add("tagStyle", content.picture.tags[0].style);
                    extraData.Add("tagText", content.picture.tags[0].text);
                }
                posterComData = new PageItemData(video, extraData, OnPosterItemClick);
            }
        }
        else if (content.type == 2 && content.advert != null)
        {
            AlvoviaModel.Advert advert = content.advert;
            advert.compat = content.compat;
            var extraData = new Dictionary<string, object>();
            extraData.Add("contentType", AlvoviaModel.ContentType.Advert);
            // Adverts use their animation pictures for both the S and M slots.
            extraData.Add("horzPosterurlS", content.picture.GetHorizontalAnimation());
            extraData.Add("vertiPosterurlS", content.picture.GetVerticalAnimation());
            extraData.Add("horzPosterurlM", content.picture.GetHorizontalAnimation());
            extraData.Add("vertiPosterurlM", content.picture.GetVerticalAnimation());
            extraData.Add("name", Utils.BlankIfEmpty(content.contentName));
            if (isPreload)
            {
                posterComData = new PageItemData(extraData);
            }
            else
            {
                extraData.Add("summary", content.contentDes);
                if (content.picture != null && content.picture.tags != null && content.picture.tags.Length != 0)
                {
                    extraData.Add("tagStyle", content.picture.tags[0].style);
                    extraData.Add("tagText", content.picture.tags[0].text);
                }
                posterComData = new PageItemData(advert, extraData, OnPosterItemClick);
            }
        }

        return posterComData;
    }

    /// <summary>
    /// 本地视频的数据格式化
    /// </summary>
    private List<PageItemData> CreatePosterGridListData(Model.LocalVideos localVideos)
    {
        if (localVideos.data == null || localVideos.data.Length == 0)
        {
            return null;
        }

        VRLogger.LogDebug(TAG + "CreatePosterGridListData localVideos");
        int len = localVideos.data.Length;
        List<PageItemData> posterComDatas = new List<PageItemData>();
        Model.LocalVideoInfo video = null;
        for (int i = 0; i < len; ++i)
        {
            video = localVideos.data[i];
            var extraData = new Dictionary<string, object>();
            extraData.Add("contentType", AlvoviaModel.ContentType.LocalVideo);
            extraData.Add("name", video.name);
            extraData.Add("horzPosterurlS", video.path);
            posterComDatas.Add(new PageItemData(video, extraData, OnPosterItemClick));
        }

        return posterComDatas;
    }
    #endregion
    #region section
    /// <summary>
    /// Routes a poster click by the runtime type of ItemData. Items of any other type are ignored.
    /// </summary>
    private void OnPosterItemClick(object sender, PageItemData data)
    {
        if (data.ItemData == null)
        {
			VRLogger.LogError(TAG + "OnPosterGridClickVideo obj is null");
            return;
        }

        if (data.ItemData is AlvoviaModel.VodBriefInfo)
        {
            OnPosterItemClick(data.ItemData as AlvoviaModel.VodBriefInfo);
        }
        else if (data.ItemData is AlvoviaModel.Advert)
        {
            OnPosterItemClick(data.ItemData as AlvoviaModel.Advert);
        }
        else if (data.ItemData is Model.LocalVideoInfo)
        {
            OnPosterItemClick(data.ItemData as Model.LocalVideoInfo);
        }
    }

    /// <summary>
    /// Only items whose spId equals 2 can be played; others get a not-supported toast. Next come
    /// the compatibility checks: minimum version, then device, then over-high version. Only an item
    /// that passes all of them reports analytics and opens the play view.
    /// </summary>
    private void OnPosterItemClick(AlvoviaModel.VodBriefInfo video)
    {
        if (video == null)
        {
            VRLogger.LogError("gcj : OnPosterGridClickVideo video is null");
            return;
        }

        if (video.spId != 2)
        {
            ToastView.ShowToast(StringResource.Get("NoSurpport"));
            return;
        }

        AlvoviaModel.CompatInfo compatInfo = video.compat;
        AlvoviaModel.CompatResult result = AbstractPlatformUtils.GetPlatformUtils().GetCompatResult(compatInfo);
        if (!result.meetMinVersion)
        {
            ToastView.ShowToast(StringResource.Get("ForceUpdateNotice"));
        }
        else if (!result.compatDevice)
        {
            ToastView.ShowToast(StringResource.Get("DeviceNotSupport"));
        }
        else if (result.overHighVersion)
        {
            ToastView.ShowToast(StringResource.Get("OverHighVersion"));
        }
        else
        {
            VRLogger.Log("OnPosterItemClick");

            VRLogger.LogDebug("{Info} contentId = " + video.vodId);
            EventDispatcher.Instance.DispatchEvent(MyEventType.EPGViewHAEvent, new ObjectEventParam(PageViewStatusEnum.ONPAUSE));
            // The source details are the category id, column id, one-based category position,
            // column position and one-based content position.
            AndroidJavaObject pvAjo = new PlayDetailEvent(PageViewStatusEnum.ONRESUME, video.vodId,
                                                          HAHelper.GetPlaySourceType(PlaySource.CatalogColumn, new string[] {HAHelper.currentHACategoryId, currentColumnId,
                                GetCategoryIndex(HAHelper.currentHACategoryId), GetColumnIndex(), GetContentIndex(video.vodId)})).AjObj;
            HACaller.CallPVEvent(pvAjo);

            PlayViewPreRequestTask.PreLoadPlayViewData(video);
            switchPlayViewAction = () =>
            {
                EventDispatcher.Instance.DispatchEvent(MyEventType.SetOnlinePlayModelData, new ObjectEventParam(video));
                // Along with the VOD, the play view receives the category the poster was clicked
                // in.
                EventDispatcher.Instance.DispatchEvent(MyEventType.SetPlayViewCategoryId, new StringEventParam(currentCategoryId));
            };
            SwitchToPlayView(switchPlayViewAction);

        }
    }

    /// <summary>
    /// The intent is filled from the advert before the compatibility checks, and the same intent is
    /// used when the advert is opened after the pause event.
    /// </summary>
    private void OnPosterItemClick(AlvoviaModel.Advert advert)
    {
        Model.Intent intent = new Model.Intent();
        if (advert == null)
        {
            VRLogger.LogError(TAG + "OnPosterItemClick advert is null");
            return;
        }
        AdvertManager.GetAdvertData(advert, intent);

        AlvoviaModel.CompatInfo compatInfo = advert.compat;
        AlvoviaModel.CompatResult result = AbstractPlatformUtils.GetPlatformUtils().GetCompatResult(compatInfo);
        if (!result.meetMinVersion)
        {
            ToastView.ShowToast(StringResource.Get("ForceUpdateNotice"));
        }
        else if (!result.compatDevice)
        {
            ToastView.ShowToast(StringResource.Get("DeviceNotSupport"));
        }
        else if (result.overHighVersion)
        {
            ToastView.ShowToast(StringResource.Get("OverHighVersion"));
        }
        else
        {
            VRLogger.Log("OnPosterItemClick: advert");
            EventDispatcher.Instance.DispatchEvent(MyEventType.EPGViewHAEvent, new ObjectEventParam(PageViewStatusEnum.ONPAUSE));
            AdvertManager.GetAdvert(advert, intent);
        }
    }

    /// <summary>
    /// Local files skip the compatibility checks and analytics, and tell the play view to ignore
    /// bookmarks.
    /// </summary>
    private void OnPosterItemClick(Model.LocalVideoInfo video)
    {
        if (video == null)
        {
            VRLogger.LogError(TAG + " OnPosterGridClickLocalVideo obj is null");
            return;
        }
        switchPlayViewAction = () =>
        {
            EventDispatcher.Instance.DispatchEvent(MyEventType.SetIsIgnoreBookmark, new BoolEventParam(true));
            EventDispatcher.Instance.DispatchEvent(MyEventType.SetLocalPlayModelData, new ObjectEventParam(video));
        };
        SwitchToPlayView(switchPlayViewAction);
    }
    #endregion

    #region sectionD
    /// <summary>
    /// 猜你喜欢内容解析
    /// </summary>
    private List<PageItemData> CreatePosterGridListData(AlvoviaModel.RecmSubject recmSubject) {
		if(recmSubject == null || recmSubject.vods == null || recmSubject.vods.Length == 0 || recmSubject.vods[0].vodList == null || recmSubject.vods[0].vodList.Length == 0) {
			VRLogger.LogError("no recmSubject datas");
			return null;
		}

		var videoDatas = recmSubject.vods[0].vodList;
		List<PageItemData> posterComDatas = new List<PageItemData>();
		for(int i=0; i < videoDatas.Length; ++i) {
			var currentVideo = videoDatas[i];
            if (currentVideo != null)
            {
				var extraData = new Dictionary<string, object>();
				extraData.Add("contentType", AlvoviaModel.ContentType.VOD);
				extraData.Add("name", Utils.BlankIfEmpty(currentVideo.vodName));
				extraData.Add("horzPosterurlS", currentVideo.picture?.GetTitle(AlvoviaModel.PictureSize.S));
				extraData.Add("vertiPosterurlS", currentVideo.picture?.GetVerticalPoster(AlvoviaModel.PictureSize.S));
				extraData.Add("horzPosterurlM", currentVideo.picture?.GetTitle(AlvoviaModel.PictureSize.M));
				extraData.Add("vertiPosterurlM", currentVideo.picture?.GetVerticalPoster(AlvoviaModel.PictureSize.M));
                extraData.Add("vodType", currentVideo.vodType);
                extraData.Add("score", currentVideo.score);
                extraData.Add("summary", currentVideo.summary);
                extraData.Add("sum", currentVideo.sum);
				extraData.Add("beOverFlag", currentVideo.beOverFlag);
				if(currentVideo.picture != null && currentVideo.picture.tags != null && currentVideo.picture.tags.Length != 0) {
					extraData.Add("tagStyle", currentVideo.picture.tags[0].style);
					extraData.Add("tagText", currentVideo.picture.tags[0].text);
					VRLogger.Log(" tagStyle " + currentVideo.picture.tags[0].style + " tagText " + currentVideo.picture.tags[0].text);
				}

				posterComDatas.Add(new PageItemData(currentVideo, extraData, OnPosterItemClick));
            }
            else
            {
                VRLogger.LogError("CreatePosterGridListData, currentVideo is null！");
            }
        }
		VRLogger.LogDebug(" posterComDatas Count:" + posterComDatas.Count);
		return posterComDatas;
	}

	/// <summary>
    /// 猜你喜欢
	/// </summary>
    protected void OnGetRecommendVodList(IEventParams IE)
    {
		VRLogger.Log("OnGetRecommendVodList");
		UIMgr.Instance.LoadingHide();
        if (IE != null)
        {
            var callIndex = (IE as StringEventParam).value;
            if (recmCallIndex != callIndex)
            {
                return;
            }
        }

        List<PageItemData> posterComDatas = CreatePosterGridListData(mModel.RecmSubject);

        if (posterComDatas == null)
        {
			VRLogger.LogError("posterComDatas==null");
            return;
        }

		mView.UpdatePosterGridListData(posterComDatas, currentColumnTemplate, false, mModel.RecmSubject.vods[0].HasNextPage());
		EventDispatcher.Instance.DispatchEvent(MyEventType.V013HAEventType1);
    }

	/// <summary>
	/// 猜你喜欢请求失败
	/// </summary>
    protected void OnGetRecommedVodListFailed(IEventParams IE)
    {
        VRLogger.Log("OnGetRecommedVodListFailed");
		GenericEventParam<FailInfo> param = IE as GenericEventParam<FailInfo>;
		if (param == null) 
		{
			return;
		}
		FailInfo failInfo = param.value;
        int errorCode = failInfo.errorCode;
		if(recmCallIndex != failInfo.callIndex) {
			return;
		}

        UIMgr.Instance.LoadingHide();

        LoginManager.Instance.CheckoutSTLoseEffect(mModel.RecmSubject.retCode.ToString());

        if (AlvoviaModel.PublicErrorCode.IsPublicErrorCode(errorCode))
        {
            ToastView.ShowToast(Utils.GetTipsByRetCode(errorCode));
        }
        else if (errorCode == WAY_NOT_EXIST)
        {
            ToastView.ShowToast(StringResource.Get("ColumnNotExist"));
        }
        else
        {
            mView.ShowPageFailToast();
        }
    }
	/// <summary>
	/// 猜你喜欢翻页
	/// </summary>
	protected void OnGetMoreRecommend(IEventParams IE) {
		VRLogger.Log(" OnGetMoreRecommend");
		UIMgr.Instance.LoadingHide();
        if (IE != null)
        {
            var callIndex = (IE as LongEventParam).value;
            if (posterGridListDataCallIndex != callIndex)
            {
                return;
            }
        }

        curRecmPageNum ++;
        List<PageItemData> posterComDatas = CreatePosterGridListData(mModel.RecmSubject);
        if (mModel.RecmSubject.vods != null && mModel.RecmSubject.vods.Length > 0 && mModel.RecmSubject.vods[0].hasNextPage == 1)
        {
            mView.AddPosterGridListData(posterComDatas, true);
        }
        else
        {
            mView.AddPosterGridListData(posterComDatas, false);
        }
	}

	/// <summary>
	/// Matched on FailInfo.callIndexLong, because GetMoreRecm tokens are long values. Switching is
	/// re-enabled, and WAY_NOT_EXIST ends paging instead of showing an error.
	/// </summary>
	protected void OnGetMoreRecommedFailed(IEventParams IE) {
		var value = (IE as ObjectEventParam).value;
		var failInfo = value as FailInfo;
		if(failInfo == null) {
			VRLogger.LogError(TAG + "OnGetMoreRecommedFailed, null failInfo.");
			return;
		}
		int errorCode = failInfo.errorCode;
		if(posterGridListDataCallIndex != failInfo.callIndexLong) {
			return;
		}
		VRLogger.Log(" OnGetMoreRecommedFailed");
		UIMgr.Instance.LoadingHide();
		RetryLater();

        LoginManager.Instance.CheckoutSTLoseEffect(mModel.RecmSubject.retCode.ToString());

        if (AlvoviaModel.PublicErrorCode.IsPublicErrorCode(errorCode))
        {
            ToastView.ShowToast(Utils.GetTipsByRetCode(errorCode));
        }
        else if (errorCode == WAY_NOT_EXIST)
        {
			VRLogger.Log(TAG + "OnGetMoreRecommedFailed content not exist!");
            mView.SetHasNextPage(false);
        }
        else
        {
            mView.ShowPageFailToast();
        }
    }
    #endregion
}

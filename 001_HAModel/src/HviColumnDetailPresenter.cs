/*
 * Runs a detail screen that shows either one album or one column, where a column pairs a side list
 * of albums with a poster grid. A column id or album id arrives through a dispatcher event and
 * must be set before the view is entered; entering then asks the model for the first page, and
 * every model reply comes back as another dispatcher event. Success handlers build PageItemData
 * lists and push them to the view, and paging requests advance the shared curOffset. The call
 * index of the latest grid request is kept so that replies to older requests are dropped. The
 * page-status and V013 reporting methods read the same state to describe what is on screen.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Presenter that binds IColumnDetailView to IHviColumnViewModel; the mView and mModel fields used
/// throughout come from the ViewPresenterBase base class.
/// </summary>
public class HviColumnDetailPresenter : ViewPresenterBase<IColumnDetailView, IHviColumnViewModel>
{
    #region private

    /// <summary>
    /// The view type most recently passed to ViewEvent. OnClearData puts it back to Default. It
    /// chooses which pause event ReturnToPrevious and the poster click send, and which V013 report
    /// V013ReEnter sends again.
    /// </summary>
    private ColumnViewType curViewType;

    /// <summary>
    /// Size of every first-page request. After a first page is shown, RefreshPosterGrid sets
    /// curOffset to this value, so the next page starts at item 20.
    /// </summary>
    private const int REQUEST_CONTENT_NUM = 20;
    /// <summary>
    /// Upper bound on side-list album items; CreateFirstRootColumnDatas keeps only the first eight.
    /// </summary>
    private const int MAX_ALBUM_NUM = 8;
    private int numOfColumns = 10; //横栏获取数目
    /// <summary>
    /// Size of each follow-up page. Each successful paging reply adds it to curOffset, so offsets
    /// run 20, 30, 40 after a first page of 20.
    /// </summary>
    private int numOfVods = 10; //影片获取数目

    private bool firstEnterView;
    private string columnCallIndex;
    /// <summary>
    /// Index returned by the latest GetAlbum, GetMoreAlbum or GetVodlist call. The album and paging
    /// handlers compare the index in each reply with this value and ignore replies to older
    /// requests, for example after the user has picked another side album.
    /// </summary>
    private long posterGridListDataCallIndex;
    /// <summary>
    /// Set when the album-id event carries no value. The enter handler then shows a not-exist tip
    /// instead of requesting, and ReturnToPrevious treats the page as an album page. Only
    /// OnClearData resets it.
    /// </summary>
    private bool emptyAlbumId;
    private bool emptyColumnId;
    /// <summary>
    /// Start offset of the next page request. It is reset to 0 on a side-album click or a grid
    /// refresh and becomes REQUEST_CONTENT_NUM once a first page is shown. Successful paging
    /// replies add numOfVods to it, and cache retries reuse its current value.
    /// </summary>
    private int curOffset;
    /// <summary>
    /// The album whose posters are shown: either the album set by event or the side-list album last
    /// clicked. It drives album paging and appears in the tracking events.
    /// </summary>
    private string currentAlbumId;
    private string currentColumnTemplate;
    /// <summary>
    /// Last clicked side-list item; the retry tip in OnGetAlbumFailed is given this item and its
    /// Data.
    /// </summary>
    private ColumnItem curColumnItem;
    /// <summary>
    /// Action that the play view receives when it opens; built in OnPosterItemClick.
    /// </summary>
    private Action switchPlayViewAction;

    private const string TAG = "[HviColumnViewPresenter]: ";

    #region 错误码

    /// <summary>
    /// Every failure handler answers this code by sending the same request again with
    /// DataFromKeys.From_Cache and returning, so the loading indicator stays up.
    /// </summary>
    public const int CACHE_NOT_EXPIRE_CODE = 900007; //缓存未过期，此时请求缓存数据
    private const int EMPTY_CONTENT_CODE = 204114; //无专辑可显示（频道详情接口-地区栏目中下级已无可展示栏目或专辑）

    /// <summary>
    /// In the first-page failure handlers, codes from this group lead to a not-exist tip, while any
    /// other non-public code leads to a retry tip. In the paging failure handlers the same codes
    /// end paging.
    /// </summary>
    private const int ERROR_WAY_CODE = 206401; //错误的调用方式,频道详情接口 oasis无返回错误码
    private const int EMPTY_ALBUM_CODE = 204113; //专辑不存在（频道详情接口）
    private const int EMPTY_COLUMN_CODE = 204100; //栏目不存在（频道详情接口和V3影片列表接口）
    private const int EMPTY_VOD_CONTENT_CODE = 204101; //内容为空或无影片（频道详情接口和V3影片列表接口）
    private const int EMPTY_CHOOSE_CODE = 204104; //筛选条件无匹配内容（V3栏目影片列表接口）

    #endregion

    #endregion

    #region 生命周期

    public HviColumnDetailPresenter()
    {
    }

    /// <summary>
    /// Registers for id setup, for every model reply and for paging requests. These listeners stay
    /// registered across enable and disable until OnDestroy, so replies are handled even while the
    /// view is disabled.
    /// </summary>
    protected override void OnAwakeEvent()
    {
        base.OnAwakeEvent();
        EventDispatcher.Instance.AddEventListener(MyEventType.SetColumnDetlViewColumnId, SetColumnDetlViewColumnId);
        EventDispatcher.Instance.AddEventListener(MyEventType.SetColumnDetlViewAlbumId, SetColumnDetlViewAlbumId);
        mView.OnEnterViewEventHandler += OnEnterColumnDetailView;

        //影片接口回包
        EventDispatcher.Instance.AddEventListener(MyEventType.OnGetFirstRootVodList, OnGetFirstRootVodList);
        EventDispatcher.Instance.AddEventListener(MyEventType.OnGetFirstRootVodListFailed, OnGetFirstRootVodListFailed);

        //专辑接口回包
        EventDispatcher.Instance.AddEventListener(MyEventType.OnGetFirstRootAlbumList, OnGetFirstRootAlbumList);
        EventDispatcher.Instance.AddEventListener(MyEventType.OnGetFirstRootAlbumListFailed,
            OnGetFirstRootAlbumListFailed);
        EventDispatcher.Instance.AddEventListener(MyEventType.OnGetAlbum, OnGetAlbum);
        EventDispatcher.Instance.AddEventListener(MyEventType.OnGetAlbumFailed, OnGetAlbumFailed);
        EventDispatcher.Instance.AddEventListener(MyEventType.OnGetMoreAlbum, OnGetMoreAlbum);
        EventDispatcher.Instance.AddEventListener(MyEventType.OnGetMoreAlbumFailed, OnGetMoreAlbumFailed);
        EventDispatcher.Instance.AddEventListener(MyEventType.GetColumnDetailVodList, OnGetVodList);
        EventDispatcher.Instance.AddEventListener(MyEventType.GetColumnDetailVodListFailed, OnGetVodListFailed);

        EventDispatcher.Instance.AddEventListener(MyEventType.SendColumnDetlGetVodListRequest,
            SendColumnDetlGetVodListRequest);
    }

    /// <summary>
    /// Each listener and view handler added in OnAwakeEvent has a matching removal here; keep the
    /// two lists in step when adding events.
    /// </summary>
    protected override void OnDestroy()
    {
        EventDispatcher.Instance.RemoveEventListener(MyEventType.SetColumnDetlViewColumnId, SetColumnDetlViewColumnId);
        mView.OnEnterViewEventHandler -= OnEnterColumnDetailView;

        //影片接口回包
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnGetFirstRootVodList, OnGetFirstRootVodList);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnGetFirstRootVodListFailed,
            OnGetFirstRootVodListFailed);

        //专辑接口回包
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnGetFirstRootAlbumList, OnGetFirstRootAlbumList);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnGetFirstRootAlbumListFailed,
            OnGetFirstRootAlbumListFailed);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnGetAlbum, OnGetAlbum);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnGetAlbumFailed, OnGetAlbumFailed);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnGetMoreAlbum, OnGetMoreAlbum);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnGetMoreAlbumFailed, OnGetMoreAlbumFailed);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.GetColumnDetailVodList, OnGetVodList);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.GetColumnDetailVodListFailed, OnGetVodListFailed);

        EventDispatcher.Instance.RemoveEventListener(MyEventType.SendColumnDetlGetVodListRequest,
            SendColumnDetlGetVodListRequest);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.SetColumnDetlViewAlbumId, SetColumnDetlViewAlbumId);
    }

    /// <summary>
    /// Back, the return event and touchpad swipes are only bound while enabled: a right swipe shows
    /// the previous page and a left swipe the next. PushRegisterOnBack pairs with
    /// PopUnRegisterOnBack in OnDisableEvent.
    /// </summary>
    protected override void OnEnableEvent()
    {
        base.OnEnableEvent();
        PluginsTools.PluginsHvrInputManager.PushRegisterOnBack(OnBack);
        EventDispatcher.Instance.AddEventListener(MyEventType.ReturnToPrevious, ReturnToPrevious);
        PluginsTools.PluginsHvrInputManager.RegisterOnTouchpadSwipeRight(ShowPreviousPage);
        PluginsTools.PluginsHvrInputManager.RegisterOnTouchpadSwipeLeft(ShowNextPage);
    }

    protected override void OnDisableEvent()
    {
        base.OnDisableEvent();
        PluginsTools.PluginsHvrInputManager.PopUnRegisterOnBack(OnBack);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.ReturnToPrevious, ReturnToPrevious);
        PluginsTools.PluginsHvrInputManager.UnRegisterOnTouchpadSwipeRight(ShowPreviousPage);
        PluginsTools.PluginsHvrInputManager.UnRegisterOnTouchpadSwipeLeft(ShowNextPage);
    }

    #endregion

    #region view回调

    /// <summary>
    /// Handles a click on a side-list album in column mode. It highlights the item, switches
    /// currentAlbumId to that album and resets paging to offset 0 and empty pages. It then checks
    /// compatibility and requests the first 20 items of the album from the network.
    /// </summary>
    private void OnColumnItemClick(object sender, PageItemData itemData)
    {
        // The sender must be a ColumnItem and the item data an Album, as built in
        // GetColumnDataList; any other type makes the cast throw or leaves bufAlbum null.
        ColumnItem thisColumnItem = (ColumnItem) sender;
        mView.SelectColomnItemByIndex(thisColumnItem.GlobalIndex, false);
        LanroVel.Album bufAlbum = itemData.ItemData as LanroVel.Album;
        curColumnItem = thisColumnItem;
        // The pause is reported before currentAlbumId changes, so it carries the previous album
        // id, while the resume at the later ViewEvent carries the new one.
        ViewEvent(HAModel.PageViewStatusEnum.ONPAUSE, ColumnViewType.ColumnAlbum);
        currentAlbumId = bufAlbum.albumId;
        VRLogger.LogDebug(TAG + "OnColumnItemClick: " + bufAlbum.albumName);

        curOffset = 0;
        currentColumnTemplate = "1004";
        mView.ResetPageNum();
        mView.ResetPages();

        mView.HideNoNetTip();
        ViewEvent(HAModel.PageViewStatusEnum.ONRESUME, ColumnViewType.ColumnAlbum);
        // The resume event is sent before this check; if the album fails it, a tip replaces the
        // already emptied grid and no request is sent.
        if (!CheckCompat(bufAlbum))
        {
            return;
        }

        UIMgr.Instance.LoadingShow("RequestingAlbumInfo");
        // Storing the index makes OnGetAlbum and OnGetAlbumFailed accept only the reply to this
        // request.
        posterGridListDataCallIndex = mModel.GetAlbum(bufAlbum.albumId,
            0, REQUEST_CONTENT_NUM, DataFromKeys.From_Network);
    }

    private void SwitchToPlayView(Action action)
    {
        // The play view is opened only inside the close callback, so it opens after the detail
        // view has closed, and it receives the action built in OnPosterItemClick.
        UIMgr.Instance.CloseView(AllView.ColumnDetailView, delegate
        {
            UIMgr.Instance.OpenView(AllView.PlayView, null, action);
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

    public void OnBack()
    {
        ReturnToPrevious(null);
    }

    /// <summary>
    /// Pauses the current tracking event, then lets IntentManager handle the back step when it asks
    /// for it: album pages check "/showextalbum" first, column pages check "/showcolumn". Otherwise
    /// it closes this view, clears all data and opens the view given by ViewMgr.NeedEnterView().
    /// </summary>
    private void ReturnToPrevious(IEventParams IE)
    {
        ViewEvent(HAModel.PageViewStatusEnum.ONPAUSE, curViewType);

        // The album test comes first, so a page with both an album id and a column id counts as an
        // album page here.
        if (!string.IsNullOrEmpty(mModel.AlbumId) || emptyAlbumId)
        {
            if (IntentManager.IsNeedback("/showextalbum"))
            {
                return;
            }
        }
        else if (!string.IsNullOrEmpty(mModel.ColumnId) || emptyColumnId)
        {
            if (IntentManager.IsNeedback("/showcolumn"))
            {
                return;
            }
        }

        UIMgr.Instance.CloseView(AllView.ColumnDetailView, delegate
        {
            OnClearData(null);
            VRLogger.LogDebug(TAG + "ReturnToPrevious");
            UIMgr.Instance.OpenView(ViewMgr.NeedEnterView(), null, delegate
            {
                // Only the EPG view is told to send its resume event after opening.
                if (ViewMgr.NeedEnterView() == AllView.EPGView)
                {
                    EventDispatcher.Instance.DispatchEvent(MyEventType.EPGViewHAEvent, new ObjectEventParam(
                        HAModel.PageViewStatusEnum.ONRESUME));
                }
            });
        });
    }

    /// <summary>
    /// Handles view entry. The empty-id flags show a not-exist tip and stop before any request. A
    /// request is sent only when the model holds no response yet, with the album taking precedence
    /// over the column. On re-entry, for example on return from the play view, the cached data is
    /// kept and only the tracking for curViewType is sent again.
    /// </summary>
    private void OnEnterColumnDetailView()
    {
        firstEnterView = true;

        if (emptyAlbumId)
        {
            mView.ShowNoContentTip(StringResource.Get("AlbumNotExist"));
            return;
        }
        else if (emptyColumnId)
        {
            mView.ShowNoContentTip(StringResource.Get("ColumnNotExist"));
            return;
        }
        else
        {
            if (!string.IsNullOrEmpty(mModel.AlbumId) && mModel.AlbumResponse == null)
            {
                UIMgr.Instance.LoadingShow("RequestingAlbumInfo");
                mModel.GetRootAlbumlist(0,
                    REQUEST_CONTENT_NUM, DataFromKeys.From_Network);
            }
            else if (!string.IsNullOrEmpty(mModel.ColumnId) && mModel.FirstRootVodlist == null)
            {
                UIMgr.Instance.LoadingShow("RequestingColumnInfo");
                mModel.GetFirstRootVodlist(0,
                    REQUEST_CONTENT_NUM, DataFromKeys.From_Network);
            }
        }

        // On a first entry curViewType is still Default, so this call and V013ReEnter send
        // nothing; the reply handlers send the real resume events once data arrives.
        ViewEvent(HAModel.PageViewStatusEnum.ONRESUME, curViewType);
        V013ReEnter(curViewType);
    }

    #endregion

    #region 数据回调

    /// <summary>
    /// Clears the model, the view, both empty-id flags, the album id and the view type; curOffset
    /// and the stored call index are left as they are.
    /// </summary>
    private void OnClearData(IEventParams IE)
    {
        mModel.ClearData();
        mView.Reset();
        emptyAlbumId = false;
        emptyColumnId = false;
        currentAlbumId = null;
        curViewType = ColumnViewType.Default;
    }

    /// <summary>
    /// An event without a value only sets emptyColumnId and keeps earlier data. A valid id first
    /// clears everything, then stores the id on the model. The parameter must be a StringEventParam
    /// or the cast throws.
    /// </summary>
    private void SetColumnDetlViewColumnId(IEventParams ie)
    {
        if (ie == null || string.IsNullOrEmpty(((StringEventParam) ie).value))
        {
            VRLogger.Log(TAG + "SetColumnDetlViewColumnId : error ID");
            emptyColumnId = true;
            return;
        }

        OnClearData(null);

        string columnId = ((StringEventParam) ie).value;
        mModel.ColumnId = columnId;
    }

    /// <summary>
    /// Besides the id, it sets OnlyShowPoster and IsAlbum on the model and fills currentAlbumId,
    /// which the paging request uses with GetMoreAlbum.
    /// </summary>
    private void SetColumnDetlViewAlbumId(IEventParams ie)
    {
        if (ie == null || string.IsNullOrEmpty(((StringEventParam) ie).value))
        {
            VRLogger.Log(TAG + "SetColumnDetlViewColumnId : error ID");
            emptyAlbumId = true;
            return;
        }

        OnClearData(null);

        string albumId = ((StringEventParam) ie).value;
        mModel.AlbumId = albumId;
        mModel.OnlyShowPoster = true;
        mModel.IsAlbum = true;
        currentAlbumId = albumId;
    }


    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            // Called whenever focus is lost.
            AppQuitOrBackstage.BackstageHa();
        }
    }

    /// <summary>
    /// Handles the first column page. UnknownData shows a not-exist tip. With OnlyShowPoster the
    /// grid is filled from FirstRootVodlist.content and the Vod type is tracked. Otherwise the side
    /// list of albums is built and its first item is selected. The title comes from the column name
    /// in both branches.
    /// </summary>
    private void OnGetFirstRootVodList(IEventParams ie)
    {
        mView.HideNoNetTip();
        UIMgr.Instance.LoadingHide();
        VRLogger.Log(TAG + "OnGetFirstRootVodList");

        //兼容性信息
        if (mModel.UnknownData)
        {
            VRLogger.Log(TAG + "UnknownData");
            mView.ShowNoContentTip(StringResource.Get("ColumnNotExist"));
            return;
        }

        if (mModel.OnlyShowPoster)
        {
            //只展示影片列表，不展示栏目信息
            RefreshPosterGrid(false);
            V013ViewTypeColumnVod();
            // Gives the view the same report method, so it can send it again later.
            mView.V013HAaction = V013ViewTypeColumnVod;

            ViewEvent(HAModel.PageViewStatusEnum.ONRESUME, ColumnViewType.Vod);
            mView.SetRequestWindow(delegate
            {
                UIMgr.Instance.LoadingShow(StringResource.Get("RequestingColumnInfo"));
            });
        }
        else
        {
            //同时展示栏目信息
            RefreshColumnInfo();
            mView.SelectColomnItemByIndex(0, true);
        }

        mView.SetTitle(mModel.FirstRootVodlist.columnName);
    }

    /// <summary>
    /// A parameter that is not GenericEventParam&lt;FailInfo&gt; is ignored. The cache code asks
    /// again from the cache. Public codes get the view's public error tip, the column content codes
    /// get a not-exist tip, and anything else gets a retry tip. Pages are reset in every case
    /// except the cache one.
    /// </summary>
    private void OnGetFirstRootVodListFailed(IEventParams IE)
    {
        GenericEventParam<FailInfo> eventParams = IE as GenericEventParam<FailInfo>;
        if (eventParams == null)
        {
            return;
        }

        int errorCode = eventParams.value.errorCode;
        VRLogger.Log(TAG + "OnGetFirstRootVodListFailed : " + errorCode);

        if (errorCode == CACHE_NOT_EXPIRE_CODE)
        {
            mModel.GetFirstRootVodlist(0,
                REQUEST_CONTENT_NUM, DataFromKeys.From_Cache);
            return;
        }

        UIMgr.Instance.LoadingHide();
        if (LanroVel.PublicErrorCode.IsPublicErrorCode(errorCode))
        {
            mView.ShowPublicErrorTip(errorCode, OnGetFirstRootColumnRetry);
        }
        else if (errorCode == EMPTY_VOD_CONTENT_CODE || errorCode == EMPTY_CHOOSE_CODE ||
                 errorCode == EMPTY_COLUMN_CODE || errorCode == ERROR_WAY_CODE)
        {
            mView.ShowNoContentTip(StringResource.Get("ColumnNotExist"));
        }
        else
        {
            mView.ShowNoNetTip(StringResource.Get("Retry"),
                OnGetFirstRootColumnRetry);
        }

        mView.ResetPages();
    }

    /// <summary>
    /// Handles the first page of an album set by event. If the album fails the compatibility check,
    /// its tip replaces the grid and nothing else happens. Otherwise the grid is filled from the
    /// album's vodList, the title is set, and the V013 and Album resume events are sent.
    /// </summary>
    private void OnGetFirstRootAlbumList(IEventParams ie)
    {
        mView.HideNoNetTip();
        UIMgr.Instance.LoadingHide();
        VRLogger.Log(TAG + "OnGetFirstRootAlbumList");
        if (!CheckCompat(mModel.AlbumResponse.album))
        {
            return;
        }

        RefreshPosterGrid(true);
        mView.SetTitle(mModel.AlbumResponse.album.albumName);

        V013ViewTypeAlbumVod();
        mView.V013HAaction = V013ViewTypeAlbumVod;
        ViewEvent(HAModel.PageViewStatusEnum.ONRESUME, ColumnViewType.Album);
    }

    /// <summary>
    /// Same pattern as the column failure handler, using the album content codes, the
    /// "AlbumNotExist" tip and the album retry.
    /// </summary>
    private void OnGetFirstRootAlbumListFailed(IEventParams IE)
    {
        GenericEventParam<FailInfo> eventParams = IE as GenericEventParam<FailInfo>;
        if (eventParams == null)
        {
            return;
        }

        int errorCode = eventParams.value.errorCode;
        VRLogger.Log(TAG + "OnGetFirstRootAlbumListFailed : " + errorCode);
        if (errorCode == CACHE_NOT_EXPIRE_CODE)
        {
            mModel.GetRootAlbumlist(0,
                REQUEST_CONTENT_NUM, DataFromKeys.From_Cache);
            return;
        }

        UIMgr.Instance.LoadingHide();
        if (LanroVel.PublicErrorCode.IsPublicErrorCode(errorCode))
        {
            mView.ShowPublicErrorTip(errorCode, OnGetFirstRootAlbumRetry);
        }
        else if (errorCode == EMPTY_ALBUM_CODE || errorCode == EMPTY_CONTENT_CODE ||
                 errorCode == ERROR_WAY_CODE)
        {
            mView.ShowNoContentTip(StringResource.Get("AlbumNotExist"));
        }
        else
        {
            mView.ShowNoNetTip(StringResource.Get("Retry"),
                OnGetFirstRootAlbumRetry);
        }

        mView.ResetPages();
    }

    /// <summary>
    /// Handles the reply for a side-album request. The no-net tip is hidden even when the reply is
    /// stale and gets dropped. A null vodList shows a "TryAgainLater" toast and leaves the grid
    /// empty. Otherwise RefreshPosterGrid refills the grid and the ColumnAlbum V013 report is sent
    /// and handed to the view.
    /// </summary>
    private void OnGetAlbum(IEventParams ie)
    {
        long callIndex = ((LongEventParam) ie).value;
        mView.HideNoNetTip();

        if (posterGridListDataCallIndex != callIndex)
        {
            VRLogger.Log("OnGetAlbum return");
            return;
        }

        UIMgr.Instance.LoadingHide();
        if (mModel.AlbumResponse.album.vodList != null)
        {
            RefreshPosterGrid(true);
            V013ViewTypeColumnAlbum();
            mView.V013HAaction = V013ViewTypeColumnAlbum;
        }
        else
        {
            ToastView.ShowToast(StringResource.Get("TryAgainLater"));
        }
    }

    /// <summary>
    /// Drops failures of older requests by call index. The cache retry reuses curOffset, which is 0
    /// after a side-album click. Code 1 is handled together with the album content codes. The retry
    /// tip is given the last clicked side item.
    /// </summary>
    private void OnGetAlbumFailed(IEventParams IE)
    {
        GenericEventParam<FailInfo> eventParams = IE as GenericEventParam<FailInfo>;
        if (eventParams == null)
        {
            return;
        }

        int errorCode = eventParams.value.errorCode;
        long tmpCallIndex = eventParams.value.callIndexLong;
        if (tmpCallIndex != posterGridListDataCallIndex)
        {
            VRLogger.Log(TAG + "OnGetMoreAlbumFailed: callIndex != posterGridListDataCallIndex");
            return;
        }

        VRLogger.Log(TAG + "OnGetAlbumFailed : " + errorCode);
        if (errorCode == CACHE_NOT_EXPIRE_CODE)
        {
            posterGridListDataCallIndex = mModel.GetAlbum(currentAlbumId,
                curOffset, REQUEST_CONTENT_NUM, DataFromKeys.From_Cache);
            return;
        }

        UIMgr.Instance.LoadingHide();
        if (LanroVel.PublicErrorCode.IsPublicErrorCode(errorCode))
        {
            mView.ShowPublicErrorTip(errorCode, OnGetAlbumRetry);
        }
        else if (errorCode == EMPTY_ALBUM_CODE || errorCode == EMPTY_CONTENT_CODE ||
                 errorCode == ERROR_WAY_CODE || errorCode == 1)
        {
            mView.ShowNoContentTip(StringResource.Get("AlbumNotExist"));
        }
        else
        {
            mView.ShowNoNetTip(StringResource.Get("Retry"),
                OnGetAlbumRetry, curColumnItem, curColumnItem.Data);
        }

        mView.ResetPages();
    }

    /// <summary>
    /// Handles the reply to a further album page, dropping replies to older requests. curOffset
    /// advances by numOfVods only here, on success. A hasNextPage of 1 keeps paging open; any other
    /// value closes it. An empty vodList is passed to the view as null.
    /// </summary>
    private void OnGetMoreAlbum(IEventParams IE)
    {
        long callIndex = ((LongEventParam) IE).value;
        if (callIndex != posterGridListDataCallIndex)
        {
            VRLogger.LogDebug(TAG + "OnGetMoreAlbum: callIndex != posterGridListDataCallIndex");
            return;
        }

        curOffset += numOfVods;

        UIMgr.Instance.LoadingHide();
        List<PageItemData> posterComDatas = CreatePosterGridListData(mModel.AlbumResponse.album.vodList);

        VRLogger.LogDebug(TAG + " mModel.AlbumResponse.hasNextPage: " + mModel.AlbumResponse.hasNextPage);
        if (mModel.AlbumResponse.hasNextPage == 1)
        {
            mView.AddPosterGridListData(posterComDatas, true);
        }
        else
        {
            mView.AddPosterGridListData(posterComDatas, false);
        }
    }

    /// <summary>
    /// Handles a failed further album page. After the call-index and cache checks, RetryLater
    /// re-enables page switching that the request disabled. Public codes show a toast and keep
    /// paging open, so the user can try the same offset again. The album content codes end paging,
    /// and any other code shows the view's page-fail toast and keeps paging open.
    /// </summary>
    private void OnGetMoreAlbumFailed(IEventParams IE)
    {
        GenericEventParam<FailInfo> eventParams = IE as GenericEventParam<FailInfo>;
        if (eventParams == null)
        {
            return;
        }

        int errorCode = eventParams.value.errorCode;
        long tmpCallIndex = eventParams.value.callIndexLong;
        if (tmpCallIndex != posterGridListDataCallIndex)
        {
            VRLogger.LogDebug(TAG + "OnGetMoreAlbumFailed: callIndex != posterGridListDataCallIndex");
            return;
        }

        VRLogger.Log(TAG + " OnGetMoreAlbumFailed : " + errorCode);

        if (errorCode == CACHE_NOT_EXPIRE_CODE)
        {
            posterGridListDataCallIndex = mModel.GetMoreAlbum(
                currentAlbumId,
                curOffset, numOfVods, DataFromKeys.From_Cache);
            return;
        }

        UIMgr.Instance.LoadingHide();
        RetryLater();
        if (LanroVel.PublicErrorCode.IsPublicErrorCode(errorCode))
        {
            ToastView.ShowToast(Utils.GetTipsByRetCode(errorCode));
            mView.AddPosterGridListData(null, true);
        }
        else if (errorCode == ERROR_WAY_CODE || errorCode == EMPTY_ALBUM_CODE ||
                 errorCode == EMPTY_CONTENT_CODE)
        {
            VRLogger.Log(TAG + "OnGetMoreAlbumFailed content not exist!");
            mView.SetHasNextPage(false);
        }
        else
        {
            mView.ShowPageFailToast();
            mView.AddPosterGridListData(null, true);
        }
    }

    /// <summary>
    /// Column counterpart of OnGetMoreAlbum: it reads mModel.Vodlist.content and advances curOffset
    /// by numOfVods on success.
    /// </summary>
    private void OnGetVodList(IEventParams IE)
    {
        long callIndex = ((LongEventParam) IE).value;
        if (callIndex != posterGridListDataCallIndex)
        {
            VRLogger.LogDebug(TAG + "OnGetVodList: callIndex != posterGridListDataCallIndex");
            return;
        }

        curOffset += numOfVods;

        UIMgr.Instance.LoadingHide();
        List<PageItemData> posterComDatas = CreatePosterGridListData(mModel.Vodlist.content);

        VRLogger.Log(TAG + " mModel.Vodlist.hasNextPage" + mModel.Vodlist.hasNextPage);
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
    /// Column counterpart of OnGetMoreAlbumFailed: the cache retry calls GetVodlist at the same
    /// offset, and the column content codes end paging.
    /// </summary>
    private void OnGetVodListFailed(IEventParams IE)
    {
        GenericEventParam<FailInfo> eventParams = IE as GenericEventParam<FailInfo>;
        if (eventParams == null)
        {
            return;
        }

        int errorCode = eventParams.value.errorCode;
        long tmpCallIndex = eventParams.value.callIndexLong;
        if (tmpCallIndex != posterGridListDataCallIndex)
        {
            VRLogger.LogDebug(TAG + "OnGetVodListFailed: callIndex != posterGridListDataCallIndex");
            return;
        }

        VRLogger.Log(TAG + " OnGetVodListFailed : " + errorCode);

        if (errorCode == CACHE_NOT_EXPIRE_CODE)
        {
            posterGridListDataCallIndex = mModel.GetVodlist(
                curOffset, numOfVods, DataFromKeys.From_Cache);
            return;
        }

        UIMgr.Instance.LoadingHide();
        RetryLater();
        if (LanroVel.PublicErrorCode.IsPublicErrorCode(errorCode))
        {
            ToastView.ShowToast(Utils.GetTipsByRetCode(errorCode));
            mView.AddPosterGridListData(null, true);
        }
        else if (errorCode == EMPTY_VOD_CONTENT_CODE || errorCode == EMPTY_CHOOSE_CODE ||
                 errorCode == EMPTY_COLUMN_CODE || errorCode == ERROR_WAY_CODE)
        {
            VRLogger.Log(TAG + " content not exist!");
            mView.SetHasNextPage(false);
        }
        else
        {
            mView.ShowPageFailToast();
            mView.AddPosterGridListData(null, true);
        }
    }

    /// <summary>
    /// Each retry comes in two overloads so it fits callbacks that pass an item and callbacks that
    /// pass nothing; the arguments are ignored and the first page is requested again from the
    /// network.
    /// </summary>
    private void OnGetFirstRootColumnRetry(object arg1, PageItemData arg2)
    {
        UIMgr.Instance.LoadingShow("RequestingColumnInfo");
        mModel.GetFirstRootVodlist(0,
            REQUEST_CONTENT_NUM, DataFromKeys.From_Network);
    }

    private void OnGetFirstRootColumnRetry()
    {
        OnGetFirstRootColumnRetry(null, null);
    }

    private void OnGetFirstRootAlbumRetry(object arg1, PageItemData arg2)
    {
        UIMgr.Instance.LoadingShow("RequestingAlbumInfo");
        mModel.GetRootAlbumlist(0,
            REQUEST_CONTENT_NUM, DataFromKeys.From_Network);
    }

    private void OnGetFirstRootAlbumRetry()
    {
        OnGetFirstRootAlbumRetry(null, null);
    }

    private void OnGetAlbumRetry(object arg1, PageItemData arg2)
    {
        mView.HideNoNetTip();
        UIMgr.Instance.LoadingShow("RequestingAlbumInfo");
        // The retry always starts the album again at offset 0 and stores the new call index so its
        // reply is accepted.
        posterGridListDataCallIndex = mModel.GetAlbum(
            currentAlbumId,
            0, REQUEST_CONTENT_NUM, DataFromKeys.From_Network);
    }

    private void OnGetAlbumRetry()
    {
        OnGetAlbumRetry(null, null);
    }

    private void RetryLater()
    {
        VRLogger.Log(TAG + " Retry later click!  ");
        // Undoes the SetCanSwitch(false) done by SendColumnDetlGetVodListRequest, so the user can
        // swipe again after a failed page.
        mView.SetCanSwitch(true);
    }

    #endregion

    #region 组装数据

    //刷新横栏切换
    public void RefreshColumnInfo()
    {
        // Fills the side list from FirstRootVodlist. When no showable album exists the builder
        // returns null and the view's list is left unchanged.
        VRLogger.LogDebug("RefreshColumnInfo");
        List<PageItemData> columnListData = CreateFirstRootColumnDatas(mModel.FirstRootVodlist);
        if (null == columnListData)
        {
            VRLogger.Log(TAG + "columnListData==null");
            return;
        }

        mView.UpdateColumnListData(columnListData);
    }

    //刷新影片展示栏
    private void RefreshPosterGrid(bool isAlbum)
    {
        // Paging state and pages are reset before the list is built, so a null list still leaves
        // an empty grid with curOffset at 0.
        VRLogger.Log(TAG + "RefreshPosterGrid| isAlbum == " + isAlbum);
        currentColumnTemplate = "1004";
        curOffset = 0;
        mView.ResetPageNum();
        mView.ResetPages();
        mView.HideNoNetTip();

        List<PageItemData> posterComDatas = isAlbum
            ? CreatePosterGridListData(mModel.AlbumResponse.album.vodList)
            : CreatePosterGridListData(mModel.FirstRootVodlist.content);
        if (null == posterComDatas)
        {
            VRLogger.Log(TAG + "OnColumnItemClick: posterComDatas==null");
            return;
        }

        // Example: after a first page of 20 items, the next request asks for 10 items from offset
        // 20, and a successful reply moves the offset to 30. HasNextPage from the model decides
        // whether paging starts open.
        curOffset = REQUEST_CONTENT_NUM;
        mView.UpdatePosterGridListData(posterComDatas);
        mView.SetHasNextPage(mModel.HasNextPage);
    }

    #region slide Data

    /// <summary>
    /// Returns null for a missing or empty content array and for zero showable albums. Otherwise at
    /// most MAX_ALBUM_NUM items are returned, so 11 showable albums yield the first 8.
    /// </summary>
    private List<PageItemData> CreateFirstRootColumnDatas(LanroVel.Vodlist firstRootVodlist)
    {
        if (firstRootVodlist == null || firstRootVodlist.content == null || firstRootVodlist.content.Length <= 0)
        {
            VRLogger.Log(TAG +
                         "firstRootVodlist == null || firstRootVodlist.content == null ||firstRootVodlist.content.Length <= 0");
            return null;
        }

        //创建每一个横栏的数据
        List<PageItemData> columnListData = GetColumnDataList(firstRootVodlist);
        if (columnListData.Count > MAX_ALBUM_NUM)
        {
            return columnListData.GetRange(0, MAX_ALBUM_NUM);
        }
        if (columnListData.Count == 0)
        {
            VRLogger.Log("CreateRootCategoryInfo : columnListDatas.Count == 0");
            return null;
        }

        return columnListData;
    }

    /// <summary>
    /// Keeps only content entries of type 5 whose album passes GetCompatResult(...).Canshow(). Each
    /// one becomes an item holding the album, its name as columnName and template 1004, and a click
    /// on it runs OnColumnItemClick.
    /// </summary>
    private List<PageItemData> GetColumnDataList(LanroVel.Vodlist firstRootVodlist)
    {
        int columnNameNum = firstRootVodlist.content.Length;
        List<PageItemData> columnListDatas = new List<PageItemData>();
        for (int i = 0; i < columnNameNum; i++)
        {
            if (firstRootVodlist.content[i].type == 5) // 栏目类型 自动化栏目
            {
                LanroVel.Album albumData = firstRootVodlist.content[i].album;
                LanroVel.CompatInfo compatInfo = albumData.compat;
                LanroVel.CompatResult compatResult = AbstractPlatformUtils.GetPlatformUtils().GetCompatResult(compatInfo);
                if (compatResult.Canshow())
                {
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data.Add("columnName", albumData.albumName);
                    data.Add("template", 1004);
                    columnListDatas.Add(new PageItemData(albumData, data, OnColumnItemClick));
                }
            }
        }

        return columnListDatas;
    }

    /// <summary>
    /// Builds grid items from an album's vod list and returns null when the list is empty. Every
    /// entry becomes an item: a null picture gives null poster URLs, and only the first tag, if
    /// any, is used. contentType is stored as the ContentType.VOD enum value, while the Content
    /// overload stores the integer type.
    /// </summary>
    private List<PageItemData> CreatePosterGridListData(LanroVel.VodBriefInfo[] vodlist)
    {
        if (vodlist == null || vodlist.Length == 0)
        {
            VRLogger.LogWarning(
                TAG + "CreatePosterGridListData: contenstArray == null || contenstArray.Length == 0");
            return null;
        }

        int contentNum = vodlist.Length;
        List<PageItemData> posterGridPageItemDatas = new List<PageItemData>();

        LanroVel.VodBriefInfo vodBriefInfo = null;

        for (int i = 0; i < contentNum; i++)
        {
            vodBriefInfo = vodlist[i];
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("contentType", LanroVel.ContentType.VOD);
            data.Add("horzPosterurlS", vodBriefInfo.picture?.GetTitle(LanroVel.PictureSize.S));
            data.Add("vertiPosterurlS", vodBriefInfo.picture?.GetVerticalPoster(LanroVel.PictureSize.S));
            data.Add("horzPosterurlM", vodBriefInfo.picture?.GetTitle(LanroVel.PictureSize.M));
            data.Add("vertiPosterurlM", vodBriefInfo.picture?.GetVerticalPoster(LanroVel.PictureSize.M));
            data.Add("name", Utils.BlankIfEmpty(vodBriefInfo.vodName));
            data.Add("vodType", vodBriefInfo.vodType);
            data.Add("score", vodBriefInfo.score);
            data.Add("summary", vodBriefInfo.summary);

            data.Add("sum", vodBriefInfo.sum);
            data.Add("beOverFlag", vodBriefInfo.beOverFlag);

            if (vodBriefInfo.picture != null && vodBriefInfo.picture.tags != null &&
                vodBriefInfo.picture.tags.Length != 0)
            {
                data.Add("tagStyle", vodBriefInfo.picture.tags[0].style);
                data.Add("tagText", vodBriefInfo.picture.tags[0].text);
            }

            posterGridPageItemDatas.Add(new PageItemData(vodBriefInfo, data, OnPosterItemClick));
        }

        return posterGridPageItemDatas;
    }

    /// <summary>
    /// Builds grid items from column content and returns null for an empty array. Only entries
    /// whose type is VOD and whose vod is set are kept, so the result can be an empty list. Names,
    /// posters, score and description come from the content entry, while vodType, sum and
    /// beOverFlag come from the vod.
    /// </summary>
    private List<PageItemData> CreatePosterGridListData(LanroVel.Content[] contenstArray)
    {
        if (contenstArray == null || contenstArray.Length == 0)
        {
            VRLogger.LogWarning("CreatePosterGridListData: contenstArray == null || contenstArray.Length == 0");
            return null;
        }

        int contentNum = contenstArray.Length;
        List<PageItemData> posterGridPageItemDatas = new List<PageItemData>();

        LanroVel.VodBriefInfo vodBriefInfo = null;
        LanroVel.Advert advert = null;

        for (int i = 0; i < contentNum; i++)
        {
            LanroVel.Content content = contenstArray[i];
            if (content.type == (int) LanroVel.ContentType.VOD && content.vod != null)
            {
                vodBriefInfo = content.vod;
                // Copies the compat info from the content entry onto the vod object kept in the
                // model's response, so CheckCompat on a poster click sees it.
                vodBriefInfo.compat = content.compat;
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add("contentType", content.type);
                data.Add("horzPosterurlS", content.picture.GetTitle(LanroVel.PictureSize.S));
                data.Add("vertiPosterurlS", content.picture.GetVerticalPoster(LanroVel.PictureSize.S));
                data.Add("horzPosterurlM", content.picture.GetTitle(LanroVel.PictureSize.M));
                data.Add("vertiPosterurlM", content.picture.GetVerticalPoster(LanroVel.PictureSize.M));
                data.Add("name", Utils.BlankIfEmpty(content.contentName));
                data.Add("vodType", vodBriefInfo.vodType);
                data.Add("score", content.score);
                data.Add("summary", content.contentDes);

                data.Add("sum", vodBriefInfo.sum);
                data.Add("beOverFlag", vodBriefInfo.beOverFlag);

                if (content.picture != null && content.picture.tags != null && content.picture.tags.Length != 0)
                {
                    data.Add("tagStyle", content.picture.tags[0].style);
                    data.Add("tagText", content.picture.tags[0].text);
                }

                posterGridPageItemDatas.Add(new PageItemData(vodBriefInfo, data, OnPosterItemClick));
            }
        }

        return posterGridPageItemDatas;
    }

    #region 点击海报

    /// <summary>
    /// Items whose data is not a VodBriefInfo are ignored.
    /// </summary>
    private void OnPosterItemClick(object sender, PageItemData data)
    {
        if (data.ItemData == null)
        {
            VRLogger.LogError(TAG + "OnPosterGridClickVideo obj is null");
            return;
        }

        if (data.ItemData is LanroVel.VodBriefInfo)
        {
            OnPosterItemClick(data.ItemData as LanroVel.VodBriefInfo);
        }
    }

    /// <summary>
    /// Opens playback for a vod. Only spId 2 is accepted; anything else shows a "NoSurpport" toast.
    /// A failing compatibility check shows a toast. The action passed to the play view sends the
    /// vod to the play model, pauses the current page event and sends a play-detail event whose
    /// source is built by HAHelper from the view type, the ids and the view's positions.
    /// </summary>
    private void OnPosterItemClick(LanroVel.VodBriefInfo video)
    {
        if (video == null)
        {
            VRLogger.LogError(TAG + "OnPosterGridClickVideo video is null");
            return;
        }
        if (video.spId != 2)
        {
            ToastView.ShowToast(StringResource.Get("NoSurpport"));
            return;
        }

        if (!CheckCompat(video))
        {
            return;
        }
        VRLogger.Log("OnPosterItemClick");
        switchPlayViewAction = delegate
        {
            EventDispatcher.Instance.DispatchEvent(MyEventType.SetOnlinePlayModelData, new ObjectEventParam(video));
            ViewEvent(HAModel.PageViewStatusEnum.ONPAUSE, curViewType);
            HAModel.PlayDetailEvent eventPlayD = new HAModel.PlayDetailEvent(HAModel.PageViewStatusEnum.ONRESUME,
                video.vodId, HAHelper.GetPlaySourceType(curViewType, currentAlbumId, mModel.ColumnId,
                    mView.GetContentPosById(video.vodId)
                        .ToString(), Convert.ToString(mView.GetCurColumnPos())));
            HACaller.CallPVEvent(eventPlayD.AjObj);
        };
        SwitchToPlayView(switchPlayViewAction);
    }

    #endregion

    #endregion

    #endregion

    #region 接口

    private void SendColumnDetlGetVodListRequest(object obj)
    {
        // Page switching stays off until a reply handler turns it back on; the failure handlers do
        // so through RetryLater.
        mView.SetCanSwitch(false);

        // Album pages are used when an album id is set, the model is flagged as an album, or a
        // column's side-list album has been selected, so that album is paged through GetMoreAlbum.
        if (!string.IsNullOrEmpty(mModel.AlbumId) || mModel.IsAlbum || !string.IsNullOrEmpty(currentAlbumId))
        {
            VRLogger.Log(TAG + "SendColumnDetlGetVodListRequest curOffset" + curOffset + " mModel.GetAlbum " +
                         currentAlbumId);
            //专辑
            posterGridListDataCallIndex = mModel.GetMoreAlbum(currentAlbumId,
                curOffset, numOfVods, DataFromKeys.From_Network);
        }
        else
        {
            //影片翻页
            VRLogger.Log(TAG + "SendColumnDetlGetVodListRequest curOffset" + curOffset + " mModel.GetVodlist " +
                         mModel.ColumnId);
            posterGridListDataCallIndex = mModel.GetVodlist(
                curOffset, numOfVods, DataFromKeys.From_Network);
        }
    }

    /// <summary>
    /// The checks run in order (minimum version, device, highest version) and the first failure
    /// shows a tip in the content area and returns false. The vod overload shows the same kinds of
    /// failures as toasts, leaving the grid in place.
    /// </summary>
    private bool CheckCompat(LanroVel.Album album)
    {
        LanroVel.CompatInfo compatInfo = album.compat;
        LanroVel.CompatResult compatResult = AbstractPlatformUtils.GetPlatformUtils().GetCompatResult(compatInfo);
        if (!compatResult.meetMinVersion)
        {
            mView.ShowNoContentTip(StringResource.Get("AlbumMeetMinVersion"));
            return false;
        }
        if (!compatResult.compatDevice)
        {
            mView.ShowNoContentTip(StringResource.Get("AlbumDeviceNotSupport"));
            return false;
        }
        if (compatResult.overHighVersion)
        {
            mView.ShowNoContentTip(StringResource.Get("AlbumOverHighVersion"));
            return false;
        }
        return true;
    }

    private bool CheckCompat(LanroVel.VodBriefInfo vod)
    {
        LanroVel.CompatInfo compatInfo = vod.compat;
        LanroVel.CompatResult compatResult = AbstractPlatformUtils.GetPlatformUtils().GetCompatResult(compatInfo);
        if (!compatResult.meetMinVersion)
        {
            ToastView.ShowToast(StringResource.Get("ForceUpdateNotice"));
            return false;
        }
        if (!compatResult.compatDevice)
        {
            ToastView.ShowToast(StringResource.Get("DeviceNotSupport"));
            return false;
        }
        if (compatResult.overHighVersion)
        {
            ToastView.ShowToast(StringResource.Get("OverHighVersion"));
            return false;
        }

        return true;
    }

    #endregion

    #region pv

    /// <summary>
    /// Sends the pause or resume event for viewType and records viewType as curViewType, even when
    /// it is Default. Nothing is sent or recorded when neither id is set, or when pausing while
    /// curViewType is still Default.
    /// </summary>
    private void ViewEvent(HAModel.PageViewStatusEnum pageStatus, ColumnViewType viewType)
    {
        // Concatenating two null strings gives an empty string in C#, so this test is true only
        // when both ids are null or empty.
        if (string.IsNullOrEmpty(mModel.AlbumId + mModel.ColumnId) ||
            (curViewType == ColumnViewType.Default &&
             pageStatus == HAModel.PageViewStatusEnum.ONPAUSE))
        {
            VRLogger.Log(TAG + "ViewEvent return");
            return;
        }

        switch (viewType)
        {
            case ColumnViewType.Album:
                ViewEventAlbum(pageStatus);
                break;
            case ColumnViewType.Vod:
                ViewEventVod(pageStatus);
                break;
            case ColumnViewType.ColumnAlbum:
                ViewEventColumnAlbum(pageStatus);
                break;
            case ColumnViewType.Default:
            default:
                break;
        }

        curViewType = viewType;
    }

    /// <summary>
    /// The album event needs a loaded AlbumResponse and reports currentAlbumId.
    /// </summary>
    private void ViewEventAlbum(HAModel.PageViewStatusEnum pageStatus)
    {
        if (mModel.AlbumResponse == null)
        {
            VRLogger.Log(TAG + "ViewEventAlbum return");
            return;
        }

        HAModel.AlbumViewEvent eventA = new HAModel.AlbumViewEvent(pageStatus, currentAlbumId);
        HACaller.CallPVEvent(eventA.AjObj);
    }

    private void ViewEventVod(HAModel.PageViewStatusEnum pageStatus)
    {
        if (mModel.FirstRootVodlist == null)
        {
            VRLogger.Log(TAG + "ViewEventVod return");
            return;
        }
        // The page number sent is GetCurPageNum() + 1.
        HAModel.ColumnVodViewEvent eventCv = new HAModel.ColumnVodViewEvent(pageStatus,
            mModel.ColumnId, mView.GetCurPageNum() + 1);
        HACaller.CallPVEvent(eventCv.AjObj);
    }

    private void ViewEventColumnAlbum(HAModel.PageViewStatusEnum pageStatus)
    {
        if (currentAlbumId == null)
        {
            VRLogger.Log(TAG + "ViewEventColumnAlbum return");
            return;
        }

        HAModel.ColumnAlbumViewEvent eventCa =
            new HAModel.ColumnAlbumViewEvent(pageStatus, mModel.ColumnId, currentAlbumId, mView.GetCurPageNum() + 1);
        HACaller.CallPVEvent(eventCa.AjObj);
    }

    #endregion

    #region v013

    /// <summary>
    /// The parameter shadows the field of the same name. Default and any other value send nothing.
    /// </summary>
    private void V013ReEnter(ColumnViewType curViewType)
    {
        switch (curViewType)
        {
            case ColumnViewType.Album:
                V013ViewTypeAlbumVod();
                break;
            case ColumnViewType.Vod:
                V013ViewTypeColumnVod();
                break;
            case ColumnViewType.ColumnAlbum:
                V013ViewTypeColumnAlbum();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Wraps the ids of the displayed items in one ContListUniversal, turns the list into a JSON
    /// array and sends it with the album id. ToString("D") passes the enum's integer value as text.
    /// </summary>
    private void V013ViewTypeAlbumVod()
    {
        if (mModel.AlbumResponse == null)
        {
            VRLogger.Log("V013ViewTypeAlbumVod return");
            return;
        }

        VRLogger.LogDebug("HA: V013ViewTypeAlbumVod start");
        V013StructUniversal data = new V013StructUniversal();
        ContListUniversal subData = new ContListUniversal();
        subData.content = GetContentList();
        data.contList = new ContListUniversal[] {subData};
        VRLogger.LogDebug("{Info} contentList = " + JsonUtility.ToJson(data));
        AndroidJavaObject ajObj = new HAModel.V013Display(V013ViewType.ALBUM_VOD.ToString("D"),
            StringTools.ToJsonArray(data.contList), currentAlbumId).AjObj;
        HACaller.CallAnalyticsEvent(ajObj);

        VRLogger.LogDebug("HA: V013ViewTypeAlbumVod end");
    }

    /// <summary>
    /// Same as the album report, but it needs FirstRootVodlist and reports the column id with
    /// COLUMN_VOD.
    /// </summary>
    private void V013ViewTypeColumnVod()
    {
        if (mModel.FirstRootVodlist == null)
        {
            VRLogger.Log("V013ViewTypeColumnVod return");
            return;
        }

        VRLogger.LogDebug("HA: V013ViewTypeColumnVod start");
        V013StructUniversal data = new V013StructUniversal();
        ContListUniversal subData = new ContListUniversal();
        subData.content = GetContentList();
        data.contList = new ContListUniversal[] {subData};
        VRLogger.LogDebug("{Info} contentList = " + JsonUtility.ToJson(data));
        AndroidJavaObject ajObj = new HAModel.V013Display(V013ViewType.COLUMN_VOD.ToString("D"),
                StringTools.ToJsonArray(data.contList), mModel.ColumnId)
            .AjObj;
        HACaller.CallAnalyticsEvent(ajObj);

        VRLogger.LogDebug("HA: V013ViewTypeColumnVod end");
    }

    /// <summary>
    /// Adds the selected album id and the position of the selected side item to the column report.
    /// Its guard checks FirstRootVodlist, not AlbumResponse.
    /// </summary>
    private void V013ViewTypeColumnAlbum()
    {
        if (mModel.FirstRootVodlist == null)
        {
            VRLogger.Log("V013ViewTypeColumnAlbum return");
            return;
        }

        VRLogger.LogDebug("HA: V013ViewTypeColumnAlbum start");
        V013StructColumnWithAlbum data = new V013StructColumnWithAlbum();
        ContListColumnWithAlbum subData = new ContListColumnWithAlbum();
        subData.albumID = currentAlbumId;
        subData.albumPos = mView.GetCurColumnPos().ToString();
        subData.content = GetContentList();
        data.contList = new ContListColumnWithAlbum[] {subData};
        VRLogger.LogDebug("{Info} contentList = " + JsonUtility.ToJson(data));

        AndroidJavaObject ajObj = new HAModel.V013Display(V013ViewType.COLUMN_ALBUM.ToString("D"),
            StringTools.ToJsonArray(data.contList), mModel.ColumnId).AjObj;
        HACaller.CallAnalyticsEvent(ajObj);

        VRLogger.LogDebug("HA: V013ViewTypeColumnAlbum end");
    }

    /// <summary>
    /// Each displayed item becomes its vodId, "|", "|pos" and its global position plus one. For
    /// example, vodId "abc" at global position 0 gives "abc||pos1".
    /// </summary>
    private string[] GetContentList()
    {
        List<PageItem> pageItemDatas = mView.GetCurDispItems();
        VRLogger.LogDebug("HA: pageItemDatas count: " + pageItemDatas.Count);
        string[] contentArray = new string[pageItemDatas.Count];
        for (int i = 0; i < pageItemDatas.Count; i++)
        {
            LanroVel.VodBriefInfo vod = pageItemDatas[i].Data.ItemData as LanroVel.VodBriefInfo;
            // A single displayed item without a VodBriefInfo makes the whole method return null,
            // so no ids are reported.
            if (vod == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(vod.vodId);
            sb.Append("|");
            sb.Append("|pos");
            sb.Append(mView.GetCurDispItemGlobalPos(pageItemDatas[i]) + 1);
            contentArray[i] = sb.ToString();
        }
        VRLogger.LogDebug("{Info} content = " + contentArray);
        return contentArray;
    }

    #endregion
}

/*
 * Drives a personal-center screen with a collection column and a history column. While the view is
 * enabled it listens for dispatcher events and touchpad swipes, and it fills the view's list from
 * the data held by HistoryPresenter and CollectionPresenter, querying first when the view's
 * refresh flags ask for it. Clicks on a poster either toggle it in the model's wait-delete list
 * (edit mode) or resolve a VodBriefInfo and switch to the play view. Deleting, clearing and
 * loading further pages are handed to per-column objects picked from factories by the view's
 * CurSelectColumnType. The paging objects are shared singletons that call back into this presenter
 * through the add-data delegate it sets.
 */
using LanroVel;
using PluginsTools;
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// mView and mModel are not declared here and come from ViewPresenterBase; every handler below
/// works through them.
/// </summary>
public class PersonalCenterPresenter : ViewPresenterBase<IPersonalCenterView, IPersonalCenterModel>
{
    /// <summary>
    /// Holds the closure built by the latest non-edit click; each click replaces it before it is
    /// handed to SwitchToPlayView.
    /// </summary>
    private Action switchPlayViewAction;
    private string TAG = "[PersonalCenterPresenter]:";

    public PersonalCenterPresenter()
    {
    }

    /// <summary>
    /// ClearViewData is registered once here rather than on enable, so it stays active while the
    /// view is disabled and is removed only in OnDestroy.
    /// </summary>
    protected override void OnAwakeEvent()
    {
        base.OnAwakeEvent();
        EventDispatcher.Instance.AddEventListener(MyEventType.ClearViewData, OnClearData);
    }

    /// <summary>
    /// Each listener added here must have a matching removal in OnDisableEvent, or a disabled view
    /// would keep reacting to events and swipes.
    /// </summary>
    protected override void OnEnableEvent()
    {
        base.OnEnableEvent();
        EventDispatcher.Instance.AddEventListener(MyEventType.UpdatePersonalCenter, UpdatePersonalCenter);
        EventDispatcher.Instance.AddEventListener(MyEventType.PersonelCenterDeleteAction, PersonelCenterDeleteAction);
        EventDispatcher.Instance.AddEventListener(MyEventType.PersonelCenterSendReqAction, PersonelCenterSendReqAction);
        EventDispatcher.Instance.AddEventListener(MyEventType.PersonelCenterAllSelectAction, PersonelCenterAllSelectAction);
        EventDispatcher.Instance.AddEventListener(MyEventType.PersonelCenterAllCancelSelectAction, PersonelCenterAllCancelSelectAction);
        EventDispatcher.Instance.AddEventListener(MyEventType.PersonalCenterClearWaitDeleteList, PersonalCenterClearWaitDeleteList);
        EventDispatcher.Instance.AddEventListener(MyEventType.PersonalCenterRetryLogin, PersonalCenterRetryLogin);
        EventDispatcher.Instance.AddEventListener(MyEventType.PersonelCenterClearListAction, PersonelCenterClearListAction);
        EventDispatcher.Instance.AddEventListener(MyEventType.PersoanlCenterUpdateHistoryPanel, PersoanlCenterUpdateHistoryPanel);
        EventDispatcher.Instance.AddEventListener(MyEventType.PersoanlCenterUpdateMyCollectionPanel, PersoanlCenterUpdateMyCollectionPanel);

        PluginsHvrInputManager.RegisterOnTouchpadSwipeLeft(OnTouchpadSwipeLeft);
        PluginsHvrInputManager.RegisterOnTouchpadSwipeRight(OnTouchpadSwipeRight);
    }

    protected override void OnDisableEvent()
    {
        base.OnDisableEvent();
        EventDispatcher.Instance.RemoveEventListener(MyEventType.UpdatePersonalCenter, UpdatePersonalCenter);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PersonelCenterDeleteAction, PersonelCenterDeleteAction);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PersonelCenterSendReqAction, PersonelCenterSendReqAction);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PersonelCenterAllSelectAction, PersonelCenterAllSelectAction);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PersonelCenterAllCancelSelectAction, PersonelCenterAllCancelSelectAction);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PersonalCenterClearWaitDeleteList, PersonalCenterClearWaitDeleteList);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PersonalCenterRetryLogin, PersonalCenterRetryLogin);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PersonelCenterClearListAction, PersonelCenterClearListAction);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PersoanlCenterUpdateHistoryPanel, PersoanlCenterUpdateHistoryPanel);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PersoanlCenterUpdateMyCollectionPanel, PersoanlCenterUpdateMyCollectionPanel);

        PluginsHvrInputManager.UnRegisterOnTouchpadSwipeLeft(OnTouchpadSwipeLeft);
        PluginsHvrInputManager.UnRegisterOnTouchpadSwipeRight(OnTouchpadSwipeRight);
    }

    /// <summary>
    /// Removes the ClearViewData listener added in OnAwakeEvent along with the two panel-update
    /// listeners, then leaves edit mode on the view.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        EventDispatcher.Instance.RemoveEventListener(MyEventType.PersoanlCenterUpdateHistoryPanel, PersoanlCenterUpdateHistoryPanel);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PersoanlCenterUpdateMyCollectionPanel, PersoanlCenterUpdateMyCollectionPanel);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.ClearViewData, OnClearData);
        mView.CancelEditorState();
    }

    /// <summary>
    /// Returns the static allowEnter flag, which starts false and is set only by
    /// SetAllowEnterPersonalCenter; no shown code sets it back to false.
    /// </summary>
    public static bool AllowEnterPersonalCenter()
    {
        VRLogger.LogDebug("PersonalCenterPresenter AllowEnterPersonalCenter ", null);
        return allowEnter;
    }

    /// <summary>
    /// The flag is raised only when Unity reports any reachability other than NotReachable; with no
    /// network the call leaves the flag as it was.
    /// </summary>
    public static void SetAllowEnterPersonalCenter()
    {
        VRLogger.Log("PersonalCenterPresenter SetAllowEnterPersonalCenter", null);
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            allowEnter = true;
        }
    }

    /// <summary>
    /// A left swipe moves to the next page and a right swipe to the previous one.
    /// </summary>
    void OnTouchpadSwipeLeft()
    {
        mView.SwitchToNextPage();
    }

    void OnTouchpadSwipeRight()
    {
        mView.SwitchToPreviousPage();
    }

    /// <summary>
    /// Passes false to ResetEnterViewReqFlag, whereas SwitchToPlayView passes true when leaving for
    /// the play view.
    /// </summary>
    private void OnClearData(IEventParams IE)
    {
        mView.ResetCurSelectColumnType();
        mView.ResetEnterViewReqFlag(false);
    }

    /// <summary>
    /// Refreshes only the panel of the column currently selected on the view; OffLineDownLoad, and
    /// any other value, does nothing even when logged in.
    /// </summary>
    public void UpdatePersonalCenter(IEventParams IE)
    {
        bool isLogin = LoginManager.Instance.IsLoginSuccessed;
        if (isLogin)
        {
            //如果之前登录提示框的话弹窗退出。
             EventDispatcher.Instance.DispatchEvent(MyEventType.HideTipBox);
            VRLogger.Log(TAG + " UpdatePersonalCenter IsLoginSuccessed, CurSelectColumnType = " + mView.CurSelectColumnType);
            switch (mView.CurSelectColumnType)
            {
                case PersonalCenterColumnType.MyCollection:
                    UpdateMyCollectionPanel();
                    break;
                case PersonalCenterColumnType.HistoryRecord:
                    UpdateHistoryRecordPanel();
                    break;
                case PersonalCenterColumnType.OffLineDownLoad:
                    break;
            }
        }
        else
        {
            // When login has not succeeded, no panel is refreshed; the view is told through
            // PersonalCenterNoLogin instead.
            EventDispatcher.Instance.DispatchEvent(MyEventType.PersonalCenterNoLogin);
            VRLogger.Log(" UpdatePersonalCenter IsLoginFailed ");
        }
    }

    /// <summary>
    /// needReq is true only when the parameter is a BoolEventParam carrying true; a null or other
    /// parameter refreshes without touching the request flag.
    /// </summary>
    private void PersoanlCenterUpdateHistoryPanel(IEventParams ie)
    {
        bool needReq = false;
        VRLogger.Log(TAG + "PersoanlCenterUpdateHistoryPanel, needReq = " + needReq);
        if (ie != null && ie is BoolEventParam)
        {
            needReq = (ie as BoolEventParam).value;
        }

        // Resetting the view's history request flag comes before the refresh, so
        // UpdateHistoryRecordPanel sees the reset value when it checks
        // EnterViewRefreshHistoryRecordData.
        if (needReq)
        {
            mView.ResetEnterViewReqHistoryFlag();
        }

        UpdateHistoryRecordPanel();
    }

    /// <summary>
    /// Same pattern as the history handler: only a BoolEventParam with true resets the collection
    /// request flag before the refresh.
    /// </summary>
    private void PersoanlCenterUpdateMyCollectionPanel(IEventParams ie)
    {
        VRLogger.Log(TAG + "PersoanlCenterUpdateMyCollectionPanel.");
        bool needReq = false;
        if (ie != null && ie is BoolEventParam)
        {
            needReq = (ie as BoolEventParam).value;
        }

        if (needReq)
        {
            mView.ResetEnterViewReqMyCollectionFlag();
        }

        UpdateMyCollectionPanel();
    }

    /// <summary>
    /// Queries the first history page only when the view's EnterViewRefreshHistoryRecordData flag
    /// is set; otherwise it redraws straight from HistoryPresenter's stored online data without a
    /// request.
    /// </summary>
    private void UpdateHistoryRecordPanel()
    {
        if (mView.EnterViewRefreshHistoryRecordData)
        {
            // The flag is cleared before the query starts, so a second call made before the
            // callback arrives takes the redraw branch instead of sending another query.
            mView.EnterViewRefreshHistoryRecordData = false;
            HistoryPresenter.QueryMulBookmarkFirst((data) =>
            {
                if (data != null)
                {
                    QueryHistoryResult queryResult = data as QueryHistoryResult;
                    // On a network error the result depends on what HistoryPresenter already
                    // holds: an empty list raises PersonalCenterNetError with the retCode, and a
                    // non-empty list shows a toast instead.
                    if (queryResult.IsNetResultError())
                    {
                        VRLogger.Log(TAG + "UpdateHistoryRecordPanel:net call back, net request is error.");
                        if(queryResult.GetList().Count == 0)
                        {
                            EventDispatcher.Instance.DispatchEvent(MyEventType.PersonalCenterNetError ,new IntEventParam(queryResult.retCode));
                        }
                        else
                        {
                            string tipMsg = string.Empty;
                            // GetNoNetOrNetOutTimeTip chooses between its own message for the
                            // no-network and timeout codes and the generic SystemError string for
                            // any other code.
                            if (Utils.GetNoNetOrNetOutTimeTip(queryResult.retCode, out tipMsg))  // net is not work or net out time.
                            {
                                VRLogger.LogDebug(TAG + "UpdateHistoryRecordPanel : tipMsg" + tipMsg);
                                ToastView.ShowToast(tipMsg);
                            }
                            else
                            {
                                VRLogger.LogDebug(TAG + "UpdateHistoryRecordPanel ShowToast SYSTEM_ERROR");
                                ToastView.ShowToast(StringResource.Get("SystemError"));
                            }
                            // Even after an error, the list is redrawn only when the result allows
                            // CanUseRefresh; otherwise the panel keeps what it showed.
                            if (queryResult.CanUseRefresh)
                            {
                                VRLogger.LogDebug(TAG + "UpdateHistoryRecordPanel:net callback error，update history data.");
                                // The list comes from
                                // HistoryPresenter.GetOnlineHistoryData().list, the stored data,
                                // not from queryResult.list, and the total count is passed along
                                // with it.
                                mView.UpdatePersonalList(CreatPersonalItemDatas<AggregationPlayHistory>(HistoryPresenter.GetOnlineHistoryData().list, PersonalCenterColumnType.HistoryRecord),
                                    HistoryPresenter.GetTotalHistoryNum(),PersonalCenterColumnType.HistoryRecord);

                            }
                        }
                    }
                    else
                    {
                        // A cached result with no items returns without redrawing, so an empty
                        // cache answer leaves the panel as it is.
                        if (queryResult.cache && queryResult.list.Count <=0)
                        {
                            VRLogger.LogDebug(TAG + "UpdateHistoryRecordPanel:query history cache call back and UpdatePersonalList is 0");
                            return;
                        }
                        VRLogger.Log(TAG + "UpdateHistoryRecordPanel:query history call back and UpdatePersonalList, cache = " + queryResult.cache);
                        mView.UpdatePersonalList(CreatPersonalItemDatas<AggregationPlayHistory>(HistoryPresenter.GetOnlineHistoryData().list, PersonalCenterColumnType.HistoryRecord), 
                            HistoryPresenter.GetTotalHistoryNum(), PersonalCenterColumnType.HistoryRecord);
                    }
                }
                else
                {
                    VRLogger.Log(TAG + "UpdateHistoryRecordPanel:query history result is null, don't update history panel.");
                }
            });
        }
        else
        {
            // The no-query path still rebuilds every item and passes the stored total count.
            mView.UpdatePersonalList(CreatPersonalItemDatas<AggregationPlayHistory>(HistoryPresenter.GetOnlineHistoryData().list, PersonalCenterColumnType.HistoryRecord),
               HistoryPresenter.GetTotalHistoryNum(), PersonalCenterColumnType.HistoryRecord);
        }
    }

    /// <summary>
    /// Skips all work while LoginManager reports a relogin; a non-account (guest) login raises
    /// PersonalCenterGuestLogin instead of showing data.
    /// </summary>
    private void UpdateMyCollectionPanel()
    {
        // if user has logined or logout or not active relogin.
        if (!LoginManager.Instance.IsRelogin)
        {
            if (LoginManager.Instance.IsAccountLogin)
            {
                VRLogger.LogDebug(TAG + "UpdateMyCollectionPanel START ");
                // A query needs both the view flag and CollectionPresenter.NeedRefreshData. For
                // example, with the flag true but NeedRefreshData false, the stored list is
                // redrawn and the flag stays true, so a later call can still query.
                if (mView.EnterViewRefreshMyCollectionData == true && CollectionPresenter.NeedRefreshData())
                {
                    VRLogger.Log(TAG + "PersonalCenterPresenter UpdateMyCollectionPanel  need QuerryCollection");
                    mView.EnterViewRefreshMyCollectionData = false;
                    QueryAllCollection();
                }
                else
                {
                    VRLogger.LogDebug(TAG + "update list UpdatePersonalList");
                    mView.UpdatePersonalList(CreatPersonalItemDatas<CollectionListInfo>(CollectionPresenter.GetOnlineCollectionData().list, PersonalCenterColumnType.MyCollection),
                        CollectionPresenter.GetTotalCollectionNum(), PersonalCenterColumnType.MyCollection);
                }
                VRLogger.LogDebug(TAG + "PersonalCenterPresenter UpdateMyCollectionPanel OVER ");
            }
            else
            {
                VRLogger.LogDebug(TAG + "PersonalCenterPresenter UpdateMyCollectionPanel GUEST LOGIN");
                EventDispatcher.Instance.DispatchEvent(MyEventType.PersonalCenterGuestLogin);
            }
        }
        else
        {
            VRLogger.LogDebug(TAG + "is relogin , dont need update collection panel");
        }
    }

    /// <summary>
    /// Wraps each source item with its index into a PageItemData bound to
    /// OnClickPersonalListPoster; a null list gives an empty result, and three items get indices 0,
    /// 1 and 2.
    /// </summary>
    public List<PageItemData> CreatPersonalItemDatas<T>(List<T> itemDatas, PersonalCenterColumnType itemType)
    {
        VRLogger.Log(" CreatPersonalItemDatas START ");
        int length = 0;
        if(itemDatas != null)
        {
            length = itemDatas.Count;
        }

        var listPageItemData = new List<PageItemData>();
        for (int i = 0; i < length; i++)
        {
            listPageItemData.Add(new PageItemData
            {
                ItemData = new PersonalPosterItemData(itemType, itemDatas[i],i),
                OnClickHandler = OnClickPersonalListPoster
            });
        }
        VRLogger.Log(" CreatPersonalItemDatas OVER ");
        return listPageItemData;
    }

    /// <summary>
    /// In edit mode a click toggles the poster's selection and keeps the model's wait-delete list
    /// in step. Otherwise the click resolves a VodBriefInfo for the item's column and opens the
    /// play view if the model's compat filter lets it pass.
    /// </summary>
    private void OnClickPersonalListPoster(object o, PageItemData itemData)
    {
        PersonalPosterItem poserItem = o as PersonalPosterItem;
        PersonalPosterItemData curItemData = itemData.ItemData as PersonalPosterItemData;

        if (mView.IsEdtor)
        {
            if (curItemData.isSelected)
            {
                poserItem.DeSelect();
                mModel.DeleteWaitDeletePersonalPosterData(curItemData);
            }
            else
            {
                poserItem.SetSelected();
                mModel.AddWaitDeletePersonalPosterData(curItemData);
            }
            // The delete count and the all-select state are refreshed after every toggle, so they
            // follow the wait-delete list size.
            mView.UpdateDeleteNum(mModel.GetWaitDeleteDataArray().Count);
            mView.UpdateAllSelectState();
        }
        else
        {
            VodBriefInfo briefInfo = null;
            if (curItemData.itemType.Equals(PersonalCenterColumnType.MyCollection))
            {
                CollectionListInfo collection = curItemData.itemData as CollectionListInfo;
                // A collection item that GetIsDown reports as downloaded only shows a toast and
                // stops here.
                if (collection.GetIsDown())  // current video is download.
                {
                    ToastView.ShowToast(StringResource.Get("ContentAlreadyDown"));
                    return;
                }
                briefInfo = collection.vodBriefInfo;
                // Writes the collection's vodId into the brief info object taken from the
                // collection itself whenever that object's vodId is null or empty.
                if(string.IsNullOrEmpty(briefInfo.vodId))
                {
                    briefInfo.vodId = collection.vodId;
                }
            }
            else if (curItemData.itemType.Equals(PersonalCenterColumnType.HistoryRecord))
            {
                AggregationPlayHistory his = curItemData.itemData as AggregationPlayHistory;
                if((curItemData.itemData as AggregationPlayHistory).GetIsDown())
                {
                    VRLogger.Log(TAG + "current video is down!");
                    ToastView.ShowToast(StringResource.Get("ContentAlreadyDown"));
                    return;
                }

                // With no vod info on the history record, a brief info holding only the vodId is
                // built, so the play view is reached with just that id.
                if (his.GetVodInfo() == null)
                {
                    VRLogger.Log(TAG + "historyData vodInfo is null.");
                    briefInfo = new VodBriefInfo() { vodId = his.vodId };
                }
                else
                {
                    briefInfo = his.GetVodInfo().GetVodBriefInfo();
                }
            }

            // briefInfo stays null for any column other than MyCollection and HistoryRecord, so
            // such clicks only log.
            if (briefInfo != null && mModel.IsPassCompatInfoFilter(briefInfo.compat))
            {
                VRLogger.Log(TAG + "OnClickPersonalListPoster, personalCenter poster [" + briefInfo.vodId + "] onClick.");
                // The closure captures briefInfo and dispatches it as SetOnlinePlayModelData; it
                // is not run here but handed to OpenView for the play view.
                switchPlayViewAction = () =>
                {
                    EventDispatcher.Instance.DispatchEvent(MyEventType.SetOnlinePlayModelData, new ObjectEventParam(briefInfo));
                };
                // Preloading starts before the personal center view is closed.
                PlayViewPreRequestTask.PreLoadPlayViewData(briefInfo);
                SwitchToPlayView(switchPlayViewAction);
            }
            else
            {
                VRLogger.Log(TAG + "briefInfo is null or not pass compatInfo.");
            }
        }
    }

    /// <summary>
    /// The play view is opened only inside the close callback of the personal center view, after
    /// the enter-view request flag has been reset with true.
    /// </summary>
    private void SwitchToPlayView(Action action)
    {
        UIMgr.Instance.CloseView(AllView.PersonalCenterView, () =>
        {
            mView.ResetEnterViewReqFlag(true);
            UIMgr.Instance.OpenView(AllView.PlayView, null ,action);
        });
    }

    /// <summary>
    /// Registers two request names with HVIReqSyncManager and sets AllEnterReqCome as its
    /// all-success action, then starts the first-page collection and history queries.
    /// </summary>
    private void ReqPlayRecordAndCollection()
    {
        HVIReqSyncManager.Instance.Enqueue("queryVodFavoriteListWithCategory", 0L);
        HVIReqSyncManager.Instance.Enqueue("queryHistoryList", 0L);
        HVIReqSyncManager.Instance.AllSuccessAction = AllEnterReqCome;
        CollectionPresenter.QueryMulCollectionFirst((d) =>
        {
            if (d == null)
            {
                VRLogger.Log(TAG+"ReqPlayRecordAndCollection, QueryMulCollectionFirstEnd data is null.");
            }
        });

        // Only the history callback reports its retCode to the sync manager; the collection
        // callback only logs when its data is null.
        HistoryPresenter.QueryMulBookmarkFirst((d) =>
        {
            if (d != null)
            {
                QueryHistoryResult queryResult = d as QueryHistoryResult;
                HVIReqSyncManager.Instance.AfterCallBackUpdate("queryHistoryList", queryResult.retCode, 0L);
            }
            else
            {
                VRLogger.Log(TAG + "ReqPlayRecordAndCollection:query history result is null, don't update history panel.");
            }
        });     
    }

 

    /// <summary>
    /// Set as the sync manager's all-success action; it only writes a log line.
    /// </summary>
    private void AllEnterReqCome()
    {
        VRLogger.Log(TAG + "AllEnterReqCome.");
    }

    /// <summary>
    /// The delete object is chosen by the current column and must get its cancel-editor callback
    /// and the model before Delete runs.
    /// </summary>
    private void PersonelCenterDeleteAction(IEventParams IE)
    {
        BasePersonalCenterDelete curDeleteAction = PersonalCenterDeteleActionFactory.GetCurDeleteAction(this.mView.CurSelectColumnType);
        curDeleteAction.SetCancelEditorAction(this.mView.CancelEditorState);
        curDeleteAction.SetPersonalCenterViewModel(this.mModel);
        curDeleteAction.Delete();
    }

    /// <summary>
    /// The clear object gets null as its end action, so nothing is called back here when the clear
    /// finishes.
    /// </summary>
    private void PersonelCenterClearListAction(IEventParams ie)
    {
        BasePersonalCenterClearListAction clearAction = PersonalCenterClearListActionFactory.GetCurClearAction(this.mView.CurSelectColumnType);
        clearAction.SetClearEndAction(null);
        clearAction.Clear();
    }

    /// <summary>
    /// The factory returns a shared instance per column, so the click handler and add-data callback
    /// are set again on every request before SendReq; for columns other than MyCollection and
    /// HistoryRecord the factory returns null.
    /// </summary>
    private void PersonelCenterSendReqAction(IEventParams ie)
    {
        var sendReq = PersonalCenterSendReqFactory.GetCurSendReq(this.mView.CurSelectColumnType);
        sendReq.SetOnClickHandle(OnClickPersonalListPoster);
        sendReq.SetOnSendReqAction(OnPersonelCenterSendReq);
        sendReq.SendReq();
    }

    /// <summary>
    /// Only the items currently displayed by the view are selected and added to the wait-delete
    /// list; items on other pages are left untouched.
    /// </summary>
    private void PersonelCenterAllSelectAction(IEventParams ie)
    {
        VRLogger.Log(TAG + " PersonelCenterAllSelectAction.");
        List<PageItem> curDispItems = this.mView.GetCurDispItems();
        for (int i = 0; i < curDispItems.Count; i++)
        {
            PersonalPosterItem posterItem = (curDispItems[i]) as PersonalPosterItem;
            PersonalPosterItemData curData = posterItem.CurPosterData;
            posterItem.SetSelected();
            mModel.AddWaitDeletePersonalPosterData(curData);
        }
        this.mView.UpdateDeleteNum(mModel.GetWaitDeleteDataArray().Count);
    }

    /// <summary>
    /// The displayed items are deselected one by one, but the whole wait-delete list and
    /// PersonalPosterItem's static selection data are cleared, so the delete count drops to zero.
    /// </summary>
    private void PersonelCenterAllCancelSelectAction(IEventParams ie)
    {
        VRLogger.Log(TAG + ",PersonelCenterAllCancelSelectAction.");
        List<PageItem> curDispItems = this.mView.GetCurDispItems();
        for (int i = 0; i < curDispItems.Count; i++)
        {
            PersonalPosterItem posterItem = (curDispItems[i]) as PersonalPosterItem;
            PersonalPosterItemData curData = posterItem.CurPosterData;
            posterItem.DeSelect();
        }
        mModel.GetWaitDeleteDataArray().Clear();
        PersonalPosterItem.ClearSelectArrayData();
        mView.UpdateDeleteNum(mModel.GetWaitDeleteDataArray().Count);
        mView.ResetAllPageItemSelectState();
    }

    /// <summary>
    /// Empties the wait-delete list without updating the delete count or any poster's selection.
    /// </summary>
    private void PersonalCenterClearWaitDeleteList(IEventParams ie)
    {
        mModel.GetWaitDeleteDataArray().Clear();
    }

    /// <summary>
    /// The view's return value reaches the paging objects; false makes them call
    /// OnAddNextPageFailed on their presenter.
    /// </summary>
    private bool OnPersonelCenterSendReq(List<PageItemData> itemDatas, bool hasNextPage)
    {
        return mView.AddPageData(itemDatas, hasNextPage);
    }

    /// <summary>
    /// Builds num items that all share the same obj and carry no index; a num of zero or less gives
    /// an empty list.
    /// </summary>
    private List<PageItemData> TestData(int num, PersonalCenterColumnType itemType, object obj)
    {
        int length = num;
        var listPageItemData = new List<PageItemData>();
        for (int i = 0; i < length; i++)
        {
            listPageItemData.Add(new PageItemData
            {
                ItemData = new PersonalPosterItemData(itemType, obj),
                OnClickHandler = OnClickPersonalListPoster
            });
        }
        return listPageItemData;
    }

    /// <summary>
    /// Only the first collection page is queried, and OnQueryCollectionEnd handles the answer.
    /// </summary>
    public void QueryAllCollection()
    {
        //目前不处理其他字段，暂时只查第一页。
        VRLogger.LogDebug(" PersonalCenterPresenter QueryAllCollection START");
        CollectionPresenter.QueryMulCollectionFirst(OnQueryCollectionEnd);
    }

    /// <summary>
    /// The net error event is raised only for a non-cached, unsuccessful result while
    /// CollectionPresenter holds no items, and unlike the history path it carries no retCode. For
    /// example, a failed request with five stored items falls through and redraws those five.
    /// </summary>
    private void OnQueryCollectionEnd(object data)
    {
        VRLogger.LogDebug(TAG + " OnQueryCollectionEnd  data: " + JsonUtility.ToJson(data));
        if (data != null)
        {
            var queryCollectResult = data as QueryCollectionResult;
            VRLogger.LogDebug(TAG + " OnQueryCollectionEnd cache :" + queryCollectResult.cache 
                + " retCode : " + queryCollectResult.retCode 
                + " errorCode :" + queryCollectResult.errorCode 
                + " List Count:" + CollectionPresenter.GetOnlineCollectionData().list.Count);
            if (!queryCollectResult.cache && !queryCollectResult.GetReqSuccess() && CollectionPresenter.GetOnlineCollectionData().list.Count <= 0)
            {
                VRLogger.LogDebug(TAG + " OnQueryCollectionEnd no cache and net error ");
                EventDispatcher.Instance.DispatchEvent(MyEventType.PersonalCenterNetError);
            }
            else
            {
                VRLogger.LogDebug(TAG + " OnQueryCollectionEnd net is not error ");
                // An empty cached answer returns without redrawing, so the panel keeps what it
                // shows until another answer arrives.
                if (queryCollectResult.cache && queryCollectResult.list.Count <= 0)
                {
                    VRLogger.LogDebug(TAG + "OnQueryCollectionEnd this is cache callback and collection list length is 0");
                    return;
                }

                VRLogger.LogDebug(TAG + "update list UpdatePersonalList");
                mView.UpdatePersonalList(CreatPersonalItemDatas<CollectionListInfo>(CollectionPresenter.GetOnlineCollectionData().list, PersonalCenterColumnType.MyCollection), 
                    CollectionPresenter.GetTotalCollectionNum(), PersonalCenterColumnType.MyCollection);
            }
        }
        else
        {
            VRLogger.LogDebug(TAG + " OnQueryCollectionEnd data is null ");
        }
        VRLogger.LogDebug(" PersonalCenterPresenter QueryAllCollection OVER");
    }

    /// <summary>
    /// The first branch runs only when IE is null, since null is never an EnumEventParam. Any
    /// non-null IE is read as an EnumEventParam whose value becomes the login's target view. Both
    /// paths then dispatch Login and show the loading view.
    /// </summary>
    public void PersonalCenterRetryLogin(IEventParams IE)
    {
        VRLogger.LogDebug(TAG + ": PersonalCenterRetryLogin .");
        if (IE == null && !(IE is EnumEventParam))
        {
            VRLogger.LogWarning(TAG + ": Login:param is null.");
            LoginManager.Instance.CurLoginOpenView = AllView.PersonalCenterView;
            EventDispatcher.Instance.DispatchEvent(MyEventType.UpdatePersonalCenter);
        }
        else
        {
            LoginManager.Instance.CurLoginOpenView = (AllView)((IE as EnumEventParam).value);
        }
        
        EventDispatcher.Instance.DispatchEvent(MyEventType.Login, new EnumEventParam(AllView.PersonalCenterView));
        UIMgr.Instance.LoadingShow("RequestingLogin");
    }

    /// <summary>
    /// Static, so the value is shared by every presenter instance for the life of the process.
    /// </summary>
    private static bool allowEnter = false;
}

/// <summary>
/// Maps a column to the shared paging object for that column; any column other than MyCollection
/// and HistoryRecord yields null.
/// </summary>
public class PersonalCenterSendReqFactory
{

    public PersonalCenterSendReqFactory()
    { }

    public static BasePersonalCenterSendReq GetCurSendReq(PersonalCenterColumnType curType)
    {
        BasePersonalCenterSendReq tmpSendReq = null;
        switch (curType)
        {
            case PersonalCenterColumnType.MyCollection:
                VRLogger.LogDebug("PersonalCenterSendReqFactory MyCollection");
                tmpSendReq = PersonalCenterCollectionSendReq.GetInstance();
                break;
            case PersonalCenterColumnType.HistoryRecord:
                tmpSendReq = PersonalCenterHistoryRecordSendReq.GetInstance();
                break;
        }
        return tmpSendReq;
    }
}

/// <summary>
/// Holds the click handler and add-data callback that the presenter sets before each SendReq;
/// because subclasses are singletons, the values set last stay in use for every later call.
/// </summary>
public abstract class BasePersonalCenterSendReq : IPersonalCenterSendReq
{
    protected Action<object, PageItemData> onClickHandle;
    protected OnAddDataDelegate onSendReqAction;
    /// <summary>
    /// Number of items asked for in each next-page request.
    /// </summary>
    public const int PERSONALCENTER_PAGE_NUM = 9;

    protected BasePersonalCenterSendReq()
    { }

    public void SetOnClickHandle(Action<object, PageItemData> onClickHandle)
    {
        this.onClickHandle = onClickHandle;
    }

    public void SetOnSendReqAction(OnAddDataDelegate onSendReqAction)
    {
        this.onSendReqAction = onSendReqAction;
    }

    public virtual void SendReq()
    { }

    public virtual void OnSendReq(object data)
    { }

    /// <summary>
    /// Unlike the presenter's CreatPersonalItemDatas, no index is passed to PersonalPosterItemData,
    /// and the click handler is whatever SetOnClickHandle stored last; a null list gives an empty
    /// result.
    /// </summary>
    public List<PageItemData> CreatePersonalCenterListPageItemData<T>(List<T> itemDatas, PersonalCenterColumnType itemType)
    {
        var length = itemDatas != null ? itemDatas.Count : 0;
        var listPageItemData = new List<PageItemData>();
        for (int i = 0; i < length; i++)
        {
            listPageItemData.Add(new PageItemData
            {
                ItemData = new PersonalPosterItemData(itemType, itemDatas[i]),
                OnClickHandler = onClickHandle
            });
        }
        return listPageItemData;
    }
}

/// <summary>
/// Loads further history pages and appends them to the view.
/// </summary>
public class PersonalCenterHistoryRecordSendReq : BasePersonalCenterSendReq
{
    private static PersonalCenterHistoryRecordSendReq ins;

    public PersonalCenterHistoryRecordSendReq() : base()
    { }

    /// <summary>
    /// Created on the first call and reused afterwards, so handlers stored on it persist between
    /// requests.
    /// </summary>
    public static PersonalCenterHistoryRecordSendReq GetInstance()
    {
        if (ins == null)
        {
            ins = new PersonalCenterHistoryRecordSendReq();
        }
        return ins;
    }

    public override void SendReq()
    {
        // The start position is the count of history items already held; with 18 loaded, the
        // request asks for 9 items starting at 18.
        var startPos = HistoryPresenter.GetOnlineHistoryData().list.Count;
        HistoryPresenter.QueryMulBookmark(startPos, PERSONALCENTER_PAGE_NUM, OnSendReq);
    }

    /// <summary>
    /// A null result only logs. Otherwise the result's items are passed to the view whether or not
    /// the request succeeded, and a failure also shows the no-network, timeout or system-error
    /// toast.
    /// </summary>
    public override void OnSendReq(object data)
    {
        if (data == null)
        {
            VRLogger.Log("[PersonalCenterHistoryRecordSendReq]:OnSendReq data is null.");
            return;
        }

        var queryResult = data as QueryHistoryResult;
        // hasNextPage is read from HistoryPresenter when the callback runs, not from the result
        // object.
        var hasNextPage = HistoryPresenter.HasNextPage();
        bool dataOp;
        if (queryResult.GetReqSuccess())
        {
            dataOp = onSendReqAction(CreatePersonalCenterListPageItemData<AggregationPlayHistory>(queryResult.list, PersonalCenterColumnType.HistoryRecord), hasNextPage);
        }
        else
        {
            dataOp = onSendReqAction(CreatePersonalCenterListPageItemData<AggregationPlayHistory>(queryResult.list, PersonalCenterColumnType.HistoryRecord), hasNextPage);
            string tipMsg = string.Empty;
            if (Utils.GetNoNetOrNetOutTimeTip(queryResult.retCode, out tipMsg))
            {
                VRLogger.LogDebug("[PersonalCenterHistoryRecordSendReq]:history toast : tipMsg" + tipMsg);
                ToastView.ShowToast(tipMsg);
            }
            else
            {
                ToastView.ShowToast(StringResource.Get("SystemError"));
            }
        }

        // When the view refuses the page, the result is handed back to HistoryPresenter through
        // OnAddNextPageFailed.
        if (!dataOp)
        {
            HistoryPresenter.OnAddNextPageFailed(queryResult);
        }
    }
}

/// <summary>
/// Loads further collection pages with the same start-at-count, nine-per-page scheme as the history
/// paging.
/// </summary>
public class PersonalCenterCollectionSendReq : BasePersonalCenterSendReq
{
    private static PersonalCenterCollectionSendReq ins;

    public PersonalCenterCollectionSendReq() : base()
    { }

    public static PersonalCenterCollectionSendReq GetInstance()
    {
        if (ins == null)
        {
            ins = new PersonalCenterCollectionSendReq();
        }
        return ins;
    }

    public override void SendReq()
    {
        VRLogger.LogDebug(" PersonalCenterCollectionSendReq SendReq");
        var curItemCount = CollectionPresenter.GetOnlineCollectionData().list.Count;
        CollectionPresenter.QueryMulCollection(curItemCount, PERSONALCENTER_PAGE_NUM, OnSendReq);
    }

    /// <summary>
    /// Passes the result's items to the view without a success check or toast, and reports a
    /// refused page to CollectionPresenter.OnAddNextPageFailed.
    /// </summary>
    public override void OnSendReq(object data)
    {
        VRLogger.LogDebug(" PersonalCenterCollectionSendReq OnSendReq");
        var queryResult = data as QueryCollectionResult;
        var hasNextPage = CollectionPresenter.HasNextPage();
        bool dataOp = onSendReqAction(CreatePersonalCenterListPageItemData<CollectionListInfo>(queryResult.list, PersonalCenterColumnType.MyCollection), hasNextPage);
        if (!dataOp)
        {
            CollectionPresenter.OnAddNextPageFailed(queryResult);
        }
    }
}

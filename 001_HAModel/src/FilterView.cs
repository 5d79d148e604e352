/*
 * Drives a filtered video catalogue screen: it fetches the filter definitions for a category,
 * builds a row of filter slots from them, then requests pages of matching videos and shows them as
 * posters in a paged list. Control goes from InitMsg to SendFilterCondition and then to
 * CallBackGetFilterCondition, which calls UpdateFilterItem and, on first load, SetcurFilterItem.
 * SetcurFilterItem, or a condition picked in the condition panel, resets offset and calls
 * SendGetFilteredContent. Its reply lands in CallBackContent and UpdateCommonList, and later pages
 * go through ReqNextPageData and AddCallBackContent. The shared state is offset and hasNextPage,
 * which every content reply updates, and curFilterItem and CurFilterCondition, which track the
 * current selection. Failures at each step show NetTipBox, most with a retry that re-enters the
 * same request one frame later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class FilterView : ViewBase, ILoginResult
{
    public Text MTextTitle;
    public FilterBackBtn BackBtn;
    public FilterItem PrefabItem;
    public Transform GridItem;
    public FilterPanelCondition PanelCondition;
    public Transform GOPool;
    public CommonListMgr listMgr;
    public GameObject PostPanel;
    public GameObject NormalPanel;
    public List<GameObject> ListSpilt;

    private FilterMessage mMessage;
    private FilterManager mManager;

    private int offset = 0;

    public GameObject Prefab5X2;
    public GameObject Prefab3X3;

    /// <summary>
    /// 预置界面tips根节点
    /// </summary>
    public Transform UIRoot;

    /// <summary>
    /// 列表网络错误提示框
    /// </summary>
    [HideInInspector]
    public ListNetTipBox NetTipBox;

    /// <summary>
    /// Condition most recently picked in the condition panel; OnClickFilterCondition compares
    /// against it to skip re-requesting the same choice.
    /// </summary>
    [HideInInspector]
    public FilterCondition CurFilterCondition;
    /// <summary>
    /// Slot whose condition panel is open or was last opened; set by OnClickFilterItem or by
    /// SetcurFilterItem when a slot's filterId matches.
    /// </summary>
    private FilterItem curFilterItem;

    /// <summary>
    /// Slots currently parented under GridItem; ClearList_FilterItem moves all of them into the
    /// queue below so UpdateFilterItem can reuse them instead of instantiating.
    /// </summary>
    private List<FilterItem> ListFilterItemUsing = new List<FilterItem>();
    private Queue<FilterItem> ListFilterItemUnUsing = new Queue<FilterItem>();

    /// <summary>
    /// Page sizes for the first page and for later pages; both are reassigned per request from the
    /// category, 20/18 and 10/9.
    /// </summary>
    private int countFirst = 20;
    private int countSecond = 10;

    public int CountConditon = 9;

    /// <summary>
    /// Position and scale applied on every InitMsg, overriding whatever SetInitPos set.
    /// </summary>
    private Vector3 uiParentPos = new Vector3(0f, 1.8f, 10f);
    private Vector3 uiParentScale = new Vector3(10f, 10f, 10f);

    /// <summary>
    /// Bounds on the number of filter slots: more filters than countItem are cut off, fewer than
    /// countItemMin are padded with default slots.
    /// </summary>
    private int countItem = 5;
    private int countItemMin = 3;

    /// <summary>
    /// 列表项预制体的路径
    /// </summary>
    private const string ITEM_PATH = "Prefab/Items/";

    /// <summary>
    /// 列表网络错误界面名
    /// </summary>
    private const string LIST_NET_TIP_BOX_PATH = "ListNetTipBox";

    /// <summary>
    /// Category, filter and item ids taken from the open parameters; the filter and item ids
    /// preselect a condition once the filter list arrives.
    /// </summary>
    private string curCategoryId;
    private string curFilterid;
    private string curItemid;
    /// <summary>
    /// Set by InitMsg and cleared by UpdateFilterItem, so the preselection from the open parameters
    /// runs only after the first filter list following each open.
    /// </summary>
    private bool checkInit = false;
    private const string TAG_Filter = "TAG_Filter:";

    /// <summary>
    /// Mirrors the last content reply; ReqNextPageData does nothing while it is false.
    /// </summary>
    private bool hasNextPage = true;

    /// <summary>
    /// The list manager calls ReqNextPageData when it needs more items and OnPageChanged on each
    /// page turn. The tip box load is requested before SetDefaultUI, which hides NetTipBox.
    /// </summary>
    protected override void OnAwakeEvent()
    {
        base.OnAwakeEvent();
        mManager = FilterManager.Instance;
        mMessage = FilterMessage.Instance;
        //滚动列表预加载接口
        listMgr.ReqNextPageDataAction = ReqNextPageData;
        listMgr.OnPageChanged += OnPageChanged;

        BackBtn.ActionOnClick += OnClickBtnBack;

        //网络异常界面
        InitListNetTipBox();

        SetDefaultUI();
    }

    /// <summary>
    /// Hides every panel before reading the parameters. If the parameters are not a
    /// FilterViewDataParam, the method returns with the screen blank and no request sent.
    /// </summary>
    public override void InitMsg(IEventParams ie)
    {
        VRLogger.LogDebug(TAG_Filter+"InitMsg");
        base.InitMsg(ie);
        SetDefaultUI();

        transform.localPosition = uiParentPos;
        transform.localScale = uiParentScale;

        // A null ie or one of another type both give null here.
        FilterViewDataParam param = ie as FilterViewDataParam;
        if (param == null)
        {
            return;
        }
        curCategoryId = param.categoryid;
        curFilterid = param.filterid;
        curItemid = param.itemid;

        checkInit = true;

        SendFilterCondition();
    }

    /// <summary>
    /// Returns the screen to an empty state; panels are shown again only by the request callbacks.
    /// </summary>
    private void SetDefaultUI()
    {
        PostPanel.SetActive(false);
        NormalPanel.SetActive(false);
        PrefabItem.gameObject.SetActive(false);
        PanelCondition.gameObject.SetActive(false);
        NetTipBox.gameObject.SetActive(false);
        for (int i = 0; i < ListSpilt.Count; i++)
        {
            ListSpilt[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 初始化列表网络错误提示框
    /// </summary>
    private void InitListNetTipBox()
    {
        // Loads the tip box only once, then hides it and puts it one sibling index before
        // NormalPanel. For example, if NormalPanel is at index 4, the tip box goes to 3, so the UI
        // draws it before the normal panel.
        if (NetTipBox == null)
        {
            string path = ITEM_PATH + LIST_NET_TIP_BOX_PATH;
            AssetLoadMgr.GetInstance().LoadSynAsset(path, UIRoot, delegate (GameObject o)
            {
                NetTipBox = o.GetComponent<ListNetTipBox>();
                o.transform.localPosition = new Vector3(0, 1f, 0);
                o.SetActive(false);
                int sibIndex = NormalPanel.GetComponent<RectTransform>().GetSiblingIndex();
                o.GetComponent<RectTransform>().SetSiblingIndex(sibIndex - 1);
            });
        }
    }

    /// <summary>
    /// 显示错误提示界面
    /// </summary>
    /// <param name="tips">提示信息</param>
    /// <param name="btntext">按钮文本</param>
    /// <param name="action">点击按钮的响应事件</param>
    /// <param name="spritePath">错误图片路径</param>
    /// <param name="showBtn">是否展示按钮, true 为需要展示, 反之不予展示, 默认该显示</param>
    private void ShowEerrorPanel(string tips, string btntext, Action action, string spritePath, bool showBtn = true)
    {
        if (!string.IsNullOrEmpty(spritePath))
        {
            NetTipBox.SetIcon(spritePath);
        }

        NetTipBox.Show(tips, btntext, delegate (object x, PageItemData y) { action(); }, null, null, true, showBtn);
    }

    /// <summary>
    /// Rebuilds the filter slot row from mManager.MSearchFilter. All slots in use are returned to
    /// the pool first, so calling it again never duplicates slots.
    /// </summary>
    private void UpdateFilterItem()
    {
        VRLogger.LogDebug(TAG_Filter + "UpdateFilterItem");
        ClearList_FilterItem();

        FilterItem fi = null;

        if (mManager.MSearchFilter == null)
        {
            VRLogger.LogError(TAG_Filter + "mManager.MainSearchFilter==null");
            return;
        }

        // Slot count is the filter count clamped to [countItemMin, countItem]: 7 filters give 5
        // slots, 4 give 4, and 2 give 3, with the third slot showing default data.
        int SZ = mManager.MSearchFilter.searchFilterItems.Length;
        if (mManager.MSearchFilter.searchFilterItems.Length > countItem)
        {
            SZ = countItem;
        }

        if (SZ < countItemMin)
        {
            SZ = countItemMin;
        }

        // Width of the grid, split evenly across the slots to place the divider lines.
        float border = GridItem.GetComponent<RectTransform>().sizeDelta.x;

        float eachY = border / SZ;

        for (int i = 0; i < SZ; i++)
        {
            // Reuses a pooled slot when one is available, otherwise clones the hidden template
            // PrefabItem.
            if (ListFilterItemUnUsing.Count != 0)
            {
                fi = ListFilterItemUnUsing.Dequeue();
            }
            else
            {
                GameObject go = GameObject.Instantiate(PrefabItem.gameObject);
                fi = go.GetComponent<FilterItem>();
            }
            fi.gameObject.SetActive(true);
            fi.transform.SetParent(GridItem);

            // Keeps x and y from the layout and only flattens z, so reparented slots sit in the
            // grid's plane.
            fi.transform.localPosition = new Vector3(fi.transform.localPosition.x, fi.transform.localPosition.y, 0f);
            fi.transform.localScale = Vector3.one;

            // Slots added by the minimum-count padding have no filter behind them and get no click
            // handler.
            if (i < mManager.MSearchFilter.searchFilterItems.Length)
            {
                fi.SetData(mManager.MSearchFilter.searchFilterItems[i], OnClickFilterItem);
            }
            else
            {
                fi.SetDefalutData();
            }

            ListFilterItemUsing.Add(fi);
        }

        // SZ slots need SZ-1 dividers. With a grid width of 900 and 3 slots, eachY is 300 and
        // dividers 0 and 1 sit at x=300 and x=600; the rest are hidden.
        for (int i = 0; i < ListSpilt.Count; i++)
        {
            if (i < SZ - 1)
            {
                ListSpilt[i].gameObject.SetActive(true);
                ListSpilt[i].transform.localPosition = new Vector3(eachY * (i + 1), ListSpilt[i].transform.localPosition.y, 0f);
            }
            else
            {
                ListSpilt[i].gameObject.SetActive(false);
            }
        }

        // Applies the preset only on the first build after InitMsg; later rebuilds keep the user's
        // choices.
        if (checkInit)
        {
            checkInit = false;
            SetcurFilterItem(curFilterid, curItemid);
        }
    }

    /// <summary>
    /// Shows a first page of results, replacing the list. Category "1" uses the 5x2 poster layout
    /// and advances offset by 20, other categories use 3x3 and advance by 18, matching the
    /// countFirst sent by SendGetFilteredContent. An analytics event is sent afterwards with the
    /// now-visible items.
    /// </summary>
    private void UpdateCommonList(SearchFilterVodList vodlist)
    {
        List<PageItemData> pageDataList = mManager.CreateListPageItemData(vodlist.vodList, OnPosterItemClick);
        if (mManager.MainSearchFilter.categoryId == "1")
        {
            listMgr.SetPageListData(pageDataList, PosterListType.FiveMulTwo, Prefab5X2);
            offset += 20;
        }
        else
        {
            listMgr.SetPageListData(pageDataList, PosterListType.ThreeMulThree, Prefab3X3);
            offset += 18;
        }
        listMgr.SetHasNextPage(vodlist.hasNextPage);
        V004ChannelFilterHA(mManager.MainSearchFilter.categoryId, GetfilterItemHA(), GetcontentListHA());
    }

    /// <summary>
    /// Moves the view to its default depth; InitMsg later overrides this with uiParentPos and
    /// uiParentScale.
    /// </summary>
    public override void SetInitPos()
    {
        base.SetInitPos();
        this.transform.localPosition = new Vector3(0f, 0f, 7.6f);
    }

    /// <summary>
    /// Input hooks live only while the view is enabled: back goes through OnClickBtnBack, swipe
    /// left moves to the next page and swipe right to the previous. OnDisableEvent removes exactly
    /// these three.
    /// </summary>
    protected override void OnEnableEvent()
    {
        base.OnEnableEvent();
        VRLogger.LogDebug(TAG_Filter + "OnEnableEvent");
        PluginsTools.PluginsHvrInputManager.PushRegisterOnBack(OnClickBtnBack);
        PluginsTools.PluginsHvrInputManager.RegisterOnTouchpadSwipeLeft(SwitchToNextPage);
        PluginsTools.PluginsHvrInputManager.RegisterOnTouchpadSwipeRight(SwitchToPreviousPage);
    }

    protected override void OnDisableEvent()
    {
        base.OnDisableEvent();
        VRLogger.LogDebug(TAG_Filter + "OnDisableEvent");
        PluginsTools.PluginsHvrInputManager.PopUnRegisterOnBack(OnClickBtnBack);
        PluginsTools.PluginsHvrInputManager.UnRegisterOnTouchpadSwipeLeft(SwitchToNextPage);
        PluginsTools.PluginsHvrInputManager.UnRegisterOnTouchpadSwipeRight(SwitchToPreviousPage);
    }

    /// <summary>
    /// Pushes this view on the view stack, then fades in; the page-visible report is sent once the
    /// fade ends.
    /// </summary>
    public override void OnEnterView()
    {
        ViewMgr.AddStack(AllView.FilterView);
        UIFadeInOut.instance.SetInOut(in_Out.In, null, OnEnterViewEnd);
    }

    /// <summary>
    /// Fades out; the view is deactivated only in OnExitViewEnd, after the fade finishes.
    /// </summary>
    public override void OnExitView()
    {
        UIFadeInOut.instance.SetInOut(in_Out.Out, null, OnExitViewEnd);
    }

    /// <summary>
    /// 页面可见上报
    /// </summary>
    protected override void OnEnterViewEnd()
    {
        base.OnEnterViewEnd();
        HAModel.FilterViewEvent ha = new HAModel.FilterViewEvent(HAModel.PageViewStatusEnum.ONRESUME);
        HACaller.CallPVEvent(ha.AjObj);
    }

    /// <summary>
    /// 页面不可见上报
    /// </summary>
    protected override void OnExitViewEnd()
    {
        HAModel.FilterViewEvent ha = new HAModel.FilterViewEvent(HAModel.PageViewStatusEnum.ONPAUSE);
        HACaller.CallPVEvent(ha.AjObj);

        gameObject.SetActive(false);
        base.OnExitViewEnd();
    }

    /// <summary>
    /// Pooled slots are hidden and parented under GOPool so they drop out of the grid layout.
    /// </summary>
    void ClearList_FilterItem()
    {
        VRLogger.LogDebug(TAG_Filter + "ClearList_FilterItem");
        for (int i = 0; i < ListFilterItemUsing.Count; i++)
        {
            ListFilterItemUnUsing.Enqueue(ListFilterItemUsing[i]);
            ListFilterItemUsing[i].gameObject.SetActive(false);
            ListFilterItemUsing[i].gameObject.transform.SetParent(GOPool);
        }
        ListFilterItemUsing.Clear();
    }

    /// <summary>
    /// Applies a filter/item preset. An item value that cannot be resolved shows a system error
    /// with no button, and no content request is sent. Otherwise the first visible slot whose
    /// filterId matches takes the preset, offset is reset to 0 and the first page of content is
    /// requested, whether or not a slot matched.
    /// </summary>
    void SetcurFilterItem(string filterid, string itemid)
    {
        VRLogger.LogDebug(TAG_Filter + "SetcurFilterItem:filterid" + filterid + ";itemid:" + itemid);
        string itemvalue = mManager.GetItemValueByFilterIDAndItemid(filterid, itemid);
        VRLogger.LogDebug(TAG_Filter + "itemvalue:" + itemvalue);
        if (string.IsNullOrEmpty(itemvalue))
        {
            SetShowErrorPanel(true);
            ShowEerrorPanel(StringResource.Get("SystemError"), StringResource.Get("OK"), null, AssetsMgr.Instance.Personal_NetError, false);
            return;
        }

        curFilterItem = null;
        for (int i = 0; i < ListFilterItemUsing.Count; i++)
        {
            // Padding slots made by SetDefalutData are skipped here.
            if (ListFilterItemUsing[i].mData == null)
            {
                continue;
            }

            if (ListFilterItemUsing[i].mData.filterId == filterid)
            {
                curFilterItem = ListFilterItemUsing[i];
                break;
            }
            else
            {
                VRLogger.LogDebug(TAG_Filter + "filterId:" + ListFilterItemUsing[i].mData.filterId);
            }
        }

        // If no shown slot matches filterid, curFilterItem is null here and no slot takes the preset.
        if (curFilterItem != null)
        {
            curFilterItem.SetData(filterid, itemid, itemvalue);
        }

        offset = 0;
        SendGetFilteredContent();
    }

    /// <summary>
    /// 上滑翻页
    /// </summary>
    public void SwitchToPreviousPage()
    {
        VRLogger.Log(TAG_Filter + "SwitchToPreviousPage GotoPreviousPage.");
        if (PanelCondition.gameObject.activeInHierarchy)
        {
            return;
        }

        listMgr.GotoPreviousPage();
    }

    #region 网络错误处理
    /// <summary>
    /// 显示错误提示框
    /// </summary>
    /// <param name="retCode"></param>
    /// <param name="callback"></param>
    public void ShowNetTipBox(int retCode, Action callback)
    {
        switch (retCode)
        {
            case 204104:
            case 204105:
            case 204106:
            case LanroVel.PublicErrorCode.FILTER_NOT_EXIST:
            case 206401:
                NetTipBox.Show(StringResource.Get("SystemError"), StringResource.Get("OK"), delegate (object x, PageItemData y) { callback(); }, null, null, true, false);
                NetTipBox.SetIcon(AssetsMgr.Instance.Personal_NetError);
                break;
            case LanroVel.PublicErrorCode.NET_TIMEOUT_NOMAL:
            case LanroVel.PublicErrorCode.NET_TIMEOUT_FILTER:
                NetTipBox.Show(StringResource.Get("NetErrorRetry"), StringResource.Get("Retry"), delegate (object x, PageItemData y) { callback(); }, null, null, true, true);
                NetTipBox.SetIcon(AssetsMgr.Instance.Personal_NetError);
                break;
            default:
                NetTipBox.Show(retCode, callback);
                break;
        }
    }

    /// <summary>
    /// Gives the same text as ShowNetTipBox for the same code groups, for use in toasts when only a
    /// message is needed, as for later-page failures.
    /// </summary>
    private string GetTipsByRetCode(int retCode)
    {
        string info = string.Empty;
        switch (retCode)
        {
            case 204104:
            case 204105:
            case 204106:
            case LanroVel.PublicErrorCode.FILTER_NOT_EXIST:
            case 206401:
                info = StringResource.Get("SystemError");
                break;
            case LanroVel.PublicErrorCode.NET_TIMEOUT_NOMAL:
            case LanroVel.PublicErrorCode.NET_TIMEOUT_FILTER:
                info = StringResource.Get("NetErrorRetry");
                break;
            default:
                info = Utils.GetTipsByRetCode(retCode);
                break;
        }
        return info;
    }
    #endregion

    /// <summary>
    /// 下滑翻页
    /// </summary>
    public void SwitchToNextPage()
    {
        // Same guard as SwitchToPreviousPage: paging is blocked while the condition panel is
        // visible.
        VRLogger.Log(TAG_Filter + "SwitchToNextPage GotoNextPage.");
        if (PanelCondition.gameObject.activeInHierarchy)
        {
            return;
        }

        listMgr.GotoNextPage();
    }

    /// <summary>
    /// Clicking the current slot while its panel is open just closes the panel. Any other click
    /// deselects the previous slot, selects this one, opens the panel with the slot's filter data
    /// and picks a mask: 0 while the error box shows, 1 for category "1" and 2 otherwise. Clicking
    /// the current slot while the panel is closed takes this second path and reopens it.
    /// </summary>
    void OnClickFilterItem(FilterItem item)
    {
        VRLogger.LogDebug(TAG_Filter + "OnClickFilterItem");
        if (curFilterItem == item && PanelCondition.gameObject.activeInHierarchy)
        {
            VRLogger.LogDebug(TAG_Filter + "same item");
            // The panel is known to be active here, so this always passes false and closes it.
            ShowPanelCondition(!PanelCondition.gameObject.activeInHierarchy);
            return;
        }
        //has active item,active:false
        if (curFilterItem != null)
        {
            curFilterItem.SetBSelect(false);
            curFilterItem.SetRotationArrow(false);
        }


        //set curFilterItem
        curFilterItem = item;
        curFilterItem.SetBSelect(true);
        ShowPanelCondition(true);

        //set condition
        PanelCondition.SetData(curFilterItem.mData, OnClickFilterCondition, this);

        //set mask
        if (NetTipBox.gameObject.activeInHierarchy)
        {
            PanelCondition.SetMaskType(0);
        }
        else if (curCategoryId == "1")
        {
            PanelCondition.SetMaskType(1);
        }
        else
        {
            PanelCondition.SetMaskType(2);
        }
    }

    /// <summary>
    /// show or hide panelcondition
    /// </summary>
    /// <param name="flag"></param>
    public void ShowPanelCondition(bool flag)
    {
        PanelCondition.gameObject.SetActive(flag);

        if (curFilterItem != null)
        {
            //set  FilterItem.SetBSelect
            curFilterItem.SetBSelect(flag);
            curFilterItem.SetRotationArrow(flag);
        }
    }

    /// <summary>
    /// The panel closes on every pick. Picking the condition already in force ends there without a
    /// request. Otherwise the selection moves to the new condition, the current slot shows it and
    /// the list restarts from offset 0.
    /// </summary>
    void OnClickFilterCondition(FilterCondition condition)
    {
        VRLogger.LogDebug(TAG_Filter + "OnClickFilterCondition");

        ShowPanelCondition(false);
        //没变
        if (CurFilterCondition == condition)
        {
            VRLogger.LogDebug(TAG_Filter + "same condition!");
            return;
        }

        if (CurFilterCondition != null)
        {
            CurFilterCondition.SetBSelect(false);
        }

        CurFilterCondition = condition;
        CurFilterCondition.SetBSelect(true);

        // This callback is handed to the panel only in OnClickFilterItem, after curFilterItem has
        // been set.
        curFilterItem.SetData(CurFilterCondition.FilterId, CurFilterCondition.Itemid, CurFilterCondition.ItemValue);

        offset = 0;
        SendGetFilteredContent();
    }

    /// <summary>
    /// Back does nothing while the condition panel is open. If IntentManager.IsNeedback returns
    /// true for the "/showfilter" route the view stays; otherwise the view closes and then opens
    /// the view that ViewMgr.NeedEnterView returns.
    /// </summary>
    void OnClickBtnBack()
    {
        if (PanelCondition.gameObject.activeInHierarchy)
        {
            return;
        }

        if (IntentManager.IsNeedback("/showfilter"))
        {
            return;
        }

        UIMgr.Instance.CloseView(AllView.FilterView, () =>
        {
            UIMgr.Instance.OpenView(ViewMgr.NeedEnterView());
        });
    }

    /// <summary>
    ///   影片海报被点击
    /// </summary>
    private void OnPosterItemClick(object sender, PageItemData data)
    {
        if (data.ItemData == null)
        {
            VRLogger.LogError(TAG_Filter + "OnPosterGridClickVideo obj is null");
            return;
        }

        if (data.ItemData is LanroVel.VodBriefInfo)
        {
            OnPosterItemClick(data.ItemData as LanroVel.VodBriefInfo);
        }
    }
    /// <summary>
    /// Only videos with spId 2 are opened. The compatibility result is then checked in order
    /// (minimum version, device support, maximum version) and the first failing check shows its
    /// toast and stops. On success the view closes, the play view opens and the play data and
    /// analytics are sent.
    /// </summary>
    private void OnPosterItemClick(LanroVel.VodBriefInfo video)
    {
        if (video == null)
        {
            VRLogger.LogError(TAG_Filter + "OnPosterGridClickVideo video is null");
            return;
        }

        if (video.spId != 2)
        {
            ToastView.ShowToast(StringResource.Get("NoSurpport"));
            return;
        }
        else {
            var compatInfo = video.compat;
            var cresult = AbstractPlatformUtils.GetPlatformUtils().GetCompatResult(compatInfo);
            VRLogger.LogDebug("CompatInfo:" + JsonUtility.ToJson(compatInfo));
            VRLogger.LogDebug("cresult:" + JsonUtility.ToJson(cresult));
            if (!cresult.meetMinVersion) // 是否满足最低版本要求
            {
                ToastView.ShowToast(StringResource.Get("ForceUpdateNotice"));
                return;
            }
            else if (!cresult.compatDevice) // 是否支持本机型
            {
                ToastView.ShowToast(StringResource.Get("DeviceNotSupport"));
                return;
            }
            else if (cresult.overHighVersion) // 是否高过支持的最高版本
            {
                ToastView.ShowToast(StringResource.Get("OverHighVersion"));
                return;
            }

            VRLogger.Log("OnPosterItemClick");
            // The list position is read before the view closes, so the closure carries the index
            // from the list as it stood at the click.
            var temp = listMgr.GetContentPosById(video.vodId).ToString();
            SwitchToPlayView(() =>
            {
                EventDispatcher.Instance.DispatchEvent(MyEventType.SetOnlinePlayModelData, new ObjectEventParam(video));
                HAModel.PlayDetailEvent playDetailView = new HAModel.PlayDetailEvent(HAModel.PageViewStatusEnum.ONRESUME, video.vodId, HAHelper.GetPlaySourceType(HAModel.PlaySource.Filter, mManager.MSearchFilter.categoryId, temp));
                HACaller.CallPVEvent(playDetailView.AjObj);
            });
        }
    }

    /// <summary>
    /// The action runs only after this view is closed and the play view has opened, through
    /// OpenView's callback.
    /// </summary>
    void SwitchToPlayView(Action action)
    {
        UIMgr.Instance.CloseView(AllView.FilterView, () =>
        {
            UIMgr.Instance.OpenView(AllView.PlayView, null, action);
        });
    }

    /// <summary>
    /// Requests the first page for the current filter state serialized as JSON, starting at offset.
    /// With no network it shows an error whose retry calls this method again one frame later. Input
    /// is intercepted and a loading indicator shown until CallBackContent hides the indicator and
    /// restores input.
    /// </summary>
    void SendGetFilteredContent()
    {
        SearchFilter recom = mManager.MSearchFilter;
        string json = JsonUtility.ToJson(recom);

        VRLogger.LogDebug(TAG_Filter + json);

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            SetShowErrorPanel(true);
            ShowEerrorPanel(StringResource.Get("NoNet"), StringResource.Get("Retry"), () =>
            {
                StartCoroutine(delaySendGetFilteredContent());
            }, AssetsMgr.Instance.Personal_NetError, true);
            return;
        }

        // First page is 20 for category "1" and 18 otherwise, two pages' worth of the 10/9 used by
        // ReqNextPageData.
        if (mManager.MainSearchFilter.categoryId == "1")
        {
            countFirst = 20;
        }
        else
        {
            countFirst = 18;
        }

        UIMgr.Instance.LoadingShow("RequestingFilterInfo");

        if (GlobalMask.Instance!=null)
        {
            GlobalMask.Instance.InterceptAllInput();
        }

        // The poster panel stays hidden until a non-empty reply arrives.
        PostPanel.SetActive(false);
        mMessage.GetFilteredContent(json, offset, countFirst, CallBackContent);
    }

    /// <summary>
    /// Requests the filter definitions for curCategoryId, forcing a network fetch. With no network
    /// it shows a retry. A missing category id, or one over 64 characters, shows a system error and
    /// no request is made.
    /// </summary>
    void SendFilterCondition()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            SetShowErrorPanelAndNormalPanel(true);
            ShowEerrorPanel(StringResource.Get("NoNet"), StringResource.Get("Retry"), () =>
            {
                StartCoroutine(delaySendFilterCondition());
            }, AssetsMgr.Instance.Personal_NetError, true);
            return;
        }

        if (string.IsNullOrEmpty(curCategoryId) || curCategoryId.Length>64)
        {
            SetShowErrorPanelAndNormalPanel(true);
            ShowEerrorPanel(StringResource.Get("SystemError"), StringResource.Get("OK"), null, AssetsMgr.Instance.Personal_NetError, false);
            return;
        }

        VRLogger.LogDebug(TAG_Filter + "GetFilterCondition");

        UIMgr.Instance.LoadingShow("RequestingFilterInfo");
        mMessage.GetFilterCondition(null, curCategoryId, CallBackGetFilterCondition, DataFromKeys.Force_Network);
    }

    /// <summary>
    /// Called by the list manager for more items. It sends the same filter JSON from the current
    /// offset with a smaller page size, and the reply goes to AddCallBackContent, which appends
    /// rather than replaces.
    /// </summary>
    void ReqNextPageData()
    {
        VRLogger.LogDebug(TAG_Filter + "ReqNextPageData");
        if (!hasNextPage)
        {
            return;
        }

        SearchFilter recom = mManager.MSearchFilter;

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ToastView.ShowToast(StringResource.Get("NoNet"));
            // Passes no data but keeps hasNextPage true, so the list can ask again later.
            listMgr.AddPageData(null, true);
            return;
        }

        string json = JsonUtility.ToJson(recom);

        VRLogger.LogDebug(TAG_Filter + json);

        if (mManager.MainSearchFilter.categoryId == "1")
        {
            countSecond = 10;
        }
        else
        {
            countSecond = 9;
        }

        mMessage.GetFilteredContent(json, offset, countSecond, AddCallBackContent);
    }

    /// <summary>
    /// Waits one frame before retrying the content request, so the retry runs in a later frame
    /// rather than inside the tip box's button callback.
    /// </summary>
    IEnumerator delaySendGetFilteredContent()
    {
        VRLogger.LogDebug(TAG_Filter + "delaySendGetFilteredContent");
        yield return null;
        SendGetFilteredContent();
    }

    /// <summary>
    /// Same one-frame delay before retrying the filter definition request.
    /// </summary>
    IEnumerator delaySendFilterCondition()
    {
        VRLogger.LogDebug(TAG_Filter + "delaySendFilterCondition");
        yield return null;
        SendFilterCondition();
    }

    /// <summary>
    /// 是否显示提示界面: NormalPanel, true false
    /// </summary>
    void SetShowErrorPanelAndNormalPanel(bool flag)
    {
        NetTipBox.gameObject.SetActive(flag);
        NormalPanel.SetActive(!flag);
    }

    /// <summary>
    /// 是否显示提示界面: true false
    /// </summary>
    void SetShowErrorPanel(bool flag)
    {
        NetTipBox.gameObject.SetActive(flag);
        //简洁版
        if (flag)
        {
            listMgr.ResetPages();
        }
    }

    /// <summary>
    /// Handles the filter definition reply. A non-zero retCode shows the mapped error with a retry.
    /// On success the filter is stored in the manager, and an empty filter list is a system error.
    /// Otherwise the title is set and the slots are built, which on first load also fires the first
    /// content request.
    /// </summary>
    void CallBackGetFilterCondition(string str, long lon)
    {
        UIMgr.Instance.LoadingHide();

        VRLogger.LogDebug(TAG_Filter + str);

        SearchFilterRoot filter = JsonUtility.FromJson<SearchFilterRoot>(str);

        VRLogger.LogDebug(TAG_Filter + "Filter.retCode:" + filter.retCode);

        if (filter.retCode != 0)
        {
            SetShowErrorPanelAndNormalPanel(true);
            ShowNetTipBox(filter.retCode, () => {
                StartCoroutine(delaySendFilterCondition());
            });
            return;
        }

        VRLogger.LogDebug(TAG_Filter + "getFilterCondition success!");
        mManager.InitMainSearchFilter(filter.filter);

        if (mManager.MSearchFilter.searchFilterItems == null || mManager.MSearchFilter.searchFilterItems.Length == 0)
        {
            VRLogger.LogError(TAG_Filter + "mManager.MSearchFilter.searchFilterItems.Length==0");
            SetShowErrorPanelAndNormalPanel(true);
            ShowEerrorPanel(StringResource.Get("SystemError"), StringResource.Get("OK"), null, AssetsMgr.Instance.Personal_NetError, false);
            return;
        }

        SetShowErrorPanelAndNormalPanel(false);

        MTextTitle.text = mManager.MainSearchFilter.categoryName;

        UpdateFilterItem();
    }

    /// <summary>
    /// Handles the first-page reply. It undoes the loading state and input block first, so every
    /// return path leaves input restored. NormalPanel is shown even on error so the tip box sits
    /// over an empty list. An empty result shows FilterEmpty; a non-empty one fills the list.
    /// </summary>
    void CallBackContent(string str, long lon)
    {
        UIMgr.Instance.LoadingHide();

        if (GlobalMask.Instance!=null)
        {
            GlobalMask.Instance.RecoverInput();
        }

        VRLogger.LogDebug(TAG_Filter + str);

        SearchFilterVodList vodlist = JsonUtility.FromJson<SearchFilterVodList>(str);

        VRLogger.LogDebug(TAG_Filter + "vodlist.retCode:" + vodlist.retCode);

        //列表展示出来
        NormalPanel.SetActive(true);
        if (vodlist.retCode != 0)
        {
            SetShowErrorPanel(true);
            ShowNetTipBox(vodlist.retCode, () => {
                StartCoroutine(delaySendGetFilteredContent());
            });
            return;
        }

        VRLogger.LogDebug(TAG_Filter + "getFilteredContent success!");

        if (vodlist.vodList == null || vodlist.vodList.Length == 0)
        {
            SetShowErrorPanel(true);
            ShowEerrorPanel(StringResource.Get("FilterEmpty"), StringResource.Get("Retry"), () =>
            {
                StartCoroutine(delaySendGetFilteredContent());
            }, AssetsMgr.Instance.Film_Error, false);
        }
        else
        {
            SetShowErrorPanel(false);
            PostPanel.SetActive(true);
            UpdateCommonList(vodlist);
        }

        // Not reached on the error path, so hasNextPage keeps its previous value after a failed
        // first page.
        hasNextPage = vodlist.hasNextPage;
    }

    /// <summary>
    /// Handles a later-page reply. On error it ends the pending load with no data and shows a
    /// toast. On success it advances offset by 10 (category "1") or 9 and appends the page. For
    /// category "1": first page 0→20, then next page requested at 20 with count 10, after which
    /// offset becomes 30.
    /// </summary>
    void AddCallBackContent(string str, long lon)
    {
        VRLogger.LogDebug(TAG_Filter + str);

        SearchFilterVodList vodlist = JsonUtility.FromJson<SearchFilterVodList>(str);

        NormalPanel.SetActive(true);

        if (vodlist.retCode != 0)
        {
            listMgr.AddPageData(null, true);
        }

        if (vodlist.retCode != 0)
        {
            string info = GetTipsByRetCode(vodlist.retCode);
            ToastView.ShowToast(info);
            return;
        }

        List<PageItemData> pageitemdatas = mManager.CreateListPageItemData(vodlist.vodList, OnPosterItemClick);
        if (mManager.MainSearchFilter.categoryId == "1")
        {
            offset += 10;
        }
        else
        {
            offset += 9;
        }
        listMgr.AddPageData(pageitemdatas, vodlist.hasNextPage);
        hasNextPage = vodlist.hasNextPage;
    }

    public void OnLoginSuccess()
    {
        VRLogger.LogDebug(TAG_Filter + "OnLoginSuccess:JudgeProtocolChange");
    }

    public void OnLoginFailed()
    {
    }

    /// <summary>
    /// Builds the analytics event from the category, filter summary and visible content strings and
    /// hands its Java object to HACaller.
    /// </summary>
    void V004ChannelFilterHA(string categoryId, string filterItem, string contentList)
    {
        VRLogger.LogDebug("HA: v004Filter start,categoryId:" + categoryId + "!!!!!!filterItem:" + filterItem + "~~~~contentList:" + contentList);

        HAModel.V004FilterViewClick evaEvent = new HAModel.V004FilterViewClick(categoryId, filterItem, contentList);
        AndroidJavaObject evaEventObj = evaEvent.AjObj;
        HACaller.CallAnalyticsEvent(evaEventObj);

        VRLogger.LogDebug("HA: v004Filter end");
    }

    /// <summary>
    /// Sends the same analytics event on every page change, with the items now on screen.
    /// </summary>
    private void OnPageChanged(int index)
    {
        V004ChannelFilterHA(mManager.MainSearchFilter.categoryId, GetfilterItemHA(), GetcontentListHA());
    }

    /// <summary>
    /// One entry per filter in the form filterId|first itemId, serialized as a JSON array. A filter
    /// with id "a" whose first item id is "b" gives "a|b". Each filter is expected to have at least
    /// one item id.
    /// </summary>
    string GetfilterItemHA()
    {
        SearchFilter tempSearchFilter = mManager.MSearchFilter;
        string[] strArrayFilterItem = new string[tempSearchFilter.searchFilterItems.Length];
        for (int i = 0; i < strArrayFilterItem.Length; i++)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(tempSearchFilter.searchFilterItems[i].filterId);
            sb.Append("|");
            sb.Append(tempSearchFilter.searchFilterItems[i].itemId[0]);
            strArrayFilterItem[i] = sb.ToString();
        }
        V004StructFilterItem tempStruct = new V004StructFilterItem();
        tempStruct.filterItem = strArrayFilterItem;
        string filterItem = StringTools.ToJsonArray(tempStruct.filterItem);

        VRLogger.LogDebug("v004Filter filterItem = " + filterItem);

        return filterItem;
    }
    /// <summary>
    /// Builds entries of the form vodId||posN for the currently displayed items, where N is
    /// i+1+CurPage*count. With 10 items on CurPage 2, the first item is pos21. If any item is not a
    /// VodBriefInfo the method returns null.
    /// </summary>
    string GetcontentListHA()
    {
        List<PageItemData> tempPageItemDatas = listMgr.GetCurDispItemDatas();
        VRLogger.LogDebug("HA: pageItemDatas count: " + tempPageItemDatas.Count);
        string[] strArrayContent = new string[tempPageItemDatas.Count];
        for (int i = 0; i < tempPageItemDatas.Count; i++)
        {
            var vodBriefInfo = tempPageItemDatas[i].ItemData as LanroVel.VodBriefInfo;
            if (vodBriefInfo == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(vodBriefInfo.vodId);
            sb.Append("|");
            sb.Append("|pos");
            sb.Append(i + 1 + listMgr.CurPage * tempPageItemDatas.Count);
            strArrayContent[i] = sb.ToString();
        }

        V004StructFilterContentList tempStruct = new V004StructFilterContentList();
        tempStruct.contentList = new ContListUniversal[1];

        ContListUniversal tempContListUniversal = new ContListUniversal();
        tempContListUniversal.content = strArrayContent;
        tempStruct.contentList[0] = tempContListUniversal;

        string contentList = StringTools.ToJsonArray(tempStruct.contentList);

        VRLogger.LogDebug("v004Filter content = " + contentList);
        return contentList;
    }
}

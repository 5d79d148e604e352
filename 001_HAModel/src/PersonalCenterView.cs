/*
 * Runs a personal-center screen with two tabs, favourites and play history, each showing a paged
 * list, plus an edit mode with select-all, delete, clear and cancel buttons, and a tip box for
 * empty, offline or logged-out states. InitMsg wires the buttons and list callbacks once,
 * OnEnableEvent subscribes the tip handlers and the back input, and OnEnterView hides the
 * controls, selects the current tab and fades the view in. List data comes in from outside through
 * UpdatePersonalList and AddPageData, and user actions are mostly sent out as EventDispatcher
 * events rather than handled here. CurSelectColumnType, IsEdtor and the two enter-view refresh
 * flags are the state that these paths read and change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen that combines the tab bar, the paged list, the editing buttons and the tip box, and
/// answers login results through ILoginResult.
/// </summary>
public class PersonalCenterView : ViewBase, IPersonalCenterView, ILoginResult
{

    #region Inspector
    /// <summary>
    /// HideViewBtn deactivates this button and NextPageBtn, and ShowViewBtn leaves both as they
    /// are.
    /// </summary>
    public PageChangeBtn PrePageBtn;

    /// <summary>
    /// 下一页翻页按钮
    /// </summary>
    public PageChangeBtn NextPageBtn;

    /// <summary>
    /// 文本按钮组
    /// </summary>
    public TextButtonGroup textButtonGroup;

    /// <summary>
    /// List列表管理类
    /// </summary>
    public CommonListMgr personalListMgr;

    /// <summary>
    /// 搜索界面专属的全选按钮
    /// </summary>
    public PersonalCenterAllSelectBtn personalCenterAllSelectBtn;

    /// <summary>
    /// 搜索界面专属的删除按钮
    /// </summary>
    public PersonalCenterDeleteBtn personalCenterDeleteBtn;

    /// <summary>
    /// 搜索界面专属的编辑按钮
    /// </summary>
    public PersonalCenterEditorBtn personalCenterEditorBtn;

    /// <summary>
    /// 清空列表按钮
    /// </summary>
    public TextButtonItem personalClearEmptyBtn;

    /// <summary>
    /// 取消编辑按钮
    /// </summary>
    public TextButtonItem personalCancelBtn;

    /// <summary>
    /// 返回按钮
    /// </summary>
    public PersonalCenterViewBackBtn PersoncalBackBtn;

    /// <summary>
    /// Set by InitListNetTipBox from the loaded prefab; every tip method dereferences it, so it
    /// must exist before any of them runs.
    /// </summary>
    [HideInInspector]
    public ListNetTipBox NetTipBox;

    /// <summary>
    /// PanelList
    /// </summary>
    public Transform PanelList;

    /// <summary>
    /// Fallback path used only when PanelList was not assigned in the inspector.
    /// </summary>
    private const string PanelListPath = "Canvas/PanelRoot/ListRoot/Panel_List";

    #endregion

    #region Consts

    /// <summary>
    /// Overlay alpha and canvas sorting order applied by ShowMask while editing; HideMask sets them
    /// back to 0.
    /// </summary>
    private const float DEFALUT_MASK_ALPHA = 0.5f;

    private const int DEFAULT_MASK_SORTING_ORDER = 1;

    private const int NO_NET_ERROR_CODE = -4;

    private const string TAG = "[PersonalCenterView]";

    /// <summary>
    /// Layout of the tip box's icon and text, applied once when the tip box is created in
    /// InitListNetTipBox.
    /// </summary>
    private readonly Vector3 TIP_ICON_POSITION = new Vector3(0, 56.9f, 0);
    private readonly Vector2 TIP_ICON_SIZE = new Vector2(130, 130);
    private readonly Vector2 TIP_TEXT__SIZE = new Vector2(800, 80);
    private readonly int TIP_FONT_SIZE = 18;
    private readonly Vector3 TIP_TEXT_POSITION = new Vector3(0, -54, 0);

    #endregion

    #region Fields
    /// <summary>
    /// ListNetTipBox资源路径
    /// </summary>
    private string listNetTipBoxPath = "ListNetTipBox";

    /// <summary>
    /// Item资源路径
    /// </summary>
    private string itemPath = "Prefab/Items/";

    #endregion

    #region Properties

    /// <summary>
    /// 进入视图中选择的二级菜单类型
    /// </summary>
    public PersonalCenterColumnType CurSelectColumnType { get; set; }

    /// <summary>
    /// 进入视图是否需要刷新 收藏 的数据
    /// </summary>
    public bool EnterViewRefreshMyCollectionData { get; set; }

    /// <summary>
    /// 进入视图是否需要刷新 历史记录 的数据
    /// </summary>
    public bool EnterViewRefreshHistoryRecordData { get; set; }

    /// <summary>
    /// 网络发生错误的标记
    /// </summary>
    public bool NetErrorFlag { get; set; }

    /// <summary>
    /// Collection界面网络错误
    /// </summary>
    public bool MyCollectionNetErrorFlag { get; set; }

    /// <summary>
    /// 历史记录界面网络错误
    /// </summary>
    public bool HistoryNetErrorFlag { get; set; }
    /// <summary>
    /// 是否处于编辑状态
    /// </summary>
    public bool IsEdtor { get; set; }

    #endregion

    #region ViewBase
    /// <summary>
    /// One-time setup; resets the tab to favourites and sets the refresh flags before the buttons
    /// are wired.
    /// </summary>
    public override void InitMsg(IEventParams ie)
    {
        base.InitMsg(ie);
        ResetCurSelectColumnType();
        ResetEnterViewReqFlag();
        // Must run before any tip handler can fire, since ShowNetError, ShowNoData, HideTipBox and
        // the others use NetTipBox without a null check.
        InitListNetTipBox();
        // Only the tab bar is null-checked; the other inspector references are used directly and
        // must be assigned.
        if (textButtonGroup != null)
        {
            textButtonGroup.SetData(CreateTextButtonGroupData());
        }

        personalCenterAllSelectBtn.SetData(new HoverTextButtonComData
        {
            textName = "AllSelect",
            onClickAction = OnClickBtnToAllSelect
        });

        personalCenterDeleteBtn.SetData(new HoverTextButtonComData
        {
            textName = "Delete",
            onClickAction = OnClickBtnToDelete
        });

        personalCenterEditorBtn.SetData(new PageItemData
        {
            ItemData = "Editor",
            OnClickHandler = OnClickBtnToEditor
        });

        personalCancelBtn.SetData(new PageItemData
        {
            ItemData = "Cancel",
            OnClickHandler = OnClickBtnToCancelEditor
        });

        personalClearEmptyBtn.SetData(new PageItemData
        {
            ItemData = "Clear",
            OnClickHandler = OnClicBtnToClearList
        });

        // The list manager calls back here on page changes and when it needs another page, which
        // ReqNextPageData turns into an event.
        personalListMgr.OnPageChanged = OnPageChanged;
        personalListMgr.ReqNextPageDataAction = ReqNextPageData;
    }

    /// <summary>
    /// Each registration here has a matching removal in OnDisableEvent; the two must be changed
    /// together.
    /// </summary>
    protected override void OnEnableEvent()
    {
        base.OnEnableEvent();
        //注册开始
        PluginsTools.PluginsHvrInputManager.PushRegisterOnBack(OnBack);
        EventDispatcher.Instance.AddEventListener(MyEventType.PersonalCenterGuestLogin,ShowGuestLogin);
        EventDispatcher.Instance.AddEventListener(MyEventType.PersonalCenterNetError,ShowNetError);
        EventDispatcher.Instance.AddEventListener(MyEventType.PersonalCenterNoData, ShowNoData);
        EventDispatcher.Instance.AddEventListener(MyEventType.PersonalCenterNoLogin,ShowNoLogin);
        EventDispatcher.Instance.AddEventListener(MyEventType.HideTipBox, HideTipBox);
    }

    /// <summary>
    /// Buttons stay hidden until a list or a layout update shows them again, so stale controls from
    /// the last visit do not show through during the fade.
    /// </summary>
    public override void OnEnterView()
    {
        // 隐藏所有界面控件
        HideViewBtn();
        ViewMgr.AddStack(AllView.PersonalCenterView);
        IsEdtor = false;

        // 选中TextButtonGroup内容
        textButtonGroup.SelectAtIndex((int)CurSelectColumnType);
        UIFadeInOut.instance.SetInOut(in_Out.In,null, OnEnterViewEnd);
    }

    public override void OnExitView()
    {
        VRLogger.LogDebug("PersonalCenterView OnExitView");
        UIFadeInOut.instance.SetInOut(in_Out.Out, null, OnExitViewEnd);
    }

    /// <summary>
    /// Leaves edit mode first so that the back handler registered by ConfirmEditorState is removed
    /// and the mask is cleared before the view is deactivated.
    /// </summary>
    protected override void OnExitViewEnd()
    {
        base.OnExitViewEnd();

        if (IsEdtor)
        {
            CancelEditorState();
        }

        personalListMgr.gameObject.SetActive(false);
        textButtonGroup.ResetText();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Places the view 10 units forward on z and scales it by 10 on every axis.
    /// </summary>
    public override void SetInitPos()
    {
        base.SetInitPos();
        transform.localPosition = new Vector3(0, 0, 10);
        transform.localScale = new Vector3(10, 10, 10);
    }

    protected override void OnDisableEvent()
    {
        base.OnDisableEvent();
        //反注册开始
        PluginsTools.PluginsHvrInputManager.PopUnRegisterOnBack(OnBack);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PersonalCenterGuestLogin, ShowGuestLogin);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PersonalCenterNetError,ShowNetError);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PersonalCenterNoData, ShowNoData);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.PersonalCenterNoLogin,ShowNoLogin);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.HideTipBox, HideTipBox);
    }

    /// <summary>
    /// Accepts only an EnterViewDataParam whose value is a PersonalCenterViewEnterParam; with any
    /// other value CurSelectColumnType keeps its previous tab.
    /// </summary>
    public override void EnterViewSetData(IEventParams ie)
    {
        base.EnterViewSetData(ie);

        if (ie == null || !(ie is EnterViewDataParam))
        {
            VRLogger.Log("[ViewBase]:EnterViewSetData enter param is error!");
            return;
        }

        PersonalCenterViewEnterParam enterParam = (ie as EnterViewDataParam).value as PersonalCenterViewEnterParam;

        if (enterParam != null)
        {
            CurSelectColumnType = enterParam.enterType;
        }
    }
    #endregion

    #region SetPosterData 列表数据相关接口

    /// <summary>
    /// 更新列表中海报数据
    /// </summary>
    /// <param name="itemDatas">页字段值列表</param>
    private void UpdatePersonalList(List<PageItemData> itemDatas, int toatlNum)
    {
        if (itemDatas != null && itemDatas.Count > 0)
        {
            VRLogger.Log("[PersonalCenterView]UpdatePersonalList, update once.");

            //列表请求成功就隐藏提示
            HideTipBox(null);
            //更新布局
            UpdateLayout();
            //显示列表
            personalListMgr.gameObject.SetActive(true);

            personalListMgr.SetPageListData(itemDatas, toatlNum);

            VRLogger.Log("[PersonalCenterView]UpdatePersonalList, curType = " + CurSelectColumnType
                + ", toatlNum = " + toatlNum);

            // More pages exist while fewer items than the total have arrived: 10 items of 25 sets
            // true, 25 of 25 sets false.
            personalListMgr.SetHasNextPage(itemDatas.Count < toatlNum);
        }
        else
        {
            VRLogger.Log("[PersonalCenterView]UpdatePersonalList pageItemDatas is empty.");
            EventDispatcher.Instance.DispatchEvent(MyEventType.PersonalCenterNoData);
        }
    }

    /// <summary>
    /// 动态获取海报数据接口
    /// </summary>
    /// <param name="itemDatas"></param>
    public void UpdatePersonalList(List<PageItemData> itemDatas, int toatlNum, PersonalCenterColumnType updateType)
    {
        if (updateType != CurSelectColumnType)
        {
            VRLogger.Log("[PersonalCenterView]UpdatePersonalList,updateType not equals with curSelectType.");
            return;
        }

        VRLogger.Log("[PersonalCenterView]UpdatePersonalList.");
        UpdatePersonalList(itemDatas, toatlNum);
    }

    /// <summary>
    /// 切换到上一页信息接口
    /// </summary>
    public void SwitchToPreviousPage()
    {
        VRLogger.Log("[PersonalCenterView]SwitchToPreviousPage GotoPreviousPage.");
        personalListMgr.GotoPreviousPage();
    }

    /// <summary>
    /// 切换到下一页信息接口
    /// </summary>
    public void SwitchToNextPage()
    {
        VRLogger.Log("[PersonalCenterView]SwitchToNextPage GotoNextPage.");
        personalListMgr.GotoNextPage();
    }

    /// <summary>
    /// Appends a further page to the list manager and returns its result unchanged.
    /// </summary>
    public bool AddPageData(List<PageItemData> posterItemDatas, bool hasNextPage)
    {
        return personalListMgr.AddPageData(posterItemDatas, hasNextPage);
    }

    public void ResetMgrList()
    {
        personalListMgr.ResetPages();
    }

    /// <summary>
    /// With the default false, every refresh flag is set and the collection presenter is told to
    /// refresh; with true, the presenter gets false, the favourites flag is still set, and the
    /// history flag is cleared.
    /// </summary>
    public void ResetEnterViewReqFlag(bool goPlayView = false)
    {
        VRLogger.Log("[PersonalCenterView]ResetEnterViewReqFlag, goPlayView = " + goPlayView);
        CollectionPresenter.SetRefreshData(!goPlayView);
        EnterViewRefreshMyCollectionData = true;
        EnterViewRefreshHistoryRecordData = !goPlayView;
    }

    public void ResetEnterViewReqHistoryFlag()
    {
        EnterViewRefreshHistoryRecordData = true;
    }

    public void ResetEnterViewReqMyCollectionFlag()
    {
        CollectionPresenter.SetRefreshData(true);
        EnterViewRefreshMyCollectionData = true;
    }
    #endregion

    #region 点击操作

    /// <summary>
    /// 添加返回按钮监听
    /// </summary>
    public void OnBack()
    {
        //系统点击返回
        if (CurSelectColumnType == PersonalCenterColumnType.MyCollection)
        {
            if (IntentManager.IsNeedback("/showcollect"))
            {
                return;
            }
        }else if(CurSelectColumnType == PersonalCenterColumnType.HistoryRecord)
        {
            if (IntentManager.IsNeedback("/showhistory"))
            {
                return;
            }
        }
        ReturnToPrevious();
    }

    /// <summary>
    /// Closes this view first, then in the close callback resets the refresh flags and the tab and
    /// opens whichever view ViewMgr.NeedEnterView returns.
    /// </summary>
    private void ReturnToPrevious(IEventParams ie = null)
    {
        UIMgr.Instance.CloseView(AllView.PersonalCenterView, () =>
        {
            VRLogger.LogDebug(" PersonalCenterView  ReturnToPrevious");
            ResetEnterViewReqFlag();
            ResetCurSelectColumnType();
            UIMgr.Instance.OpenView(ViewMgr.NeedEnterView(), null, null);
        }
            );
    }
    /// <summary>
    /// 请求下一页的数据
    /// </summary>
    private void ReqNextPageData()
    {
        //检查登录状态，并请求下一页数据
        EventDispatcher.Instance.DispatchEvent(MyEventType.PersonelCenterSendReqAction);
    }

    /// <summary>
    /// 重置CurSelectColumnType的初始值
    /// </summary>
    public void ResetCurSelectColumnType()
    {
        VRLogger.Log("[PersonalCenterView]ResetCurSelectColumnType.");
        CurSelectColumnType = PersonalCenterColumnType.MyCollection;
    }

    /// <summary>
    /// Builds one tab per name, storing its index as UserData; OnClickTextButton later casts that
    /// index back to PersonalCenterColumnType, so the array order must match the enum.
    /// </summary>
    private TextButtonGroupData CreateTextButtonGroupData()
    {
        TextButtonGroupData data = new TextButtonGroupData();
        string[] btnNames = new string[] { "MyCollection", "HistoryRecord" };
        TextButtonData[] btnDatas = new TextButtonData[btnNames.Length];
        for (int i = 0; i < btnNames.Length; i++)
        {
            TextButtonData btnData = new TextButtonData
            {
                TextContent = StringResource.Get(btnNames[i]),
                UserData = i
            };
            btnDatas[i] = btnData;
        }

        data.TextButtonDataList = btnDatas;
        data.OnTextButtonClick = OnClickTextButton;

        return data;
    }

    /// <summary>
    /// Switching tabs hides the controls, clears the loaded pages and asks for fresh data through
    /// UpdatePersonalCenter; the list comes back through UpdatePersonalList.
    /// </summary>
    private void OnClickTextButton(object userData)
    {
        HideViewBtn();
        CurSelectColumnType = (PersonalCenterColumnType)userData;
        VRLogger.Log("[PersonalCenterView]OnClickTextButton, CurSelectColumnType = " + CurSelectColumnType);
        ResetMgrList();

        EventDispatcher.Instance.DispatchEvent(MyEventType.UpdatePersonalCenter);
    }

    /// <summary>
    /// 点击全选按钮的处理方法
    /// </summary>
    private void OnClickBtnToAllSelect()
    {
        VRLogger.Log("[PersonalCenterView]OnClickBtnToAllSelect,");

        if (personalCenterAllSelectBtn.CurSelectType == PersonalCenterSelectBtnType.AllSelect)
        {
            VRLogger.Log("[PersonalCenterView]OnClickBtnToAllSelect,");
            EventDispatcher.Instance.DispatchEvent(MyEventType.PersonelCenterAllSelectAction);
        }
        else
        {
            VRLogger.Log("[PersonalCenterView]OnClickBtnToCancelAllSelect,");
            EventDispatcher.Instance.DispatchEvent(MyEventType.PersonelCenterAllCancelSelectAction);
        }
    }

    /// <summary>
    /// 获取当前页展示的PageItems
    /// </summary>
    public List<PageItem> GetCurDispItems()
    {
        return personalListMgr.GetCurDispItems();
    }

    public List<PageItemData> GetCurDispItemDatas()
    {
        return personalListMgr.GetCurDispItemDatas();
    }

    /// <summary>
    /// 根据删除个数刷新Delete按钮状态
    /// </summary>
    public void UpdateDeleteNum(int deleteNum)
    {
        personalCenterDeleteBtn.ChangeDeleteState(deleteNum);
    }

    public void ResetAllPageItemSelectState()
    {
        personalListMgr.ResetAllPageItemSelectState();
    }
    /// <summary>
    /// 刷新AllSelect/CancelAllSelect按钮状态
    /// </summary>
    public void UpdateAllSelectState()
    {
        personalCenterAllSelectBtn.CurSelectType = GetCurSelectedBtnState();
    }

    /// <summary>
    /// 获取当前AllSelect/CancelAllSelect按钮状态
    /// </summary>
    /// <returns></returns>
    private PersonalCenterSelectBtnType GetCurSelectedBtnState()
    {
        List<PageItemData> curDispItemDatas = GetCurDispItemDatas();
        if (curDispItemDatas != null)
        {
            bool allSelect = true;
            curDispItemDatas.ForEach(d =>
            {
                if (!((d.ItemData as PersonalPosterItemData).isSelected))
                {
                    allSelect = false;
                }
            });
            return allSelect ? PersonalCenterSelectBtnType.CancelAllSelect : PersonalCenterSelectBtnType.AllSelect;
        }

        return PersonalCenterSelectBtnType.AllSelect;
    }

    /// <summary>
    /// 点击Delete按钮的处理方法
    /// </summary>
    private void OnClickBtnToDelete()
    {
        VRLogger.Log("[PersonalCenterView]OnClickBtnToDelete,");
        EventDispatcher.Instance.DispatchEvent(MyEventType.PersonelCenterDeleteAction);
    }

    /// <summary>
    /// 点击编辑
    /// </summary>
    /// <param name="o"></param>
    /// <param name="data"></param>
    private void OnClickBtnToEditor(object o, PageItemData data)
    {
        VRLogger.Log("[PersonalCenterView]OnClickBtnToEditor,");
        EventDispatcher.Instance.DispatchEvent(MyEventType.PersonalCenterClearWaitDeleteList);
        ConfirmEditorState();
    }

    /// <summary>
    /// 点击取消编辑
    /// </summary>
    /// <param name="o"></param>
    /// <param name="data"></param>
    public void OnClickBtnToCancelEditor(object o, PageItemData data)
    {
        VRLogger.Log("[PersonalCenterView]OnClickBtnToCancelEditor,");
        EventDispatcher.Instance.DispatchEvent(MyEventType.PersonalCenterClearWaitDeleteList);
        CancelEditorState();
    }

    /// <summary>
    /// 点击清空列表按钮的处理方法
    /// </summary>
    public void OnClicBtnToClearList(object o, PageItemData data)
    {
        VRLogger.Log("[PersonalCenterView]OnClicBtnToClearList,");
        EventDispatcher.Instance.DispatchEvent(MyEventType.PersonelCenterClearListAction);
    }

    #endregion

    #region 修改视图状态操作

    /// <summary>
    /// While editing, the tab bar is blocked, the view's back button is hidden and the mask is
    /// shown. CancelEditorState is registered for the back input, so a back press leaves edit mode
    /// and does not close the view.
    /// </summary>
    private void ConfirmEditorState()
    {
        IsEdtor = true;
        personalListMgr.UpdateEditorState(true);
        ShowMask();
        textButtonGroup.BlockInterac(true);
        PersoncalBackBtn.gameObject.SetActive(false);
        UpdateLayout();
        PluginsTools.PluginsHvrInputManager.PushRegisterOnBack(CancelEditorState);
    }

    /// <summary>
    /// Undoes each step of ConfirmEditorState and unregisters itself from the back input, so the
    /// two calls must stay paired.
    /// </summary>
    public void CancelEditorState()
    {
        IsEdtor = false;
        personalListMgr.UpdateEditorState(false);
        HideMask();
        textButtonGroup.BlockInterac(false);
        PersoncalBackBtn.gameObject.SetActive(true);
        UpdateLayout();
        PluginsTools.PluginsHvrInputManager.PopUnRegisterOnBack(CancelEditorState);
    }
    #endregion

    #region 修改UI部分

    /// <summary>
    /// Sets the shared fade overlay to half alpha and moves the list panel's canvas to sorting
    /// order 1.
    /// </summary>
    private void ShowMask()
    {
        UIFadeInOut.instance.SetAlpha(DEFALUT_MASK_ALPHA);
        PanelList.GetComponent<Canvas>().sortingOrder = DEFAULT_MASK_SORTING_ORDER;
    }

    /// <summary>
    /// Puts the overlay alpha and the list canvas sorting order back to 0.
    /// </summary>
    private void HideMask()
    {
        UIFadeInOut.instance.SetAlpha(0);
        PanelList.GetComponent<Canvas>().sortingOrder = 0;
    }

    /// <summary>
    /// 根据当前类型显示和隐藏按钮
    /// </summary>
    private void UpdateLayout()
    {
        VRLogger.LogDebug(" PersonalCenterView UpdateLayout");
        switch (CurSelectColumnType)
        {
            case PersonalCenterColumnType.MyCollection:
                UpdateMyCollectionLayout();
                break;
            case PersonalCenterColumnType.HistoryRecord:
                UpdateHistoryRecordLayout();
                break;
            case PersonalCenterColumnType.OffLineDownLoad:
                UpdateOffLineDownLoadLayout();
                break;
            default:
                UpdateMyCollectionLayout();
                break;
        }
    }

    /// <summary>
    /// Favourites show buttons only for an account login. Without one, and when no relogin is in
    /// progress, the login tip is shown without a retry button; during a relogin nothing is shown.
    /// </summary>
    private void UpdateMyCollectionLayout()
    {
        VRLogger.LogDebug(" PersonalCenterView  UpdateMyCollectionLayout ");
        if (LoginManager.Instance.IsAccountLogin)
        {
            VRLogger.LogDebug(" PersonalCenterView  UpdateMyCollectionLayout Is AccountLogin");
            // Activates every edit button, and the lines after it then narrow them by IsEdtor:
            // outside edit mode only Clear and Editor stay, in edit mode only Cancel, AllSelect
            // and Delete.
            ShowViewBtn();
            personalClearEmptyBtn.gameObject.SetActive(!IsEdtor);
            personalCenterEditorBtn.gameObject.SetActive(!IsEdtor);
            personalCancelBtn.gameObject.SetActive(IsEdtor);
            personalCenterAllSelectBtn.gameObject.SetActive(IsEdtor);
            personalCenterDeleteBtn.gameObject.SetActive(IsEdtor);
        }
        else
        {
            VRLogger.LogDebug("  PersonalCenterView  UpdateMyCollectionLayout Is NOT AccountLogin");
            if (!LoginManager.Instance.IsRelogin)
            {
                PersonalCenterTipShow(PersonalCenterColumnType.MyCollection, StringResource.Get("ToastPleaseLogin"), StringResource.Get("Retry"), null, true, false);
                VRLogger.LogDebug(" PersonalCenterView  UpdateMyCollectionLayout Is NOT AccountLogin  TIP OVER");
            }
            else
            {
                VRLogger.LogDebug(" PersonalCenterView  UpdateMyCollectionLayout  relogin ,dont need show tip ");
            }
          
        }
    }

    /// <summary>
    /// Same split on IsEdtor as the favourites layout, without the login check.
    /// </summary>
    private void UpdateHistoryRecordLayout()
    {
        personalClearEmptyBtn.gameObject.SetActive(!IsEdtor);
        personalCenterEditorBtn.gameObject.SetActive(!IsEdtor);
        personalCancelBtn.gameObject.SetActive(IsEdtor);
        personalCenterAllSelectBtn.gameObject.SetActive(IsEdtor);
        personalCenterDeleteBtn.gameObject.SetActive(IsEdtor);
    }

    private void UpdateOffLineDownLoadLayout()
    {
        personalClearEmptyBtn.gameObject.SetActive(!IsEdtor);
        personalCenterEditorBtn.gameObject.SetActive(!IsEdtor);
        personalCancelBtn.gameObject.SetActive(IsEdtor);
        personalCenterAllSelectBtn.gameObject.SetActive(IsEdtor);
        personalCenterDeleteBtn.gameObject.SetActive(IsEdtor);
    }

    #endregion
    /// <summary>
    /// 列表换页时的回调
    /// </summary>
    /// <param name="pageNum"></param>
    private void OnPageChanged(int pageNum)
    {
        VRLogger.Log("[PersonalCenterView]OnPageChanged， pageNum = " + pageNum);
        if (IsEdtor)
        {
            UpdateAllSelectState();
        }
    }

    /// <summary>
    /// 隐藏界面上所有控件
    /// </summary>
    private void HideViewBtn()
    {
        personalCenterAllSelectBtn.gameObject.SetActive(false);
        personalCenterDeleteBtn.gameObject.SetActive(false);
        personalCenterEditorBtn.gameObject.SetActive(false);
        personalClearEmptyBtn.gameObject.SetActive(false);
        personalCancelBtn.gameObject.SetActive(false);
        PrePageBtn.gameObject.SetActive(false);
        NextPageBtn.gameObject.SetActive(false);
    }

    private void ShowViewBtn()
    {
        personalCenterAllSelectBtn.gameObject.SetActive(true);
        personalCenterDeleteBtn.gameObject.SetActive(true);
        personalCenterEditorBtn.gameObject.SetActive(true);
        personalClearEmptyBtn.gameObject.SetActive(true);
        personalCancelBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// Creates the tip box only once; later calls do nothing while NetTipBox is set.
    /// </summary>
    private void InitListNetTipBox()
    {
        if (NetTipBox == null)
        {
            VRLogger.LogDebug(" InitListNetTipBox");

            string prefabPath = itemPath + listNetTipBoxPath;

            if (PanelList == null)
            {
                PanelList = transform.Find(PanelListPath);
            }

            // The lines after this call use NetTipBox, so they depend on the callback having run
            // by the time LoadSynAsset returns. The instance is parented to PanelList, placed 63
            // units up and left inactive.
            AssetLoadMgr.GetInstance().LoadSynAsset(prefabPath, PanelList, (o) =>
            {
                NetTipBox = o.GetComponent<ListNetTipBox>();

                //设置居中
                o.transform.localPosition = new Vector3(0, 63, 0);

                o.SetActive(false);
            });

            NetTipBox.Icon.GetComponent<RectTransform>().localPosition = TIP_ICON_POSITION;
            NetTipBox.Icon.GetComponent<RectTransform>().sizeDelta = TIP_ICON_SIZE;
            NetTipBox.Icon.GetComponent<RectTransform>().localScale = Vector3.one;
            NetTipBox.Icon.color = new Color(1, 1, 1, 0.6f);

            NetTipBox.TipText.GetComponent<RectTransform>().sizeDelta = TIP_TEXT__SIZE;
            NetTipBox.TipText.GetComponent<Text>().fontSize = TIP_FONT_SIZE;
            NetTipBox.TipText.GetComponent<RectTransform>().localScale = Vector3.one;
            NetTipBox.TipText.GetComponent<RectTransform>().localPosition = TIP_TEXT_POSITION;

            // Leaves the newly built tip box hidden until a tip method shows it.
            HideTipBox(null);
        }
    }
    /// <summary>
    /// 隐藏提示框架
    /// </summary>
    /// <param name="IE"></param>
    public void HideTipBox(IEventParams IE)
    {
        NetTipBox.HidePanel();
    }
    /// <summary>
    /// 显示网络无数据
    /// </summary>
    /// <param name="IE"></param>
    public void ShowNetError(IEventParams IE)
    {
        int retCode = (IE as IntEventParam).value;
        VRLogger.LogDebug("[PersonalCenterView]ShowNetError retCode: " + retCode);
        // Marks the current tab for reloading so the next entry fetches again after the failure.
        switch (CurSelectColumnType)
        {
            case PersonalCenterColumnType.MyCollection:
                EnterViewRefreshMyCollectionData = true;
                break;
            case PersonalCenterColumnType.HistoryRecord:
                EnterViewRefreshHistoryRecordData = true;
                break;
            case PersonalCenterColumnType.OffLineDownLoad:
                VRLogger.LogDebug("[PersonalCenterView]ShowNetError OffLineDownLoad");
                break;
            default:
                VRLogger.LogDebug("[PersonalCenterView]ShowNetError " + CurSelectColumnType);
                break;
        }

        // Shows the network error text and icon with a retry button wired to OnNetWorkRetry.
        PersonalCenterTipShow(CurSelectColumnType, StringResource.Get("NetErrorRetry"), StringResource.Get("Retry"), OnNetWorkRetry, true, true, true, retCode);
    }

    /// <summary>
    /// 网络不稳定重试
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="pageItemData"></param>
    private void OnNetWorkRetry(object obj, PageItemData pageItemData)
    {
        VRLogger.LogDebug(" OnNetWorkRetry");
        switch (CurSelectColumnType)
        {
            case PersonalCenterColumnType.MyCollection:
                EnterViewRefreshMyCollectionData = true;
                CollectionPresenter.SetRefreshData(true);
                VRLogger.LogDebug("[PersonalCenterView]OnNetWorkRetry MyCollection");
                break;
            case PersonalCenterColumnType.HistoryRecord:
                VRLogger.LogDebug("[PersonalCenterView]OnNetWorkRetry HistoryRecord");
                break;
            case PersonalCenterColumnType.OffLineDownLoad:
                VRLogger.LogDebug("[PersonalCenterView]OnNetWorkRetry OffLineDownLoad");
                break;
            default:
                VRLogger.LogDebug("[PersonalCenterView]default");
                break;
        }
        EventDispatcher.Instance.DispatchEvent(MyEventType.UpdatePersonalCenter);
    }
    /// <summary>
    /// 显示没有登录
    /// </summary>
    /// <param name="IE"></param>
    public void ShowNoLogin(IEventParams IE)
    {
        VRLogger.LogError(" PersonalCenterView ShowNoLogin");
        // Passed as a network error with code 0, so the shown text comes from
        // Utils.GetNoNetOrNetOutTimeTip for 0, or "SystemError" if that returns false; the "NoNet"
        // string passed here is replaced by GetTipText.
        PersonalCenterTipShow(CurSelectColumnType, StringResource.Get("NoNet"), StringResource.Get("Retry"), RetryClick, true, true, true, 0);
        NetTipBox.gameObject.SetActive(true);
    }

    /// <summary>
    /// Retries the login when it has not succeeded; otherwise asks for the list again.
    /// </summary>
    public void RetryClick(object obj, PageItemData pageItemData)
    {
        VRLogger.LogDebug("[PersonalCenterView]RetryLogin  OnNetWorkRetry Click ");
        if (!LoginManager.Instance.IsLoginSuccessed)
        {
            EventDispatcher.Instance.DispatchEvent(MyEventType.PersonalCenterRetryLogin);
        }
        else
        {
            EventDispatcher.Instance.DispatchEvent(MyEventType.UpdatePersonalCenter);
        }
    }

    /// <summary>
    /// 显示游客登录
    /// </summary>
    /// <param name="IE"></param>
    public void ShowGuestLogin(IEventParams IE)
    {
        VRLogger.Log("[PersonalCenterView] PersonalCenterView  ShowGuestLogin");
        // No retry button and no callback, so this tip offers no action.
        PersonalCenterTipShow(CurSelectColumnType, StringResource.Get("ToastPleaseLogin"), null, null, true, false, false);
    }
    /// <summary>
    /// 显示无数据
    /// </summary>
    /// <param name="IE"></param>
    public void ShowNoData(IEventParams IE)
    {
        VRLogger.Log("[PersonalCenterView] PersonalCenterView  ShowNoData");
        PersonalCenterTipShow(CurSelectColumnType, null, null, null, true, false, false);
    }

    /// <summary>
    /// 登录成功
    /// </summary>
    public void OnLoginSuccess()
    {
        VRLogger.Log("[PersonalCenterView]PersonalCenterView OnLoginSuccess");
        EventDispatcher.Instance.DispatchEvent(MyEventType.UpdatePersonalCenter);
    }

    public void OnLoginFailed()
    {
        VRLogger.Log("[PersonalCenterView] PersonalCenterView OnLoginFailed");
        EventDispatcher.Instance.DispatchEvent(MyEventType.UpdatePersonalCenter);
    }

    /// <summary>
    /// 显示提示框
    /// </summary>
    /// <param name="tip">tip</param>
    /// <param name="btnText">提示框展示按钮文本</param>
    /// <param name="callback">点击提示框回调</param>
    /// <param name="showIco">是否展示图片</param>
    /// <param name="showBtnRetry">是否展示重试按钮</param>
    /// <param name="isNetError">是否是网络错误</param>
    public virtual void PersonalCenterTipShow(PersonalCenterColumnType type, string tip, string btnText, Action<object, PageItemData> callback, bool showIco = true, bool showBtnRetry = true, bool isNetError = false, int retCode = 0)
    {
        VRLogger.LogDebug(" ListNetTipBox PersonalShow START");

        //隐藏所有按钮：防止网络断开后，隐藏在面板下的按钮浮出
        HideViewBtn();

        //隐藏列表
        personalListMgr.gameObject.SetActive(false);

        tip = GetTipText(type, isNetError, retCode);
        NetTipBox.Icon.transform.GetComponent<Image>().sprite = SetIcon(type, isNetError);

        NetTipBox.Show(tip, btnText, callback, null, null, showIco, showBtnRetry);
    }

    /// <summary>
    /// A network error, or a tab without its own icon, gets the network error sprite; each other
    /// tab gets its own empty-state sprite.
    /// </summary>
    public Sprite SetIcon(PersonalCenterColumnType type, bool isNetError)
    {
        if (!isNetError)
        {
            switch (type)
            {
                case PersonalCenterColumnType.HistoryRecord: return AssetsMgr.Instance.GetSprite(AssetsMgr.Instance.Personal_History_Record);
                case PersonalCenterColumnType.MyCollection: return AssetsMgr.Instance.GetSprite(AssetsMgr.Instance.Personal_MyCollection);
                case PersonalCenterColumnType.OffLineDownLoad: return AssetsMgr.Instance.GetSprite(AssetsMgr.Instance.Personal_Offline_Download);
                default: return AssetsMgr.Instance.GetSprite(AssetsMgr.Instance.Personal_NetError);
            }
        }
        else
        {
            return AssetsMgr.Instance.GetSprite(AssetsMgr.Instance.Personal_NetError);
        }
    }

    /// <summary>
    /// Starts from "SystemError". Without a network error each tab gets its empty text, and for
    /// favourites "\n" fills the {0} placeholder so the text wraps. With a network error the
    /// default is replaced only when Utils.GetNoNetOrNetOutTimeTip returns true for retCode.
    /// </summary>
    public string GetTipText(PersonalCenterColumnType type, bool isNetError, int retCode = 0)
    {
        string tip = StringResource.Get("SystemError");

        if (!isNetError)
        {
            switch (type)
            {
                case PersonalCenterColumnType.MyCollection: tip = string.Format(StringResource.Get("NoCollection"), "\n"); break;
                case PersonalCenterColumnType.HistoryRecord: tip = StringResource.Get("NoHistoryPlayRecord"); break;
                case PersonalCenterColumnType.OffLineDownLoad: tip = StringResource.Get("NoOfflineDownload"); break;
                default: tip = StringResource.Get("NoCollection"); break;
            }
        }
        else
        {
            VRLogger.LogDebug("[PersonalCenterView]GetTipText , get net error text");
            string errMsg = null;
            if (Utils.GetNoNetOrNetOutTimeTip(retCode, out errMsg))
            {
                VRLogger.LogDebug("collection toast : tipMsg" + errMsg);
                tip = errMsg;
            }
        }
        VRLogger.LogDebug("[PersonalCenterView] GetTipText : " + tip);
        return tip;
    }

    /// <summary>
    /// Wraps the tab in the parameter type that EnterViewSetData reads, so the view opens on that
    /// tab.
    /// </summary>
    public static void OpenPersoanlCenterView(PersonalCenterColumnType curType)
    {
        UIMgr.Instance.OpenView(AllView.PersonalCenterView, new EnterViewDataParam(new PersonalCenterViewEnterParam
        {
            enterType = curType
        }), null);
    }
}

/// <summary>
/// Parameter object carrying the tab to open; read by EnterViewSetData.
/// </summary>
public class PersonalCenterViewEnterParam : BaseEnterViewParam
{
    public PersonalCenterColumnType enterType;
}

/*
 * Drives the column detail screen: a left column list and a tip box are loaded from prefabs under
 * UIRoot, while the poster grid is handed to the CommonListMgr in PosterPageMgr. Init, reached
 * through InitMsg, must run first, because it loads those prefabs, wires the page buttons and
 * hooks the poster manager's next-page request, loading window and page-change callback.
 * Afterwards callers push data in through the Update and Add methods and read state back through
 * the Get methods, most of which forward straight to PosterPageMgr or ColumnList. Entering and
 * leaving fade the screen and then run the ViewBase end callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using PluginsTools;
/// <summary>
/// The hvi column detail view.
/// </summary>
public class ColumnDetailView : ViewBase, IColumnDetailView
{
    private const string TAG = "[ColumnDetailView]: ";
    public Sprite NoContentSprite;
    public Sprite NoNetSprite;
    public Text TitleText;
    #region 组件
    /// <summary>
    /// Filled by InitCompnent from whichever transform the latest animation call received, so each
    /// animation works on that transform's textures and canvas group.
    /// </summary>
    private UITexture[] tex;
    private CanvasGroup canvasgroup;
    private ListNetTipBox netTipBox;
    [HideInInspector]
    public ListNetTipBox NetTipBox
    {
        get
        {
            // Loads the tip box on first use if Init has not already done so; InitListNetTipBox
            // itself skips loading once the field is set.
            if (netTipBox == null)
            {
                InitListNetTipBox();
            }
            return netTipBox;
        }
        set
        {
            netTipBox = value;
        }
    }



    //专栏页面控制名
    public PageChangeBtn PrePageBtn;
    public PageChangeBtn NextPageBtn;


    //左列表父节点预制体
    public Transform ListRoot;

    //实例化UI根节点
    public Transform UIRoot;
    #endregion
    #region 子面板
    private HistoryPanel historyPanel;
    [HideInInspector]
    public AccountInfoCtrl AccountInfo;

    #endregion
    #region 预制体、动作等资源路径
    private const string ITEM_PATH = "Prefab/Items/";
    //左列表预制体地址
    private const string COLUMN_LIST_PATH = "Panel_ LeftColumn";
    //缺省页公共预制体
    private const string LIST_NET_TIP_BOX_PATH = "ListNetTipBox";
    #endregion
    #region 属性

    //专栏右列表图片列表管理器
    public CommonListMgr PosterPageMgr;
    [HideInInspector]
    public AbstractBaseListPage ColumnList { get; set; }
    /// <summary>
    /// Last page number reported through PosterPageMgr.OnPageChanged; read back by GetCurPageNum.
    /// </summary>
    private int curPageNum;
    /// <summary>
    /// Set to true when an enter or exit tween group is built and cleared again in SetTweenEnd when
    /// that group ends.
    /// </summary>
    private bool onEnterAnim = false;
    private bool onExitAnim = false;
    private HWTweenGroup tweenGroup;



    /// <summary>
    /// Local position (0, 1.8, 10) and a uniform scale of 10, both applied to this view in Init.
    /// </summary>
    private Vector3 uiParentPos = new Vector3(0, 1.8f, 10);
    private Vector3 uiParentScale = new Vector3(10f, 10f, 10f);
    public HWTweenGroup TweenGruop
    {
        get
        {
            // Created on demand; SetTweenEnd sets the field back to null, so the first access
            // after a finished animation builds a fresh group.
            if (tweenGroup == null)
            {
                tweenGroup = new HWTweenGroup();
            }
            return tweenGroup;
        }
        set
        {
            tweenGroup = value;
        }
    }
    private float leftRightRotAngle = 25f;
    public event Action OnEnterViewEventHandler;
    public Action V013HAaction
    {
        get
        {
            // Forwards to PosterPageMgr.HAaction; reads give null and writes are dropped while
            // PosterPageMgr is unassigned.
            return PosterPageMgr == null ? null : PosterPageMgr.HAaction;
        }
        set
        {
            if (PosterPageMgr != null)
                PosterPageMgr.HAaction = value;
        }
    }
    #endregion
    #region 初始化
    public override void InitMsg(IEventParams ie)
    {
        // Runs the whole Init sequence each time a message initialises the view; the prefab
        // loaders skip work when their objects already exist.
        base.InitMsg(ie);
        Init();
    }

    public override void Init()
    {
        // UIRoot, PrePageBtn, NextPageBtn, PosterPageMgr and TitleText must be assigned
        // beforehand, since the steps below use them without null checks.
        base.Init();
        SetUIPosAndRot();
        InitColumnList();
        InitListNetTipBox();
        InitPosterListMgr();
        ResetTitle();
    }

    private void SetUIPosAndRot()
    {
        transform.localPosition = uiParentPos;
        transform.localScale = uiParentScale;
    }

    //初始化左列表
    private void InitColumnList()
    {
        // Loads the left list prefab only once; later Init calls keep the existing ColumnList.
        if (ColumnList == null)
        {
            string path = ITEM_PATH + COLUMN_LIST_PATH;
            AssetLoadMgr.GetInstance().LoadSynAsset(path, UIRoot, (o) =>
            {
                ColumnList = o.GetComponent<AbstractBaseListPage>();
                // Places the list to the upper left and turns it by -leftRightRotAngle, that is
                // -25 degrees, about the Y axis.
                o.transform.localPosition = new Vector3(-675f, 219f, 0f);
                o.transform.localEulerAngles = new Vector3(0, -leftRightRotAngle, 0f);
            });
        }
    }


    private void InitListNetTipBox()
    {
        if (netTipBox == null)
        {
            VRLogger.LogDebug("[ColumnDetailView]: InitListNetTipBox");

            string path = ITEM_PATH + LIST_NET_TIP_BOX_PATH;
            AssetLoadMgr.GetInstance().LoadSynAsset(path, UIRoot, delegate (GameObject o)
              {
                  netTipBox = o.GetComponent<ListNetTipBox>();
                  o.transform.localPosition = new Vector3(0f, -30f, 0f);
                  // The box starts hidden; the tip methods below make it visible through
                  // ListNetTipBox.
                  o.SetActive(false);
              });
        }
    }

    //初始化海报图片列表控制器
    private void InitPosterListMgr()
    {
        // Both buttons page the poster grid; they are hidden at start and shown again through
        // SetPageBtnsDisplay.
        PrePageBtn.OnClickHandler = PrePageBtnClick;
        NextPageBtn.OnClickHandler = NextPageBtnClick;
        SetPageBtnsDisplay(false, false);
        //初始化图片列表请求下一页数据函数
        PosterPageMgr.ReqNextPageDataAction = delegate ()
         {
             EventDispatcher.Instance.DispatchEvent(MyEventType.SendColumnDetlGetVodListRequest);
         };
        //图片列表请求时显示等待菊花来自PosterPageMgr
        SetRequestWindow(delegate ()
         {
             UIMgr.Instance.LoadingShow(StringResource.Get("RequestingAlbumInfo"));
         });


        //处理海报右滑到底的逻辑
        PosterPageMgr.OnPageChanged += PageChaned;
    }

    public void SetRequestWindow(Action action)
    {
        PosterPageMgr.RequestWindow = action;
    }

    private void PageChaned(int obj)
    {
        curPageNum = obj;
    }


    #endregion
    #region 动画

    private void InitCompnent(Transform tra)
    {
        tex = tra.GetComponentsInChildren<UITexture>();
        canvasgroup = tra.GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Puts the targets into the start state of the enter animation: material _trans 0, texture
    /// scale 0.7 and canvas alpha 0, which AnimAlpha_OnEnterView then tweens back to full alpha and
    /// scale 1.
    /// </summary>
    public void AnimInit_OnEnterView(Transform tra)
    {
        InitCompnent(tra);

        if (tex != null)
        {
            for (int i = 0; i < tex.Length; ++i)
            {
                tex[i].UIMaterial.SetFloat("_trans", 0f);
                tex[i].transform.localScale = Vector3.one * animScale;
            }
        }
        if (canvasgroup != null)
        {
            canvasgroup.alpha = 0;
        }
    }

    const float animScale = 0.7f;
    const float animTime = 0.3f;

    /// <summary>
    /// Must be started as a coroutine; after the delay it builds one tween group in which every
    /// texture fades to alpha 1 and grows from 0.7 to 1 while the canvas group fades to 1, all over
    /// 0.3 seconds.
    /// </summary>
    public IEnumerator AnimAlpha_OnEnterView(Transform tra, float delayShow = 0)
    {
        InitCompnent(tra);
        yield return new WaitForSeconds(delayShow);
        // Going through the TweenGruop property first guarantees the field is non-null again after
        // SetTweenEnd cleared it, before the next line uses tweenGroup directly.
        TweenGruop.Reset();
        tweenGroup.SetOnEnd(SetTweenEnd);
        onEnterAnim = true;
        if (tex != null)
        {
            for (int i = 0; i < tex.Length; ++i)
            {
                HWTween alphaTween = tex[i].UIMaterial.AlphaTo(animTime, 1);
                HWTween scaleTween = tex[i].transform.LocalScaleTo(animTime, Vector3.one);
                TweenGruop.AddTween(alphaTween);
                TweenGruop.AddTween(scaleTween);
            }
        }
        if (canvasgroup != null)
        {
            HWTween canvasAlphaTween = canvasgroup.AlphaTo(animTime, 1);
            TweenGruop.AddTween(canvasAlphaTween);
        }
    }

    /// <summary>
    /// Mirror of the enter animation without a delay: textures fade to 0 and shrink to 0.7 and the
    /// canvas fades to 0, all over 0.3 seconds.
    /// </summary>
    public void AnimAlpha_OnExitView(Transform tra)
    {
        InitCompnent(tra);
        TweenGruop.Reset();

        tweenGroup.SetOnEnd(SetTweenEnd);
        onExitAnim = true;
        if (tex != null)
        {
            for (int i = 0; i < tex.Length; ++i)
            {
                HWTween alphaTween = tex[i].UIMaterial.AlphaTo(animTime, 0);
                HWTween scaleTween = tex[i].transform.LocalScaleTo(animTime, Vector3.one * animScale);
                TweenGruop.AddTween(alphaTween);
                TweenGruop.AddTween(scaleTween);
            }
        }
        if (canvasgroup != null)
        {
            HWTween canvasAlphaTween = canvasgroup.AlphaTo(animTime, 0);
            TweenGruop.AddTween(canvasAlphaTween);
        }
    }

    /// <summary>
    /// End callback of both animations: clears the running flags and drops the group, so the next
    /// animation starts from a new one.
    /// </summary>
    private void SetTweenEnd()
    {
        if (onEnterAnim)
        {
            onEnterAnim = false;

        }
        if (onExitAnim)
        {
            onExitAnim = false;
        }
        tweenGroup = null;
    }

    #endregion

    #region 入场/退场动画
    public override void OnEnterView()
    {
        gameObject.SetActive(true);
        // Registers the view on the ViewMgr stack and raises OnEnterViewEventHandler before the
        // fade starts, so subscribers run while the screen is still fading in.
        ViewMgr.AddStack(AllView.ColumnDetailView);
        if (OnEnterViewEventHandler != null)
        {
            OnEnterViewEventHandler();
        }

        // Fades in over 1 second and calls OnEnterViewEnd when done, which runs and then clears
        // the ViewBase enter callbacks.
        UIFadeInOut.instance.SetInOut(in_Out.In, null, OnEnterViewEnd, 1f, false);
    }

    protected override void OnEnterViewEnd()
    {
        base.OnEnterViewEnd();
    }

    public override void OnExitView()
    {
        // Unlike ViewBase.OnExitView, the end step waits until the 1-second fade-out completes.
        UIFadeInOut.instance.SetInOut(in_Out.Out, null, OnExitViewEnd, 1f, false);
    }

    protected override void OnExitViewEnd()
    {
        // The view is deactivated before base.OnExitViewEnd, so the exit callbacks already see it
        // inactive.
        gameObject.SetActive(false);
        base.OnExitViewEnd();
    }
    #endregion
    #region Methods

    /// <summary>
    /// 选中专栏项
    /// </summary>
    /// <param name="cIndex"></param>
    public void SelectColomnItemByIndex(int cIndex, bool fireEvt)
    {
        // Nothing is selected when the column list is missing or empty; the call only logs an
        // error.
        if (ColumnList == null || ColumnList.PageItems == null || ColumnList.PageItems.Count == 0)
        {
            VRLogger.LogError("null ColumnList");
            return;
        }

        // Every item is deselected first so that only the chosen column stays selected; each item
        // must be a ColumnItem or the cast throws.
        foreach (var item in ColumnList.PageItems)
        {
            ColumnItem cItem = (ColumnItem)item;
            cItem.DeSelect();
        }
        //当前Item被选中
        ColumnItem poItem = (ColumnItem)ColumnList.PageItems[cIndex];
        poItem.SetSelected(fireEvt);

        //记录专栏的集合中位置
        this.ColumnList.SelectedItemGlobalIndex = cIndex;
    }

    /// <summary>
    /// 海报表格列表设置数据
    /// </summary>
    /// <param name="posterItemDatas"></param>
    public void UpdatePosterGridListData(List<PageItemData> posterItemDatas)
    {
        PosterPageMgr.SetPageListData(posterItemDatas);
    }
    /// <summary>
    /// 海报表格列表增加数据
    /// </summary>
    /// <param name="posterItemDatas"></param>
    public void AddPosterGridListData(List<PageItemData> posterItemDatas, bool hasNextPage)
    {
        VRLogger.Log("[ColumnDetailView]: AddPosterGridListData");
        PosterPageMgr.AddPageData(posterItemDatas, hasNextPage);
    }

    //设置页面指示
    public void SetTitle(string str)
    {
        VRLogger.LogDebug("[ColumnDetailView]: SetTitle: " + str);

        StringTools.SetText(TitleText, str);
    }

    public void ResetTitle()
    {
        TitleText.text = string.Empty;
    }

    /// <summary>
    /// 设置海报右滑时是否有下一页
    /// </summary>
    /// <param name="hasNextPage"></param>
    public void SetHasNextPage(bool hasNextPage)
    {
        PosterPageMgr.SetHasNextPage(hasNextPage);
    }

    //清空海报图片列表数据
    public void CleanPosterGridList()
    {
        PosterPageMgr.ResetPages();
    }
    //重置海报列表页数
    public void ResetPageNum()
    {
        PosterPageMgr.ResetPageNum();
    }
    /// <summary>
    /// 海报表格列表前后翻页
    /// </summary>
    public void SwitchToNextPage()
    {
        // Paging is ignored while UIMgr reports this view as closing, for the buttons and outside
        // callers alike.
        if (UIMgr.Instance.GetClosingView(AllView.ColumnDetailView)) return;
        PosterPageMgr.GotoNextPage();
    }

    public void SwitchToPreviousPage()
    {
        if (UIMgr.Instance.GetClosingView(AllView.ColumnDetailView)) return;
        PosterPageMgr.GotoPreviousPage();
    }

    /// <summary>
    /// 更新专栏列表显示的数据
    /// </summary>
    /// <param name="_columnListData"></param>
    public void UpdateColumnListData(List<PageItemData> _columnListData)
    {
        //更新数据为空的情况       
        if (_columnListData == null)
        {
            // A null list is logged and leaves the current column list as it is.
            VRLogger.LogError("[ColumnDetailView]: columnListData == null");
            return;
        }
        ColumnList.Reset();
        //更新对应名称
        if (ColumnList != null)
        {

            ColumnList.Datas = _columnListData;
        }
        else
        {
            VRLogger.LogError("[ColumnDetailView]: Update column list data failed. Update column list  has not init");
        }
        // The total count comes from the new list; for example, 12 columns set a total of 12.
        ColumnList.SetTotalCount(_columnListData.Count);
    }

    /// <summary>
    /// 清除海报列表页数据
    /// </summary>
    public void ResetPages()
    {
        PosterPageMgr.ResetPages();
    }

    /// <summary>
    /// 显示公共缺省页
    /// </summary>
    /// <param name="errorCode">错误码</param>
    public void ShowPublicErrorTip(int errorCode, Action callback)
    {

        NetTipBox.Show(errorCode, callback);
    }

    /// <summary>
    /// 显示网络缺省页
    /// </summary>
    public void ShowNoNetTip(string btnText, Action<object, PageItemData> callback, object sender = null, PageItemData args = null, string tip = null)
    {
        if (tip == null)
        {
            // Without an explicit tip the text depends on reachability: NoNet when the device has
            // no network at all, otherwise NetErrorRetry.
            tip = Application.internetReachability == NetworkReachability.NotReachable ? StringResource.Get("NoNet") : StringResource.Get("NetErrorRetry");
        }
        NetTipBox.ShowNoNetTip(tip, btnText, callback, sender, args);
    }

    /// <summary>
    /// 显示空数据缺省页
    /// </summary>
    public void ShowNoContentTip(string tip)
    {
        NetTipBox.ShowNoContentTip(tip);
    }

    public void HideNoNetTip()
    {
        NetTipBox.HidePanel();
    }

    //显示加载下一页出错信息
    public void ShowPageFailToast()
    {
        VRLogger.LogDebug("[ColumnDetailView]: ShowPageFailToast");
        // Same text rule as ShowNoNetTip, but shown as a toast instead of in the tip box.
        string tip = Application.internetReachability == NetworkReachability.NotReachable ? StringResource.Get("NoNet") : StringResource.Get("NetErrorRetry");

        ToastView.ShowToast(tip);
    }

    private void PrePageBtnClick()
    {
        SwitchToPreviousPage();
    }

    private void NextPageBtnClick()
    {
        SwitchToNextPage();
    }

    public void SetPageBtnsDisplay(bool preActive, bool nextActive)
    {
        PrePageBtn.gameObject.SetActive(preActive);
        NextPageBtn.gameObject.SetActive(nextActive);
    }
    /// <summary>
    /// 重置专栏列表
    /// </summary>
    public void ResetColumnList()
    {
        // Hides any tip box before clearing the list, so no error or empty notice is left over the
        // emptied list.
        NetTipBox.HidePanel();
        ColumnList.Reset();
    }
    /// <summary>
    /// 设置是否可以翻页
    /// </summary>
    /// <param name="cSwitch"></param>
    public void SetCanSwitch(bool cSwitch)
    {
        PosterPageMgr.SetCanSwitch(cSwitch);
    }
    /// <summary>
    /// 获得内容在列表中的位置
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetContentPosById(string id)
    {
        return PosterPageMgr.GetContentPosById(id);
    }
    /// <summary>
    /// 获得当前专栏位置
    /// </summary>
    /// <returns></returns>
    public int? GetCurColumnPos()
    {
        // Turns the stored 0-based index into a 1-based position; for example, index 2 gives 3.
        return ColumnList.SelectedItemGlobalIndex + 1;
    }
    /// <summary>
    /// 获得当前页数
    /// </summary>
    /// <returns></returns>
    public int GetCurPageNum()
    {
        return curPageNum;
    }
    /// <summary>
    /// 当前当前显示的数据
    /// </summary>
    /// <returns></returns>
    public List<PageItemData> GetCurDispItemDatas()
    {
        return PosterPageMgr.GetCurDispItemDatas();
    }

    public List<PageItem> GetCurDispItems()
    {
        return PosterPageMgr.GetCurDispItems();
    }

    public int GetCurDispItemGlobalPos(PageItem pageItem)
    {
        return PosterPageMgr.GetCurDispItemGlobalPos(pageItem);
    }

    /// <summary>
    /// 当前显示的专栏
    /// </summary>
    /// <returns></returns>
    public List<PageItemData> GetCurDispColumn()
    {
        return ColumnList.Datas;
    }
    /// <summary>
    /// 清空页面数据
    /// </summary>
    public void Reset()
    {
        // Returns the view to its empty state: title, column list, page number, poster pages and
        // tip box.
        ResetTitle();
        ResetColumnList();
        ResetPageNum();
        ResetPages();
        HideNoNetTip();
    }
    #endregion
}

/*
 * Shows a list of PageItemData as a two-part paged grid. A fixed first page holds one page of
 * items, and a second scrolling page, parented to the first, holds everything else and pages
 * through it itself. Turning between page 0 and page 1 tweens this component's own transform
 * between x 0 and x -1045, while later turns are handed to the scroll page. SetPageListData resets
 * and rebuilds both pages from pooled or newly instantiated list objects, and AddPageData appends
 * a batch fetched after ReqNextPageDataAction was invoked. The flags hasNextPage, isRequest,
 * canSwitch, waitGoToNextPage and sendReqNum decide whether a forward turn fetches data, waits for
 * it or is refused, and UpdatePageTurningBtn mirrors that state on the two buttons after each
 * change.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public class CommonListMgr : MonoBehaviour
{
    private const string TAG = "[CommonListMgr]:";

    /// <summary>
    /// Template for both page objects. GetCommonPageList writes the current layout settings onto
    /// this component right before cloning it.
    /// </summary>
    public AbstractBaseListPage commonPosterListPrefab;
    public GameObject commonPosterPrefab;
    public PageChangeBtn leftPageChangeBtn;
    public PageChangeBtn rightPageChangeBtn;

    /// <summary>
    /// 当前页码变化时候的事件
    /// </summary>
    private Action<int> onPageChanged;

    /// <summary>
    /// Receives the page number after each change made through CurPage. A value of -1 is reported
    /// as 0.
    /// </summary>
    public Action<int> OnPageChanged
    {
        get { return onPageChanged; }
        set { onPageChanged = value; }
    }

    /// <summary>
    /// Invoked at the end of each GotoNextPage or GotoPreviousPage call that gets past its guard
    /// checks, after the switch sound plays.
    /// </summary>
    public Action HAaction { get; set; }
    
    /// <summary>
    /// Sentinel total used when the caller gives no item count. Wherever the scroll page's capacity
    /// equals this value, the paging and button logic treat the list as open-ended and rely on
    /// hasNextPage instead of a count.
    /// </summary>
    private const int DEFAULT_POSTER_ITEM_NUM = 10000;

    /// <summary>
    /// Second list page, holding every item beyond the first page. It is null when all data fits on
    /// the first page, and the turning buttons are then hidden.
    /// </summary>
    private AbstractBaseListPage curScrollPage;
    private AbstractBaseListPage curFirstPage;
    /// <summary>
    /// Pool of list page objects. ResetPages moves every used instance to cycledPageInstances, and
    /// GetCommonPageList either takes one back out or creates a new one, adding it to
    /// usedPageInstances.
    /// </summary>
    private List<PageInstance> cycledPageInstances = new List<PageInstance>();
    private List<PageInstance> usedPageInstances = new List<PageInstance>();

    /// <summary>
    /// True when the last full data set already covered the whole total, so the scroll page is
    /// sized to exactly the remaining items.
    /// </summary>
    private bool isTotalData = false;
    private bool hasNextPage = true;
    /// <summary>
    /// Only SetCanSwitch sets this to false. While it is false, a forward turn is deferred through
    /// waitGoToNextPage until AddPageData or SendGetDataRequest sets it back to true.
    /// </summary>
    private bool canSwitch = true;
    private bool waitGoToNextPage = false;

    /// <summary>
    /// Set while a ReqNextPageDataAction call is waiting for its AddPageData answer, so at most one
    /// fetch is in flight.
    /// </summary>
    private bool isRequest = false;

    private System.Action reqNextPageDataAction;

    /// <summary>
    /// Tween of this transform between the first-page and scroll-page positions. ResetPages stops
    /// it before snapping x back to 0.
    /// </summary>
    private HWTween firstPageTween;

    // 请求次数， -1表示当前列表不需要获取更多列表了（部分请求的数据已经超过列表页面的总数据了）
    private int sendReqNum = -1;

    /// <summary>
    /// Local positions of the two list pages. The second page is parented to the first, so its
    /// position is relative to the first page.
    /// </summary>
    [HideInInspector]
    public Vector3 firstPageListPos = new Vector3(-400f, 280f, 0f);
    [HideInInspector]
    public Vector3 secondPageListPos = new Vector3(1048f, 0, 0f);

    /// <summary>
    /// 请求下一页数据
    /// </summary>
    public Action ReqNextPageDataAction
    {
        get
        {
            return reqNextPageDataAction;
        }

        set
        {
            reqNextPageDataAction = value;
        }
    }

    private Action requestWindow;
    /// <summary>
    /// Invoked when GotoNextPage has to wait because canSwitch is false. The deferred turn is
    /// replayed from AddPageData.
    /// </summary>
    public Action RequestWindow { get => requestWindow; set => requestWindow = value; }

    /// <summary>
    /// Layout type used by GetCommonPageList to pick the grid configuration and to match pooled
    /// pages. The SetPageListData overloads replace it unless given PosterListType.None.
    /// </summary>
    [SerializeField]
    private PosterListType curPosterListType = PosterListType.ThreeMulThree;
    [SerializeField]
    private CommonListType commonListType;
    /// <summary>
    /// Grid configuration of the page that was instantiated most recently. UpdatePageListData reads
    /// maxPageItem from it to split new data between the two pages.
    /// </summary>
    private BaseCommonLisPageConfigData curConfigData;

    /// <summary>
    /// -1：回到顶部
    /// </summary>
    private int curPage = -1;

    /// <summary>
    /// True between SetPageList and the next ResetPages.
    /// </summary>
    private bool isSetPageData = false;

    public bool IsSetPageData
    {
        get
        {
            return isSetPageData;
        }
    }

    /// <summary>
    /// 页码
    /// 0：当页前显示的是第一页完整页
    /// 其他，当前显示的是中间页和最后一页完整页
    /// </summary>
    /// <returns></returns>
    public int CurPage
    {
        get
        {
            return curPage;
        }

        // Values at or below -1 collapse to -1, and listeners are notified only on an actual
        // change. SetPageList writes curPage directly, so its reset to 0 raises no event.
        set
        {
            if (curPage != value)
            {
                VRLogger.Log(TAG + "curPage = " + value);
                curPage = value <= -1 ? -1 : value;

                if (curPage < 0)
                {
                    VRLogger.Log(TAG + "error curPage is smaller than 0. ");
                }

                if (onPageChanged != null)
                {
                    // Negative pages are reported as 0. Example: ResetPageNum turns 3 into -1, and
                    // listeners receive 0.
                    if (curPage > 0)
                        onPageChanged.Invoke(curPage);
                    else
                        onPageChanged.Invoke(0);
                }
            }
        }
    }



    /// <summary>
    /// Subclasses that override this must call it, or the buttons stay unwired. Both button
    /// references are used without null checks here and in ResetPages, so they must be assigned.
    /// </summary>
    protected virtual void Awake()
    {
        leftPageChangeBtn.OnClickHandler = () =>
        {
            VRLogger.Log(TAG + "leftPageChangeBtn GotoPreviousPage");
            GotoPreviousPage();
        };
        rightPageChangeBtn.OnClickHandler = () =>
        {
            VRLogger.Log(TAG + "rightPageChangeBtn GotoNextPage");
            GotoNextPage();
        };
    }

    /// <summary>
    /// Lets the owner set whether more data can be fetched. The buttons are not refreshed here, so
    /// they change on the next UpdatePageTurningBtn.
    /// </summary>
    public void SetHasNextPage(bool hNextPage)
    {
        hasNextPage = hNextPage;
    }

    public bool AddPageData(List<PageItemData> posterItemDatas, bool hasMorePage)
    {
        // sendReqNum stays -1 from ResetPages until SendGetDataRequest fires. An answer arriving
        // with no request sent since the last reset is therefore dropped, nothing changes, and
        // false is returned.
        if(sendReqNum < 0)
        {
            VRLogger.Log(TAG + "AddPageData, the response is last page req, don't update list.");
            return false;
        }

        // Flags are cleared before the empty check. An empty answer still ends the in-flight
        // request and allows switching, but it returns false and skips the button refresh.
        hasNextPage = hasMorePage;
        canSwitch = true;
        isRequest = false;
        if (posterItemDatas == null || posterItemDatas.Count == 0)
        {
            VRLogger.Log(TAG + "AddPageData, posterItemDatas == null || posterItemDatas.Count == 0  set Btns");
            return false;
        }
        VRLogger.Log(TAG + "AddPageData, posterItemDatas count is " + posterItemDatas.Count);
        if (curScrollPage != null)
        {
            // A batch is appended only if all of it fits within the scroll page's capacity;
            // otherwise the whole batch is discarded. Example: with capacity 21 and 11 items held,
            // a batch of 9 is accepted (20), but a batch of 11 is dropped (22).
            if(posterItemDatas.Count + curScrollPage.Datas.Count <= curScrollPage.TotalItemCount)
            {
                curScrollPage.AddData(posterItemDatas);
            }
            else
            {
                VRLogger.Log(TAG + "AddPageData,add data count is over than totalItemCount.");
            }
        }
        // Replays a forward turn that was deferred while canSwitch was false, then refreshes the
        // buttons. True is returned here even if the batch was discarded or there is no scroll
        // page.
        CheckNeedGoToNextPage();
        UpdatePageTurningBtn();

        return true;
    }

    #region 设置第一页ListPage的数据
       
    /// <summary>
    /// 设置展示图列表。
    /// 传入的数据为当前列表的全部数据
    /// 如果posterItemDatas 的数据量大于第一页的容量，则当前列表需要进行左右切换
    /// </summary>
    /// <param name="posterItemDatas"></param>
    /// <param name="totalNum">全部数据个数</param>
    /// <param name="posterListType"></param>
    public void SetPageListData(List<PageItemData> posterItemDatas, int totalNum, PosterListType posterListType, GameObject commonPosterPrefab)
    {
        // PosterListType.None and a null prefab keep the current values, so a caller can change
        // just one of the two.
        curPosterListType = posterListType != PosterListType.None ? posterListType : curPosterListType;
        this.commonPosterPrefab = commonPosterPrefab != null ? commonPosterPrefab : this.commonPosterPrefab;
        SetPageListData(posterItemDatas, totalNum);
    }

    public void SetPageListData(List<PageItemData> posterItemDatas, PosterListType posterListType, GameObject commonPosterPrefab)
    {
        // Without a count the total is the sentinel, which makes the list open-ended.
        SetPageListData(posterItemDatas, DEFAULT_POSTER_ITEM_NUM, posterListType, commonPosterPrefab);
    }

    public void SetPageListData(List<PageItemData> posterItemDatas, int totalNum)
    {
        SetPageList(posterItemDatas, totalNum);
    }

    public void SetPageListData(List<PageItemData> posterItemDatas)
    {
        SetPageListData(posterItemDatas, DEFAULT_POSTER_ITEM_NUM);
    }
    #endregion

    #region 更新当前ListPage的数据
    /// <summary>
    /// Replaces the shown data in place where the current view allows it. It falls back to a full
    /// rebuild through SetPageListData when the view is past page 1 or a scroll page must be
    /// created. It does nothing before the first SetPageList or for an empty update.
    /// </summary>
    public void UpdatePageListData(List<PageItemData> updatePageItems, int newTotalNum)
    {
        if (curConfigData == null || curFirstPage == null || updatePageItems == null || updatePageItems.Count == 0)
        {
            return;
        }
        int updatePageDataCount = updatePageItems.Count;
        int curPageItemNum = curConfigData.maxPageItem;
        int updateFirstPageDataCount = 0;
        int updateSecondPageDataCount = 0;
        List<PageItemData> updateFirstPageDatas = null;
        List<PageItemData> updateSecondPageDatas = null;

        // Same rule as in SetPageList: the update counts as the whole set when it reaches
        // newTotalNum.
        isTotalData = updatePageItems.Count >= newTotalNum;
        hasNextPage = updatePageItems.Count < newTotalNum;
        
        // Example with 9 per page: 7 new items fit the first page alone. On page 0 the scroll page
        // is cleared and hidden; on any later page the list is rebuilt.
        if (updatePageDataCount <= curPageItemNum)
        {
            if (curPage > 0) //当前不是第一页
            {
                VRLogger.Log(TAG + "curpage is not first, newData is only onePage, resetPage.");
                SetPageListData(updatePageItems, newTotalNum);
            }
            else //当前在第一页
            {
                VRLogger.Log(TAG + "curpage is first page, newData is only onePage, updatePage.");
                updateFirstPageDataCount = updatePageDataCount;
                updateFirstPageDatas = updatePageItems.GetRange(0, updateFirstPageDataCount);
                curFirstPage.UpdatePageData(updateFirstPageDatas, updateFirstPageDataCount);
                if (curScrollPage != null)
                {
                    // Hiding the scroll page without nulling curScrollPage keeps it for a later
                    // update that again spans two pages, where it is reactivated below.
                    curScrollPage.Reset();
                    curScrollPage.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            updateFirstPageDataCount = curPageItemNum;
            // Example: 9 per page and 20 items give 9 on the first page and 11 on the scroll page.
            // With a known total, the scroll capacity is newTotalNum minus 9.
            updateSecondPageDataCount = updatePageDataCount - curPageItemNum;
            updateFirstPageDatas = updatePageItems.GetRange(0, updateFirstPageDataCount);
            updateSecondPageDatas = updatePageItems.GetRange(curPageItemNum, updateSecondPageDataCount);
            // Only pages 0 and 1 are updated in place, since both show data from the start of
            // their lists. From page 2 on, the rebuild returns the view to page 0.
            if (curPage > 0) //当前不是第一页
            {
                if (curPage > 1)
                {
                    VRLogger.Log(TAG + "curpage is more than two page, newData has more than onePage, resetPage.");
                    SetPageListData(updatePageItems, newTotalNum);
                }
                else
                {
                    VRLogger.Log(TAG + "curpage is two page, newData has more than onePage, updatePage.");
                    curFirstPage.UpdatePageData(updateFirstPageDatas, updateFirstPageDataCount);
                    // Capacity stays the sentinel for open-ended lists; otherwise it is the total
                    // minus the first page, as in SetTwoCommonPage.
                    curScrollPage.UpdatePageData(updateSecondPageDatas, newTotalNum == DEFAULT_POSTER_ITEM_NUM ? DEFAULT_POSTER_ITEM_NUM : newTotalNum - updateFirstPageDataCount);
                }
            }
            else //当前在第一页
            {
                VRLogger.Log(TAG + "curpage is first page, newData has more than onePage, updatePage first page.");
                curFirstPage.UpdatePageData(updateFirstPageDatas, updateFirstPageDataCount);
                if (curScrollPage != null)
                {
                    VRLogger.Log(TAG + "curpage is first page, newData has more than onePage, updatePage second page.");
                    curScrollPage.gameObject.SetActive(true);
                    curScrollPage.UpdatePageData(updateSecondPageDatas, newTotalNum == DEFAULT_POSTER_ITEM_NUM ? DEFAULT_POSTER_ITEM_NUM : newTotalNum - updateFirstPageDataCount);
                }
                else
                {
                    VRLogger.Log(TAG + "curpage is first page, newData has more than onePage,create and updatePage second page.");
                    // A scroll page that was never created, because earlier data fit one page, can
                    // only be added by rebuilding.
                    SetPageListData(updatePageItems, newTotalNum);
                }
            }
        }
        VRLogger.Log(TAG + "UpdatePageListData, updateFirstPageDataCount = " + updateFirstPageDataCount + ", updateSecondPageDataCount = " + updateSecondPageDataCount);
    }
    #endregion

    /// <summary>
    /// 设置页数据
    /// totalNum表示全部数据的个数
    /// </summary>
    private void SetPageList(List<PageItemData> posterItemDatas, int totalNum)
    {
        // A null list leaves the current pages untouched. An empty list still resets and builds an
        // empty first page.
        if (posterItemDatas == null)
        {
            VRLogger.Log("[CommonListMgr]:posterItemDatas == null!");
            return;
        }

        // All pages are pooled and the flags reset before the new data sets isTotalData and
        // hasNextPage, so this order must be kept.
        ResetPages();
        isSetPageData = true;
        // Example: 20 items with total 20 give isTotalData true and hasNextPage false. With the
        // default total of 10000 both flip, so further fetches are allowed.
        isTotalData = posterItemDatas.Count >= totalNum;
        hasNextPage = posterItemDatas.Count < totalNum;

        VRLogger.Log(TAG + "SetPageList,dataCount = " + posterItemDatas.Count + ", isTotalData = " + isTotalData + ", hasNextPage = " + hasNextPage);
        
        curPage = 0;
        // Both pages are always created, even when the second one ends up hidden. The second is
        // parented under the first and gets the first's transform as its TweenTransform.
        GameObject firstListPage = GetCommonPageList();
        curFirstPage = firstListPage.GetComponent<AbstractBaseListPage>();

        GameObject secondListPage = GetCommonPageList();
        secondListPage.transform.SetParent(firstListPage.transform);
        secondListPage.transform.localScale = Vector3.one;
        secondListPage.GetComponent<AbstractBaseListPage>().TweenTransform = firstListPage.transform;

        SetTwoCommonPage(posterItemDatas, firstListPage.GetComponent<AbstractBaseListPage>(), secondListPage.GetComponent<AbstractBaseListPage>(), totalNum);

        // Turning buttons are shown only for a two-part list.
        leftPageChangeBtn.gameObject.SetActive(curScrollPage != null);
        rightPageChangeBtn.gameObject.SetActive(curScrollPage != null);
        UpdatePageTurningBtn();
    }

    /// <summary>
    /// Puts the view back at the first-page position and returns every used page object to the pool
    /// after resetting and hiding it. curPage is not changed here; callers set it.
    /// </summary>
    public void ResetPages()
    {
        if(firstPageTween != null)
        {
            firstPageTween.Stop();
        }
        transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);

        foreach (var usedInstance in usedPageInstances)
        {
            // Reparenting to this transform first undoes the nesting of the second page under the
            // first, so a pooled page can later serve as either page.
            usedInstance.PageObject.transform.SetParent(this.transform);
            usedInstance.PageObject.GetComponent<AbstractBaseListPage>().Reset();
            usedInstance.PageObject.SetActive(false);
            cycledPageInstances.Add(usedInstance);
        }

        usedPageInstances.Clear();
        curScrollPage = null;
        curFirstPage = null;
        canSwitch = true;
        isTotalData = false;
        hasNextPage = true;
        isRequest = false;
        isSetPageData = false;
        // Back to -1, so AddPageData ignores answers to requests sent before this reset.
        sendReqNum = -1;
        
        leftPageChangeBtn.gameObject.SetActive(false);
        rightPageChangeBtn.gameObject.SetActive(false);

        UpdatePageTurningBtn();
    }

    /// <summary>
    /// Goes through the setter, so listeners are told page 0.
    /// </summary>
    public void ResetPageNum()
    {
        CurPage = -1;
    }

    /// <summary>
    /// Splits the full data set: the first page takes up to MaxPageItem items and the rest go to
    /// the scroll page. Example with 9 per page and 20 items: the first page gets 9, and the scroll
    /// page gets 11 with capacity 11 if the total is 20, 21 if the total is 30, or the sentinel
    /// 10000 if no total was given. pageItemDatas is the caller's list and loses its first 9
    /// entries here.
    /// </summary>
    private void SetTwoCommonPage(List<PageItemData> pageItemDatas, AbstractBaseListPage first, AbstractBaseListPage second, int totalNum)
    {
        first.transform.localPosition = firstPageListPos;
        second.transform.localPosition = secondPageListPos;

        // If everything fits, the first page is sized to the data and there is no scroll page.
        if (pageItemDatas.Count <= first.MaxPageItem)
        {
            first.SetTotalCount(pageItemDatas.Count);
            first.AddData(pageItemDatas);
            second.gameObject.SetActive(false);
            curScrollPage = null;
        }
        else
        {
            List<PageItemData> firstPageItem = new List<PageItemData>();
            int firstPageItemCount = first.MaxPageItem;
            firstPageItem.AddRange(pageItemDatas.GetRange(0, firstPageItemCount));

            first.SetTotalCount(firstPageItem.Count);
            first.AddData(firstPageItem);

            pageItemDatas.RemoveRange(0, firstPageItemCount);

            if (isTotalData)
            {
                second.SetTotalCount(pageItemDatas.Count);
            }
            else
            {
                second.SetTotalCount(totalNum == DEFAULT_POSTER_ITEM_NUM ? DEFAULT_POSTER_ITEM_NUM : totalNum - first.MaxPageItem);
            }

            second.AddData(pageItemDatas);
            curScrollPage = second;
        }

    }

    /// <summary>
    /// Returns an active page object for the current layout and item prefab, taken from the pool
    /// when one matches, and registers it as used.
    /// </summary>
    private GameObject GetCommonPageList()
    {
        // The pool is matched by layout type and item prefab. A reused instance keeps the grid
        // settings it was built with, which follow from the layout type.
        PageInstance pageInstance = cycledPageInstances.Find(a=> a.PosterType == curPosterListType && a.PageObject.GetComponent<AbstractBaseListPage>().ItemPrefab == commonPosterPrefab);
        if(pageInstance != null)
        {
            pageInstance.PageObject.SetActive(true);
            cycledPageInstances.Remove(pageInstance);
            usedPageInstances.Add(pageInstance);
            return pageInstance.PageObject;
        }

        // A new page is configured by writing the layout onto the prefab component right before
        // cloning it.
        commonPosterListPrefab.IsHorizontal = commonListType == CommonListType.Horizontal;
        commonPosterListPrefab.ItemPrefab = commonPosterPrefab;
        var configData = CommonListPageConfigFactory.GetConfig(curPosterListType);
        commonPosterListPrefab.PageSpacing = configData.pageSpacing;
        commonPosterListPrefab.ItemSize = configData.itemSize;
        commonPosterListPrefab.ItemSpacing = configData.itemSpacing;
        commonPosterListPrefab.MaxPageItem = configData.maxPageItem;
        commonPosterListPrefab.ColumnCount = configData.columnCount;

        GameObject commonObj = Instantiate(commonPosterListPrefab.gameObject);
        commonObj.SetActive(true);
        commonObj.transform.SetParent(transform);
        commonObj.transform.localEulerAngles = Vector3.zero;
        commonObj.transform.localScale = Vector3.one;
        commonObj.transform.localPosition = Vector3.zero;

        usedPageInstances.Add(new PageInstance(curPosterListType, commonObj));
        // Only this creation path updates curConfigData; a page taken from the pool leaves it
        // unchanged.
        curConfigData = configData;
        return commonObj;
    }

    /// <summary>
    /// Consumes the flag that GotoNextPage sets while switching is blocked. AddPageData has just
    /// set canSwitch to true, so the replayed call does not defer again.
    /// </summary>
    private void CheckNeedGoToNextPage()
    {
        VRLogger.Log(TAG + "CheckNeedGoToNextPage waitGoToNextPage: " + waitGoToNextPage);

        if (waitGoToNextPage)
        {
            VRLogger.Log(TAG + "CheckNeedGoToNextPage wait to go next page.");
            GotoNextPage();
            waitGoToNextPage = false;
        }
    }

    /// <summary>
    /// 当前背景不动。
    /// 将当前ListPage1向左移动，显示下一页的列表。
    /// 同时整个UI移动到UI的原始位置，此时列表在UI的左边界位置
    /// </summary>
    public void GotoNextPage()
    {
        VRLogger.Log(TAG + "GotoNextPage");
        // Guards run in order. Blocked switching defers the turn, a missing scroll page or a
        // running animation ignores it, and IsGoNextPage may refuse it while starting a fetch.
        if (!canSwitch)
        {
            VRLogger.Log(TAG + "GotoNextPage:wait go to next page.");
            waitGoToNextPage = true;
            if(RequestWindow != null)
            {
                RequestWindow.Invoke();
            }
            return;
        }

        if (curScrollPage == null)
        {
            VRLogger.Log(TAG + "curScrollPage == null: " + (curScrollPage == null));
            return;
        }

        if (curScrollPage.IsAnimating || curFirstPage.IsAnimating)
        {
            VRLogger.Log(TAG + "curPage.IsAnimating ");
            return;
        }

        if (!IsGoNextPage())
        {
            VRLogger.Log(TAG + "can't go next page.");
            return;
        }

        // An x above -10 means the view is still on the first page (resting x is 0 or -1045), so
        // the turn slides this transform left to show the scroll page instead of paging inside it.
        if (transform.localPosition.x > -10)
        {
            //当前一的位置在最左侧，当前List需要左移
            curFirstPage.IsAnimating = true;
            // The mask is off during the 0.5 s slide and restored when it ends. The end callback
            // checks curFirstPage because ResetPages may have cleared it in the meantime.
            curFirstPage.SetMask(false);
            Vector3 moveSpecial = new Vector3(-1045f, transform.localPosition.y, transform.localPosition.z);
            firstPageTween = transform.LocalPositionTo(0.5f, moveSpecial)
                .SetOnEnd(() => {
                    if(curFirstPage != null)
                    {
                        curFirstPage.IsAnimating = false;
                        curFirstPage.SetMask(true);
                    }
                    else
                    {
                        VRLogger.Log(TAG + "GotoNextPage, moveSpecial curFirstPage is null.");
                    }
                });
            CurPage++;
            UpdatePageTurningBtn();
            // Prefetch rule on reaching page 1: fetch when twice the items of the pages reached
            // exceed what the scroll page holds. Example with 9 per page: 18 > 11 starts a
            // request, while 18 > 20 does not.
            if (hasNextPage && (curPage * curScrollPage.MaxPageItem) * 2 > curScrollPage.Datas.Count && !isRequest)
            {
                VRLogger.Log(TAG + "GotoNextPage, moveSpecial first page SendGetDataRequest");
                SendGetDataRequest();
            }
            else
            {
                VRLogger.Log(TAG + "GotoNextPage, moveSpecial first page don't SendGetDataRequest");
            }
        }
        else if(curScrollPage != null && !curScrollPage.IsTotalItemCount())
        {
            // Turning inside the scroll page. It is given SendGetDataRequest as NotifyGetData
            // before it turns.
            VRLogger.Log(TAG + "GotoNextPage, page_" + curPage + " -> page_" + (curPage + 1));
            curScrollPage.NotifyGetData = SendGetDataRequest;
            curScrollPage.GotoNextPage();
            CurPage++;
            UpdatePageTurningBtn();
        }
        else
        {
            // No page to turn to. The buttons are refreshed, but the sound and HAaction below
            // still run.
            UpdatePageTurningBtn();
            VRLogger.Log(TAG + "GotoNextPage, no more data to show next page.");
        }

        //播放音效
        AudioMgr.Instance.PlayAudio(AudioMgr.Instance.acSwitch1);
        if (HAaction != null)
        {
            HAaction.Invoke();
        }
    }

    /// <summary>
    /// Decides whether a forward turn may happen. On the first page, the scroll page must hold at
    /// least one item. Further in, the scroll page decides; if it refuses on an open-ended list
    /// with more data available, a fetch starts but false is still returned, so the user must turn
    /// again once the data arrives.
    /// </summary>
    private bool IsGoNextPage()
    {
        bool isGoNextPage = true;
        if (IsFirstPage())
        {
            if (curScrollPage.Datas.Count <= 0)
            {
                VRLogger.Log(TAG + "curScrollPage Has no Data");
                isGoNextPage = false;
            }
        }
        else
        {
            if (!curScrollPage.IsGoNextPage())
            {
                VRLogger.Log(TAG + "GotoNextPage, Datas Not Enough! " + hasNextPage);
                isGoNextPage = false;
            }

            if (!isGoNextPage && hasNextPage && curScrollPage.TotalItemCount == DEFAULT_POSTER_ITEM_NUM)
            {
                VRLogger.Log(TAG + "GotoNextPage, Datas Not Enough, SendGetDataRequest.");
                SendGetDataRequest();
            }
        }
        return isGoNextPage;
    }

    /// <summary>
    /// 当前背景不动。
    /// 将当前ListPage1向右移动，显示上一页的列表。
    /// 同时整个UI移动到UI的原始位置，此时列表在UI的左边界位置
    /// </summary>
    public void GotoPreviousPage()
    {
        VRLogger.Log(TAG + "GotoPreviousPage");
        // Page 0 has nothing before it.
        if(curPage == 0)
        {
            VRLogger.Log(TAG + "GotoPreviousPage, curPage is 0, no previous page.");
            return;
        }
        if (curScrollPage == null)
        {
            VRLogger.Log(TAG + "GotoPreviousPage, curScrollPage == null: " + (curScrollPage == null) + "__canSwitch: " + canSwitch);
            return;
        }
        
        if (curScrollPage.IsAnimating || curFirstPage.IsAnimating)
        {
            VRLogger.Log(TAG + "curScrollPage.IsAnimating ");
            return;
        }

        // A start index of 0 means the scroll page shows its own first page, which is list page 1.
        // The turn therefore slides this transform back to x 0 instead of paging inside the scroll
        // page.
        if(curScrollPage.CurrentStartIndex == 0) //是第二页
        {
            curFirstPage.IsAnimating = true;
            curFirstPage.SetMask(false);
            Vector3 moveNormal = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
            firstPageTween = transform.LocalPositionTo(0.5f, moveNormal)
                .SetOnEnd(() => {
                    if(curFirstPage!= null)
                    {
                        curFirstPage.IsAnimating = false;
                        curFirstPage.SetMask(true);
                    }
                    else
                    {
                        VRLogger.Log(TAG + "GotoPreviousPage, moveSpecial curFirstPage is null.");
                    }
                });
            CurPage--;
            UpdatePageTurningBtn();
        }
        else if(curScrollPage != null)
        {
            curScrollPage.GotoPreviousPage();
            CurPage--;
            UpdatePageTurningBtn();
        }
        

        //播放音效
        AudioMgr.Instance.PlayAudio(AudioMgr.Instance.acSwitch1);
        if (HAaction != null)
        {
            HAaction.Invoke();
        }
    }

    /// <summary>
    /// Sends at most one fetch at a time: more data must exist, a requester must be set, and no
    /// request may be in flight. Each send sets isRequest and raises sendReqNum, so the first send
    /// after a reset lifts it from -1 to 0 and AddPageData accepts the answer. When nothing is
    /// sent, canSwitch is set to true so switching does not stay blocked.
    /// </summary>
    private void SendGetDataRequest()
    {
        if (hasNextPage)
        {
            if (ReqNextPageDataAction != null && !isRequest)
            {
                VRLogger.Log(TAG + "SendGetDataRequest, hasNextPage, SendGetVodListRequest ! ");
                isRequest = true;
                sendReqNum++;
                ReqNextPageDataAction();
            }
            else
            {
                VRLogger.Log(TAG + "SendGetDataRequest, hasNextPage, ReqNextPageDataAction is null or isRequest is false, don't send request ! ");
                canSwitch = true;
            }
        }
        else
        {
            canSwitch = true;
            VRLogger.Log(TAG + "No NextPage, Don't send request! ");
        }
    }

    /// <summary>
    /// Setting this to false makes the next GotoNextPage wait and call RequestWindow instead of
    /// turning.
    /// </summary>
    public void SetCanSwitch(bool cSwitch)
    {
        this.canSwitch = cSwitch;
    }

    /// <summary>
    /// Looks for a displayed item whose data is a LanroVel.VodBriefInfo with the given vodId and
    /// returns its 1-based position in the whole list, or -1. Example: on a scroll-page view with 9
    /// first-page items, GlobalIndex 3 gives 3 + 9 + 1 = 13. If several items match, the last one
    /// wins.
    /// </summary>
    public virtual int GetContentPosById(string id)
    {
        int contentPosById = -1;
        List<PageItem> curDispPageItems = GetCurDispItems();
        for (int i = 0; i < curDispPageItems.Count; i++)
        {
            PageItemData itemData = curDispPageItems[i].Data;
            if (itemData != null)
            {
                LanroVel.VodBriefInfo vodData = curDispPageItems[i].Data.ItemData as LanroVel.VodBriefInfo;
                if (vodData != null && vodData.vodId == id)
                {
                    contentPosById = GetCurDispItemGlobalPos(curDispPageItems[i]) + 1;
                }
            }
        }
        VRLogger.Log(TAG + "GetContentPosById: " + contentPosById);
        return contentPosById;
    }

    /// <summary>
    /// 获取当前显示的个数的信息
    /// </summary>
    /// <returns></returns>
    public List<PageItemData> GetCurDispItemDatas()
    {
        // On page 0, returns the first page's items that have data; otherwise returns the scroll
        // page's data slice for the current page. Example with 9 per page and 20 scroll items:
        // page 2 starts at index 9 and returns 9 items, and page 3 starts at 18 and returns the
        // last 2.
        List<PageItemData> curDispPageItemDatas = new List<PageItemData>();
        if (CurPage == 0)
        {
            if (curFirstPage != null)
            {
                for (int i = 0; i < curFirstPage.PageItems.Count; ++i)
                {
                    if (curFirstPage.PageItems[i].Data != null)
                    {
                        curDispPageItemDatas.Add(curFirstPage.PageItems[i].Data);
                    }
                }
            }
        }
        else
        {
            if (curScrollPage != null)
            {
                int datasStartNum = (CurPage - 1) * curScrollPage.MaxPageItem;
                int remainDataNum = curScrollPage.Datas.Count - datasStartNum;
                int curShowItemcount = Mathf.Min(curScrollPage.MaxPageItem, remainDataNum);
                for (int i = 0; i < curShowItemcount; ++i)
                {
                    curDispPageItemDatas.Add(curScrollPage.Datas[datasStartNum + i]);
                }
            }
        }
        return curDispPageItemDatas;
    }

    /// <summary>
    /// 获取当前显示的PageItem
    /// </summary>
    /// <returns></returns>
    public List<PageItem> GetCurDispItems()
    {
        // Uses the same page arithmetic as GetCurDispItemDatas, but returns the PageItem views,
        // which SelectCurPageItem finds by GlobalIndex rather than by position in PageItems.
        List<PageItem> curDispPageItems = new List<PageItem>();
        if (CurPage == 0)
        {
            if (curFirstPage != null)
            {
                for (int i = 0; i < curFirstPage.PageItems.Count; ++i)
                {
                    if (curFirstPage.PageItems[i].Data != null)
                    {
                        curDispPageItems.Add(curFirstPage.PageItems[i]);
                    }
                }
            }
        }
        else
        {
            if (curScrollPage != null)
            {
                int datasStartNum = (CurPage - 1) * curScrollPage.MaxPageItem;
                int remainDataNum = curScrollPage.Datas.Count - datasStartNum;
                int curSelectItemNum = Mathf.Min(curScrollPage.MaxPageItem, remainDataNum);
                VRLogger.Log(TAG + "GetCurDispItems, CurPageNum = " + CurPage + ", CurrentStartIndex = " + curScrollPage.CurrentStartIndex + ", curSelectitemNum = " + curSelectItemNum);
                curDispPageItems = SelectCurPageItem(curSelectItemNum);
            }
        }
        return curDispPageItems;
    }

    /// <summary>
    /// Collects items with consecutive GlobalIndex values, starting at the scroll page's
    /// CurrentStartIndex. If an index is absent, the search keeps looking for that same index, so
    /// no later item is added and the count mismatch is logged.
    /// </summary>
    private List<PageItem> SelectCurPageItem(int curItemNum)
    {
        List<PageItem> curSelectPageItems = new List<PageItem>();
        int curItemPosStart = curScrollPage.CurrentStartIndex;
        for (int i = 0; i < curItemNum; ++i)
        {
            for (int j = 0; j < curScrollPage.PageItems.Count; j++)
            {
                if (curScrollPage.PageItems[j].GlobalIndex.Equals(curItemPosStart))
                {
                    curSelectPageItems.Add(curScrollPage.PageItems[j]);
                    VRLogger.Log(TAG + "SelectCurPageItem, itemIndex = " + curItemPosStart);
                    curItemPosStart++;
                    break;

                }
            }
        }

        if (!curSelectPageItems.Count.Equals(curItemNum))
        {
            VRLogger.Log(TAG + "SelectCurPageItem, select page item errror.");
        }
        return curSelectPageItems;
    }

    /// <summary>
    /// 获取当前显示的PageItem在整个列表中的位置
    /// </summary>
    /// <returns></returns>
    public int GetCurDispItemGlobalPos(PageItem pageItem)
    {
        // Returns the 0-based position in the whole list of an item currently shown, or -1 if it
        // is not shown. Scroll-page indices are shifted by the first page's capacity; example:
        // with 9 items per first page, scroll GlobalIndex 2 gives 11.
        List<PageItem> curDispPageItems = GetCurDispItems();
        for (int i = 0; i < curDispPageItems.Count; i++)
        {
            if (pageItem == curDispPageItems[i])
            {
                return CurPage == 0 ? pageItem.GlobalIndex : pageItem.GlobalIndex + curFirstPage.MaxPageItem;
            }
        }
        return -1;
    }

    /// <summary>
    /// Confirms or cancels edit mode on each used page that implements IEditorListPage; other pages
    /// are skipped.
    /// </summary>
    public void UpdateEditorState(bool isEditor)
    {
        IEditorListPage editorListPage;
        for (int i = 0; i < usedPageInstances.Count; i++)
        {
            editorListPage = usedPageInstances[i].PageObject.GetComponent<IEditorListPage>();
            if(editorListPage != null)
            {
                if (isEditor)
                {
                    editorListPage.ConfirmEditor();
                }
                else
                {
                    editorListPage.CancelEditor();
                }
            }
        }
    }

    /// <summary>
    /// Calls ResetSelectState on the IEditorListPage of each used page without a null check, so
    /// every used page is expected to implement it.
    /// </summary>
    public void ResetAllPageItemSelectState()
    {
        IEditorListPage editorListPage;
        for (int i = 0; i < usedPageInstances.Count; i++)
        {
            editorListPage = usedPageInstances[i].PageObject.GetComponent<IEditorListPage>();
            editorListPage.ResetSelectState();
        }
    }

    /// <summary>
    /// Resting x is 0 on the first page and -1045 beyond it; the -10 margin makes a position near 0
    /// count as the first page.
    /// </summary>
    private bool IsFirstPage()
    {
        return transform.localPosition.x > -10;
    }

    /// <summary>
    /// Left is enabled from page 1 on. Right is disabled when there is no scroll page. On an
    /// open-ended list it is enabled while more data can be fetched or on page 0; otherwise the
    /// scroll page decides. On a bounded list it stays enabled while the pages reached are fewer
    /// than the scroll capacity; example: capacity 21 with 9 per page enables it on pages 0 to 2
    /// (0, 9, 18 &lt; 21) and disables it on page 3 (27).
    /// </summary>
    public void UpdatePageTurningBtn()
    {
        VRLogger.Log(TAG + "UpdatePageTurningBtn, curPage = " + curPage);
        if (curPage == 0 && !IsFirstPage())
        {
            VRLogger.Log(TAG + "UpdatePageTurningBtn, error curpage, current is not first page bug curPage is 0.");
        }
        //第一页
        leftPageChangeBtn.SetEnableDisable(CurPage > 0);

        if (curScrollPage != null)
        {
            if (curScrollPage.TotalItemCount == DEFAULT_POSTER_ITEM_NUM)
            {
                if (hasNextPage || CurPage == 0) //第一页
                {
                    rightPageChangeBtn.SetEnableDisable(true);
                    VRLogger.Log(TAG + "UpdatePageTurningBtn, infinite first page, rightBtnAble true.");
                }
                else
                {
                    bool btnAbled = curScrollPage.IsGoNextPage();
                    rightPageChangeBtn.SetEnableDisable(btnAbled);
                    VRLogger.Log(TAG + "UpdatePageTurningBtn, infinite " + curPage + " page, rightBtnAble " + btnAbled);
                }
            }
            else
            {
                bool rightBtnAble = (CurPage * curScrollPage.MaxPageItem) < curScrollPage.TotalItemCount;
                rightPageChangeBtn.SetEnableDisable(rightBtnAble);
                VRLogger.Log(TAG + "UpdatePageTurningBtn, infinite " + curPage + " page, rightBtnAble " + rightBtnAble);
            }
        }
        else
        {
            rightPageChangeBtn.SetEnableDisable(false);
            VRLogger.Log(TAG + "UpdatePageTurningBtn, limited page, rightBtnAble false.");
        }
    }
}

/*
 * Builds and pages a poster list made of a fixed first page plus a scrolling second page, reusing
 * page objects from a pool keyed by layout type. SetPageList returns every used page to the pool,
 * takes one page per layout, nests the second under the first, and splits the data so the first
 * page takes what fits and the rest goes to the second. Paging slides this manager's own transform
 * to show the second page, then hands further paging to that page. GotoNextPage stays deferred
 * while canSwitch is false, and AddPageData replays it once more data arrives. SendGetDataRequest
 * asks for more only while hasNextPage holds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Pairs a page object with its layout type, so a pool lookup by type can find a reusable instance.
/// </summary>
[System.Serializable]
public class PageInstance
{
    public PosterListType PosterType;
    public GameObject PageObject;
    public PageInstance(PosterListType pType, GameObject pObject)
    {
        PosterType = pType;
        PageObject = pObject;
    }
}

/// <summary>
/// The manager's local x is 0 while the first page shows and -1045 once the slide to the second
/// page ends.
/// </summary>
public class PosterListPageMgr : MonoBehaviour
{
    public CanvasGroup CanvasGroup;

    public GameObject CommonPosterListPrefab;

    public GameObject ThreePlusOnePrefab;

    public GameObject OnePlusOnePlusTwoPrefab;

    public GameObject TwoMulTwoPosterPrefab;

    public GameObject ThreeMulThreePosterPrefab;

    public GameObject FiveMulTwoPosterPrefab;

    /// <summary>
    /// Given to the second page as its total when the data is not the full set, so the known count
    /// does not cap it.
    /// </summary>
    private const int FAKE_TOTAL_COUNT = 10000;

    /// <summary>
    /// Used only by common layouts; a special first page keeps the second page at the nested offset
    /// set in SetPageList.
    /// </summary>
    private Vector3 firstPageListPos = new Vector3(-400, 191, 0);
    private Vector3 secondPageListPos = new Vector3(1048, 0, 0);

    /// <summary>
    /// Starts at -1 so the first assignment of 0 is a change and raises OnPageChanged. The setter
    /// fires only on a real change and reports negatives as 0.
    /// </summary>
    private int curPage = -1;
    public int CurPage 
    { 
        get { return curPage; }
        set 
        {
			if (curPage != value)
			{
				curPage = value;
                if (OnPageChanged != null)
                    OnPageChanged(curPage > 0 ? curPage : 0);
			}
        }
    }

    [HideInInspector]
    public EPGView MyEpgView;

    /// <summary>
    /// Cycled holds idle instances, mostly inactive, that can be reused; used holds those shown
    /// now. ResetPages moves every used instance back to cycled.
    /// </summary>
    List<PageInstance> cycledPageInstances = new List<PageInstance>();
    List<PageInstance> usedPageInstances = new List<PageInstance>();

    public System.Action<int> OnPageChanged;

    HWTween pageTween;

	private const string TAG = "[PosterListPageMgr]: ";

    /// <summary>
    /// Stays null when all data fits on the first page, and the paging methods then return early.
    /// </summary>
    AbstractBaseListPage curScrollPage;
    AbstractBaseListPage curFirstPage;

    /// <summary>
    /// hasNextPage gates every more-data request. isTotalData means the list holds every item, so
    /// buttons follow TotalItemCount.
    /// </summary>
    private bool hasNextPage = true;
    private bool isTotalData = false;

    /// <summary>
    /// While false, GotoNextPage shows loading and sets waitGoToNextPage instead of paging;
    /// AddPageData sets it back to true.
    /// </summary>
    bool canSwitch = true;

    bool waitGoToNextPage = false;

    /// <summary>
    /// Re-enabling the component clears any leftover block so paging works again.
    /// </summary>
    void OnEnable()
    {
        canSwitch = true;
    }

    public void SetHasNextPage(bool hNextPage)
    {
        hasNextPage = hNextPage;
    }

    /// <summary>
    /// 返回答应答过当前页的getdata 请求，增加数据 
    /// </summary>
    public void AddPageData(List<PageItemData> posterItemDatas, bool hasMorePage)
    {
        // Set before the empty check, so an empty reply still ends the block on paging and records
        // whether more pages exist.
        hasNextPage = hasMorePage;
        canSwitch = true;

        if (posterItemDatas == null || posterItemDatas.Count == 0)
        {
            VRLogger.Log("dev : posterItemDatas == null || posterItemDatas.Count == 0  set Btns");
            return;
        }

        VRLogger.Log("dev : AddPageData cnt : " + posterItemDatas.Count);

        // The data is appended only to the scrolling page; the first page never grows after
        // SetPageList.
        if (curScrollPage != null)
        {
            curScrollPage.AddData(posterItemDatas);
        }

        // Runs a deferred next-page step, now that canSwitch is true, before the buttons are
        // refreshed.
        CheckNeedGoToNextPage();

        RefreshBtn();
    }


    /// <summary>
    /// Rejects a null list or a None layout. It resets, then builds the two pages; the first page's
    /// items are removed from the caller's list.
    /// </summary>
    public void SetPageList(List<PageItemData> posterItemDatas, PosterListType firstPageType, PosterListType secondPageType, bool isTotalDatas, bool hasNextPage = true)
    {

        if (posterItemDatas == null)
        {
            VRLogger.Log("[PosterListPageMgr]: posterItemDatas == null!");
            return;
        }
        if (firstPageType == PosterListType.None || secondPageType == PosterListType.None)
        {
            VRLogger.Log("[PosterListPageMgr]: FirstPageType or SecondPageType invalid!");
            return;
        }

        // Returns all current pages to the pool and clears state before the new pages are taken.
        ResetPages();
        this.hasNextPage = hasNextPage;

        isTotalData = isTotalDatas;

        // Sets the page to 0 after the reset, so listeners see the first page when a reused
        // manager was further on.
        CurPage = 0;

        GameObject first = GetPageObject(firstPageType, true);
        curFirstPage = first.GetComponent<AbstractBaseListPage>();

        GameObject second = GetPageObject(secondPageType, true);
        // Nesting the second page under the first makes both move together; ResetPages puts them
        // back under this manager.
        second.transform.SetParent(first.transform);
        second.transform.localScale = Vector3.one;
        second.transform.localPosition = new Vector3(645, 200, 0);
        second.GetComponent<AbstractBaseListPage>().TweenTransform = first.transform;

        // Only these two layouts have a SpecialFirstPage component; the rest are built from the
        // common list prefab.
        if (firstPageType == PosterListType.OnePlusOnePlusTwo || firstPageType == PosterListType.ThreePlusOne)
        {
            SetTwoSpecialPage(posterItemDatas, first.GetComponent<SpecialFirstPage>(), second.GetComponent<AbstractBaseListPage>(), isTotalDatas);
        }
        else
        {
            SetTwoCommonPage(posterItemDatas, first.GetComponent<AbstractBaseListPage>(), second.GetComponent<AbstractBaseListPage>(), isTotalDatas);
        }
    }

    /// <summary>
    /// Takes the first page with set false, so it stays pooled and inactive for a later SetPageList
    /// to reuse. Null inputs give null, as in SetPageList.
    /// </summary>
    public List<string>[] PreloadPagePic(List<PageItemData> posterItemDatas, PosterListType firstPageType, PosterListType secondPageType, bool isTotalDatas)
    {
        if (posterItemDatas == null)
        {
            VRLogger.Log("[PosterListPageMgr]: posterItemDatas == null!");
            return null;
        }
        if (firstPageType == PosterListType.None || secondPageType == PosterListType.None)
        {
            VRLogger.Log("[PosterListPageMgr]: FirstPageType or SecondPageType invalid!");
            return null;
        }

        GameObject first = GetPageObject(firstPageType, false);

        return PreloadPagePic(posterItemDatas, first.GetComponent<AbstractBaseListPage>());
    }

    /// <summary>
    /// Stops any running slide first, so it cannot move the transform after x is snapped back to 0.
    /// </summary>
    public void ResetPages()
    {
		VRLogger.LogDebug("[PosterListPageMgr]: ResetPages");
        if (pageTween != null)
        {
            pageTween.Stop();
        }
        transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);

        foreach (PageInstance p in usedPageInstances)
        {
            // Re-parents each page before it is pooled, since the second page may still sit under
            // the first.
            p.PageObject.transform.SetParent(transform); 
            p.PageObject.GetComponent<AbstractBaseListPage>().Reset();
            p.PageObject.transform.localPosition = Vector3.zero;

            if (p.PageObject.activeSelf)
            {
                p.PageObject.SetActive(false);
            }

			VRLogger.LogDebug("[PosterListPageMgr]: ResetPages: " + p.PageObject.name);
			Utils.GetStackTraceModelName();

            cycledPageInstances.Add(p);
        }

        usedPageInstances.Clear();

        // Hides both page buttons, since no list is set after a reset.
        MyEpgView.SetPageBtnsDisplay(false, false);

        curScrollPage = null;
        curFirstPage = null;
        canSwitch = true;
        isTotalData = false;
        hasNextPage = true;
    }

    public void ResetPageNum()
    {
        CurPage = 0;
    }

    /// <summary>
    /// 预加载两页图片
    /// </summary>
    public List<string>[] PreloadPagePic(List<PageItemData> pageItemDatas, AbstractBaseListPage first)
    {
        // Three parallel lists hold entries 0, 1 and 2 of each item's URL array. Index i in each
        // list is the same poster.
        List<string>[] urlCollector = new List<string>[3];
        urlCollector[0] = new List<string>();
        urlCollector[1] = new List<string>();
        urlCollector[2] = new List<string>();

        // A common page caps preloading at MaxPageItem; a special page caps it at its fixed slot
        // count.
        if (first as PosterCommonListPage != null)
        {
			VRLogger.LogDebug("[PosterListPageMgr]: Preload common page.");
            PosterCommonListPage cPage = first as PosterCommonListPage;
            int dataCount = pageItemDatas.Count;
            int maxPageItem = first.MaxPageItem;
            for (int i = 0, num = Mathf.Min(dataCount, maxPageItem); i < num ; ++i)
            {
                urlCollector[0].Add(cPage.GetPicUrl(pageItemDatas[i])[0]);
                urlCollector[1].Add(cPage.GetPicUrl(pageItemDatas[i])[1]);
                urlCollector[2].Add(cPage.GetPicUrl(pageItemDatas[i])[2]);
            }
        }
        else
		{
			VRLogger.LogDebug("[PosterListPageMgr]: Preload special page.");
			int dataCount = pageItemDatas.Count;
            int pageItemCount = first.PageItems.Count;
            for (int i = 0, num = Mathf.Min(dataCount, pageItemCount); i < num; ++i)
            {
                urlCollector[0].Add(first.PageItems[i].GetPosterUrl(pageItemDatas[i])[0]);
                urlCollector[1].Add(first.PageItems[i].GetPosterUrl(pageItemDatas[i])[1]);
                urlCollector[2].Add(first.PageItems[i].GetPosterUrl(pageItemDatas[i])[2]);
            }
        }

        VRLogger.LogDebug("[PosterListPageMgr]: Preloadimg column count: " + urlCollector[0].Count);
        return urlCollector;
    }

    /// <summary>
    /// 设置特殊页
    /// </summary>
    public void SetTwoSpecialPage(List<PageItemData> pageItemDatas, SpecialFirstPage first, AbstractBaseListPage second, bool isTotalDatas)
    {
        int dataCount = pageItemDatas.Count;
        int pageItemCount = first.PageItems.Count;

        // If the data fits the special slots, say 4 items for 4 slots, only the first page is
        // filled and the second is hidden.
        if (dataCount <= pageItemCount)
        {
            SetFirstSpecialPage(pageItemDatas, first, second);
        }
        else
        {
            SetSecondSpecialPage(pageItemDatas, first, second, isTotalDatas);
        }
    }

    void SetFirstSpecialPage(List<PageItemData> pageItemDatas, SpecialFirstPage first, AbstractBaseListPage second)
    {
        first.Datas = pageItemDatas;
        first.SetData();

        second.gameObject.SetActive(false);
        curScrollPage = null;
        MyEpgView.SetPageBtnsDisplay(false, false);
    }

    /// <summary>
    /// Shows both buttons, with previous off and next on, since paging starts on the first page.
    /// </summary>
    void SetSecondSpecialPage(List<PageItemData> pageItemDatas, SpecialFirstPage first, AbstractBaseListPage second, bool isTotalDatas)
    {
        MyEpgView.SetPageBtnsDisplay(true, true);
        MyEpgView.SetPageBtnsState(false, true);
        SetPages(pageItemDatas, first, second, isTotalDatas);
        curScrollPage = second;
        VRLogger.Log("dev : SetTwoSpecialPage end SendGetDataRequest");
        //拉取更多数据
        SendGetDataRequest();
    }

    void SetPages(List<PageItemData> pageItemDatas, SpecialFirstPage first, AbstractBaseListPage second, bool isTotalDatas)
    {
        List<PageItemData> firstPageItemDatas = new List<PageItemData>();

        int pageItemCount = first.PageItems.Count;
        // Safe because this is reached only when the data count exceeds the slot count. Both calls
        // change the caller's list, leaving only the second page's share.
        firstPageItemDatas.AddRange(pageItemDatas.GetRange(0, pageItemCount));
        pageItemDatas.RemoveRange(0, pageItemCount);
		
		first.Datas = firstPageItemDatas;
		first.SetData();

        if (isTotalDatas)
        {
            second.SetTotalCount(pageItemDatas.Count);
        }
        else
        {
            second.SetTotalCount(FAKE_TOTAL_COUNT);
        }
        second.AddData(pageItemDatas);
    }

    /// <summary>
    /// 通用位置
    /// </summary>    
    public void SetTwoCommonPage(List<PageItemData> pageItemDatas, AbstractBaseListPage first, AbstractBaseListPage second, bool isTotalDatas)
    {
		VRLogger.LogDebug("[PosterListPageMgr]: SetTwoCommonPage");
        List<PageItemData> firstPageItemDatas = new List<PageItemData>();

        // Common first and second pages sit side by side under this manager at fixed positions.
        first.transform.localPosition = this.firstPageListPos;
        second.transform.localPosition = this.secondPageListPos;

        // Example: a three-by-three layout has MaxPageItem 9, so 9 or fewer items fill the first
        // page alone and no paging is set up.
        if (pageItemDatas.Count <= first.MaxPageItem)
        {
            first.SetTotalCount(pageItemDatas.Count);
            first.AddData(pageItemDatas);

            second.gameObject.SetActive(false);
            curScrollPage = null;
            MyEpgView.SetPageBtnsDisplay(false, false);
        }
        else
        {
            MyEpgView.SetPageBtnsDisplay(true, true);
            MyEpgView.SetPageBtnsState(false, true);

            int pageItemCount = first.MaxPageItem;
            // With 25 items and MaxPageItem 9, the first page keeps items 0 to 8 and the second
            // gets the remaining 16.
            firstPageItemDatas.AddRange(pageItemDatas.GetRange(0, pageItemCount));
            pageItemDatas.RemoveRange(0, pageItemCount);
            first.SetTotalCount(firstPageItemDatas.Count);
            first.AddData(firstPageItemDatas);

            if (isTotalDatas)
            {
                second.SetTotalCount(pageItemDatas.Count);
            }
            else
            {
                second.SetTotalCount(FAKE_TOTAL_COUNT);
            }
            second.AddData(pageItemDatas);

            curScrollPage = second;
            VRLogger.Log("dev : SetTwoCommonPage end SendGetDataRequest");
            //拉取更多数据
            SendGetDataRequest();
        }
    }

    /// <summary>
    /// When set is true, the page is taken from the pool or built, active and marked used. When
    /// false, any existing instance of the type is returned, or a new one is built inactive and
    /// pooled. Null for other layout types.
    /// </summary>
    public GameObject GetPageObject(PosterListType pageType, bool set = true)
    {  
        if (pageType == PosterListType.OnePlusOnePlusTwo)
        {
            return GetOnePlusOnePlusTwoPage(set);
        }
        else if (pageType == PosterListType.ThreePlusOne)
        {
            return GetThreePlusOnePage(set);
        }
        else if (pageType == PosterListType.TwoMulTwo || pageType == PosterListType.ThreeMulThree || pageType == PosterListType.FiveMulTwo)
        {
            return GetCommonPageList(pageType, set);
        }
        else
        {
            return null;
        }
    }

    GameObject GetOnePlusOnePlusTwoPage(bool set = true)
    {
        if (set)
        {
            // Find returns the first idle instance of this type, so one pooled object per type is
            // reused.
            PageInstance pInstance = cycledPageInstances.Find(a => a.PosterType == PosterListType.OnePlusOnePlusTwo);
            if (pInstance != null)
            {
                VRLogger.LogDebug("[PosterListPageMgr]: OnePlusOnePlusTwo in cycledPageInstances set true");

                pInstance.PageObject.SetActive(true);
                cycledPageInstances.Remove(pInstance);
                usedPageInstances.Add(pInstance);

                return pInstance.PageObject;
            }
            else
            {
				VRLogger.LogDebug("[PosterListPageMgr]: OnePlusOnePlusTwo not exist. Create one.");
                GameObject newTileObj = Instantiate(OnePlusOnePlusTwoPrefab);
                newTileObj.transform.SetParent(transform);
                newTileObj.transform.localEulerAngles = Vector3.zero;
                newTileObj.transform.localScale = Vector3.one;
                newTileObj.transform.localPosition = Vector3.zero;

                usedPageInstances.Add(new PageInstance(PosterListType.OnePlusOnePlusTwo, newTileObj));

                return newTileObj;
            }
        }
        else
        {
            // The set-false lookup searches both pools, so it can return a page that is currently
            // shown.
            List<PageInstance> totalInstances = cycledPageInstances.Union(usedPageInstances).ToList();
            PageInstance p = totalInstances.Find(a => a.PosterType == PosterListType.OnePlusOnePlusTwo);
            if (p != null)
            {
                return p.PageObject;
            }
            else
            {
				VRLogger.LogDebug("[PosterListPageMgr]: OnePlusOnePlusTwo not exist. Create one.");

                GameObject newTileObj = Instantiate(OnePlusOnePlusTwoPrefab);
                newTileObj.gameObject.SetActive(false);
                newTileObj.transform.SetParent(transform);
                newTileObj.transform.localEulerAngles = Vector3.zero;
                newTileObj.transform.localScale = Vector3.one;
                newTileObj.transform.localPosition = Vector3.zero;

                cycledPageInstances.Add(new PageInstance(PosterListType.OnePlusOnePlusTwo, newTileObj));

                return newTileObj;
            }
        }
    }

    GameObject GetThreePlusOnePage(bool set = true)
    {
        if (set)
        {
			VRLogger.LogDebug("[PosterListPageMgr]: GetThreePlusOnePage");
            PageInstance pInstance = cycledPageInstances.Find(a => a.PosterType == PosterListType.ThreePlusOne);
            if (pInstance != null)
            {
                pInstance.PageObject.SetActive(true);
                cycledPageInstances.Remove(pInstance);
                usedPageInstances.Add(pInstance);

                return pInstance.PageObject;
            }
            else
            {
                GameObject newTileObj = Instantiate(ThreePlusOnePrefab);
                newTileObj.transform.SetParent(transform);
                newTileObj.transform.localEulerAngles = Vector3.zero;
                newTileObj.transform.localScale = Vector3.one;
                newTileObj.transform.localPosition = Vector3.zero;

                usedPageInstances.Add(new PageInstance(PosterListType.ThreePlusOne, newTileObj));

                return newTileObj;
            }
        }
        else
        {
			VRLogger.LogDebug("[PosterListPageMgr]: GetThreePlusOnePage");

			List<PageInstance> totalInstances = cycledPageInstances.Union(usedPageInstances).ToList();
            PageInstance p = totalInstances.Find(a => a.PosterType == PosterListType.ThreePlusOne);
            if (p != null)
            {
                return p.PageObject;
            }
            else
            {
                GameObject newTileObj = Instantiate(ThreePlusOnePrefab);
                newTileObj.gameObject.SetActive(false);
                newTileObj.transform.SetParent(transform);
                newTileObj.transform.localEulerAngles = Vector3.zero;
                newTileObj.transform.localScale = Vector3.one;
                newTileObj.transform.localPosition = Vector3.zero;

                cycledPageInstances.Add(new PageInstance(PosterListType.ThreePlusOne, newTileObj));

                return newTileObj;
            }
        }
    }

    /// <summary>
    /// Both branches fall through to building a new page when no instance of the type is found.
    /// </summary>
    GameObject GetCommonPageList(PosterListType pageType, bool set = true)
    {
        if (set)
        {
            PageInstance pInstance = cycledPageInstances.Find(a => a.PosterType == pageType);
            if (pInstance != null)
            {
                pInstance.PageObject.SetActive(true);
                cycledPageInstances.Remove(pInstance);
                usedPageInstances.Add(pInstance);

                return pInstance.PageObject;
            }
        }
        else
        {
            List<PageInstance> totalInstances = cycledPageInstances.Union(usedPageInstances).ToList();
            PageInstance p = totalInstances.Find(a => a.PosterType == pageType);
            if (p != null)
            {
                return p.PageObject;
            }
        }

        GameObject go = Instantiate(CommonPosterListPrefab);
        // Active and marked used when set is true; otherwise inactive and left in the pool for
        // later reuse.
        go.SetActive(set);
        go.transform.SetParent(transform);
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        if (set)
        {
            usedPageInstances.Add(new PageInstance(pageType, go));
        }
        else
        {
            cycledPageInstances.Add(new PageInstance(pageType, go));
        }

        // A pooled common page keeps the settings it got here, so it is only configured once, when
        // created.
        PosterCommonListPage listComp = go.GetComponent<PosterCommonListPage>();
        listComp.PageSpacing = new Vector2(250, 250);
        listComp.IsHorizontal = true;

        // Each layout fixes its item prefab, size and page capacity: 2x2 holds 4 items, 3x3 holds
        // 9, and 5x2 holds 10.
        switch (pageType)
        {
            case PosterListType.TwoMulTwo:
                listComp.ItemPrefab = TwoMulTwoPosterPrefab;
                listComp.ItemSize = new Vector2(388, 218);
                listComp.ItemSpacing = new Vector2(20, 45);
                listComp.MaxPageItem = 4;
                listComp.ColumnCount = 2;
                listComp.CurPosterListType = PosterListType.TwoMulTwo;
                break;
            case PosterListType.ThreeMulThree:
                listComp.ItemPrefab = ThreeMulThreePosterPrefab;
                listComp.ItemSize = new Vector2(252, 142);
                listComp.ItemSpacing = new Vector2(20,45);
                listComp.MaxPageItem = 9;
                listComp.ColumnCount = 3;
                listComp.CurPosterListType = PosterListType.ThreeMulThree;
                break;
            case PosterListType.FiveMulTwo:
                listComp.ItemPrefab = FiveMulTwoPosterPrefab;
                listComp.ItemSize = new Vector2(144, 200);
                listComp.ItemSpacing = new Vector2(20, 45);
                listComp.MaxPageItem = 10;
                listComp.ColumnCount = 5;
                listComp.CurPosterListType = PosterListType.FiveMulTwo;
                break;
            default:
                break;
        }

        return go;
    }

    void CheckNeedGoToNextPage()
    {
        VRLogger.Log("dev : CheckNeedGoToNextPage waitGoToNextPage: "+waitGoToNextPage);
        if (waitGoToNextPage)
        {
            // canSwitch is already true when this runs from AddPageData, so GotoNextPage pages now
            // rather than deferring again.
            GotoNextPage();
            waitGoToNextPage = false;
        }
    }

    public void GotoNextPage()
    {
        // The request is remembered and carried out by AddPageData once data comes back.
        if (!canSwitch)
        {
            UIMgr.Instance.LoadingShow("RequestingColumnInfo");
            waitGoToNextPage = true;
            return;
        }

        if (curScrollPage == null)
        {
            VRLogger.Log("[PosterListPageMgr]:   curScrollPage == null: " + (curScrollPage == null));
            return;
        }

        // curFirstPage is set whenever curScrollPage is, so the animation check on both pages is
        // safe here.
        if (curScrollPage.IsAnimating || curFirstPage.IsAnimating)
        {
            VRLogger.Log("[PosterListPageMgr]:   curScrollPage.IsAnimating ");
            return;
        }

        // An x above -10 means the first page is showing; a slide in progress is already stopped
        // by the animation check.
        if (transform.localPosition.x > -10)
        {
            if (curScrollPage.Datas.Count <= 0)
            {
                VRLogger.Log("curScrollPage Has no Data");
                return;
            }
        }
        else
        {
            // Needs at least one item beyond the current window. With start 0, 9 per page and 9
            // items, 9 >= 9, so paging stops.
            if (curScrollPage.CurrentStartIndex + curScrollPage.MaxPageItem >= curScrollPage.Datas.Count)
            {
                VRLogger.Log("[PosterListPageMgr]:  Datas Not Enough! " + hasNextPage);
                return;
            }
        }

        if (transform.localPosition.x > -10)
        {
            curFirstPage.IsAnimating = true;
            curFirstPage.SetMask(false);

            // The slide and the mask toggle are paired: the mask is off during the 0.5 s tween and
            // on again when it ends.
            Vector3 to = new Vector3(-1045, transform.localPosition.y, transform.localPosition.z);
            pageTween = this.transform.LocalPositionTo(0.5f, to).SetOnEnd(delegate ()
            {
                if (curFirstPage != null)
                {
                    curFirstPage.IsAnimating = false;
                    curFirstPage.SetMask(true);
                }
            });

            ++CurPage;

            // 调用翻页
            if (curScrollPage.CurrentStartIndex + 3 * curScrollPage.MaxPageItem >= curScrollPage.Datas.Count && hasNextPage)
            {
                VRLogger.Log("[PosterListPageMgr]:  GotoNextPage moveSpecial first page SendGetDataRequest");
                SendGetDataRequest();
            }
            RefreshBtn();
        }
        else
        {
            if (curScrollPage.CurrentStartIndex + curScrollPage.MaxPageItem >= curScrollPage.Datas.Count && !hasNextPage)
            {
                MyEpgView.SetPageBtnsState(true, false);
                VRLogger.Log("[PosterListPageMgr]:  No more data set next page btn disable");
                return;
            }

            if (curScrollPage != null)
            {
                // Lets the scrolling page ask for more data through the same hasNextPage check.
                curScrollPage.NotifyGetData = SendGetDataRequest;
                curScrollPage.GotoNextPage();
            }

            RefreshBtn();

            ++CurPage;

       }

        EventDispatcher.Instance.DispatchEvent(MyEventType.V013HAEventType1);
        AudioMgr.Instance.PlayAudio(AudioMgr.Instance.acSwitch1);
    }

    /// <summary>
    /// The first argument of SetPageBtnsState is the previous button and the second the next
    /// button; previous is on except on page 0 of partial data.
    /// </summary>
    void RefreshBtn()
    {
        //刷新按钮状态
        if (isTotalData)
        {
            // With the full set, next stays on while items remain past the window. With start 18,
            // 9 per page and 30 in total, 27 < 30.
            if (curScrollPage.CurrentStartIndex + curScrollPage.MaxPageItem < curScrollPage.TotalItemCount)
            {
                MyEpgView.SetPageBtnsState(true, true);
            }
            else
            {
                MyEpgView.SetPageBtnsState(true, false);
            }
        }
        else
        {
            if (CurPage == 0)
            {
                MyEpgView.SetPageBtnsState(false, true);
            }
            else
            {
                // With partial data and more pages on the server, next stays on even when the
                // local data has run out.
                if (hasNextPage)
                {
                    MyEpgView.SetPageBtnsState(true, true);
                }
                else
                {
                    if (curScrollPage.CurrentStartIndex + curScrollPage.MaxPageItem < curScrollPage.Datas.Count)
                    {
                        MyEpgView.SetPageBtnsState(true, true);
                    }
                    else
                    {
                        MyEpgView.SetPageBtnsState(true, false);
                    }
                }
            }
        }
    }

    public void GotoPreviousPage()
    {
        // Page 0 is the first page, so there is nothing to go back to.
        if (CurPage == 0)
        {
            VRLogger.Log("[PosterListPageMgr]: GotoPreviousPage, curPage is 0, no previous page.");
            return;
        }

        if (curScrollPage == null)
        {
            VRLogger.Log("[PosterListPageMgr]:   curScrollPage == null: " + (curScrollPage == null) + "__canSwitch: " + canSwitch);
            return;
        }

        if (curScrollPage.IsAnimating || curFirstPage.IsAnimating)
        {
            VRLogger.Log("[PosterListPageMgr]:  curScrollPage.IsAnimating ");
            return;
        }

        // At the scrolling page's start, going back slides the whole manager to x 0 and shows the
        // first page again.
        if (curScrollPage.CurrentStartIndex == 0)
        {
			 
            curFirstPage.IsAnimating = true;
            curFirstPage.SetMask(false);

            Vector3 to = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
            pageTween = this.transform.LocalPositionTo(0.5f, to).SetOnEnd(delegate ()
            {
                if (curFirstPage != null)
                {
                    curFirstPage.IsAnimating = false;
                    curFirstPage.SetMask(true);
                }
            });
            MyEpgView.SetPageBtnsState(false, true);
        }
        else
        {
            // Otherwise the scrolling page steps back by itself, and both buttons stay on because
            // there are pages on either side.
            curScrollPage.GotoPreviousPage();
            MyEpgView.SetPageBtnsState(true, true);
        }

        --CurPage;

        EventDispatcher.Instance.DispatchEvent(MyEventType.V013HAEventType1);
        AudioMgr.Instance.PlayAudio(AudioMgr.Instance.acSwitch1);
    }

    /// <summary>
    /// The only place more data is requested; AddPageData delivers the reply.
    /// </summary>
    void SendGetDataRequest()
    {
        if (hasNextPage)
        {
			VRLogger.Log("dev : hasNextPage, SendGetVodListRequest ! ");
            EventDispatcher.Instance.DispatchEvent(MyEventType.SendGetVodListRequest);
        }
        else
        {
			VRLogger.Log("dev : No NextPage, Don't send request! ");
        }
    }

    /// <summary>
    /// Setting false makes later GotoNextPage calls wait for AddPageData.
    /// </summary>
    public void SetCanSwitch(bool cSwitch)
    {
        canSwitch = cSwitch;
    }

    // for access the dispitem id
    public List<PageItemData> GetCurDispItemDatas()
    {
        List<PageItemData> tempItemDatas = new List<PageItemData>();
        // Page 0 gives the first page's filled slots; later pages give the scrolling page's data
        // window.
        if (CurPage == 0)
        {
            if (curFirstPage != null)
            {
                for (int i = 0; i < curFirstPage.PageItems.Count; i++)
                {
                    if (curFirstPage.PageItems[i].Data != null)
                        tempItemDatas.Add(curFirstPage.PageItems[i].Data);
                }
            }
        }
        else
        {
            if (curScrollPage != null)
            {
                int startIndex = curScrollPage.CurrentStartIndex;
                int vodCount = startIndex + curScrollPage.MaxPageItem;
                // The window runs from CurrentStartIndex for MaxPageItem items, clamped to the
                // data. With start 20, 10 per page and 25 items, it gives items 20 to 24.
                for (int i = Mathf.Min(vodCount, curScrollPage.Datas.Count); startIndex < i; ++startIndex)
                {
                    tempItemDatas.Add(curScrollPage.Datas[startIndex]);
                }
            }
        }
        return tempItemDatas;
    }

    public List<PageItem> GetCurDispItems()
    {
        List<PageItem> tempItemDatas = new List<PageItem>();
        if (CurPage == 0)
        {
            if (curFirstPage != null)
            {
                for (int i = 0; i < curFirstPage.PageItems.Count; i++)
                {
                    if (curFirstPage.PageItems[i].Data != null)
                        tempItemDatas.Add(curFirstPage.PageItems[i]);
                }
            }
        }
        else
        {
            if (curScrollPage != null)
            {
                // The count is based on the page number, with page 1 as the scrolling page's first
                // page. With page 3, 9 per page and 22 items, the offset is 18 and 4 items are
                // picked.
                int itemIndexOffset = (curPage - 1) * curScrollPage.MaxPageItem;
                int surplusItem = curScrollPage.Datas.Count - itemIndexOffset;
                int curSelectitemNum = Mathf.Min(curScrollPage.MaxPageItem, surplusItem);

                VRLogger.Log("[PosterListPageMgr]: GetCurDispItems, CurPageNum = " + curPage 
                    + ", CurrentStartIndex = " + curScrollPage.CurrentStartIndex + ", curSelectitemNum = " + curSelectitemNum);

                tempItemDatas = SelectCurPageItem(curSelectitemNum);
            }
        }
        return tempItemDatas;
    }

    /// <summary>
    /// Collects visible items whose GlobalIndex runs on from CurrentStartIndex. A missing index is
    /// not skipped, so later searches look for the same index again and the result comes up short.
    /// </summary>
    List<PageItem> SelectCurPageItem(int curItemNum)
    {
        List<PageItem> selectedItems = new List<PageItem>();

        int itemIndex = curScrollPage.CurrentStartIndex;
        for (int j = 0; j < curItemNum; j++)
        {
            for (int i = 0; i < curScrollPage.PageItems.Count; i++)
            {
                if (curScrollPage.PageItems[i].GlobalIndex.Equals(itemIndex))
                {
                    selectedItems.Add(curScrollPage.PageItems[i]);
                    VRLogger.Log("[PosterListPageMgr]: SelectCurPageItem, itemIndex = " + itemIndex);
                    itemIndex++;
                    break;
                }
            }
        }
        
        // A short result is only logged; callers get the partial list.
        if (!selectedItems.Count.Equals(curItemNum))
            VRLogger.Log("[PosterListPageMgr]: SelectCurPageItem, select page item errror.");

        return selectedItems;
    }

    // 如果不在当前显示范围内，返回-1
    public int GetCurDispItemGlobalPos(PageItem pageItem)
    {
        // Gives -1 when the item is not shown now.
        List<PageItem> dispItems = GetCurDispItems();
        for (int i = 0; i < dispItems.Count; ++i)
        {
            if (pageItem == dispItems[i])
            {
                // Scrolling-page indexes are shifted by the first page's capacity. With a first
                // page of 4, GlobalIndex 2 becomes 6.
                return (CurPage == 0 ? pageItem.GlobalIndex : pageItem.GlobalIndex + curFirstPage.MaxPageItem);
            }
        }
        return -1;
    }
}

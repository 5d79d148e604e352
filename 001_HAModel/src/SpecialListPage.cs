/*
 * Paged item list whose first page uses its own prefab, item count, columns, size and spacing,
 * while later pages use the base CommonListPage settings. Items come from two pools, and the pool
 * is chosen by global index. To change page, the container is tweened, and CurrentStartIndex moves
 * when the tween starts. OnTweenFinished then builds the page beyond the new current one and calls
 * RefreshItems. RefreshItems renumbers the visible items, returns distant ones to their pool and
 * calls SetData. SetTotalCount starts this cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///专题换页面方式：
///以第二dispaly为基准，翻页时将第一页，移动到前后位置，用于循环
/// </summary>
public class SpecialListPage : CommonListPage
{

    /// <summary>
    /// 用于第一页Item的单独控制
    /// </summary>
    [Space(10)]
    [Header("FristPageSpecialItem")]
    public int FirstPageItemCount = 4;
    public int FirstPageColumnCount = 2;
    public Vector2 FirstPageItemSpacing = new Vector2(50, 50);
    public Vector2 FirstPageItemSize = new Vector2(320, 200);

    public GameObject FirstPageItemPrefab;

    protected Stack<GameObject> FirstPageItemStack = new Stack<GameObject>();

    HWTween postween;
    /// <summary>
    /// One first page plus the regular pages for the rest: a total of 22 with FirstPageItemCount 4
    /// and MaxPageItem 8 gives ceil(18 / 8) + 1 = 4. Any total up to FirstPageItemCount, including
    /// 0, gives 1.
    /// </summary>
    public override int PageCount
    {
        get
        {
            return Mathf.CeilToInt((TotalItemCount - FirstPageItemCount) / (float)MaxPageItem) + 1;
        }
    }
    /// <summary>
    /// Records the starting local position and falls back to this transform as the tween target.
    /// </summary>
    protected override void Awake()
    {
        initialPositon = transform.localPosition;
        if (TweenTransform == null)
            TweenTransform = transform;
    }

    /// <summary>
    /// CreatePageItem and GetItemPos branch on this test, but DestroyPageItem repeats the default
    /// bound directly, so an override must agree with it to keep the two pools apart.
    /// </summary>
    public virtual bool IsFirstPageItem(int id)
    {
        if (id < FirstPageItemCount)
            return true;
        return false;
    }

    public override void SetTotalCount(int count)
    {
        // Starts at -1 because the OnTweenFinished call below raises it to 0; with a total of 0
        // that call skips the increment, so it stays -1.
        CurrentPageIndex = -1;
        TotalItemCount = count;

        int item1Count = Mathf.Min(TotalItemCount, FirstPageItemCount);

        // Indices are CurrentStartIndex + j, so CurrentStartIndex must be 0 here for these items
        // to get first-page indices and layout.
        for (int j = 0; j < item1Count; j++)
        {
            int index = CurrentStartIndex + j;
            PageItems.Add(CreatePageItem(index));
        }

        // Reuses the forward branch of OnTweenFinished to preload the following page without
        // animating.
        forward = true;
        OnTweenFinished();
        if (InitCallback != null)
            InitCallback(PageCount);
    }

    /// <summary>
    /// 翻页动画完成回调（创建、销毁item）
    /// </summary>
    protected override void OnTweenFinished()
    {
        if (TotalItemCount > 0)
        {
            // Builds the page after the current one. With a total of 22, F 4 and M 8: start 0
            // builds 4..11, start 4 builds 12..19, start 12 builds min(2, 8) = 2 items (20..21),
            // and start 20 gets a negative count and builds nothing.
            if (forward)    // 前进
            {
                int displayCount = 0;
                if (CurrentStartIndex == 0)
                {
                    displayCount = Mathf.Min((TotalItemCount - CurrentStartIndex - FirstPageItemCount), MaxPageItem);
                }
                else
                    displayCount = Mathf.Min((TotalItemCount - CurrentStartIndex - MaxPageItem), MaxPageItem);

                for (int i = 0; i < displayCount; i++)
                {
                    int index = 0;
                    if (CurrentStartIndex == 0)
                    {
                        index = CurrentStartIndex + FirstPageItemCount + i;
                    }
                    else
                        index = CurrentStartIndex + MaxPageItem + i;
                    PageItems.Add(CreatePageItem(index));
                }
                CurrentPageIndex++;
                NotifyPageChanged();
            }
            else    // 后退
            {
                // Rebuilds the page before the current one, counting down from CurrentStartIndex -
                // 1. At start 12 with M 8 that is 11 down to 4; at start 4 it is the four
                // first-page items 3..0; at start 0 nothing is built.
                int displayCount = 0;
                if (CurrentStartIndex > FirstPageItemCount)
                    displayCount = Mathf.Min(CurrentStartIndex, MaxPageItem);
                else
                    displayCount = Mathf.Min(CurrentStartIndex, FirstPageItemCount);
                for (int i = 0; i < displayCount; i++)
                {
                    int index = CurrentStartIndex - 1 - i;
                    PageItems.Add(CreatePageItem(index));
                }
                CurrentPageIndex--;
                NotifyPageChanged();

            }
        }
        // Runs even when TotalItemCount is 0, so pool cleanup and SetData still happen before
        // IsAnimating is cleared.
        RefreshItems();
        IsAnimating = false;
    }

    /// <summary>
    /// 动画部分--刷新第二个display银幕
    /// </summary>
    public override void RefreshItems()
    {
        List<PageItem> tempDisplayItems = new List<PageItem>();
        foreach (PageItem item in PageItems)
        {
            if (item.GlobalIndex >= CurrentStartIndex && item.GlobalIndex < CurrentStartIndex + MaxPageItem)
            {
                tempDisplayItems.Add(item);
            }
        }
        //排序
        tempDisplayItems.Sort(
            (PageItem x, PageItem y) =>
            {
                return x.GlobalIndex.CompareTo(y.GlobalIndex);
            }
        );
        // Items in [CurrentStartIndex, CurrentStartIndex + MaxPageItem) get Id 0, 1, 2... in
        // global order; the window is MaxPageItem wide on the first page as well.
        for (int i = 0; i < tempDisplayItems.Count; i++)
        {
            PageItem item = tempDisplayItems[i];
            item.Id = i;

        }

        //销毁
        for (int i = PageItems.Count - 1; i >= 0; i--)
        {
            // On the first page, items from -MaxPageItem up to MaxPageItem + FirstPageItemCount
            // are kept. Elsewhere the kept range is start - MaxPageItem up to start + 2 *
            // MaxPageItem, for example 4..35 at start 12 with M 8. Walking the list backwards lets
            // Remove run inside the loop.
            PageItem item = PageItems[i];
            if (CurrentStartIndex == 0)
            {
                if (item.GlobalIndex >= CurrentStartIndex + MaxPageItem + FirstPageItemCount || item.GlobalIndex < CurrentStartIndex - MaxPageItem)
                {
                    PageItems.Remove(item);
                    DestroyPageItem(item);
                }
            }
            else if (item.GlobalIndex >= CurrentStartIndex + 2 * MaxPageItem || item.GlobalIndex < CurrentStartIndex - MaxPageItem)
            {
                PageItems.Remove(item);
                DestroyPageItem(item);
            }
        }
        SetData();

    }

    /// <summary>
    /// 动画部分--进一页
    /// </summary>
    protected override void AnimateToNextPage()
    {
        IsAnimating = true;
        forward = true;

        // The step is FirstPageItemCount when leaving the first page and MaxPageItem otherwise.
        // The container always moves one regular page size plus spacing: left when horizontal, up
        // when vertical.
        int next1Count = 0;
        if (CurrentStartIndex == 0)
        {
            next1Count = FirstPageItemCount;
        }
        else
            next1Count = MaxPageItem;

        if (IsHorizontal)
        {
            float posX = GetPageSize() + PageSpacing.x;
            Vector3 targetPos = new Vector3(TweenTransform.localPosition.x - posX, TweenTransform.localPosition.y, TweenTransform.localPosition.z);
            postween = TweenTransform.LocalPositionTo(AnimationTime, targetPos);
            postween.SetOnEnd(OnTweenFinished);

        }
        else
        {
            float posY = GetPageSize() + PageSpacing.y;
            Vector3 targetPos = new Vector3(TweenTransform.localPosition.x, TweenTransform.localPosition.y + posY, TweenTransform.localPosition.z);
            postween = TweenTransform.LocalPositionTo(AnimationTime, targetPos);
            postween.SetOnEnd(OnTweenFinished);
        }

        // Changed as the tween starts, so OnTweenFinished and RefreshItems already see the new
        // page.
        CurrentStartIndex = CurrentStartIndex + next1Count;
        // Requests more data when the loaded Datas end before two pages past the new start and not
        // every item is loaded. With 20 loaded, a total of 50 and M 8, moving to start 12 gives 28
        // > 20, which calls NotifyGetData.
        if (CurrentStartIndex + 2 * MaxPageItem > Datas.Count && Datas.Count < TotalItemCount && NotifyGetData != null)
        {
            NotifyGetData();
        }
    }
    /// <summary>
    /// 动画部分--退一页
    /// </summary>
    protected override void AnimateToPreviousPage()
    {
        IsAnimating = true;
        forward = false;
        int next1Count = 0;
        // Leaving start FirstPageItemCount steps back by it to reach 0. Otherwise the step is
        // MaxPageItem, capped by CurrentStartIndex so the index never goes below 0.
        if (CurrentStartIndex == FirstPageItemCount)
        {
            next1Count = Mathf.Min(CurrentStartIndex, FirstPageItemCount);
        }
        else
            next1Count = Mathf.Min(CurrentStartIndex, MaxPageItem);

        if (IsHorizontal)
        {
            float posX = GetPageSize() + PageSpacing.x;
            Vector3 targetPos = new Vector3(TweenTransform.localPosition.x + posX, TweenTransform.localPosition.y, TweenTransform.localPosition.z);
            postween = TweenTransform.LocalPositionTo(AnimationTime, targetPos);
            postween.SetOnEnd(OnTweenFinished);
        }
        else
        {
            float posY = GetPageSize() + PageSpacing.y;
            Vector3 targetPos = new Vector3(TweenTransform.localPosition.x, TweenTransform.localPosition.y - posY, TweenTransform.localPosition.z);
            postween = TweenTransform.LocalPositionTo(AnimationTime, targetPos);
            postween.SetOnEnd(OnTweenFinished);
        }
        CurrentStartIndex = CurrentStartIndex - next1Count;
    }

    /// <summary>
    /// 用于第一页item位置
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    protected override PageItem CreatePageItem(int index)
    {
        if (IsFirstPageItem(index))
        {
            // An empty pool gets one new inactive instance, which is popped at once, so both
            // prefabs must carry a PageItem. The item is initialized with its global index and
            // placed at GetItemPos(index).
            if (FirstPageItemStack.Count == 0)
            {
                GameObject itemGo = Object.Instantiate<GameObject>(FirstPageItemPrefab);
                itemGo.transform.SetParent(transform, false);
                itemGo.transform.localPosition = Vector3.zero;
                itemGo.transform.localScale = Vector3.one;
                itemGo.SetActive(false);
                FirstPageItemStack.Push(itemGo);
            }
            GameObject go = FirstPageItemStack.Pop();
            PageItem item = go.GetComponent<PageItem>();
            item.Initialize(index);
            go.transform.SetParent(transform, false);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = GetItemPos(index);
            go.SetActive(true);
            return item;
        }
        if (ItemStack.Count == 0)
        {
            GameObject itemGo = Object.Instantiate<GameObject>(ItemPrefab);
            itemGo.transform.SetParent(transform, false);
            itemGo.transform.localPosition = Vector3.zero;
            itemGo.transform.localScale = Vector3.one;
            itemGo.SetActive(false);
            ItemStack.Push(itemGo);
        }
        GameObject go2 = ItemStack.Pop();
        PageItem item2 = go2.GetComponent<PageItem>();
        item2.Initialize(index);
        go2.transform.SetParent(transform, false);
        go2.transform.localScale = Vector3.one;
        go2.transform.localPosition = GetItemPos(index);
        go2.SetActive(true);
        return item2;
    }

    /// <summary>
    /// Returns an item's centre from the container's top-left, with y negative downward. With the
    /// first-page defaults (two columns, 320x200, spacing 50), id 3 is row 1, column 1, which gives
    /// (530, -350) when horizontal.
    /// </summary>
    protected override Vector3 GetItemPos(int id)
    {
        if (IsFirstPageItem(id))    //item1类型
        {
            //需要计算所在第几页
            int firstPage = Mathf.FloorToInt(id / FirstPageItemCount);
            //余下的数量
            int firstPageIndex = id % FirstPageItemCount;

            int firstPageRow = Mathf.FloorToInt(firstPageIndex / FirstPageColumnCount);
            int firstPageColumn = firstPageIndex % FirstPageColumnCount;

            if (IsHorizontal)
            {
                float x = firstPage * (GetFirstPageSize() + PageSpacing.x) + firstPageColumn * (FirstPageItemSize.x + FirstPageItemSpacing.x) + FirstPageItemSize.x * 0.5f;
                float y = firstPageRow * (FirstPageItemSize.y + FirstPageItemSpacing.y) + FirstPageItemSize.y * 0.5f;
                return new Vector3(x, -y, 0f);
            }
            else
            {
                float x = firstPageColumn * (FirstPageItemSize.x + FirstPageItemSpacing.x) + FirstPageItemSize.x * 0.5f;
                float y = firstPage * (GetFirstPageSize() + PageSpacing.y) + firstPageRow * (FirstPageItemSize.y + FirstPageItemSpacing.y) + FirstPageItemSize.y * 0.5f;
                return new Vector3(x, -y, 0f);
            }
        }

        // Shifts later ids so FirstPageItemCount starts page 1: with F 4 and M 8, id 4 becomes 8
        // (page 1, slot 0) and id 13 becomes 17 (page 2, slot 1). Page offsets use GetPageSize, so
        // the first page takes one regular page's span.
        id = id + MaxPageItem - FirstPageItemCount;
        int page = Mathf.FloorToInt(id / MaxPageItem);
        int index = id % MaxPageItem;

        int row = Mathf.FloorToInt(index / ColumnCount);
        int column = index % ColumnCount;

        if (IsHorizontal)
        {
            float x = page * (GetPageSize() + PageSpacing.x) + column * (ItemSize.x + ItemSpacing.x) + ItemSize.x * 0.5f;
            float y = row * (ItemSize.y + ItemSpacing.y) + ItemSize.y * 0.5f;

            return new Vector3(x, -y, 0f);
        }
        else
        {
            float x = column * (ItemSize.x + ItemSpacing.x) + ItemSize.x * 0.5f;
            float y = page * (GetPageSize() + PageSpacing.y) + row * (ItemSize.y + ItemSpacing.y) + ItemSize.y * 0.5f;
            return new Vector3(x, -y, 0f);
        }
    }

    /// <summary>
    /// 计算第一页长度
    /// </summary>
    /// <returns></returns>
    protected virtual float GetFirstPageSize()
    {
        if (IsHorizontal)
        {
            // With the defaults this is (320 + 50) * 2 = 740 horizontally; vertically it is (200 +
            // 50) * ceil(4 / 2) = 500.
            return (FirstPageItemSize.x + FirstPageItemSpacing.x) * FirstPageColumnCount;
        }
        else
        {
            return (FirstPageItemSize.y + FirstPageItemSpacing.y) * Mathf.CeilToInt(FirstPageItemCount / (float)FirstPageColumnCount);
        }
    }

    protected override void DestroyPageItem(PageItem item)
    {
        item.Data = null;
        item.gameObject.SetActive(false);

        // Clears the data, hides the object and pushes it onto the pool that matches its global
        // index, so each prefab returns to its own stack.
        if (item.GlobalIndex < FirstPageItemCount)
        {
            FirstPageItemStack.Push(item.gameObject);
        }
        else
        {
            ItemStack.Push(item.gameObject);
        }
    }

}

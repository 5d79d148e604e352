using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the data of a list (Datas, TotalItemCount) and shows it MaxPageItem at a time on a grid
/// of ColumnCount columns. Items live in a window of one page behind and one page ahead of the
/// current page (CurrentStartIndex is the global index of its first item), are taken from and
/// returned to ItemStack, and get their data by GlobalIndex. A page turn tweens TweenTransform by
/// one page size; the window is moved when the tween ends (OnTweenFinished).
/// </summary>
public abstract class AbstractBaseListPage : MonoBehaviour
{
    public GameObject ItemPrefab;
    public bool IsHorizontal = true;
    public Vector2 ItemSize = new Vector2(200, 200);
    public Vector2 ItemSpacing = new Vector2(20, 20);
    public Vector2 PageSpacing = new Vector2(0, 0);
    public int MaxPageItem = 9;
    public int ColumnCount = 3;
    /// <summary>
    /// 翻页动画时间
    /// </summary>
    public float AnimationTime = 0.5f;

    /// <summary>
    /// The transform the page turn moves; this page itself unless a manager points it at a parent
    /// that must move along.
    /// </summary>
    [HideInInspector]
    public Transform TweenTransform;

    /// <summary>
    /// Items in the window, in no particular order; a fixed page lists its slots here in the prefab.
    /// </summary>
    public List<PageItem> PageItems = new List<PageItem>();

    public List<PageItemData> Datas { get; set; } = new List<PageItemData>();
    public int TotalItemCount { get; set; }
    public int CurrentStartIndex { get; set; }
    public int CurrentPageIndex { get; set; }
    public bool IsAnimating { get; set; }
    public int? SelectedItemGlobalIndex { get; set; }

    /// <summary>
    /// 数据不足时请求更多数据
    /// </summary>
    public Action NotifyGetData;
    /// <summary>
    /// 设置总数后回调页数（PageCount）
    /// </summary>
    public Action<int> InitCallback;

    protected Stack<GameObject> ItemStack = new Stack<GameObject>();
    protected Vector3 initialPositon;
    protected CanvasGroup canvasGroup;
    /// <summary>
    /// Direction of the running (or last) page turn.
    /// </summary>
    protected bool forward = true;
    protected HWTween pageTween;

    public virtual int PageCount
    {
        get { return Mathf.CeilToInt(TotalItemCount / (float)MaxPageItem); }
    }

    protected virtual void Awake()
    {
        initialPositon = transform.localPosition;
        if (TweenTransform == null)
            TweenTransform = transform;
        canvasGroup = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// 设置数据总数，创建第一页（及下一页）的item
    /// </summary>
    public abstract void SetTotalCount(int count);

    /// <summary>
    /// 将Datas绑定到item
    /// </summary>
    public abstract void SetData();

    /// <summary>
    /// 清空数据和item，回到第一页
    /// </summary>
    public abstract void Reset();

    /// <summary>
    /// 追加数据（拷贝，不持有传入的列表）
    /// </summary>
    public virtual void AddData(List<PageItemData> datas)
    {
        Datas.AddRange(datas);
        SetData();
    }

    /// <summary>
    /// Replaces the data and the total in place: the current page stays, its window is rebuilt.
    /// </summary>
    public virtual void UpdatePageData(List<PageItemData> datas, int totalCount)
    {
        Datas = new List<PageItemData>(datas);
        TotalItemCount = totalCount;
        for (int i = PageItems.Count - 1; i >= 0; i--)
        {
            DestroyPageItem(PageItems[i]);
        }
        PageItems.Clear();
        int end = Mathf.Min(TotalItemCount, CurrentStartIndex + 2 * MaxPageItem);
        for (int index = Mathf.Max(0, CurrentStartIndex - MaxPageItem); index < end; index++)
        {
            PageItems.Add(CreatePageItem(index));
        }
        RefreshItems();
    }

    /// <summary>
    /// 下一页是否已有数据
    /// </summary>
    public virtual bool IsGoNextPage()
    {
        return CurrentStartIndex + MaxPageItem < Mathf.Min(Datas.Count, TotalItemCount);
    }

    /// <summary>
    /// 当前页是否已到数据总数（没有下一页）
    /// </summary>
    public virtual bool IsTotalItemCount()
    {
        return CurrentStartIndex + MaxPageItem >= TotalItemCount;
    }

    public virtual void GotoNextPage()
    {
        if (IsAnimating || !IsGoNextPage())
            return;
        // The resting place of the first page, to which Reset returns.
        if (CurrentStartIndex == 0)
            initialPositon = TweenTransform.localPosition;
        AnimateToNextPage();
    }

    public virtual void GotoPreviousPage()
    {
        if (IsAnimating || CurrentStartIndex <= 0)
            return;
        AnimateToPreviousPage();
    }

    /// <summary>
    /// 设置是否接收射线（翻页动画时屏蔽点击）
    /// </summary>
    public virtual void SetMask(bool raycast)
    {
        if (canvasGroup != null)
            canvasGroup.blocksRaycasts = raycast;
    }

    /// <summary>
    /// 动画部分--进一页
    /// </summary>
    protected virtual void AnimateToNextPage()
    {
        IsAnimating = true;
        forward = true;
        Vector3 pos = TweenTransform.localPosition;
        if (IsHorizontal)
            pos.x -= GetPageSize() + PageSpacing.x;
        else
            pos.y += GetPageSize() + PageSpacing.y;
        pageTween = TweenTransform.LocalPositionTo(AnimationTime, pos).SetOnEnd(OnTweenFinished);

        CurrentStartIndex += MaxPageItem;
        // Less than two pages of data left ahead: ask for more while the server has more.
        if (CurrentStartIndex + 2 * MaxPageItem > Datas.Count && Datas.Count < TotalItemCount && NotifyGetData != null)
        {
            NotifyGetData();
        }
    }

    /// <summary>
    /// 动画部分--退一页
    /// </summary>
    protected virtual void AnimateToPreviousPage()
    {
        IsAnimating = true;
        forward = false;
        Vector3 pos = TweenTransform.localPosition;
        if (IsHorizontal)
            pos.x += GetPageSize() + PageSpacing.x;
        else
            pos.y -= GetPageSize() + PageSpacing.y;
        pageTween = TweenTransform.LocalPositionTo(AnimationTime, pos).SetOnEnd(OnTweenFinished);

        CurrentStartIndex -= Mathf.Min(CurrentStartIndex, MaxPageItem);
    }

    /// <summary>
    /// 翻页动画完成回调：创建前进方向的下一页（或后退方向的上一页），刷新item
    /// </summary>
    protected virtual void OnTweenFinished()
    {
        if (TotalItemCount > 0)
        {
            if (forward)
            {
                int displayCount = Mathf.Min(TotalItemCount - CurrentStartIndex - MaxPageItem, MaxPageItem);
                for (int i = 0; i < displayCount; i++)
                {
                    PageItems.Add(CreatePageItem(CurrentStartIndex + MaxPageItem + i));
                }
            }
            else
            {
                int displayCount = Mathf.Min(CurrentStartIndex, MaxPageItem);
                for (int i = 0; i < displayCount; i++)
                {
                    PageItems.Add(CreatePageItem(CurrentStartIndex - 1 - i));
                }
            }
        }
        RefreshItems();
        IsAnimating = false;
    }

    /// <summary>
    /// Called by a page that counts its pages (SpecialListPage) when CurrentPageIndex changes; no page
    /// tells anyone yet.
    /// </summary>
    protected virtual void NotifyPageChanged()
    {
    }

    /// <summary>
    /// Gives the items of the current page their display ids, returns the items outside the
    /// window to the pool and binds the data.
    /// </summary>
    public virtual void RefreshItems()
    {
        List<PageItem> displayItems = PageItems.FindAll(item => item.GlobalIndex >= CurrentStartIndex && item.GlobalIndex < CurrentStartIndex + MaxPageItem);
        displayItems.Sort((x, y) => x.GlobalIndex.CompareTo(y.GlobalIndex));
        for (int i = 0; i < displayItems.Count; i++)
        {
            displayItems[i].Id = i;
        }

        for (int i = PageItems.Count - 1; i >= 0; i--)
        {
            PageItem item = PageItems[i];
            if (item.GlobalIndex >= CurrentStartIndex + 2 * MaxPageItem || item.GlobalIndex < CurrentStartIndex - MaxPageItem)
            {
                PageItems.RemoveAt(i);
                DestroyPageItem(item);
            }
        }
        SetData();
    }

    /// <summary>
    /// Takes an item from ItemStack (instantiating ItemPrefab under this page when it is empty)
    /// and places it at its global index.
    /// </summary>
    protected virtual PageItem CreatePageItem(int index)
    {
        if (ItemStack.Count == 0)
        {
            GameObject itemGo = Instantiate<GameObject>(ItemPrefab);
            itemGo.transform.SetParent(transform, false);
            itemGo.transform.localPosition = Vector3.zero;
            itemGo.transform.localScale = Vector3.one;
            itemGo.SetActive(false);
            ItemStack.Push(itemGo);
        }
        GameObject go = ItemStack.Pop();
        PageItem item = go.GetComponent<PageItem>();
        item.Initialize(index);
        go.transform.SetParent(transform, false);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = GetItemPos(index);
        go.SetActive(true);
        return item;
    }

    protected virtual void DestroyPageItem(PageItem item)
    {
        item.Data = null;
        item.gameObject.SetActive(false);
        ItemStack.Push(item.gameObject);
    }

    /// <summary>
    /// Centre of the item: pages follow each other along the paging axis, items fill a page row by
    /// row, ColumnCount to a row.
    /// </summary>
    protected virtual Vector3 GetItemPos(int id)
    {
        int page = id / MaxPageItem;
        int index = id % MaxPageItem;
        int row = index / ColumnCount;
        int column = index % ColumnCount;

        float x = column * (ItemSize.x + ItemSpacing.x) + ItemSize.x * 0.5f;
        float y = row * (ItemSize.y + ItemSpacing.y) + ItemSize.y * 0.5f;
        if (IsHorizontal)
            x += page * (GetPageSize() + PageSpacing.x);
        else
            y += page * (GetPageSize() + PageSpacing.y);
        return new Vector3(x, -y, 0f);
    }

    /// <summary>
    /// 计算一页的长度（翻页方向）
    /// </summary>
    protected virtual float GetPageSize()
    {
        if (IsHorizontal)
            return (ItemSize.x + ItemSpacing.x) * ColumnCount;
        return (ItemSize.y + ItemSpacing.y) * Mathf.CeilToInt(MaxPageItem / (float)ColumnCount);
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 通用列表页：item按GlobalIndex从Datas取数据，数据未到的item隐藏。
/// </summary>
public class CommonListPage : AbstractBaseListPage
{
    public override void SetTotalCount(int count)
    {
        // Starting at -1 means the forward pass in OnTweenFinished raises the index to 0 for the
        // first page.
        CurrentPageIndex = -1;
        TotalItemCount = count;

        int displayCount = Mathf.Min(TotalItemCount - CurrentStartIndex, MaxPageItem);
        for (int i = 0; i < displayCount; i++)
        {
            PageItems.Add(CreatePageItem(CurrentStartIndex + i));
        }

        forward = true;
        // The forward path run by hand builds the next page ahead of time, without any tween.
        OnTweenFinished();
        if (InitCallback != null)
            InitCallback(PageCount);
    }

    public override void SetData()
    {
        foreach (PageItem item in PageItems)
        {
            if (item.GlobalIndex < Datas.Count)
            {
                // Shown before SetData, since items may start coroutines there.
                item.gameObject.SetActive(true);
                if (item.Data != Datas[item.GlobalIndex])
                    item.SetData(Datas[item.GlobalIndex]);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    public override void Reset()
    {
        if (pageTween != null)
            pageTween.Stop();
        if (CurrentStartIndex != 0 || IsAnimating)
            TweenTransform.localPosition = initialPositon;

        for (int i = PageItems.Count - 1; i >= 0; i--)
        {
            DestroyPageItem(PageItems[i]);
        }
        PageItems.Clear();
        Datas = new List<PageItemData>();
        TotalItemCount = 0;
        CurrentStartIndex = 0;
        CurrentPageIndex = -1;
        IsAnimating = false;
        SelectedItemGlobalIndex = null;
    }
}

/*
 * Fills a special first page's fixed poster slots from Datas in order and hides slots left without
 * data; Reset clears each slot's data, and a total count is ignored.
 */
using UnityEngine;

public class SpecialFirstPage : AbstractBaseListPage
{
    public PosterListType PageType;

    /// <summary>
    /// 设置数据接口
    /// </summary>
    public override void SetData()
    {
        if (Datas == null)
        {
            return;
        }

        // An empty list leaves the slots as they were; Reset is what clears them.
        if (Datas.Count != 0)
        {
            for (int i = 0; i < PageItems.Count; ++i)
            {
                if (i < Datas.Count)
                {
                    PageItems[i].gameObject.SetActive(true);
                    PageItems[i].SetData(Datas[i]);
                    PageItems[i].Initialize(i);
                }
                else
                {
                    VRLogger.Log("[SpecialFirstPage]: i = " + i + " hide.");
                    PageItems[i].gameObject.SetActive(false);
                }
            }
        }
    }

    public override void Reset()
    {
        int count = PageItems.Count;
        for (int i = 0; i < count; ++i)
        {
            PageItems[i].ClearData();
        }
    }

    public override void SetTotalCount(int count)
    {
    }
}

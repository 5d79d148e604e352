/*
 * Lays out list items whose widths differ in one horizontal row and centres the row. Each SetData
 * hides the page through a CanvasGroup and lets the base class build the items. It then starts a
 * coroutine that waits for layout, places each item after the previous one using its own width
 * plus ItemSpacing, and shifts the container left by half the row length. After that it reveals
 * the page. Reset also destroys the pooled items left in ItemStack, and SetMask does nothing but
 * log.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoFitItemSizeListPage : CommonListPage
{
    protected override void Awake()
    {
        base.Awake();
        // The CanvasGroup is added if missing because every show or hide step below goes through
        // it.
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }

        //第一次加载就隐藏
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }

    public override void SetData()
    {
        canvasGroup.alpha = 0;
        // Hidden and non-clickable until DelayResetPos has placed the items, so the unpositioned
        // layout is never seen.
        canvasGroup.blocksRaycasts = false;
        base.SetData();
        VRLogger.Log("glog : autoFit start ! ");
        // A repeated SetData cancels the pending layout pass and starts a fresh delay.
        StopAllCoroutines();
        StartCoroutine(DelayResetPos());
    }


    private IEnumerator DelayResetPos()
    {
        // With zero or one item no layout runs and the page is revealed as it is.
        if (PageItems.Count <= 1)
        {
            VRLogger.Log("Items Count too short");
            yield return null;
            canvasGroup.alpha = 1;
            canvasGroup.blocksRaycasts = true;
            yield break;
        }

        //等待0.35秒
        yield return new WaitForSeconds(0.35f);
        RePosItem();
        //动画播放完毕，呈现在外
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }

    //重新根据每个元素的宽度，重新排版每个页面元素。
    private void RePosItem()
    {
        RectTransform firstRect = PageItems[0].GetComponent<RectTransform>();
        RectTransform endRect = PageItems[PageItems.Count - 1].GetComponent<RectTransform>();

        //第一个要往后偏移半个宽度
        firstRect.anchoredPosition = new Vector3(firstRect.sizeDelta.x * 0.5f, firstRect.anchoredPosition.y);
        VRLogger.Log("AutoFitTrack: PageItems.Count : " + PageItems.Count);
        int maxIndex = PageItems.Count;

        for (int i = 1; i < maxIndex; i++)
        {
            RectTransform beforeRect = PageItems[i - 1].GetComponent<RectTransform>();
            RectTransform curRect = PageItems[i].GetComponent<RectTransform>();

            // Example: widths 100 then 60 with spacing 10 put the first centre at 50 and the
            // second at 50 + 50 + 10 + 30 = 140.
            float posX = beforeRect.anchoredPosition.x + (beforeRect.sizeDelta.x * 0.5f) + ItemSpacing.x +
                   curRect.sizeDelta.x * 0.5f;
            VRLogger.Log("AutoFitTrack : beforeRectPos " + beforeRect.anchoredPosition.x + " beforeRect.sizeDelta.x: " +
                         beforeRect.sizeDelta.x + " curRect.sizeDelta.x: " + curRect.sizeDelta.x +
                         " curRect.anchoredPositionX: " + posX);
            curRect.anchoredPosition = new Vector3(posX, curRect.anchoredPosition.y);
        }


        //暂时只根据X坐标去重新规划长度，先不管Y坐标

        //数据的前部分计算，减去头部多余的危机，加上中间的穿件
        float listFirstPos = firstRect.anchoredPosition.x;
        float listEndPos = endRect.anchoredPosition.x;
        // Centre-to-centre distance plus the two outer half widths; in the example 90 + 80 = 170,
        // which is the full span from 0 to 170.
        float listLen = listEndPos - listFirstPos + (firstRect.sizeDelta.x + endRect.sizeDelta.x) * 0.5f;
        VRLogger.Log("AutoFitTrack: autoFit Items Pos set end listLen: " + listLen);

        // Takes the first RectTransform found from this object upward and moves it left by half
        // the row length, e.g. to -85 for a length of 170.
        RectTransform presentRt = GetComponentInParent<RectTransform>();
        presentRt.anchoredPosition = new Vector3((-listLen) * 0.5f, presentRt.anchoredPosition.y);
    }

    public override void Reset()
    {
        base.Reset();

        while (ItemStack.Count > 0)
        {
            var temp = ItemStack.Pop();
            Destroy(temp);
        }
    }

    public override void SetMask(bool raycast)
    {
        //暂时不设置阻挡
        VRLogger.Log("AutoFitItemSizeListPage SetMask");
    }
}

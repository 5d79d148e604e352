/*
 * Lays out a filter's option chips in wrapped rows inside this panel, sizes the panel to fit them,
 * and closes it on an off-UI confirm click or on the mask button. SetData stores the view and
 * rebuilds the layout. Chips from the previous layout are queued for reuse and parked under the
 * view's pool object. Each option value then takes a queued chip or a fresh copy of the hidden
 * prefab. The chip whose id matches the item's first itemId becomes the view's current selection.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FilterPanelCondition : MonoBehaviour
{
    public FilterBtn MaskCloseBtn;//关闭窗口
    public FilterCondition PrefabCondition;
    FilterManager mManager;
    FilterView mView;

    public GameObject MaskLeftGO;//左半边的蒙版
    public GameObject MaskRightGO;//右半边的蒙版
    public GameObject MaskBTNGO;//有按钮的蒙版
    public GameObject MaskMainGO;//主蒙版

    const string TAG_Filter = "TAG_Filter:FilterPanelCondition :";

    RectTransform mRectTransform;


    List<FilterCondition> ListFilterConditionUsing = new List<FilterCondition>();
    /// <summary>
    /// Inactive chips kept for reuse; chips are never destroyed, so the pool only grows to the
    /// largest option count shown.
    /// </summary>
    Queue<FilterCondition> ListFilterConditionUnUsing = new Queue<FilterCondition>();

    /// <summary>
    /// Left edge of the first chip; curPos tracks the left edge of the next chip, not its centre.
    /// </summary>
    public Vector3 initPos = new Vector3(27, -15, 0);

    public Vector2 spaceV2 = new Vector2(5, 10);

    int conditionHight = 33;


    int spaceBottom = 10;


    public int TotalWidth = 800;

    Vector3 curPos;

    void Awake()
    {
        mManager = FilterManager.Instance;
        mRectTransform = GetComponent<RectTransform>();
        // The prefab stays inactive as a template; each copy is activated when it is placed.
        PrefabCondition.gameObject.SetActive(false);
        MaskCloseBtn.ActionOnClick = OnClickClosePanel;
    }


    void OnEnable()
    {
        // Paired with the unregister in OnDisable, so the confirm handler is live only while this
        // panel is enabled.
        PluginsTools.PluginsHvrInputManager.RegisterOnClickConfirm(OnClickConfirm);
    }

    void OnDisable()
    {
        PluginsTools.PluginsHvrInputManager.UnRegisterOnClickConfirm(OnClickConfirm);
    }

	public void SetData(SearchFilterItem item, Action<FilterCondition> callback, FilterView view)
	{
        mView= view;
		UpdateFilterCondition(item, callback);
	}

    public void SetMaskType(int type)
    {
        // Types 1 and 2 differ only in the main mask height (550 vs 620); any other value hides
        // the side masks and uses 500, and the mask width is kept as is.
        switch (type)
        {
            case 1:
                //有购物车
                MaskLeftGO.SetActive(true);
                MaskRightGO.SetActive(true);
                MaskMainGO.SetActive(true);
                MaskBTNGO.SetActive(true);
                MaskMainGO.GetComponent<RectTransform>().sizeDelta = new Vector2(MaskMainGO.GetComponent<RectTransform>().sizeDelta.x, 550);
                break;
            case 2:
                //有导航
                MaskLeftGO.SetActive(true);
                MaskRightGO.SetActive(true);
                MaskMainGO.SetActive(true);
                MaskBTNGO.SetActive(true);
                MaskMainGO.GetComponent<RectTransform>().sizeDelta = new Vector2(MaskMainGO.GetComponent<RectTransform>().sizeDelta.x, 620);
                break;
            default:
                 //将左右两边的蒙版关了，因为没有购物车按钮和导航
                MaskLeftGO.SetActive(false);
                MaskRightGO.SetActive(false);
                MaskMainGO.SetActive(true);
                MaskBTNGO.SetActive(true);
                MaskMainGO.GetComponent<RectTransform>().sizeDelta = new Vector2(MaskMainGO.GetComponent<RectTransform>().sizeDelta.x, 500);
                break;
        }
    }

	void UpdateFilterCondition(SearchFilterItem item, Action<FilterCondition> callback)
	{
		VRLogger.LogDebug("TAG_Filter:FilterPanelCondition :UpdateFilterCondition");
		ClearList_FilterCondition();
		FilterCondition filterCondition=null;

        // Option values come from the manager's record for this filterId, while the selection test
        // below reads the passed item's itemId[0], so that array must not be empty.
        SearchFilterItem filterItem = mManager.GetSearchFilterItemByFilterID(item.filterId);
        curPos = initPos;

        float firstLength = 0;
        for (int i = 0; i < filterItem.itemValues.Length; i++)
        {
            if (ListFilterConditionUnUsing.Count != 0)
            {

                filterCondition = ListFilterConditionUnUsing.Dequeue();
            }
            else
            {
                GameObject go = GameObject.Instantiate(PrefabCondition.gameObject);
                filterCondition = go.GetComponent<FilterCondition>();

            }
            filterCondition.gameObject.SetActive(true);
			filterCondition.SetBSelect(false);

            float length = filterCondition.SetData(filterItem.filterId, filterItem.itemId[i], filterItem.itemValues[i], callback);
            if (i == 0)
            {
                firstLength = length;
            }

            filterCondition.transform.SetParent(this.transform);

            float nextLength = length + curPos.x;

            // A chip whose right edge would pass TotalWidth starts a new row; the test leaves out
            // the spacing gap.
            if (nextLength > TotalWidth)
            {

                     // Wrapped rows are indented past the first chip. With the defaults and a
                     // first chip 60 wide: x = 27 + 60 + 5 + 5 = 97, y = -15 - 10 - 33 = -58.
                     curPos = new Vector3(initPos.x + firstLength + spaceV2.x + spaceV2.x, -spaceV2.y + curPos.y - conditionHight, 0);
             
            }
            else
            {
                curPos = new Vector3(spaceV2.x, 0, 0) + curPos;
            }




            // Chips are positioned by their centre, so half the width is added to the left edge.
            filterCondition.transform.localPosition = curPos+new Vector3(length*0.5f,0,0);
            filterCondition.transform.localScale = Vector3.one;
            curPos += new Vector3(length, 0, 0);
            if (filterCondition.Itemid == item.itemId[0])
            {
              
                // Every chip was deselected above, so this match is the one shown as selected.
                mView.CurFilterCondition = filterCondition;
                mView.CurFilterCondition.SetBSelect(true);
            }
         
            ListFilterConditionUsing.Add(filterCondition);
        }



        // Height covers down to the last row plus the bottom margin and half a chip. One row at y
        // = -15 gives 15 + 10 + 16.5 = 41.5.
        mRectTransform.sizeDelta = new Vector2(mRectTransform.sizeDelta.x, -curPos.y + spaceBottom + conditionHight * 0.5f);//修正 让窗口停止无限制的撑大
	}

    void ClearList_FilterCondition()
    {
        VRLogger.LogDebug("TAG_Filter:FilterPanelCondition :ClearList_FilterCondition");

        for (int i = 0; i < ListFilterConditionUsing.Count; i++)
        {
            ListFilterConditionUnUsing.Enqueue(ListFilterConditionUsing[i]);
            ListFilterConditionUsing[i].gameObject.SetActive(false);
            // Needs mView, so the first rebuild must come through SetData.
            ListFilterConditionUsing[i].gameObject.transform.SetParent(mView.GOPool);
        }
        ListFilterConditionUsing.Clear();
    }

    /// <summary>
    /// 射线确定
    /// </summary>
    private void OnClickConfirm()
    {
        // Clicks that land on UI elements are ignored, so only clicks off the UI close the panel.
        if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        // Also ignored before SetData has set the view, or while the global mask is busy.
        if (mView == null || GlobalMask.Instance.Busy) 
        {
            return;
        }

        mView.ShowPanelCondition(false);
	}

    /// <summary>
    /// 鼠标点击关闭条件卡
    /// </summary>
    private void OnClickClosePanel()
    {
        mView.ShowPanelCondition(false);
    }
}

/*
 * Filter-type header in a filter bar. It shows the current value of a SearchFilterItem, places an
 * arrow just right of the text and reports clicks to one callback that receives the item.
 * SetBSelect and SetRotationArrow change the highlight and arrow direction. SetDefalutData blanks
 * the header, and the three-argument SetData rewrites the chosen value in place.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class FilterItem : MonoBehaviour
{
    public Text ContentText;    //Para content
    public FilterBtn Btn;   //Btn
    public RectTransform RectArrow;

    public SearchFilterItem mData;  //父亲数据

    Action<FilterItem> ActionOnClick;
    const string TAG_Filter = "TAG_Filter_FilterItem:";

    bool bSelect = false;

    Color colorDefaulet = new Color(1, 1, 1, 0.5f);
    Color colorSelect = new Color(1, 1, 1, 0.9f);

    Vector3 rotationDefaulet = new Vector3(0, 0, 90);
    Vector3 rotationSelect = new Vector3(0, 0, 270);

    /// <summary>
    /// Gap in local units between the text's half width and the arrow.
    /// </summary>
    float pixelCount = 4.5f;

    void Start()
    {
        // Enter and exit are assigned with =, which replaces the EnterState and ExitState hooks
        // that FilterBtn added in its Awake.
        Btn.ActionOnClick += OnClick;
        Btn.ActionOnEnter = OnEnter;
        Btn.ActionExit = OnExit;
    }

    /// <summary>
    /// Clears any earlier callback before adding the new one, so at most one receives clicks. It
    /// waits 0.1 s before placing the arrow against the measured text width.
    /// </summary>
    public void SetData(SearchFilterItem item, System.Action<FilterItem> callback)
    {
        VRLogger.LogDebug(TAG_Filter + "SetData");
        mData = item;

        StringTools.SetText(this.ContentText, mData.itemValues[0]);
        
        StartCoroutine(WaitFor());
        ContentText.color = colorDefaulet;
        var image = RectArrow.GetComponent<Image>();
        image.color = colorDefaulet;

        ActionOnClick = null;
        ActionOnClick += callback;

        Btn.enabled = true;
        RectArrow.gameObject.SetActive(true);
    }

    IEnumerator WaitFor()
    {
        yield return new WaitForSeconds(0.1f);
        SetArrowPos();
    }

    /// <summary>
    /// Leaves the header inert: no data, no text, no callback, the button disabled and the arrow
    /// hidden.
    /// </summary>
    public void SetDefalutData()
    {
        VRLogger.LogDebug(TAG_Filter + "SetData");
        mData = null;

        ContentText.text = string.Empty;

        ActionOnClick = null;

        Btn.enabled = false;
        RectArrow.gameObject.SetActive(false);
    }

    // 当前Item的值发生了变换  
    public void SetData(string filterid, string itemid, string itemvalue)
    {
        VRLogger.LogDebug(TAG_Filter + "SetData");

        // Needs mData from the item-based SetData; a value for a different filter is logged and
        // ignored.
        if (mData.filterId != filterid)
        {
            VRLogger.LogError(TAG_Filter + "filterid not same");
            return;
        }

        // mData is the object given to SetData, so this swap is visible to anything else holding
        // that object; only the chosen option remains.
        mData.itemId = new string[] { itemid };
        mData.itemValues = new string[] { itemvalue };

        StringTools.SetText(this.ContentText, mData.itemValues[0]);
        StartCoroutine(WaitFor());
    }

    [ContextMenu("SetArrowPos")]
    void SetArrowPos()
    {
        float width = this.ContentText.preferredWidth;
        // The arrow's x is half the text width plus pixelCount, so a 100-wide text puts it at
        // 54.5; y is kept.
        RectArrow.localPosition = new Vector3(width * 0.5f + pixelCount, RectArrow.localPosition.y, 0);
    }

    public void SetBSelect(bool flag)
    {
        bSelect = flag;
        ContentText.color = flag ? colorSelect : colorDefaulet;
        var image = RectArrow.GetComponent<Image>();
        // Selection tints both the text and the arrow, while hover changes only the text.
        image.color = flag ? colorSelect : colorDefaulet;
    }

    public void SetRotationArrow(bool flag)
    {
        RectArrow.localEulerAngles = flag ? rotationSelect : rotationDefaulet;
    }

    void OnClick()
    {
        VRLogger.LogDebug(TAG_Filter + "OnClick");
        if (ActionOnClick != null)
            ActionOnClick(this);    
    }

    void OnEnter()
    {
        ContentText.color = colorSelect;
    }

    void OnExit()
    {
        if (bSelect)
            return;
        ContentText.color = colorDefaulet;
    }
}

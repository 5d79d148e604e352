/*
 * One selectable option chip in a filter row. SetData fills it with an option value, sizes its
 * RectTransform to the text and stores a callback that receives the chip itself on click.
 * SetBSelect and hover events switch it between dim and bright text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FilterCondition : MonoBehaviour
{
    public Text ContentText;    //Para content
    public FilterBtn Btn;   //Btn
    public Image BGImage;   //bg选中效果

    [HideInInspector]
    public string FilterId;   //父亲筛选类型

    [HideInInspector]
    public  string Itemid;   // 本身filterid

    [HideInInspector]
    public string ItemValue;    //本身filtervalue

    Action<FilterCondition> actionOnClick;
    const string TAG_Filter = "TAG_Filter_FilterCondition:";
    bool bSelect = false;

    Color colorDefaulet = new Color(1, 1, 1, 0.5f);
    Color colorSelect = new Color(1, 1, 1, 0.9f);

    RectTransform mRectTransform;

    int spaceWidth = 20;
    void Awake()
    {
        Btn.ActionOnClick += OnClick;

        mRectTransform = this.GetComponent<RectTransform>();
        Btn.ActionOnEnter += OnEnter;
        Btn.ActionExit += OnExit;
    }

    /// <summary>
    /// Returns the width it applied so the caller can lay chips out in a row: a text with
    /// preferredWidth 80 gives 80 + 20 = 100. Each call also resets the chip to its unselected
    /// look.
    /// </summary>
    public float SetData(string filterId, string itemid, string itemValue, Action<FilterCondition> callback)
    {
        FilterId = filterId;
        Itemid = itemid;
        ItemValue = itemValue;
        this.ContentText.text = itemValue;
        ContentText.color = colorDefaulet;
        BGImage.enabled = false;

        actionOnClick = callback;

        float width = GetWidth() + spaceWidth;
       
        this.mRectTransform.sizeDelta = new UnityEngine.Vector2(width, this.mRectTransform.sizeDelta.y);
        return width;
    }

    float GetWidth()
    {
        return this.ContentText.preferredWidth;
    }

    public void SetBSelect(bool flag)
    {
        bSelect = flag;
        BGImage.enabled = flag;
        ContentText.color = flag ?  colorSelect : colorDefaulet ;
    }

    void OnClick()
    {
        VRLogger.LogDebug(TAG_Filter + "OnClick");
        if (actionOnClick != null)
            actionOnClick(this);      
    }

    void OnEnter()
    {
        ContentText.color = colorSelect;
    }

    /// <summary>
    /// Hover brightens the text, but leaving dims it only when the chip is not selected, so a
    /// selected chip stays bright.
    /// </summary>
    void OnExit()
    {
        if (!bSelect)
            ContentText.color = colorDefaulet;
    }
}

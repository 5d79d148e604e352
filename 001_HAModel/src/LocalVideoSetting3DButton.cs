/*
 * Works as a radio-style choice button in the local video settings. Clicking an unselected button
 * selects it, colors its image and label, and reports itself to the handler given in Init; the
 * parent then unselects the sibling button. Hover scales it to 1.15 over 0.1 seconds unless it is
 * already selected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LocalVideoSetting3DButton : AudioComponent
{
    public Text NameText;

    /// <summary>
    /// The selected colour is fully opaque. The normal colour is the same hue at 30% alpha.
    /// </summary>
    private Color SelColor = new Color(1, 0.4f, 0, 1);
    private Color NorColor = new Color(1, 0.4f, 0, 0.3f);
    private readonly Vector3 HoveredScale = Vector3.one*1.15f;

    private const AnimCurvesType HoverAnimCurvesType = AnimCurvesType.E;
    private const float HoverTweenTime = 0.1f;

    private Action<LocalVideoSetting3DButton> onClickHandler;

    private bool isSelected;

    protected override void OnClick()
    {
        // A selected button ignores clicks, so the handler is not fired twice for the same choice.
        if (isSelected)
        {
            return;
        }

        base.OnClick();
        // Before Init, a click plays only the base behaviour and does not select the button.
        if (onClickHandler != null)
        {
            Select();
            onClickHandler(this);
        }
        transform.LocalScaleTo(HoverTweenTime, Vector3.one).SetAnimCurvesType(HoverAnimCurvesType);
    }

    protected override void OnEnter()
    {
        // A selected button does not grow on hover.
        if (isSelected)
        {
            return;
        }

        base.OnEnter();
        transform.LocalScaleTo(HoverTweenTime, HoveredScale).SetAnimCurvesType(HoverAnimCurvesType);
    }

    protected override void OnExit()
    {
        base.OnExit();
        transform.LocalScaleTo(HoverTweenTime, Vector3.one).SetAnimCurvesType(HoverAnimCurvesType);
    }

    public void Init(Action<LocalVideoSetting3DButton> onClickHandler)
    {
        this.onClickHandler = onClickHandler;
    }

    public void Select()
    {
        GetComponent<Image>().color = SelColor;
        NameText.color = SelColor;
        isSelected = true;
    }

    public void UnSelect()
    {
        GetComponent<Image>().color = NorColor;
        NameText.color = NorColor;
        isSelected = false;
    }

    /// <summary>
    /// Disabling calls UnSelect, which clears isSelected. A later enable therefore shows the
    /// unselected look unless Select is called again.
    /// </summary>
    public void ToggleDisableEnable(bool enable)
    {
        if (enable)
        {
            GetComponent<Image>().raycastTarget = true;
            NameText.raycastTarget = true;
            if (isSelected)
            {
                Select();
            }
            else
            {
                UnSelect();
            }
        }
        else
        {
            UnSelect();
            GetComponent<Image>().raycastTarget = false;
            NameText.raycastTarget = false;
        }
    }
}

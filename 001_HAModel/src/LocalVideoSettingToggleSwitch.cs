/*
 * On/off switch. A click flips the state, updates the fill image and slider position, and then
 * calls the Init handler, so the handler reads the new IsSelected. Select and UnSelect change only
 * the state and visuals and never call the handler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LocalVideoSettingToggleSwitch : AudioComponent
{
    [SerializeField]
    private Image fillImage;

    [SerializeField]
    private Transform slider;

    /// <summary>
    /// The slider sits at x = +10 when on and at x = -10 when off.
    /// </summary>
    private readonly Vector3 choosedSliderPosition = new Vector3(10,0,0);

    private Action<LocalVideoSettingToggleSwitch> onClickHandler;

    private bool isSelected;

    public bool IsSelected
    {
        get { return isSelected; }
    }

    protected override void OnClick()
    {
        base.OnClick();
        // Without a handler from Init, a click does not toggle the switch.
        if (onClickHandler != null)
        {
            if (isSelected)
            {
                UnSelect();
            }
            else
            {
                Select();
            }
            onClickHandler(this);
        }
    }

    protected override void OnEnter()
    {
        base.OnEnter();

        EnterState();
    }

    protected override void OnExit()
    {
        base.OnExit();
        NormalState();
    }

    public void Init(Action<LocalVideoSettingToggleSwitch> onClickHandler)
    {
        this.onClickHandler = onClickHandler;
    }

    public void Select()
    {
        isSelected = true;
        fillImage.fillAmount = 1;
        slider.localPosition = choosedSliderPosition;
    }

    public void UnSelect()
    {
        isSelected = false;
        fillImage.fillAmount = 0;
        slider.localPosition = -choosedSliderPosition;
    }

}

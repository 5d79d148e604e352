/*
 * Holds the radio buttons assigned in the Inspector. Start hands the group to each button, and the
 * group tracks one current button, deselecting the previous one when another button reports
 * selection.
 */
using System;
using UnityEngine;


/// <summary>
/// 按钮组，把要添加到组的按钮都赋值到buttons里，添加组件时会把自己挂载到按钮组
/// buttons我用的是数组，因为操作数组比较少
/// 不创建实例，要用的话直接继承此类
/// </summary>
/// 
public class RadioButtonGroupBase : PointerHandlerComponentBase
{
    [SerializeField]
    protected RadioButtonBase[] buttons;

    private RadioButtonBase currentButton;

    protected override void Start()
    {
        base.Start();

        // Buttons are linked from last to first, and every array entry must be non-null.
        for (int i = buttons.Length - 1; i >= 0; i--)
        {
            buttons[i].SetGroup(this);
        }
    }

    //点击事件：更换当前按钮以及把以前的按钮变为非当前按钮状态
    public void UpdateCurrentButton(RadioButtonBase button)
    {
        if (currentButton == null || currentButton != button)
        {
            if (currentButton != null)
            {
                currentButton.DisSelected();
            }
            currentButton = button;
        }
    }

    /**
     * 按键本身是选中的要刷新当前可控按键
    */
    public void SetCurrentButton(RadioButtonBase button)
    {
        // Records the button without deselecting another. SetGroup uses it for a button that
        // starts selected.
        currentButton = button;
    }

    public virtual void OnClickMember(object obj1 = null)
    {

    }

    public virtual void OnClickMember(UnityEngine.Object obj1 = null)
    {

    }

}

/*
 * Base for UI objects that adds a static switch for button interaction on top of the AllBase
 * hooks; setting ButtonCanInteraction stores the value and notifies every subscriber, even when
 * the value is unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// UI相关的View或对象的基类,所有和View X绑定的所有对象都要继承这个类
/// </summary>
public abstract class UIBase : AllBase
{

    /// <summary>
    /// UI按钮的初始化状态是否已经完毕的标记
    /// </summary>
    [HideInInspector]
    public bool initComplete = true;

    private static bool buttonCanInteraction = true;

    protected UIBase()
    {
    }

    protected static event Action<bool> ButtonCanInteractionEventHandler;

    public static bool ButtonCanInteraction
    {
        set
        {
            buttonCanInteraction = value;
            if (ButtonCanInteractionEventHandler != null)
                ButtonCanInteractionEventHandler(value);
        }
        get { return buttonCanInteraction; }
    }


}

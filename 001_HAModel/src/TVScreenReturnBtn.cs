/*
 * Return button that shows a localized tip while hovered and sends ReturnToPrevious on click.
 * Other code can switch its image's raycast target on or off through the
 * TVScreenReturnBtnRaycastTarget event, which it subscribes to in Awake and drops in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 返回按钮
/// </summary>
public class TVScreenReturnBtn : CheckButtonBase
{
    public GameObject TipText;

    private Image image;

    protected override void Awake()
    {
        base.Awake();

        image = GetComponent<Image>();

        TipText.GetComponent<Text>().text = StringResource.Get("Return");

        EventDispatcher.Instance.AddEventListener(MyEventType.TVScreenReturnBtnRaycastTarget, ChangeRaycastTarget);

    }

    private void OnDestroy()
    {
        EventDispatcher.Instance.RemoveEventListener(MyEventType.TVScreenReturnBtnRaycastTarget, ChangeRaycastTarget);
    }
    protected override void OnEnter()
    {
        base.OnEnter();
        // Hovering also resets the light manager before the tip appears.
        IntelligenceLightManager.instance.Reset();
        TipText.SetActive(true);
    }
    protected override void OnExit()
    {
        base.OnExit();
        TipText.SetActive(false);
    }
    protected override void OnClick()
    {
        base.OnClick();
        EventDispatcher.Instance.DispatchEvent(MyEventType.ReturnToPrevious);

    }


    /// <summary>
    /// Changes the button's raycast target..
    /// </summary>
    /// <param name="ie">Ie.</param>
    private void ChangeRaycastTarget(IEventParams ie)
    {
        // Only a BoolEventParam is acted on; a null or other param leaves raycastTarget as it is.
        if (ie != null && ie is BoolEventParam)
        {
            bool b = (ie as BoolEventParam).value;

            if (image != null)
            {
                image.raycastTarget = b;
            }
        }
    }
}

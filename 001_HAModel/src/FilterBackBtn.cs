/*
 * Hover button that shows the localized "Return" label after Init and, once the base click
 * handling has run, calls ActionOnClick if it is set.
 */
using UnityEngine.UI;

public class FilterBackBtn : HoverButtonBase
{
    public System.Action ActionOnClick;

    public FilterBackBtn()
    {

    }

    protected override void OnClick()
    {
        base.OnClick();
        if (ActionOnClick != null)
        {
            ActionOnClick();
        }
    }

    public override void Init()
    {
        base.Init();
        text.text = StringResource.Get("Return");
    }
}

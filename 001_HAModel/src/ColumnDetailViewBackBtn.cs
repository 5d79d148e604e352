using UnityEngine;
/// <summary>
/// The hvi column detail view back button.
/// </summary>
public class ColumnDetailViewBackBtn : HoverButtonBase
{
    public HviColumnDetailPresenter ColumnDetailPresenter;


    /// <summary>
    /// Base click handling runs before the presenter handles going back.
    /// </summary>
    protected override void OnClick()
    {
        base.OnClick();
        ColumnDetailPresenter.OnBack();
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    public override void Init()
    {
        base.Init();
        // The label comes from string resources on every Init.
        text.text = StringResource.Get("Return");
    }
}

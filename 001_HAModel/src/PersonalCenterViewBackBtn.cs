/// <summary>
/// Hover button labelled with the localized "Return" string that runs the linked view's OnBack
/// handling on click.
/// </summary>
public class PersonalCenterViewBackBtn : HoverButtonBase {

    public PersonalCenterView personalCenterView;

    protected override void OnClick()
    {
        base.OnClick();
        personalCenterView.OnBack();
    }

    public override void Init()
    {
        base.Init();
        text.text = StringResource.Get("Return");
    }
}

/// <summary>
/// A radio button for one screen-distance mode. On awake it loads the normal and selected sprites
/// for its buttonType, and leaves them unchanged for any other type. A click runs the base
/// handling, then passes buttonType to the group, which in DistancButtonGroup casts it back and
/// switches the screen mode, and finally calls ResetPos. The group calls UpdateSelected while
/// restoring saved settings, so the button whose type matches the saved one is selected and the
/// others are deselected.
/// </summary>
public class SetUpDistanceButton : RadioButtonBase
{
    public DistanceButtonType buttonType;

    protected override void OnAwakeEvent()
    {
        if (buttonType == DistanceButtonType.ButtonFar)
        {
            NormalSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUIFar);
            SelectedSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUIFarHover);
        }
        else if (buttonType == DistanceButtonType.ButtonMiddle)
        {
            NormalSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUIMiddle);
            SelectedSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUIMiddleHover);
        }
        else if (buttonType == DistanceButtonType.ButtonNear)
        {
            NormalSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUINear);
            SelectedSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUINearHover);
        }
        else if (buttonType == DistanceButtonType.ButtonFree)
        {
            NormalSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUIManual);
            SelectedSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUIManualHover);
        }
    }

    public override void OnClickEvent()
    {
        base.OnClickEvent();
        buttonGroup.OnClickMember(buttonType);
        ResetPos();
    }

    public void UpdateSelected(DistanceButtonType buttonType)
    {
        if (buttonType == this.buttonType)
        {
            SetSelected();
        }
        else
        {
            DisSelected();
        }
    }
}

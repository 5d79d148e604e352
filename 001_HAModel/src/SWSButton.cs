/*
 * A toggle for a sound effect. Init loads any missing sprites and pushes the current checked state
 * to PluginsHVRCOREManager, and each click sends the new state. A hidden label appears only while
 * the button is hovered.
 */
using PluginsTools;
using UnityEngine.UI;

public class SWSButton : CheckButtonBase
{
    private Text text;
    protected override void OnAwakeEvent()
    {
        Init();
        text = GetComponentInChildren<Text>();
        text.gameObject.SetActive(false);
    }

    protected override void OnHoverEnter()
    {
        IntelligenceLightManager.instance.Reset();
        text.gameObject.SetActive(true);
        // The label names what a click would do next: a checked button shows the close text.
        text.text = StringResource.Get(buttonChecked ? "CloseSoundEffects" : "OpenSoundEffects");
    }

    protected override void OnHoverExit()
    {
        text.gameObject.SetActive(false);
    }

    protected override void OnClickEvent()
    {
        // The base has already toggled the state, so the label moves on to the next action.
        text.text = StringResource.Get(buttonChecked ? "CloseSoundEffects" : "OpenSoundEffects");
        PluginsHVRCOREManager.EnableSvsEffect(buttonChecked);
    }

    public override void Init()
    {
        if (UnCheckedSprite == null)
        {
            UnCheckedSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(
                ProjectMgr.Instance.ProjectLanguageType,
                AssetsMgr.Instance.TVScreenViewVideoUISWS);
        }

        if (checkedSprite == null)
        {
            checkedSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUISWSHover);
        }

        PluginsHVRCOREManager.EnableSvsEffect(buttonChecked);
    }
}

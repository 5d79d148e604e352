using HAModel;
using UnityEngine;

/// <summary>
/// Toggle for the room lights. The unchecked sprite is the open-light image and the checked sprite
/// is the closed-light image.
/// </summary>
public class LightOffOnBtn : CheckButtonBase
{
    private Sprite LightOnSprite
    {
        get
        {
            return UnCheckedSprite;
        }
        set
        {
            UnCheckedSprite = value;
        }
    }

    private Sprite LightOffSprite
    {
        get
        {
            return checkedSprite;
        }
        set
        {
            checkedSprite = value;
        }
    }

    private bool IsLightOff
    {
        get
        {
            return buttonChecked;
        }
        set
        {
            buttonChecked = value;
        }
    }

    protected override void OnAwakeEvent()
    {
        if (LightOnSprite == null)
	    {
            LightOnSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUILightOpen);
	    }

        if (LightOffSprite == null)
        {
            LightOffSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUILightClosed);
        }
    }

    protected override void OnClickEvent()
    {
        // CheckButtonBase has already toggled the state, and a checked button means the light is
        // off, so the light is kept on only while the button is unchecked.
        IntelligenceLightManager.instance.SetCinemaAlwaysLight(!IsLightOff);
        var v007Action = new PlayControlStruct();
        // The event sent follows the new state: a click that turns the light off reports TurnOff.
        if (IsLightOff)
        {
            v007Action.SetParams(V007V018Action.TurnOff);
            EventDispatcher.Instance.DispatchEvent(MyEventType.OpenLight, new BoolEventParam(false));
        }
        else
        {
            v007Action.SetParams(V007V018Action.TurnOn);
            EventDispatcher.Instance.DispatchEvent(MyEventType.OpenLight, new BoolEventParam(true));
        }
        EventDispatcher.Instance.DispatchEvent(MyEventType.V007PlayControl, new ObjectEventParam(v007Action));
    }

    /// <summary>
    /// DisSelected clears buttonChecked; here the unchecked sprite is the light-open image.
    /// </summary>
    public void ResetButtonToOn()
    {
        DisSelected();
    }
}

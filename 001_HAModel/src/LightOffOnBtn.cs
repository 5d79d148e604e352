using HAModel;
using UnityEngine;

/// <summary>
/// Toggle for the room lights. The unchecked sprite is the open-light image and the checked sprite
/// is the closed-light image.
/// </summary>
public class LightOffOnBtn : CheckButtonBase
{
    private Sprite OffSprite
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

    private Sprite OnSprite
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

    private bool On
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
        if (OffSprite == null)
	    {
            OffSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUILightOpen);
	    }

        if (OnSprite == null)
        {
            OnSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUILightClosed);
        }
    }

    protected override void OnClickEvent()
    {
        // On still holds the state before the click here, so the light is set to the opposite of
        // the old value.
        IntelligenceLightManager.instance.SetCinemaAlwaysLight(!On);
        var v007Action = new PlayControlStruct();
        // The event sent is the reverse of the old state: a button that was on reports TurnOff.
        if (On)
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

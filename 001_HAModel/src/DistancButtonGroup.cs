/*
 * Moves a screen object along z between near, middle and far presets, or lets the user drag it by
 * swiping while in free mode, and saves the choice through PlayerConfigure. Member buttons report
 * their DistanceButtonType through OnClickMember, which goes through SetTVMoveType to TVMove.
 * Preset modes tween the screen and dispatch a distance-switch play-control event, while free mode
 * registers the swipe handler. InitDistanceButtons restores the cached type and position and needs
 * the buttons array to be filled.
 */
using System;
using HAModel;
using PluginsTools;
using UnityEngine;

public class DistancButtonGroup : RadioButtonGroupBase
{
    private DistanceButtonType distanceButtonType = DistanceButtonType.ButtonMiddle;

    public GameObject ScreenObj;

    public Transform RealScreen;

    /// <summary>
    /// Created once in Awake so that register and unregister pass the same delegate object.
    /// </summary>
    private Action<float> onSwipeUpOrDown;

    private const float MoveTime = 0.9f;

    /// <summary>
    /// Together with MoveTime this sets the tween speed: 0.9 s for each 4.5 units of z travel.
    /// </summary>
    private const float Distance = 4.5f;

    private readonly Vector3 farPostion = new Vector3(0, 0, 5.649f);
    private readonly Vector3 middlePostion = new Vector3(0, 0, 1.341f);
    private readonly Vector3 nearPostion = new Vector3(0, 0, -2.83f);

    private PlayControlStruct playControlStruct;

    private ScreenDistance screenDistance;

    private Action saveDistanceAction;

    protected override void Awake()
    {
        base.Awake();
        onSwipeUpOrDown = FreeMoveScreen;
        saveDistanceAction = SaveDistance;
    }

    private void SetTVMoveType(DistanceButtonType type)
    {
        // Choosing the current mode again does nothing: there is no tween and no event.
        if (distanceButtonType == type)
        {
            return;
        }

        distanceButtonType = type;

        TVMove();
    }

    public void TVMove()
    {
        if (distanceButtonType == DistanceButtonType.ButtonFree)
        {
            RegistSwipeDistacnAction();
            if (RealScreen != null)
            {
                HAHelper.curScreenDistance = RealScreen.position.z.ToString("F3");
            }
            else
            {
                VRLogger.LogError("RealScreen is null, cann't HA");
            }
        }
        else
        {
            UnRegistSwipeDistanceAction();
            ScreenTween();
            var playControlStruct = new PlayControlStruct(V007V018Action.DistanceSwitch);
            // The distance parameter is the enum's integer value plus one, sent as a string.
            playControlStruct.SetParams(V007V018Action.Default, null, ((int)distanceButtonType + 1).ToString());
            EventDispatcher.Instance.DispatchEvent(MyEventType.V007PlayControl,
                new ObjectEventParam(playControlStruct));
        }
    }

    private void ScreenTween()
    {
        var targetV3 = Vector3.zero;
        switch (distanceButtonType)
        {
            case DistanceButtonType.ButtonNear:
                targetV3 = nearPostion;
                break;
            case DistanceButtonType.ButtonMiddle:
                targetV3 = middlePostion;
                break;
            case DistanceButtonType.ButtonFar:
                targetV3 = farPostion;
                break;
            default:
                return;
        }

        // Duration grows with distance. Going from middle 1.341 to far 5.649 takes 4.308 / 4.5 *
        // 0.9 ≈ 0.86 s, and the position is saved when the tween ends.
        var moveTime = Mathf.Abs(targetV3.z - ScreenObj.transform.position.z) / Distance * MoveTime;
        ScreenObj.transform.LocalPositionTo(moveTime, targetV3).SetAnimCurvesType(AnimCurvesType.E)
            .SetOnEnd(saveDistanceAction);
    }

    public void FreeMoveScreen(float z)
    {
        // A swipe value of zero is treated as the finger lifting, which saves and reports the
        // position.
        if (z == 0)
        {
            OnTouchUp();
        }
        else
        {
            var tPos = ScreenObj.transform.position;
            // Each swipe unit shifts the target by ten units of z, clamped between the near and
            // far presets; for example, 0.1 moves it by 1.0.
            tPos.z += z * 10f;
            tPos.z = Mathf.Clamp(tPos.z, nearPostion.z, farPostion.z);
            // Vector3.Lerp clamps its factor to one, so at 60 fps (factor ≈ 1.67) the screen jumps
            // straight to the target.
            ScreenObj.transform.position =
                Vector3.Lerp(ScreenObj.transform.position, tPos, Time.deltaTime * 100f);
        }
    }

    private void OnTouchUp()
    {
        // Only free mode saves here; preset modes save at the end of their tween.
        if (distanceButtonType == DistanceButtonType.ButtonFree)
        {
            SaveDistance();
            HAV007PlayControl();
        }
    }

    private void HAV007PlayControl()
    {
        playControlStruct.SetParams(V007V018Action.ManualAdjustment, null, RealScreen.position.z.ToString("F3"), null,
            null, null, null, null, null, true, 5f);
        EventDispatcher.Instance.DispatchEvent(MyEventType.V007PlayControl,
            new ObjectEventParam(playControlStruct));
    }

    public void RegistSwipeDistacnAction()
    {
        PluginsHvrInputManager.RegisterOnTouchingSwipeUpDown(onSwipeUpOrDown);
    }

    public void UnRegistSwipeDistanceAction()
    {
        PluginsHvrInputManager.UnRegisterOnTouchingSwipeUpDown(onSwipeUpOrDown);
    }

    public override void OnClickMember(object type = null)
    {
        if (type != null)
        {
            SetTVMoveType((DistanceButtonType)type);
        }
    }

    private void OnDestroy()
    {
        // Unregistering keeps the input manager from calling into a destroyed group.
        UnRegistSwipeDistanceAction();
    }

    private void SaveDistance()
    {
        // Rounds local z to three decimals: 1.34149 becomes 1341.49, which rounds to 1341 and then
        // becomes 1.341.
        var z = Mathf.Round(ScreenObj.transform.localPosition.z * 1000) / 1000;
        VRLogger.Log("<Distance>:" + z);
        screenDistance.ButtonType = (int)distanceButtonType;
        screenDistance.LocalPostion = new Vector3(0, 0, z);
        PlayerConfigure.Instance.SaveScreenDistance(screenDistance);
    }

    public void InitDistanceButtons()
    {
        screenDistance = PlayerConfigure.Instance.GetScreenDistanceCache();
        // Without a cache the group starts in middle mode at the middle preset.
        if (screenDistance == null)
        {
            screenDistance = new ScreenDistance
            {
                ButtonType = (int)DistanceButtonType.ButtonMiddle,
                LocalPostion = middlePostion
            };
        }

        distanceButtonType = (DistanceButtonType)screenDistance.ButtonType;
        ScreenObj.transform.localPosition = screenDistance.LocalPostion;

        for (int i = 0; i < buttons.Length; i++)
        {
            // Every member must be a SetUpDistanceButton; each one is selected only if it matches
            // the restored type.
            var setupDistanceButton = buttons[i] as SetUpDistanceButton;
            setupDistanceButton.UpdateSelected(distanceButtonType);
        }

        if (distanceButtonType == DistanceButtonType.ButtonFree)
        {
            RegistSwipeDistacnAction();
            return;
        }
        else
        {
            UnRegistSwipeDistanceAction();
        }
    }

    public void InitGroup()
    {
        // Each button is initialised before it is told its group.
        for (int i = buttons.Length - 1; i >= 0; i--)
        {
            buttons[i].InitButton();
            buttons[i].SetGroup(this);
        }
    }
}

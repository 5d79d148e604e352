/*
 * Holds one UI element's animation settings as serialized fields and has no behaviour of its own.
 * It keeps reset values for position, angle, angle for the parent, scale and alpha, plus an ID. It
 * also keeps seven UIAnim slots, one per trigger, each with a show flag, four per-channel type
 * ints and lock flags. All of these stay serialized with the object even where the default
 * inspector hides them.
 */
using UnityEngine;

/// <summary>
/// Unity adds a UITexture when this component is added and refuses to remove that UITexture while
/// this component stays attached.
/// </summary>
[RequireComponent(typeof(UITexture))]
[System.Serializable]
public class AllUIAnimInfo : MonoBehaviour {
    [HeaderAttribute("场景中的初始值（复位时的数值）")]
    public Vector3 startPos;
    public Vector3 startAngle;
    public Vector3 startAngleForParent;
    public Vector3 startScale;
    public float startAlpha;

    /// <summary>
    /// A newly added component holds an empty string here rather than null.
    /// </summary>
    public string ID = string.Empty;

    /// <summary>
    /// Like every HideInInspector field below, this slot is public and so is still saved with the
    /// object even though the default inspector does not draw it.
    /// </summary>
    [HideInInspector]
    public UIAnim OnClickAnim;
    [HideInInspector]
    public UIAnim OnHoverEnterAnim;
    [HideInInspector]
    public UIAnim OnHoverExitAnim;
    [HideInInspector]
    public UIAnim OnInfSwitchEnterAnim;
    [HideInInspector]
    public UIAnim OnInfSwitchExitAnim;
    [HideInInspector]
    public UIAnim OnViewEnterAnim;
    [HideInInspector]
    public UIAnim OnViewExitAnim;

    /// <summary>
    /// There is one flag per trigger slot above; the last two drop the On prefix that their slots
    /// carry.
    /// </summary>
    [HideInInspector]
    public bool showOnViewEnterAnim;
    [HideInInspector]
    public bool showOnHoverEnterAnim;
    [HideInInspector]
    public bool showOnHoverExitAnim;
    [HideInInspector]
    public bool showOnClickAnim;
    [HideInInspector]
    public bool showOnViewExitAnim;
    [HideInInspector]
    public bool showInfSwitchEnterAnim;
    [HideInInspector]
    public bool showInfSwitchExitAnim;


    //memory Choose type
    [HideInInspector]
    public int OnViewEnter_AnimMove_TypeValue;
    /// <summary>
    /// Each of the seven triggers keeps four ints for move, scale, alpha and angle, in that order,
    /// giving 28 fields.
    /// </summary>
    [HideInInspector]
    public int OnViewEnter_AnimScale_TypeValue;
    [HideInInspector]
    public int OnViewEnter_AnimAlpha_TypeValue;
    [HideInInspector]
    public int OnViewEnter_AnimAngle_TypeValue;

    [HideInInspector]
    public int OnHoverEnter_AnimMove_TypeValue;
    [HideInInspector]
    public int OnHoverEnter_AnimScale_TypeValue;
    [HideInInspector]
    public int OnHoverEnter_AnimAlpha_TypeValue;
    [HideInInspector]
    public int OnHoverEnter_AnimAngle_TypeValue;

    [HideInInspector]
    public int OnHoverExit_AnimMove_TypeValue;
    [HideInInspector]
    public int OnHoverExit_AnimScale_TypeValue;
    [HideInInspector]
    public int OnHoverExit_AnimAlpha_TypeValue;
    [HideInInspector]
    public int OnHoverExit_AnimAngle_TypeValue;
    [HideInInspector]
    public int OnClick_AnimMove_TypeValue;
    [HideInInspector]
    public int OnClick_AnimScale_TypeValue;
    [HideInInspector]
    public int OnClick_AnimAlpha_TypeValue;
    [HideInInspector]
    public int OnClick_AnimAngle_TypeValue;

    [HideInInspector]
    public int OnViewExit_AnimMove_TypeValue;
    [HideInInspector]
    public int OnViewExit_AnimScale_TypeValue;
    [HideInInspector]
    public int OnViewExit_AnimAlpha_TypeValue;
    [HideInInspector]
    public int OnViewExit_AnimAngle_TypeValue;

    [HideInInspector]
    public int OnInfSwitchEnter_AnimMove_TypeValue;
    [HideInInspector]
    public int OnInfSwitchEnter_AnimScale_TypeValue;
    [HideInInspector]
    public int OnInfSwitchEnter_AnimAlpha_TypeValue;
    [HideInInspector]
    public int OnInfSwitchEnter_AnimAngle_TypeValue;

    [HideInInspector]
    public int OnInfSwitchExit_AnimMove_TypeValue;
    [HideInInspector]
    public int OnInfSwitchExit_AnimScale_TypeValue;
    [HideInInspector]
    public int OnInfSwitchExit_AnimAlpha_TypeValue;
    [HideInInspector]
    public int OnInfSwitchExit_AnimAngle_TypeValue;
    /// <summary>
    /// On a new component, move X and Y, angle X and Z and scale start locked, which leaves only
    /// move Z and angle Y unlocked.
    /// </summary>
    [HideInInspector]
    public bool LockMoveX = true;
    [HideInInspector]
    public bool LockMoveY = true;
    [HideInInspector]
    public bool LockMoveZ;
    [HideInInspector]
    public bool LockAngleX = true;
    [HideInInspector]
    public bool LockAngleY;
    [HideInInspector]
    public bool LockAngleZ = true;
    [HideInInspector]
    public bool LockScale = true;
}

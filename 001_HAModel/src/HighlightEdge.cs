/*
 * Shows a single shared outline around whichever poster the pointer is over, and parks it out of
 * view when the pointer leaves. Three outline transforms are looked up once from the EPGView's
 * "Horizontal" and "Vertical" children and kept in static fields, so every instance shares them.
 * In Start, each instance picks one of them by its PosterCom style. Showing reparents that outline
 * under this poster and applies position, rotation and scale. Hiding moves it under this poster
 * again, but far above it, instead of deactivating it.
 */
using UnityEngine;

public class HighlightEdge : PointerHandlerComponentBase
{
    [SerializeField]
    private bool needHighLightEdge = true;
    /// <summary>
    /// Set in Start to one of the three shared static outlines. It stays null when
    /// needHighLightEdge is false or the style matches no case, and then show and hide do nothing.
    /// </summary>
    private Transform highLightEdgeObj;
    private readonly Vector3 HighLightEdgeShowPos = new Vector3(0.0f, -0.02f, 0.0f);
    private readonly Vector3 HighLightEdgeShowScale = new Vector3(1.03f, 1.03f, 1.03f);
    /// <summary>
    /// Applied only to the bottom styles. It turns the outline 180 degrees around Y so it faces the
    /// other way from the top styles.
    /// </summary>
    private readonly Vector3 HighLightEdgeTopAndBottomDeltaAngle = new Vector3(0, -180, 0);

    /// <summary>
    /// Hiding moves the outline 100 units above its parent rather than turning it off, so the
    /// shared object stays active.
    /// </summary>
    private readonly Vector3 HighLightEdgeHidePos = new Vector3(0, 100, 0);

    /// <summary>
    /// Static, so all posters reuse the same outline objects. Because showing reparents the object,
    /// only one poster can hold a given outline at a time.
    /// </summary>
    private static Transform horizontalMiddleHighLightEdgeObj = null;
    private static Transform horizontalTopAndBottomHighLightEdgeObj = null;
    private static Transform verticalHighLightEdgeObj = null;

    private PosterCom.Style posterStyle;
    protected override void Start()
    {
        // Requires a PosterCom on the same GameObject. Style is read once, so a later style change
        // is not seen.
        posterStyle = GetComponent<PosterCom>().PosterStyle;
        if (needHighLightEdge)
        {
            CacheHighLightEdgeObj();
            InitHighLightObj();
        }
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        ShowHighLightEdge();
    }


    protected override void OnExit()
    {
        base.OnExit();
        HideHighLightEdge();
    }

    private static void CacheHighLightEdgeObj()
    {
        // Only the first instance to run searches the scene. All three fields are filled together,
        // so checking one of them is enough.
        if (horizontalMiddleHighLightEdgeObj == null)
        {

            GameObject epgViewHorizonal = FindObjectOfType<EPGView>().transform.Find("Horizontal").gameObject;
            horizontalMiddleHighLightEdgeObj = Tools.FindNotNull(epgViewHorizonal.transform, "HighlightEdge_Horizontal");
            horizontalTopAndBottomHighLightEdgeObj = Tools.FindNotNull(epgViewHorizonal.transform, "HighlightEdge_HorizontalT_B");

            verticalHighLightEdgeObj = Tools.FindNotNull(FindObjectOfType<EPGView>().transform.Find("Vertical"), "HighlightEdge_Vertical");
        }
    }

    private void InitHighLightObj()
    {
        switch (posterStyle)
        {
            case PosterCom.Style.VerticalTop:
            case PosterCom.Style.VerticalBottom:
                highLightEdgeObj = verticalHighLightEdgeObj;
                break;
            case PosterCom.Style.HorizontalMiddle:
                highLightEdgeObj = horizontalMiddleHighLightEdgeObj;
                break;
            case PosterCom.Style.HorizontalTop:
            case PosterCom.Style.HorizontalBottom:
                highLightEdgeObj = horizontalTopAndBottomHighLightEdgeObj;
                break;
            default:
                VRLogger.LogError("Error style is:" + posterStyle, null);
                break;
        }
    }

    private void HideHighLightEdge()
    {
        SetHighLightEdge(transform, HighLightEdgeHidePos, Vector3.zero, Vector3.one);
    }

    private void ShowHighLightEdge()
    {
        Vector3 angle = Vector3.zero;
        // VerticalBottom and HorizontalBottom get the 180 degree Y turn. Other styles use zero
        // rotation.
        if (posterStyle == PosterCom.Style.VerticalBottom || posterStyle == PosterCom.Style.HorizontalBottom)
        {
            angle = HighLightEdgeTopAndBottomDeltaAngle;
        }

        SetHighLightEdge(transform, HighLightEdgeShowPos, angle, HighLightEdgeShowScale);
    }

    private void SetHighLightEdge(Transform parent, Vector3 pos, Vector3 angle, Vector3 scale)
    {
        // Null when no outline was chosen in Start, so hover has no visible effect for that
        // poster.
        if (highLightEdgeObj != null)
        {
            highLightEdgeObj.parent = parent;
            highLightEdgeObj.localPosition = pos;
            highLightEdgeObj.localEulerAngles = angle;
            highLightEdgeObj.localScale = scale;
        }
    }
}

/*
 * Turns EventSystem pointer events into overridable OnClick, OnEnter and OnExit hooks, and keeps
 * hover in isHovered. A click is dropped while HWTweenEngine.HasFrontGroundTweenRunning returns
 * true. EnterState and NormalState tween the transform over 0.2 s, either to 1.1 scale at z -20 or
 * back to unit scale at z 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class PointerHandlerComponentBase : ComponentBase, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    /// <summary>
    /// OnEnter sets this and OnExit clears it, so overrides of those must call base to keep it
    /// accurate.
    /// </summary>
    protected bool isHovered = false;

    private Vector3 enterLocalScale = Vector3.one;
    protected const float SCALE_NUM = 1.1f;
    protected const float ZAXIS_MOVE = -20;
    protected const float ANIM_TIME = 0.2f;
    protected float dv = 0.2f;
    protected float dw = 0.3f;
    protected float imageAlpha_NormalValue = 0.5f;
    protected float imageAlpha_HoverValue = 1f;
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected virtual void OnClick()
    {
    }

    protected virtual void OnEnter()
    {
        isHovered = true;
    }

    protected virtual void OnExit()
    {
        isHovered = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Returning here skips OnClick, which also skips AudioComponent's click sound.
        if (HWTweenEngine.HasFrontGroundTweenRunning())
        {
            return;
        }

        OnClick();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnEnter();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnExit();
    }

    public virtual void EnterState()
    {
        transform.LocalScaleTo(ANIM_TIME, Vector3.one * SCALE_NUM);
        // x and y come from the current position, so only depth is animated.
        Vector3 v = new Vector3(transform.localPosition.x, transform.localPosition.y,ZAXIS_MOVE);
        transform.LocalPositionTo(ANIM_TIME, v);
    }

    public virtual void NormalState()
    {
        transform.LocalScaleTo(ANIM_TIME, Vector3.one);
        Vector3 v = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        transform.LocalPositionTo(ANIM_TIME, v);
    }
}

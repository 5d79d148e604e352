/*
 * Moves a Transform's localPosition from the value read at construction to an absolute end or by a
 * relative delta. Each frame the value is written through the virtual Update, which a subclass can
 * override to apply it differently. Recover writes back the position captured at construction.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalPositionTween : HWTween
{
    #region member variable ================================

    private Transform target;

    private Vector3 originValue;
    private Vector3 startValue;
    private Vector3 endValue;
    private Vector3 deltaValue;

    #endregion

    #region constructor ================================

    public LocalPositionTween(Transform transform, float duration, Vector3 tweenValue, bool isDelta = false) : base(duration)
    {
        tweenType = TweenType.LocalPosition;
        target = transform;

        // The origin is read at construction, not on the first frame, so a position change in
        // between is overwritten when Play writes the captured start plus progress.
        originValue = transform.localPosition;

        startValue = originValue;
        if (isDelta)
        {
            deltaValue = tweenValue;
            endValue = startValue + deltaValue;
        }
        else
        {
            endValue = tweenValue;
            deltaValue = tweenValue - startValue;
        }
    }

    #endregion

    public Vector3 GetStartValue()
    {
        return startValue;
    }

    public Vector3 GetDeltaValue()
    {
        return deltaValue;
    }

    public virtual void Update(Vector3 pos)
    {
        // Unity's null test is also true for a destroyed Transform. Stop then unregisters the
        // tween instead of letting it throw every frame.
        if (target == null)
        {
            Stop();
            return;
        }
        target.localPosition = pos;
    }

    public override void Recover()
    {
        Update(originValue);
    }

    public override void Play()
    {
        // From (0,0,0) to (0,0,−0.1) at percent 0.5, the written z is −0.1 × curve(0.5).
        Vector3 value = GetStartValue() + GetDeltaValue() * AnimCurve.Instance.GetCurveValueAtTime(GetAnimCurvesType(), GetTweenPercent());
        Update(value);
    }

    public override string ToString()
    {
        // Includes the live localPosition so a log shows any difference from the computed values.
        var str = base.ToString()+ $" originValue [{originValue.ToString()}] startValue[{startValue.ToString()}] endValue[{endValue.ToString()}] deltaValue[{deltaValue.ToString()}] localPosition[{target.localPosition.ToString()}]";
        return str;
    }
}

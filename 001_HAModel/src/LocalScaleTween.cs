/*
 * Scales a Transform's localScale from the value read at construction to an absolute or relative
 * end. Each frame it writes start + delta × curve(percent) through the virtual Update, and Recover
 * restores the captured scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalScaleTween : HWTween
{
    #region member variable ================================

    private Transform target;

    private Vector3 originValue;
    private Vector3 startValue;
    private Vector3 endValue;
    private Vector3 deltaValue;

    #endregion

    #region constructor ================================

    public LocalScaleTween(Transform transform, float duration, Vector3 tweenValue, bool isDelta = false) : base(duration)
    {
        tweenType = TweenType.LocalScale;
        target = transform;

        originValue = transform.localScale;

        startValue = originValue;
        if (isDelta)
        {
            deltaValue = tweenValue;
            endValue = startValue + deltaValue;
        }
        else
        {
            endValue = tweenValue;
            // From a scale of (1,1,1) to (1.2,1.2,1.2), the delta is (0.2,0.2,0.2).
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

    public virtual void Update(Vector3 scale)
    {
        // A destroyed or null Transform unregisters the tween through Stop instead of throwing.
        if (target == null)
        {
            Stop();
            return;
        }
        target.localScale = scale;
    }

    public override void Recover()
    {
        Update(originValue);
    }

    public override void Play()
    {
        // Each axis moves by its own delta with the same curve value, so a uniform start and end
        // stay uniform throughout.
        Vector3 value = GetStartValue() + GetDeltaValue() * AnimCurve.Instance.GetCurveValueAtTime(GetAnimCurvesType(), GetTweenPercent());
        Update(value);
    }
}

/*
 * Rotates a Transform, or its parent when rotateByOrigin is set, by interpolating localEulerAngles
 * component by component from a start value to start + delta. The first constructor takes either
 * an absolute end or a delta from the current angles. The second offsets the start from the
 * current angles, and OnStart snaps to that offset before the first Play. Recover restores the
 * angles read at construction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AngleTween : HWTween
{
    #region membber variable ================================

    private Transform target;
    private bool rotateByOrigin;

    private Vector3 originValue;
    private Vector3 startValue;
    private Vector3 endValue;
    private Vector3 deltaValue;

    #endregion

    #region constructor ================================
    
    public AngleTween(Transform transform, float duration, Vector3 value, bool isDelta = false, bool rotateByOrigin = false) : base(duration)
    {
        tweenType = TweenType.Angle;
        this.rotateByOrigin = rotateByOrigin;
        
        if(rotateByOrigin)
        {
            //通过target的parent旋转，目前只有3DUI有用到
            target = transform.parent;
        }
        else
        {
            target = transform;
        }

        // Unity reports Euler angles in the 0–360 range, so an absolute end is reached by plain
        // subtraction. A current angle of 350 with an end of 10 gives a delta of −340, which turns
        // the long way round.
        originValue = target.localEulerAngles;
        
        startValue = target.localEulerAngles;

        if (isDelta)
        {
            deltaValue = value;
            endValue = startValue + deltaValue;
        }
        else
        {
            endValue = value;
            deltaValue = endValue - startValue;
        }
    }
    
    public AngleTween(Transform transform, float duration, Vector3 startDeltaValue, Vector3 deltaValue, bool rotateByOrigin = false) : base(duration)
    {
        tweenType = TweenType.Angle;
        this.rotateByOrigin = rotateByOrigin;
        
        if(rotateByOrigin)
        {
            //通过target的parent旋转，目前只有3DUI有用到
            target = transform.parent;
        }
        else
        {
            target = transform;
        }

        originValue = target.localEulerAngles;
        
        // Example: a current y of 0, a startDelta y of 30 and a delta y of −30 jump the target to
        // 30, then turn it back to 0.
        startValue =  target.localEulerAngles + startDeltaValue;
        this.deltaValue = deltaValue;
        endValue = startValue + this.deltaValue;
    }

    #endregion
    
    public override void OnStart()
    {
        base.OnStart();
        
        // This is only true when the start was offset from the origin, so the jump to the offset
        // start happens once, on the first frame.
        if (!originValue.Equals(startValue))
        {
            Update(startValue);
        }
    }

    public Vector3 GetStartValue()
    {
        return startValue;
    }

    public Vector3 GetDeltaValue()
    {
        return deltaValue;
    }

    public void Update(Vector3 eulerAngles)
    {
        if (target == null)
        {
            Stop();
            return;
        }
        
        // Setting the angles directly means there is no shortest-path blending, because each
        // component moves linearly by its own delta.
        target.localEulerAngles = eulerAngles;
    }

    public override void Recover()
    {
        Update(originValue);
    }

    public override void Play()
    {
        Vector3 value = GetStartValue() + GetDeltaValue() * AnimCurve.Instance.GetCurveValueAtTime(GetAnimCurvesType(), GetTweenPercent());
        Update(value);
    }
}

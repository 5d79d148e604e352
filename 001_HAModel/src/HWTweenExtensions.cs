/*
 * Entry points that create a tween of the matching kind, which captures the target's current value
 * in its constructor. Each one registers the tween with HWTweenEngine straight away and returns it
 * for chaining. Settings chained in the same expression, such as SetDelayTime or SetOnEnd, are
 * applied before the engine's Update can step the tween, so they hold from its first frame.
 */
using UnityEngine;
using UnityEngine.UI;

public static class HWTweenExtensions
{

    #region 透明度
    public static AlphaTween AlphaTo(this PosterGrid target, float duration, float endValue)
    {
        // Fades a PosterGrid's title alpha rather than a Unity colour.
        AlphaTween tween = new AlphaTween(target, duration, endValue);
        HWTweenEngine.AddTween(tween);
        return tween;
    }
    
    /// <summary>
    /// 透明度
    /// </summary>
    public static AlphaTween AlphaTo(this Image target, float duration, float endValue)
    {
        AlphaTween tween = new AlphaTween(target, duration, endValue);
        HWTweenEngine.AddTween(tween);
        return tween;
    }
    
    /// <summary>
    /// 透明度
    /// </summary>
    public static AlphaTween AlphaTo(this Text target, float duration, float endValue)
    {
        AlphaTween tween = new AlphaTween(target, duration, endValue);
        HWTweenEngine.AddTween(tween);
        return tween;
    }

    /// <summary>
    /// 透明度
    /// </summary>
    public static AlphaTween AlphaTo(this Material target, float duration, float endValue)
    {
        // The material must expose the shader float property that MaterialAlphaTweenTarget reads
        // and writes.
        AlphaTween tween = new AlphaTween(target, duration, endValue);
        HWTweenEngine.AddTween(tween);
        return tween;
    }
    
    /// <summary>
    /// 透明度
    /// </summary>
    public static AlphaTween AlphaTo(this CanvasGroup target, float duration, float endValue)
    {
        AlphaTween tween = new AlphaTween(target, duration, endValue);
        HWTweenEngine.AddTween(tween);
        return tween;
    }

    #endregion

    #region 角度

    /// <summary>
    /// 角度
    /// rotateByOrigin 圆心与target中心是否重合
    /// </summary>
    public static AngleTween AngleTo(this Transform target, float duration, Vector3 endValue, bool rotateByOrigin)
    {
        // The end is absolute. With rotateByOrigin set, the parent of the target is rotated
        // instead of the target itself.
        AngleTween tween = new AngleTween(target, duration, endValue, false, rotateByOrigin);
        HWTweenEngine.AddTween(tween);
        return tween;
    }

    public static AngleTween AngleStartDeltaThenDelta(this Transform target, float duration,  Vector3 startDeltaValue, Vector3 deltaValue, bool rotateByOrigin)
    {
        // Jumps first to the current angles plus startDeltaValue, then rotates by deltaValue from
        // there.
        AngleTween tween = new AngleTween(target, duration, startDeltaValue, deltaValue, rotateByOrigin);
        HWTweenEngine.AddTween(tween);
        return tween;
    }

    /// <summary>
    /// 角度
    /// rotateByOrigin 圆心与target中心是否重合
    /// </summary>
    public static AngleTween AngleDelta(this Transform target, float duration, Vector3 deltaValue, bool rotateByOrigin)
    {
        // The end is the current angles plus the delta, so a current y of 350 with a delta y of 20
        // ends at 370. This avoids the long-way turn an absolute end of 10 would cause.
        AngleTween tween = new AngleTween(target, duration, deltaValue, true, rotateByOrigin);
        HWTweenEngine.AddTween(tween);
        return tween;
    }
    
    #endregion

    #region 局部位置


    /// <summary>
    /// 局部位置
    /// </summary>
    public static LocalPositionTween LocalPositionTo(this Transform target, float duration, Vector3 endValue)
    {
        // The end is absolute: a local position of (1,0,0) tweened to (0,0,2) ends at (0,0,2).
        LocalPositionTween tween = new LocalPositionTween(target, duration, endValue, false);
        HWTweenEngine.AddTween(tween);
        return tween;
    }
    
    /// <summary>
    /// 局部位置差
    /// </summary>
    public static LocalPositionTween LocalPositionDelta(this Transform target, float duration, Vector3 deltaValue)
    {
        // The end is relative: a local position of (1,0,0) with a delta of (0,0,2) ends at
        // (1,0,2).
        LocalPositionTween tween = new LocalPositionTween(target, duration, deltaValue, true);
        HWTweenEngine.AddTween(tween);
        return tween;
    }
    
    #endregion

    #region 局部缩放

    /// <summary>
    /// 局部缩放
    /// </summary>
    public static LocalScaleTween LocalScaleTo(this Transform target, float duration, Vector3 endValue)
    {
        // An absolute target scale, starting from the scale the transform has now.
        LocalScaleTween tween = new LocalScaleTween(target, duration, endValue, false);
        HWTweenEngine.AddTween(tween);
        return tween;
    }
    
    #endregion
   
}

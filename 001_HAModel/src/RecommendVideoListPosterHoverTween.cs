/*
 * Scales a poster uniformly to hoverScale on hover enter and back to one on exit, over a shared
 * duration using the default curve.
 */
using UnityEngine;
using UnityEngine.UI;

internal class RecommendVideoListPosterHoverTween : PosterHoverTween
{
    [Header("公共")]
    public float duration;
    
    [Header("进入hover状态")]
    public float hoverScale;
    
    public override HWTween OnHoverEnter(Transform poster)
    {
        base.OnHoverEnter(poster);
        // With a hoverScale of 1.2, the poster scales to (1.2,1.2,1.2) from whatever scale it has
        // now.
        return poster.LocalScaleTo(duration, Vector3.one*hoverScale);
    }
    
    public override HWTween OnHoverExit(Transform poster)
    {
        base.OnHoverExit(poster);
        return poster.LocalScaleTo(duration,Vector3.one);
    }
}

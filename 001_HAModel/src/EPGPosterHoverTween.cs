/*
 * An inspector-configured hover motion that moves a poster along its local z to enterHoverEndZ on
 * enter and to exitHoverEndZ on exit. Both moves share one duration and delay, and each has its
 * own curve. The tween is returned so the caller can chain onto it or keep track of it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EPGPosterHoverTween : PosterHoverTween
{
    [Header("公共")]
    public float duration;
    public float delay;
    
    [Header("进入hover状态")]
    public float enterHoverEndZ;
    public AnimCurvesType enterHoverAnimCurvesType;
  
    [Header("退出hover状态")]
    public float exitHoverEndZ;
    public AnimCurvesType exitHoverAnimCurvesType;
  
    public override HWTween OnHoverEnter(Transform poster)
    {
        base.OnHoverEnter(poster);
        // The end is absolute, so the poster's local x and y are animated to 0 along with z.
        return poster.LocalPositionTo(duration, new Vector3(0, 0, enterHoverEndZ))
            .SetDelayTime(delay)
            .SetAnimCurvesType(enterHoverAnimCurvesType);
    }
    
    public override HWTween OnHoverExit(Transform poster)
    {
        base.OnHoverExit(poster);
        return poster.LocalPositionTo(duration, new Vector3(0, 0, exitHoverEndZ))
            .SetDelayTime(delay)
            .SetAnimCurvesType(exitHoverAnimCurvesType);

    }
}

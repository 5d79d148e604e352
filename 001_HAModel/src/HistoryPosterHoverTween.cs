/*
 * Scales a hovered poster to `enterScale` over `during` when the pointer enters, and back to unit
 * scale when it leaves, after the base hover handling runs; each handler returns the tween it
 * started.
 */
using UnityEngine;

public class HistoryPosterHoverTween : PosterHoverTween
{

    [Header("动画持续时间")]
    [SerializeField]
    private float during;

    [Header("指针进入海报时,海报的缩放比例")]
    [SerializeField]
    private float enterScale;

    /// <summary>
    /// 指针进入
    /// </summary>
    public override HWTween OnHoverEnter(Transform poster)
    {
        base.OnHoverEnter(poster);
        return poster.LocalScaleTo(during, Vector3.one * enterScale);
    }

    /// <summary>
    /// 指针离开
    /// </summary>
    public override HWTween OnHoverExit(Transform poster)
    {
        base.OnHoverExit(poster);
        return poster.LocalScaleTo(during, Vector3.one);
    }
}

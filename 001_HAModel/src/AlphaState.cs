/// <summary>
/// 描述View的透明度Alpha状态。
/// alpha0：不是完全不可见，理论上是不可见的，但是Unity渲染上是可见的。
/// alpha1：完全可见
/// </summary>
public enum AlphaState
{
    /// <summary>
    /// The view may still be drawn at this value.
    /// </summary>
    Alpha0 = 0,
    Alpha1 = 1
}

/// <summary>
/// 动态Button的类型，根据不同的类型效果也不一样
/// </summary>
public enum DistanceButtonType
{
    /// <summary>
    /// The button's effect depends on which of these it uses.
    /// </summary>
    ButtonFar,
    ButtonMiddle,
    ButtonNear,
    ButtonFree
}

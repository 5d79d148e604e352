public enum TweenType
{
    /// <summary>
    /// None (0) is the default, meaning no tween.
    /// </summary>
    None,
    //透明度
    Alpha,
    //按钮旋转动画
    Angle,
    //移动
    LocalPosition,
    //缩放
    LocalScale
}

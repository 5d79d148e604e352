using UnityEngine;


/// <summary>
/// 播放视屏阶段枚举
/// </summary>
public enum PlayVideoType
{
    /// <summary>
    /// 加载中
    /// </summary>
    Loading,
    /// <summary>
    /// 视屏正在播放
    /// </summary>
    Play,
    /// <summary>
    /// 视频播放完毕
    /// </summary>
    EndPlay
}

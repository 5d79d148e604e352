/// <summary>
/// 各词条的显示方式
/// </summary>
public enum PosterListType
{
    /// <summary>
    /// The names describe the grid layout, for example TwoMulTwo is 2 x 2 and FiveMulTwo is 5 x 2.
    /// </summary>
    None = 0,
    TwoMulTwo = 1,
    ThreeMulThree = 2,
    FiveMulTwo = 3,
    OnePlusOnePlusTwo = 4,
    ThreePlusOne = 5
}

/// <summary>
/// 视频比例类型
/// </summary>
public enum ScreenType
{
    /// <summary>
    /// None (0) is the unset value; the real ratios start at 1.
    /// </summary>
    None = 0,
    //16:9
    Screen16_9 = 1,
    //2.35:1
    Screen235 = 2,
    //4:3
    Screen4_3 = 3

}

/// <summary>
/// 视频插帧优化设置类型
/// </summary>
public enum SetUpType
{
    //2D
    SetUpType2D = 0,
    //360
    SetUpType360 = 1
}

/// <summary>
/// 视频格式
/// </summary>
public enum VideoFormat
{

    /**
     * 2D平面
     */
    V_PLANE = 1,
    /**
     * 2D左右方向
     */
    V_PLANE_SBS = 2,
    /**
     * 2D上下方向
     */
    V_PLANE_TB = 3,
    /**
     * 全景视频
     */
    V_360 = 4,
    /**
     * 全景视频左右方向
     */
    V_360_SBS = 5,
    /**
     * 全景视频上下方向
     */
    V_360_TB = 6,
    /**
     * 180度视频
     */
    V_180 = 7,
    /**
     * 180度视频左右方向
     */
    V_180_SBS = 8,
    /**
     * 180度视频上下方向
     */
    V_180_TB = 9
};


// 视频播放模式模式
public enum VideoMode
{

    /** 普通2d视频模式 */
    Video2D = 0,

    /** 360全景视频模式 */
    Video360 = 1,

    /** 180度视频模式 */
    Video180 = 2

}

public enum PersonalCenterColumnType
{
    /// <summary>
    /// Used as tab indices, starting at 0.
    /// </summary>
    MyCollection = 0,
    HistoryRecord = 1,
    OffLineDownLoad = 2
}

public enum PersonalCenterSelectBtnType
{
    /// <summary>
    /// Two-state toggle for the select-all button.
    /// </summary>
    AllSelect = 0,
    CancelAllSelect = 1
}

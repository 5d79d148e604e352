/// <summary>
///     存储应用外部启动时信息  通过getStringExtra中获取的信息 存储在该静态类中
/// </summary>
public static class IntentData
{
    /// <summary>
    ///     是否来自界面内部跳转
    /// </summary>
    public static bool inSide;

    /// <summary>
    ///     内部字段 处理返回逻辑
    /// </summary>
    public static string needback;

    /// <summary>
    ///     从那个应用启动应用 应用商店：20160115     第三方应用：null
    /// </summary>
    public static string from;

    /// <summary>
    ///     应用渠道id
    /// </summary>
    public static string channelId;

    /// <summary>
    ///     跳转的页面 1：公告界面  2：播放界面 3：电视剧播放界面 4：栏目界面  5：二级详情页面  6：专区页面  7：一级菜单对应的栏目列表界面
    /// </summary>
    public static int toPath;

    /// <summary>
    ///     视频id
    /// </summary>
    public static string vodId;

    /// <summary>
    ///     电视剧id
    /// </summary>
    public static string episode;

    /// <summary>
    ///     index
    /// </summary>
    public static string index;

    /// <summary>
    ///     专区id
    /// </summary>
    public static string pageid;

    /// <summary>
    ///     栏目id
    /// </summary>
    public static string columnid;

    /// <summary>
    ///     专辑id
    /// </summary>
    public static string albumid;

    /// <summary>
    ///     海报item标识
    /// </summary>
    public static string itemid;

    /// <summary>
    ///     分类id
    /// </summary>
    public static string categoryid;

    /// <summary>
    ///     二级筛选界面需要确认显示的分类条目
    /// </summary>
    public static string filterid;
}

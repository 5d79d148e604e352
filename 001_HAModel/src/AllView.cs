/**
* 各View的唯一区别Id
*/
public enum AllView
{
    /** 空id */
    None = 0,
    /** 公告页 */
    NoticeView = 1,
    /** 用户协议页 */
    UserProtocolView = 2,
    /** 视频点播页 */
    EPGView = 3,
    /** 播放页 */
    PlayView = 4,
    /** 单行提示 */
    ToastView = 5,
    /** 关于页 */
    AboutView = 6,
    /** 个人中心界面 */
    PersonalCenterView = 7,
    /** 栏目详情页 */
    ColumnDetailView = 8,
    /** 筛选界面 */
    FilterView = 9,
    /** 用户权限弹窗 */
    UserAuthorityView = 10,
}

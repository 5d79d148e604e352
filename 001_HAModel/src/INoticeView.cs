/// <summary>
/// NoticeView as its presenter sees it. NoticeViewPresenter calls nothing on it: the notice is
/// driven through UIMgr and its own static members.
/// </summary>
public interface INoticeView
{
}

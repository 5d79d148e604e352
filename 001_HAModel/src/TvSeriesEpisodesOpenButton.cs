/*
 * Toggles the play view's TV series episode panel. A click first closes the setup panel if it is
 * showing, then closes the episode group if it is active or dispatches an event to open it. Open
 * and Close show or hide the button itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TvSeriesEpisodesOpenButton : CheckButtonBase
{
    protected override void OnClick()
    {
        base.OnClick();
        // Closing setup first keeps it from staying open beside the episode panel.
        if(((PlayView)UIMgr.Instance.GetViewBaseObj(AllView.PlayView)).mSetUpView.gameObject.activeSelf)
        {
            ((PlayView)UIMgr.Instance.GetViewBaseObj(AllView.PlayView)).mSetUpButton.Close();
        }
        OnClickBtnSwitchTvSeries();
    }

    /// <summary>
    /// 点击切换电视剧选集按钮事件
    /// </summary>
    private void OnClickBtnSwitchTvSeries()
    {
        bool IsShowTvSeriesPanel = ((PlayView)UIMgr.Instance.GetViewBaseObj(AllView.PlayView)).mTvSeriesEpisodesGroup.gameObject.activeSelf;
        if (IsShowTvSeriesPanel)
        {
            ((PlayView)UIMgr.Instance.GetViewBaseObj(AllView.PlayView)).mTvSeriesEpisodesGroup.CloseGroupView();
        }
        else
        {
            // Opening is left to whatever listens for this event.
            EventDispatcher.Instance.DispatchEvent(MyEventType.OnClickBtnOpenEpisodesPanel);
        }
    }
    public void Open()
    {
        this.gameObject.SetActive(true);
    }
    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}

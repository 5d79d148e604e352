/*
 * Pages through a series' episodes fifteen at a time and drives the episode panel.
 * TvseriesEpisodesGroupData turns the last episode index and the selected index into a current
 * page, inclusive 1-based ranges for this page and the next, and which page buttons are usable.
 * TvSeriesEpisodesGroup recomputes that data on open and on each page press, then pushes it into
 * the buttons, the episode grid and two range labels. Choosing an episode sends an analytics
 * event, reopens the play view and records the new selection.
 */
using UnityEngine;
using UnityEngine.UI;
using PluginsTools;

public class TvseriesEpisodesGroupData
{
    private const int EachPageNum = 15;

    private int curPageNum = 0;

    private int maxPageNum = 0;

    private int curSelectDramaNum;
    public int CurSelectDramaNum
    {
        get { return curSelectDramaNum; }
        set { curSelectDramaNum = value; }
    }

    /// <summary>
    /// Holds the last 0-based episode index, not the count; SetSeriesDramaMaxNum stores the count
    /// minus one.
    /// </summary>
    private int tvSeriesDramaMaxNum = 0;
    public int TvSeriesDramaMaxNum
    {
        get { return tvSeriesDramaMaxNum; }
        set
        {
            tvSeriesDramaMaxNum = value;
        }
    }

    public int PageStrLeftBegin
    {
        get;
        private set;
    }

    public int PageStrLeftEnd
    {
        get;
        private set;
    }

    public int PageStrRightBegin
    {
        get;
        private set;
    }

    public int PageStrRightEnd
    {
        get;
        private set;
    }

    public bool PageStrLeftActive
    {
        get;
        private set;
    }

    public bool PageStrRightActive
    {
        get;
        private set;
    }

    public string PageStrLeft
    {
        get;
        private set;
    }

    public string PageStrRight
    {
        get;
        private set;
    }

    public void UpdateTvSeriesData()
    {
        // Pages come from 0-based indices. With 20 episodes the last index is 19, so maxPageNum is
        // 1, and a selection of 17 opens page 1.
        curPageNum = curSelectDramaNum / EachPageNum;
        maxPageNum = tvSeriesDramaMaxNum / EachPageNum;
        UpdateTvseriesPageTextData();
    }

    public void SetTvSeriesPageData(bool isTvSeriesBtnClickRight)
    {
        // Moves one page forward or back, clamped between 0 and maxPageNum, then rebuilds the
        // ranges.
        if (isTvSeriesBtnClickRight)
        {
            curPageNum = curPageNum + 1 <= maxPageNum ? ++curPageNum : curPageNum;
        }
        else
        {
            curPageNum = curPageNum - 1 <= 0 ? 0 : --curPageNum;
        }
        UpdateTvseriesPageTextData();
    }

    private void UpdateTvseriesPageTextData()
    {
        // On the last page only back can be usable, and only when there is more than one page. On
        // other pages forward is usable, and back is usable past page 0.
        if (maxPageNum == curPageNum)
        {
            PageStrLeftActive = maxPageNum > 0;
            PageStrRightActive = false;
        }
        else
        {
            PageStrLeftActive = curPageNum > 0;
            PageStrRightActive = true;
        }

        PageStrLeftBegin = curPageNum * EachPageNum + 1;
        // The end is clamped to the episode count. With 20 episodes on page 1, begin is 16, and
        // because 30 exceeds 19 the end becomes 20. With a single page the label is empty.
        PageStrLeftEnd = ((curPageNum + 1) * EachPageNum) > tvSeriesDramaMaxNum ? tvSeriesDramaMaxNum + 1 : (curPageNum + 1) * EachPageNum;
        PageStrLeft = maxPageNum == 0 ? string.Empty : PageStrLeftBegin + "-" + PageStrLeftEnd;

        // Next page's range. On page 0 of 20 episodes it is 16 to 20. On the last page begin is 0
        // and the label stays empty because forward is inactive.
        PageStrRightBegin = ((curPageNum + 1) * EachPageNum) > tvSeriesDramaMaxNum ? 0 : (curPageNum + 1) * EachPageNum + 1;
        PageStrRightEnd = ((curPageNum + 2) * EachPageNum) > tvSeriesDramaMaxNum ? tvSeriesDramaMaxNum + 1 : (curPageNum + 2) * EachPageNum;
        PageStrRight = PageStrRightActive ? PageStrRightBegin + "-" + PageStrRightEnd : string.Empty;
    }
}

public class TvSeriesEpisodesGroup : ComponentBase
{
    public TvseriesEpisodesGroupData groupData;

    public GameObject tvSeriesBaseGroup;

    [SerializeField]
    private LeftTvSeriesBtn leftTv;
    [SerializeField]
    private RightTvseriesBtn rightTv;

    [SerializeField]
    private TvSeriesEpisodes tvSeriesEpisodes;

    [SerializeField]
    private TvSeriesEpisodesCloseBtn tvSeriesEpisodesClose;

    [SerializeField]
    private Text leftNumText;

    [SerializeField]
    private Text rightNumText;

    private readonly float initScale = 0.8f;
    private readonly float animScale = 0.5f;
    private readonly float animTime = 0.3f;

    private LanroVel.VolumeInfo[] volumeInfos;

    protected override void Awake()
    {
        base.Awake();
        groupData = new TvseriesEpisodesGroupData();
        // Handlers are set in Awake so TvSeriesEpisodes, which copies its item handler in Start,
        // already sees it. Both page buttons share one handler that takes a direction flag.
        InitActionHandler();
    }

    private void InitActionHandler()
    {
        tvSeriesEpisodes.OnClickItemHandler = TvSeriesEpisodesOnClickItemHandler;
        tvSeriesEpisodesClose.OnClickCloseHandler = TvSeriesEpisodesCloseGroupViewHandler;
        leftTv.OnClickPageBtnHandler = TvseriesBtnOnClickPageHandler;
        rightTv.OnClickPageBtnHandler = TvseriesBtnOnClickPageHandler;
    }

    protected override void Start()
    {
        base.Start();
        IntelligenceLightManager.instance.HideCinemaUIAction += CloseGroupView;
    }

    public void SetSeriesDramaMaxNum(int tvSeriesDramaMaxNum)
    {
        // int.MinValue is taken as no episodes and stored as 0. Any other count becomes the last
        // index, so 20 becomes 19.
        int realMaxNum = tvSeriesDramaMaxNum == int.MinValue ? 0 : tvSeriesDramaMaxNum - 1;
        groupData.TvSeriesDramaMaxNum = realMaxNum;
    }

    public void OpenGroupView(LanroVel.VolumeInfo[] volumeInfos)
    {
        this.volumeInfos = volumeInfos;
        OpenGroupView();
    }

    public void OpenGroupView()
    {
        gameObject.SetActive(true);
        AnimationOpen();
        // Page data must be recomputed from the current selection before the UI refresh reads its
        // ranges.
        groupData.UpdateTvSeriesData();
        UpdateTvSeriesData();
    }

    public void CloseGroupView()
    {
        VRLogger.Log("[TvSeriesEpisodesGroup]:CloseGroupView");
        // An inactive panel is only logged, so AnimationClose and its back-handler pop run only
        // for an open panel.
        if (gameObject.activeSelf)
        {
            AnimationClose();
        }
        else
        {
            VRLogger.Log("[TvSeriesEpisodesGroup]:tvseriesepisodes was closed.");
        }
    }

    private void UpdateTvSeriesData()
    {
        UpdateTvSeriesBtnAlive();
        UpdateTvSeriesEpisodes();
        UpdateTvSeriesText();
    }

    private void UpdateTvSeriesBtnAlive()
    {
        // With a single page both buttons are hidden. Otherwise both are shown, and one that
        // cannot move is greyed and stops taking raycasts.
        if (!groupData.PageStrLeftActive && !groupData.PageStrRightActive)
        {
            leftTv.gameObject.SetActive(false);
            rightTv.gameObject.SetActive(false);
        }
        else
        {
            leftTv.gameObject.SetActive(true);
            rightTv.gameObject.SetActive(true);
            if (groupData.PageStrLeftActive)
            {
                leftTv.SetBtnNormal();
            }
            else
            {
                leftTv.SetBtnGrey();
            }

            if (groupData.PageStrRightActive)
            {
                rightTv.SetBtnNormal();
            }
            else
            {
                rightTv.SetBtnGrey();
            }
        }
    }

    private void UpdateTvSeriesEpisodes()
    {
        tvSeriesEpisodes.UpdateTvSeriesEpisodesText(
            groupData.PageStrLeftBegin,
            groupData.PageStrLeftEnd,
            volumeInfos,
            groupData.CurSelectDramaNum);

        tvSeriesEpisodes.UpdateTvSeriesPayFlag(groupData.PageStrLeftBegin, groupData.PageStrLeftEnd, volumeInfos);
    }

    private void UpdateTvSeriesText()
    {
        leftNumText.text = groupData.PageStrLeft;
        rightNumText.text = groupData.PageStrRight;
    }

    private void AnimationOpen()
    {
        EventDispatcher.Instance.DispatchEvent(MyEventType.TVScreenReturnBtnRaycastTarget, new BoolEventParam(false));
        // AnimationClose becomes the back-button handler, so the back key closes the panel;
        // AnimationClose pops it again, so the two stay paired.
        PluginsHvrInputManager.PushRegisterOnBack(AnimationClose);
        transform.localScale = Vector3.one * animScale;
        transform.GetComponent<CanvasGroup>().alpha = 0f;
        transform.LocalScaleTo(animTime, Vector3.one * initScale);
        transform.GetComponent<CanvasGroup>().AlphaTo(animTime, 1);
    }

    private void AnimationClose()
    {
        EventDispatcher.Instance.DispatchEvent(MyEventType.TVScreenReturnBtnRaycastTarget, new BoolEventParam(true));
        PluginsHvrInputManager.PopUnRegisterOnBack(AnimationClose);
        transform.localScale = Vector3.one * initScale;
        transform.GetComponent<CanvasGroup>().alpha = 1f;
        // The object is deactivated only when the shrink tween ends, so the panel stays active
        // through the close animation.
        transform.LocalScaleTo(animTime, Vector3.one * animScale).SetOnEnd(() =>
        {
            gameObject.SetActive(false);
        });
        transform.GetComponent<CanvasGroup>().AlphaTo(animTime, 0);
    }

    private void TvseriesBtnOnClickPageHandler(bool isTvSeriesBtnClickRight)
    {
        // Audio is decided before the page changes, so the active flags still describe the page
        // being left.
        PlayAudio(isTvSeriesBtnClickRight);
        groupData.SetTvSeriesPageData(isTvSeriesBtnClickRight);
        UpdateTvSeriesData();
    }

    private void PlayAudio(bool isTvSeriesBtnClickRight)
    {
        // No sound plays when the requested direction is unavailable, such as forward on the last
        // page.
        if (isTvSeriesBtnClickRight && !groupData.PageStrRightActive)
        {
            VRLogger.Log("[TvSeriesEpisodesGroup]:PlayAudio,right button is disactive.");
            return;
        }
        else
        {
            if (!isTvSeriesBtnClickRight && !groupData.PageStrLeftActive)
            {
                VRLogger.Log("[TvSeriesEpisodesGroup]:PlayAudio,left button is disactive.");
                return;
            }
        }
        AudioMgr.Instance.PlayAudio(AudioMgr.Instance.acSwitch1);
    }

    private void TvSeriesEpisodesOnClickItemHandler(int tvSeriesDramaData)
    {
        // tvSeriesDramaData is the 0-based episode index stored in the clicked item, used directly
        // as an index into volumeInfos.
        VRLogger.LogDebug("{Info} srcID = " + volumeInfos[tvSeriesDramaData].volumeId);
        VRLogger.LogDebug("{Info} actionValue = " + volumeInfos[tvSeriesDramaData].volumeIndex);

        var ajObj = new HAModel.V005DetailPageClick(
            volumeInfos[tvSeriesDramaData].volumeId, volumeInfos[tvSeriesDramaData].volumeIndex.ToString(), HAHelper.CurPlaySourceType).AjObj;
        VRLogger.Log("HA : v005ClickEvent finish");
        HACaller.CallAnalyticsEvent(ajObj);

        EventDispatcher.Instance.DispatchEvent(MyEventType.TheNext);

        // The play view is closed and reopened. The selection and the content-change and
        // ignore-bookmark flags are set only after the reopen completes.
        UIMgr.Instance.CloseView(AllView.PlayView, () =>
        {
            UIMgr.Instance.OpenView(AllView.PlayView, null, () =>
            {
                EventDispatcher.Instance.DispatchEvent(MyEventType.SetContentChangeFlag, new BoolEventParam(true));
                groupData.CurSelectDramaNum = tvSeriesDramaData;
                EventDispatcher.Instance.DispatchEvent(MyEventType.SetIsIgnoreBookmark, new BoolEventParam(true));
            });
        });
    }

    private void TvSeriesEpisodesCloseGroupViewHandler()
    {
        CloseGroupView();
    }
}

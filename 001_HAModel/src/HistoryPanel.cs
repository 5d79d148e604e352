/*
 * Shows up to three play-history entries in fixed child slots under `list`, and offers a clear-all
 * action. Awake wires and hides the clean button, then makes sure at least three child items exist
 * by cloning the first child. UpdateData stores the incoming data and caps the number of entries
 * shown at three. With no entries it only resets every item's layout; otherwise InitData gives
 * each slot its entry, or null. Clearing asks for confirmation first, then dispatches the clear
 * and refresh events.
 */
using System;
using PluginsTools;
using UnityEngine;

public class HistoryPanel : ComponentBase
{
    [SerializeField]
    private Transform list;

    [SerializeField]
    private HistoryCleanBtn cleanBtn;

    [SerializeField]
    private PosterHoverTween hoverTween;

    private HistoryPanelData historyPanelData;

    private const string TAG = "[HistoryPanel]:";
    /// <summary>
    /// Number of entries actually shown, always between 0 and DefaultItemNum; InitData gives data
    /// to slots below it and null to the rest.
    /// </summary>
    private int showDataNum = 0;
    private readonly int DefaultItemNum = 3;

    protected override void Awake()
    {
        base.Awake();
        cleanBtn.OnClickHandler = OnClickBtnToClean;
        // The button is wired here but hidden, and nothing in this class shows it again.
        cleanBtn.gameObject.SetActive(false);
        Init();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    public override void Init()
    {
        base.Init();
        InitItem();
    }

    /// <summary>
    /// 更新界面数据
    /// </summary>
    public void UpdateData(HistoryPanelData data)
    {
        gameObject.SetActive(true);
        this.historyPanelData = data;
        if (historyPanelData == null || historyPanelData.videolistData == null || historyPanelData.videolistData.Count == 0)
        {
            showDataNum = 0;
            ResetLayout();
        }
        else
        {
            // With five history entries this gives 3; with two it gives 2, so the third slot
            // receives null in InitData.
            showDataNum = Mathf.Min(historyPanelData.videolistData.Count, DefaultItemNum);
            InitData();
        }

        VRLogger.Log(TAG + "UpdateData: showDataNum = " + showDataNum);
    }

    /// <summary>
    /// 根据播放历史数据数目来初始化用于显示的视频组件
    /// </summary>
    private void InitItem()
    {
        int childCount = list.childCount;
        // `list` must already hold at least one child, because it serves as the template for every
        // clone.
        if (childCount < DefaultItemNum)
        {
            // The branch only runs when childCount is below DefaultItemNum, so the difference is
            // positive. With one child, addChildNum is 2, giving three children in total.
            int addChildNum = Mathf.Abs(DefaultItemNum - childCount);
            list.GetChild(0).gameObject.SetActive(true);
            //第一项数据显示
            for (int index = 0; index < addChildNum; index++)
            {
                // Each clone copies the first child, so it carries the HistoryItem component that
                // InitData and ResetLayout look up.
                GameObject item = Instantiate(list.GetChild(0).gameObject);
                AssetLoadMgr.GetInstance().ResetViewPos(item, list);
                item.SetActive(true);
            }
            ResetLayout();
        }
        else
        {
            VRLogger.Log(TAG + "InitItem:don't need creat new hitoryItem.");
        }
    }

    /// <summary>
    /// 初始化视频数据
    /// </summary>
    private void InitData()
    {
        // Loops over all DefaultItemNum slots, not just showDataNum, so slots without data receive
        // null. This relies on InitItem having created at least three children.
        for (int index = 0; index < DefaultItemNum; index++)
        {
            AggregationPlayHistory aggravatingPlayHistory = index < showDataNum ? historyPanelData.videolistData[index] : null;
            list.GetChild(index).GetComponent<HistoryItem>().UpdateHistoryItem(aggravatingPlayHistory, hoverTween, historyPanelData.OnClickBtnToPlayVideo);
        }
    }

    private void OnClickBtnToClean()
    {
        // Nothing is cleared here; ConfirmClearHistoryData runs only as the notice's confirm
        // callback.
        Utils.HistoryDataClearNotcie(ConfirmClearHistoryData, StringResource.Get("ClearHistoryConfirm"));
    }

    private void ConfirmClearHistoryData()
    {
        VRLogger.Log("[HistoryCleanBtn]:ConfirmClearHistoryData.");
        // The clear event is dispatched before the panel-update event.
        EventDispatcher.Instance.DispatchEvent(MyEventType.ClearAllHistoryData);
        EventDispatcher.Instance.DispatchEvent(MyEventType.UpdateHistoryPanel);
    }

    /// <summary>
    /// 重置Layout，解决视频缩略图遮挡问题
    /// </summary>
    public void ResetLayout()
    {
        VRLogger.Log(TAG + "ResetLayout.");
        // Covers every child, including any beyond the three data slots.
        for (int i = 0; i < list.childCount; i++)
        {
            list.GetChild(i).GetComponent<HistoryItem>().ResetLayout();
        }
    }
}

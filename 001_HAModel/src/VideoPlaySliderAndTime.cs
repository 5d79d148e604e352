/*
 * Drives a video progress slider with current and total time labels, a buffered-range fill and a
 * tooltip that shows the time under the pointer. While enabled, SetCache polls the player once a
 * second for the position and the buffer, but leaves the position alone during a drag. Update
 * moves the hover tooltip and watches for the confirm button being released. Pressing and dragging
 * only change the shown time; the seek and the V007PlayControl event, which carries the from and
 * to labels, happen in OnPointerUp. Init must run first, because CanNotGetTime treats a total
 * label of "00:00:00" as not ready. All times are in milliseconds.
 */
using HAModel;
using HVRCORE;
using PluginsTools;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 视频播放进度条和时间管理组件。
/// </summary>
public class VideoPlaySliderAndTime : AudioComponent, IPointerDownHandler, IDragHandler
{
    /// <summary>
    /// 进度条背景点击区域。
    /// </summary>
    private Empty4Raycast raycastTarget;
    /// <summary>
    /// 鼠标按下时，在进度条上的位置百分比。
    /// </summary>
    private float clickPercentage;
    /// <summary>
    /// 当前时间，单位：毫秒。
    /// </summary>
    private float currentTime;
    /// <summary>
    /// 当前时间文本。
    /// </summary>
    private Text currentTimeText;
    /// <summary>
    /// 播放器播放时间进度百分比。
    /// </summary>
    private float percentage;
    /// <summary>
    /// 视频总时间。
    /// </summary>
    private float totalTime;
    /// <summary>
    /// 视频总时间文本。
    /// </summary>
    private Text totalTimeText;
    /// <summary>
    /// 视频进度条。
    /// </summary>
    private Slider videoProgressBar;
    /// <summary>
    /// 视频缓存条。
    /// </summary>
    private Image cache;
    /// <summary>
    /// 开始拖动或点击进度条。
    /// </summary>
    private bool startDrag;
    /// <summary>
    /// 播放器当前状态。
    /// </summary>
    private MediaPlayerBase.PlayerState playerState;
    /// <summary>
    /// V007数据结构体。
    /// </summary>
    private PlayControlStruct v007Struct;

    /// <summary>
    /// 时间显示时的位置。
    /// </summary>
    private RectTransform rectTransform;
    /// <summary>
    /// 指示器停在的时间。
    /// </summary>
    private Text pointerTime;
    /// <summary>
    /// 长时间显示。
    /// </summary>
    private GameObject longToast;
    /// <summary>
    /// 短时间显示。
    /// </summary>
    private GameObject shortToast;
    /// <summary>
    /// Must be assigned before Awake, which looks up onEnterTime, longToast and shortToast under
    /// it.
    /// </summary>
    public Transform PonterTimeParent;


    /// <summary>
    /// 是否展示指针时间。
    /// </summary>
    private bool showPointerTime;
    /// <summary>
    /// 输入消息数据。
    /// </summary>
    private PointerEventData eventData;

    /// <summary>
    /// Holds the label from before a refresh, so a warning can be logged when the shown second has
    /// not moved.
    /// </summary>
    private string lastScenodTime;
    /// <summary>
    /// 播放一进度条处理。
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        // The position is read only when the player is playing or paused and the total time is
        // known; otherwise the label keeps its last text.
        if (!CanNotGetTime())
        {
            currentTime = PluginsVideoPlayerManager.OnGetCurrentPosition();
            CalCurrentVideoTime();
        }

        // Polls now and then every second; OnDisable cancels it by the same method name.
        InvokeRepeating("SetCache", 0, 1);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        CancelInvoke("SetCache");
        // Hides the tooltip so that it is not still showing when the object is enabled again.
        OnExit();
    }

    /// <summary>
    /// 初始化播放器进度条。
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        currentTimeText = Tools.FindNotNull(transform.parent, "currTime").GetComponent<Text>();
        videoProgressBar = GetComponent<Slider>();
        totalTimeText = Tools.FindNotNull(transform.parent, "totalTime").GetComponent<Text>();
        cache = Tools.FindNotNull(videoProgressBar.transform, "Cache").GetComponent<Image>();
        raycastTarget = Tools.FindNotNull(transform, "BG").GetComponent<Empty4Raycast>();
        // Clicks on the background stay off until Init turns them on; OnVideoCompletion turns them
        // off again.
        raycastTarget.raycastTarget = false;
        rectTransform = GetComponent<RectTransform>();
        pointerTime = PonterTimeParent.Find("onEnterTime").GetComponent<Text>();
        longToast = PonterTimeParent.Find("longToast").gameObject;
        shortToast = PonterTimeParent.Find("shortToast").gameObject;
        PonterTimeParent.gameObject.SetActive(false);
    }

    void Update()
    {
        if (CanNotGetTime())
        {
            return;
        }
        UpdateOnPointerUp();
        UpdateHoverPosition();
    }

    public void ResetTime()
    {
        currentTime = 0;
        // Putting the total back to "00:00:00" makes CanNotGetTime return true, which stops
        // polling until Init runs again.
        currentTimeText.text = "00:00:00";
        totalTimeText.text = "00:00:00";
        videoProgressBar.value = 0;
        cache.fillAmount = 0;
    }

    public override void Init()
    {
        totalTime = PluginsVideoPlayerManager.OnGetDuration();

        // Duration in ms is truncated to whole seconds, e.g. 3725000 ms gives 3725 s, shown as
        // 01:02:05.
        TimeSpan tmp = new TimeSpan(0, 0, 0, (int)(totalTime * 0.001f));
        totalTimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", tmp.Hours, tmp.Minutes, tmp.Seconds);
        raycastTarget.raycastTarget = true;
    }

    private void PercentagePos()
    {
        lastScenodTime = currentTimeText.text;
        currentTime = PluginsVideoPlayerManager.OnGetCurrentPosition();
        CalCurrentVideoTime();
        if (currentTimeText.text == lastScenodTime)
        {
            VRLogger.LogWarning("<HVRPlayer>:time is not chaning! : current state is" + playerState + ",time is" + lastScenodTime);
        }

        // Durations under one second give 0, which also keeps a zero total from being used as a
        // divisor.
        if (totalTime < 1000f)
        {
            percentage = 0;
        }
        else
        {
            percentage = currentTime / totalTime;
        }
        // Keeps the slider at full when the position passes the duration.
        if (percentage >= 1f)
        {
            percentage = 1;
        }
        videoProgressBar.value = percentage;
    }

    private void SetCache()
    {
        if (CanNotGetTime())
        {
            return;
        }
        if (!startDrag)
        {
            //移动条过程中不能设置当前时间，否则滑块会卡住
            PercentagePos();
        }
        // A null or empty buffer string leaves the fill as it was.
        if (string.IsNullOrEmpty(PluginsVideoPlayerManager.GetBufferPercent()))
        {
            return;
        }
        // The buffer value is added to the position in ms, e.g. (5000 + 20000) / 100000 fills
        // 0.25. float.Parse throws on text it cannot parse.
        cache.fillAmount = (float.Parse(PluginsVideoPlayerManager.GetBufferPercent()) + PluginsVideoPlayerManager.OnGetCurrentPosition()) / totalTime;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Stores the time shown before the press as the "from" value of the event sent on release.
        v007Struct.from = currentTimeText.text;
        VRLogger.Log("<Slider>:seek from:" + currentTime);
        startDrag = true;
        clickPercentage = videoProgressBar.value;
        // E.g. a value of 0.25 with a total of 100000 ms shows 00:00:25.
        currentTime = clickPercentage * totalTime;
        CalCurrentVideoTime();
        VRLogger.Log("<Slider>:prepare seek:" + currentTime);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Only the label follows the drag; no seek is made until release.
        clickPercentage = videoProgressBar.value;
        currentTime = clickPercentage * totalTime;
        CalCurrentVideoTime();
    }

    /// <summary>
    /// Called from UpdateOnPointerUp, which polls the confirm button, not by a pointer-up event.
    /// </summary>
    public void OnPointerUp()
    {
        clickPercentage = videoProgressBar.value;
        currentTime = clickPercentage * totalTime;
        startDrag = false;
        // 鼠标离开进度条，恢复进度条控制
        PluginsVideoPlayerManager.OnSeek((int)(clickPercentage * PluginsVideoPlayerManager.OnGetDuration()));
        // The "to" value is the label as set during the drag.
        v007Struct.SetParams(V007V018Action.Progress, null, currentTimeText.text);
        EventDispatcher.Instance.DispatchEvent(MyEventType.V007PlayControl, new ObjectEventParam(v007Struct));
        VRLogger.Log("<Slider>:do seek to:" + currentTime);
    }

    /// <summary>
    /// 将表示当前时间的浮点数currentTime转化为00：00：00的字符串显示，并显示出来。
    /// </summary>
    private void CalCurrentVideoTime()
    {
        // Clamps to the total, and a negative total gives 0.
        if (currentTime > totalTime)
        {
            currentTime = totalTime;
            currentTime = currentTime > 0 ? currentTime : 0;
        }
        // Fractions of a second are dropped.
        TimeSpan tmp = new TimeSpan(0, 0, 0, (int)(currentTime * 0.001f));
        currentTimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", tmp.Hours, tmp.Minutes, tmp.Seconds);
        if (currentTimeText.text == "00:00:-03")
        {
            VRLogger.Log(Time.deltaTime.ToString());
        }
    }

    /// <summary>
    /// 目标视频播放结束后的产生的相应内容。
    /// </summary>
    public void OnVideoCompletion()
    {
        // Shows the end state and blocks clicks until Init is called again.
        videoProgressBar.value = 1;
        currentTimeText.text = totalTimeText.text;
        raycastTarget.raycastTarget = false;
    }

    /// <summary>
    /// Also refreshes playerState, which the log lines use. Returns true when the labels are
    /// missing, the object is inactive, Init has not set a total, or the player is neither playing
    /// nor paused.
    /// </summary>
    public bool CanNotGetTime()
    {
        playerState = PluginsVideoPlayerManager.GetPlayerState();
        if (totalTimeText == null || !gameObject.activeInHierarchy || totalTimeText.text == "00:00:00")
        {
            VRLogger.LogWarning("<HVRPlayer>:cannot get currentPostion and current state is :" + playerState);
            return true;
        }
        if (playerState != MediaPlayerBase.PlayerState.Playing && playerState != MediaPlayerBase.PlayerState.Pause)
        {
            VRLogger.LogWarning("<HVRPlayer>:cannot get currentPostion,becasue current state is :" + playerState);
            return true;
        }
        return false;
    }

    #region 点击进度条时展示时间
    protected override void OnEnter()
    {
        base.OnEnter();
        // Read by UpdateHoverPosition every frame to show or hide the tooltip.
        showPointerTime = true;
    }

    protected override void OnExit()
    {
        base.OnExit();
        showPointerTime = false;
        PonterTimeParent.gameObject.SetActive(false);
    }

    public void UpdateHoverPosition()
    {
        if (!showPointerTime)
        {
            // pointerTime follows the active state of its parent, which is the object toggled
            // here.
            if (pointerTime.gameObject.activeInHierarchy)
            {
                PonterTimeParent.gameObject.SetActive(false);
            }
            return;
        }
        else
        {
            if (!pointerTime.gameObject.activeInHierarchy)
            {
                PonterTimeParent.gameObject.SetActive(true);
            }
        }

        // The pointer state comes from the VR controller input module each frame.
        eventData = VRControllerInputModule.FindInputModule().GetCurrentEventData();

        // Hides the tooltip when the ray hits something other than the entered object.
        if (eventData.pointerCurrentRaycast.gameObject != eventData.pointerEnter)
        {
            PonterTimeParent.gameObject.SetActive(false);
            return;
        }

        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.enterEventCamera, out localPoint);

        // Only x follows the pointer; the tooltip stays at its own height.
        PonterTimeParent.localPosition = new Vector3(localPoint.x, PonterTimeParent.localPosition.y, PonterTimeParent.localPosition.z);

        // Moves the origin to the left edge, e.g. with width 400 and a centred pivot, x 100
        // becomes 300, so the factor is 0.75.
        localPoint -= rectTransform.rect.position;

        float factor = Mathf.Clamp01(localPoint.x / rectTransform.rect.size.x);

        // E.g. a factor of 0.75 with 100000 ms gives 75000 ms, shown in the short form as 01:15.
        float currentHoverTime = factor * totalTime;
        if (currentHoverTime > totalTime)
        {
            currentHoverTime = totalTime;
            currentHoverTime = currentHoverTime > 0 ? currentHoverTime : 0;
        }
        TimeSpan tmp = new TimeSpan(0, 0, 0, (int)(currentHoverTime * 0.001f));
        // HH:MM:SS uses the long toast; under an hour, MM:SS uses the short one.
        if (tmp.Hours > 0)
        {
            pointerTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}",  tmp.Hours, tmp.Minutes, tmp.Seconds);
            longToast.SetActive(true);
            shortToast.SetActive(false);
        }
        else
        {
            pointerTime.text = string.Format("{0:D2}:{1:D2}",  tmp.Minutes, tmp.Seconds);
            longToast.SetActive(false);
            shortToast.SetActive(true);
        }
        if (pointerTime.text == "00:00:-03")
        {
            VRLogger.Log(Time.deltaTime.ToString());
        }
    }

    private void UpdateOnPointerUp()
    {
        //处理点击放在进度条上后，点击物体后移出，number再回到进度条上。
        if (startDrag && !PluginsHvrInputManager.IsButtonConfirmDown() && !PluginsHvrInputManager.IsButtonConfirmPressed())
        {
            OnPointerUp();
        }
    }

    #endregion
}

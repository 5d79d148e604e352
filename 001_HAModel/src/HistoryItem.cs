/*
 * Drives one cell of the play-history list. UpdateHistoryItem takes a record, a hover tween and a
 * play callback, and then shows one of three things: an empty-state text, an off-shelf or unknown
 * entry with the default poster, or a title, progress text and downloaded poster. Posters load
 * through one ImageDownloadTask at a time, and starting a new download or clearing the cell stops
 * listening to the old one, so a late image cannot land on a different record. Hover and click
 * react only while a record is set, and a click on off-shelf content shows a toast instead of
 * calling back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HistoryItem : AudioComponent, ImageDownloadListener
{
    private const string TAG = "[HistoryItem]:";
    /// <summary>
    /// 海报图
    /// </summary>
    [SerializeField]
    private RawImage image;
    /// <summary>
    /// 标题
    /// </summary>
    [SerializeField]
    private Text titleTxt;
    /// <summary>
    /// 进度
    /// </summary>
    [SerializeField]
    private Text processTxt;
    [SerializeField]
    private HistoryDeleteBtn delBtn;
    [SerializeField]
    private UITexture uiTexture;
    [SerializeField]
    private Text notHaveHistoryText;
    [SerializeField]
    private Transform haveHistoryTra;
    /// <summary>
    /// At most one download is tracked; StopPosterDownloadTask stops it and clears the field.
    /// </summary>
    private ImageDownloadTask imageDownloadTask;
    [SerializeField]
    private Image noImage;
    private PosterHoverTween tween;

    [SerializeField]
    private GameObject downFlag;
    [SerializeField]
    private Text downText;

    /// <summary>
    /// 历史记录数据
    /// </summary>
    private AggregationPlayHistory data;
    /// <summary>
    /// 点击播放回调
    /// </summary>
    private Action<object> OnClickBtnPlayVideo;
    /// <summary>
    /// item中Alpha透明图
    /// </summary>
    private Image alphaImage;
    /// <summary>
    /// Alpha of the cell background when not hovered; Alpha_Hover is used while the pointer is over
    /// the cell.
    /// </summary>
    private readonly float Alpha_NoHover = 0.2f;
    private readonly float Alpha_Hover = 0.3f;

    protected override void Awake()
    {
        base.Awake();
        // Background Image on the same GameObject whose alpha changes on hover; OnEnter and OnExit
        // need it to be set here.
        alphaImage = GetComponent<Image>();
        delBtn.gameObject.SetActive(false);
        downText.text = StringResource.Get("DownMovieMarker");
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Init();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Calling OnExit on disable restores the non-hover alpha and tween, so a cell hidden while
        // hovered does not reappear highlighted.
        OnExit();
    }

    protected override void OnClick()
    {
        // Empty cells have no data or callback, so a click on them does nothing, including the
        // base click handling.
        if (OnClickBtnPlayVideo != null && data != null)
        {
            base.OnClick();
            // Off-shelf content is not passed to the callback; the user gets a toast instead.
            if (data.GetIsDown())
            {
                ToastView.ShowToast(StringResource.Get("ContentAlreadyDown"));
                return;
            }
            OnClickBtnPlayVideo(this.data);
        }
    }

    protected override void OnEnter()
    {
        if (tween != null && data != null)
        {
            base.OnEnter();
            tween.OnHoverEnter(this.transform);
            //add alpha
            alphaImage.color = new Color(alphaImage.color.r, alphaImage.color.g,
                       alphaImage.color.b, Alpha_Hover);
        }
    }

    protected override void OnExit()
    {
        base.OnExit();
        // base.OnExit runs every time, but the tween and alpha are only reset for a filled cell.
        if (tween != null && data != null)
        {
            tween.OnHoverExit(this.transform);
            alphaImage.color = new Color(alphaImage.color.r, alphaImage.color.g,
                    alphaImage.color.b, Alpha_NoHover);
        }
    }

    public void OnComplete(Texture2D texture)
    {
        VRLogger.Log("[HistoryItem]: LoadLocalImage Success.");
        // The poster goes to uiTexture, and the noImage placeholder is hidden once a texture
        // arrives.
        this.uiTexture.mainTexture = texture;
        this.noImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// UpdatePosterDownloadTask subscribes this overload to ActionUrlTex.
    /// </summary>
    public void OnComplete(string url, Texture texture2D)
    {
        VRLogger.Log("[HistoryItem]: LoadLocalImage Success.");
        this.uiTexture.mainTexture = (Texture2D)texture2D;
        this.noImage.gameObject.SetActive(false);
    }

    public void OnImageDownloadFailed()
    {
        VRLogger.Log("[HistoryItem]: LoadLocalImage failed.");
        SetDefaultIcon();
    }

    private void SetDefaultIcon()
    {
        this.uiTexture.mainTexture = UIMgr.Instance.DefaultTexture;
        this.noImage.gameObject.SetActive(true);
    }

    public void UpdateHistoryItem(AggregationPlayHistory historyRecord,
            PosterHoverTween posterHoverTween, Action<object> action)
    {
        // A null record turns the cell into the empty state and drops the record, tween and
        // callback, so hover and click stop reacting.
        if (historyRecord == null)
        {
            //显示暂无记录
            this.haveHistoryTra.gameObject.SetActive(false);
            this.notHaveHistoryText.gameObject.SetActive(true);
            notHaveHistoryText.text = StringResource.Get("NotHaveHisoryRecord");
            data = null;
            tween = null;
            this.OnClickBtnPlayVideo = null;
            SetDownFlag(false);
            StopPosterDownloadTask();
            return;
        }

        // The default poster is shown only when the content changes, so updating the same vodId
        // keeps the poster already on screen until a new one loads.
        if (data == null || data.vodId != historyRecord.vodId)
        {
            SetDefaultIcon();
        }
        data = historyRecord;
        tween = posterHoverTween;
        //海报图，当显示海报图片时再加载，这样可以挡一部分数据
        this.OnClickBtnPlayVideo = action;

        haveHistoryTra.gameObject.SetActive(true);
        notHaveHistoryText.gameObject.SetActive(false);

        // Off shelf takes priority over everything else: the title shows as unknown whatever
        // vodName holds, and no poster is fetched.
        if (data.GetIsDown())
        {
            SetDownFlag(true);
            StopPosterDownloadTask();
            // 影片内容未知
            UpdateTitle(StringResource.Get("UnknownContent"));
            StringTools.SetText(processTxt,
                    HistoryLogic.GetExceptionPlayTimeStr(data.progressTime));

            //设置图片，作为未知影片的海报
            SetDefaultIcon();
        }
        else
        {
            SetDownFlag(false);
            UpdateTitle(data.GetVodName());

            // Without a name the progress uses the fallback formatter and the default poster
            // stays, with no download started.
            if (data.IsUnknown())
            {
                StopPosterDownloadTask();
                StringTools.SetText(processTxt,
                    HistoryLogic.GetExceptionPlayTimeStr(data.progressTime));

                //设置图片，作为未知影片的海报
                SetDefaultIcon();
            }
            else
            {
                // A poster is requested only in this branch, for filled, on-shelf records that
                // have a name.
                StringTools.SetText(processTxt, GetProcessText(historyRecord));
                UpdatePosterDownloadTask(data.GetVodInfo());
            }
        }
    }

    private string GetProcessText(AggregationPlayHistory historyRecord)
    {
        return HistoryLogic.GetProcessText(
                historyRecord.GetVodInfo(),
                historyRecord.volumeId,
                historyRecord.progressTime);
    }

    private void UpdateTitle(string title)
    {
        if (this.titleTxt == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(title))
        {
            this.titleTxt.text = StringResource.Get("UnknownContent");
        }
        else
        {
            StringTools.SetText(this.titleTxt, title);
        }
    }

    /// <summary>
    /// 清楚数据
    /// </summary>
    private void CleanData()
    {
        this.titleTxt.text = string.Empty;
        StringTools.SetText(processTxt, string.Empty);
        this.image.texture = UIMgr.Instance.DefaultTexture;
        this.noImage.gameObject.SetActive(true);
        data = null;
        StopPosterDownloadTask();
    }

    public void ResetLayout()
    {
        VRLogger.Log("[HistoryItem]:ResetLayout.");
        CleanData();
        // CleanData has just set data to null, so this always hides the record view and shows the
        // empty-state text.
        haveHistoryTra.gameObject.SetActive(this.data != null);
        notHaveHistoryText.gameObject.SetActive(this.data == null);
    }

    /// <summary>
    /// 刷新图片显示
    /// </summary>
    /// <param name="vodInfo"></param>
    private void UpdatePosterDownloadTask(LanroVel.VodInfo vodInfo)
    {
        VRLogger.Log("[HistoryItem]:UpdatePosterDownloadTask.");
        // With no picture the previous poster, or the default from SetDefaultIcon, stays visible,
        // and an earlier download no longer replaces it.
        if (vodInfo == null || vodInfo.picture == null)
        {
            VRLogger.Log("[HistoryItem]:UpdatePosterDownloadTask，vodInfo picture is null.");
            StopPosterDownloadTask();
            return;
        }
        string url = vodInfo.picture.GetSmallestTitlePosterUrl();

        // Stops listening to the previous task before replacing it, so its late completion cannot
        // overwrite the new poster.
        if (imageDownloadTask != null)
        {
            imageDownloadTask.StopListen();
        }
        imageDownloadTask = ImagePools.Instance.LoadImage(url, 0, 0);

        // A null task from the pool is treated as a failed download and shows the default icon.
        if (imageDownloadTask != null)
        {
            imageDownloadTask.ActionUrlTex += OnComplete;
        }
        else
        {
            OnImageDownloadFailed();
        }
    }

    private void SetDownFlag(bool isShow)
    {
        downFlag.SetActive(isShow);
    }

    private void StopPosterDownloadTask()
    {
        if (imageDownloadTask != null)
        {
            imageDownloadTask.StopListen();
            imageDownloadTask = null;
        }
    }
}

/*
 * Shows one poster tile in a personal-center list, holding either a collection entry or a
 * play-history entry chosen by the item type in its PersonalPosterItemData. SetData stores the
 * data and applies edit or normal mode from the static isEditorState flag. SetDataByType then
 * fills the names, tag marker, progress slider and down marker and starts a poster download whose
 * callback sets the texture. Hover expands a bottom info panel and scales the poster forward
 * unless edit mode is on, and per-type hooks hide and restore the history slider around that.
 * Edit-mode selection lives in a static list of data objects shared by every instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PersonalPosterItem : ToggleItem, ImageDownloadListener
{
    public Text NameText;
    public GameObject Poster;
    public Image VipMarker;
    public Text VipText;

    public GameObject BtmInfo;
    public Text BtmInfoNameText;
    public Text BtmInfoBriefText;

    public Text EpisodeScoreText;

    public Image DefaultIcon;

    public CheckBoxCom CheckBox;

    public Slider historyProcessSlider;

    public GameObject DownMarker;

    public Text DownText;

    private Vector2 initBtmInfoSize;

    private int BTM_INFO_BRIEF_TEXT_FONT_SIZE = 12;

    /// <summary>
    /// Static, so ConfirmEditor or CancelEditor on any one item switches edit mode for every item,
    /// including items bound later through SetData.
    /// </summary>
    private static bool isEditorState = false;
    /// <summary>
    /// Holds the last requested download, so its callback can be detached when the poster changes
    /// and its url can be released in OnDestroy.
    /// </summary>
    private ImageDownloadTask imageDownloadTask;

    private PersonalPosterItemData curPosterData;

    public PersonalPosterItemData CurPosterData
    {
        get
        {
            // Logs an error on null but still returns null, so callers must check the result.
            if (curPosterData == null)
            {
                VRLogger.LogError("[PersonalPosterItem]: curPosterData is null");
                return null;
            }

            return curPosterData;
        }
    }

    /// <summary>
    /// Selection is decided by membership of the data object, not by the item instance, so an item
    /// rebound to data that is already selected shows as checked again.
    /// </summary>
    private static List<PersonalPosterItemData> selectedPosterArray = new List<PersonalPosterItemData>();

    /// <summary>
    /// These hooks run at the end of EnterState and ExitState. SetData resets them, and only the
    /// history path sets them.
    /// </summary>
    private Action enterFloatWindowAction;

    private Action exitFloatWindowAction;

    private readonly string TAG = "[PersonalPosterItem]";

    #region Init

    protected override void Awake()
    {
        base.Awake();
        // Captured once so that ExitState and OnDisable can restore the panel after EnterState
        // shrinks it.
        initBtmInfoSize = BtmInfo.transform.GetComponent<RectTransform>().sizeDelta;
        BtmInfoBriefText.fontSize = BTM_INFO_BRIEF_TEXT_FONT_SIZE;
    }

    public override void SetData(PageItemData data)
    {
        base.SetData(data);
        if (data == null)
        {
            VRLogger.Log(TAG + "data is null.");
            return;
        }

        curPosterData = data.ItemData as PersonalPosterItemData;
        // The hooks are cleared before SetDataByType runs, so an item reused for a collection
        // entry no longer hides a slider the way its earlier history data did.
        enterFloatWindowAction = null;
        exitFloatWindowAction = null;

        // In edit mode the checkbox state is rebuilt from the shared list. Otherwise CancelEditor
        // hides the checkbox and clears both IsSelected and the data's isSelected flag.
        if (isEditorState)
        {
            UpdateEditorPosterData();
        }
        else
        {
            CancelEditor();
        }

        SetDataByType();
    }

    public override void ClearData()
    {
        base.ClearData();
        curPosterData = null;
        // With isHovered false, the early return in OnDisable, which needs isHovered, cannot skip
        // the layout reset.
        isHovered = false;
    }

    #endregion

    #region Event

    protected override void OnClick()
    {
        // base.OnClick is not called here, and the click sound plays only when a handler is
        // attached.
        if (OnClickHandler != null)
        {
            OnClickHandler(this, Data);
            AudioMgr.Instance.PlayAudio(AudioMgr.Instance.acClick1);
        }
    }

    protected override void OnEnter()
    {
        base.OnEnter();

        // In edit mode, or with no data bound, hover runs only the base behaviour and the info
        // panel stays hidden.
        if (Data != null && !isEditorState)
        {
            EnterState();
        }
    }

    protected override void OnExit()
    {
        base.OnExit();

        if (Data != null && !isEditorState)
        {
            ExitState();
        }
    }

    protected override void OnDisable()
    {
        // The method returns early only for an item that is hovered yet has no data. In every
        // other case the hover layout is reset at once with zero-length tweens, so a re-enabled
        // item starts out collapsed.
        if (Data == null && isHovered)
        {
            return;
        }

        BtmInfo.GetComponent<CanvasGroup>().alpha = 0;
        BtmInfo.SetActive(false);
        EpisodeScoreText.gameObject.SetActive(false);
        BtmInfo.transform.localScale = Vector3.one;
        BtmInfo.GetComponent<RectTransform>().sizeDelta = initBtmInfoSize;
        BtmInfo.transform.localPosition = new Vector3(BtmInfo.transform.localPosition.x,
            BtmInfo.transform.localPosition.y, 0);
        Poster.transform.LocalScaleTo(0, Vector3.one);
        Vector3 vector3 = new Vector3(Poster.transform.localPosition.x, Poster.transform.localPosition.y, 0);
        Poster.transform.LocalPositionTo(0, vector3);
    }

    private void OnDestroy()
    {
        if (imageDownloadTask != null)
        {
            // Releases the pool entry for the url of the most recent download task.
            ImagePools.Instance.releaseImage(this.imageDownloadTask.Url);
        }
    }

    #endregion

    #region State

    private bool IsNulItemData()
    {
        if (curPosterData == null || curPosterData.itemData == null)
        {
            return true;
        }
        return false;
    }

    [Obsolete("外部设置选中状态请用SetSelected()")]
    public override void SetSelected(bool fireEvent)
    {
        if (fireEvent && OnClickHandler != null)
        {
            OnClickHandler(this, Data);
        }

        // This overload leaves selectedPosterArray untouched; the parameterless SetSelected adds
        // the data to it.
        IsSelected = true;
        SelectState();
    }


    public void SetSelected()
    {
        SetSelected(false);
        // List.Add does not check for duplicates, so selecting the same data twice stores it
        // twice, and each DeSelect removes only one occurrence.
        selectedPosterArray.Add(curPosterData);
    }

    public override void SelectState()
    {
        base.SelectState();
        CheckBox.Select();
        if (curPosterData != null)
        {
            // The data object's flag is kept in step with the checkbox so that the selection
            // survives the item being rebound.
            curPosterData.isSelected = true;
        }
    }

    public override void DeSelect()
    {
        base.DeSelect();
        // Removing data that is not in the list leaves the list unchanged.
        selectedPosterArray.Remove(curPosterData);
    }

    public override void NormalState()
    {
        base.NormalState();
        CheckBox.DeSelect();

        if (curPosterData != null)
        {
            curPosterData.isSelected = false;
        }
    }

    private void EnterState()
    {
        VRLogger.LogDebug(TAG + " EnterState  ");
        NameText.gameObject.SetActive(false);
        // The panel jumps straight to the hover scale and offset, while the poster tweens there
        // over AnimationTime.
        BtmInfo.transform.localScale = Vector3.one * AnimationToScale;
        BtmInfo.transform.localPosition = new Vector3(BtmInfo.transform.localPosition.x,
            BtmInfo.transform.localPosition.y, AnimationToOffset);
        BtmInfo.SetActive(true);
        // BtmInfo is now active, so the current name is reapplied through the StringTools.SetText
        // path of UpdateBtmInfoNameText.
        UpdateBtmInfoNameText(BtmInfoNameText.text);
        EpisodeScoreText.gameObject.SetActive(true);
        if (string.IsNullOrEmpty(BtmInfoBriefText.text))
        {
            // With no brief text, the panel shrinks to 60% of its captured height; for example, a
            // height of 100 becomes 60.
            BtmInfo.GetComponent<RectTransform>().sizeDelta = new Vector2(initBtmInfoSize.x, initBtmInfoSize.y * 0.6f);
        }
        
        BtmInfo.GetComponent<CanvasGroup>().alpha = 1;
        Poster.transform.LocalScaleTo(AnimationTime, Vector3.one * AnimationToScale);
        Vector3 vector3 = new Vector3(Poster.transform.localPosition.x, Poster.transform.localPosition.y, AnimationToOffset);
        Poster.transform.LocalPositionTo(AnimationTime, vector3);

        if (enterFloatWindowAction != null)
        {
            enterFloatWindowAction();
        }
    }

    private void ExitState()
    {
        VRLogger.LogDebug(TAG + " ExitState  ");
        NameText.gameObject.SetActive(true);
        BtmInfo.GetComponent<CanvasGroup>().alpha = 0;
        BtmInfo.SetActive(false);
        EpisodeScoreText.gameObject.SetActive(false);
        BtmInfo.transform.localScale = Vector3.one;
        // Restores the size captured in Awake, undoing the 60% shrink made for an empty brief
        // text.
        BtmInfo.GetComponent<RectTransform>().sizeDelta = initBtmInfoSize;
        BtmInfo.transform.localPosition = new Vector3(BtmInfo.transform.localPosition.x,
            BtmInfo.transform.localPosition.y, 0);
        Poster.transform.LocalScaleTo(AnimationTime, Vector3.one);
        Vector3 vector3 = new Vector3(Poster.transform.localPosition.x, Poster.transform.localPosition.y, 0);
        Poster.transform.LocalPositionTo(AnimationTime, vector3);

        if (exitFloatWindowAction != null)
        {
            exitFloatWindowAction();
        }
    }

    public void OnComplete(string url, Texture texture2D)
    {
        // This overload is the one attached to ActionUrlTex. A null texture is logged, and
        // SetTexture then shows the placeholder.
        if (texture2D == null)
        {
           VRLogger.LogError("PosterItem :OnComplete:texture2D==null");
        }
        SetTexture(texture2D);
    }

    public void OnComplete(Texture2D texture2D)
    {
        SetTexture(texture2D);
    }

    public void OnImageDownloadFailed()
    {
        // Calling SetTexture with no argument shows the placeholder icon in place of a poster.
        SetTexture();
    }

    #endregion
    
    private void SetDataByType()
    {
        // For OffLineDownLoad and any other type, no builder runs, so the name, poster and tag
        // keep whatever they showed before.
        switch (curPosterData.itemType)
        {
            case PersonalCenterColumnType.MyCollection:
                UpdateCollectionPoster();
                break;
            case PersonalCenterColumnType.HistoryRecord:
                UpdateHistoryPoster();
                break;
            case PersonalCenterColumnType.OffLineDownLoad:

                break;
            default:
                break;
        }
    }
    #region  历史记录---UpdateHistoryPoster

    /// <summary>
    /// 历史点位
    /// </summary>
    public void UpdateHistoryPoster()
    {
        AggregationPlayHistory historyData = curPosterData.itemData as AggregationPlayHistory;
        // DefaultLayout first blanks the poster, slider, tag, down flag and name, so every branch
        // below starts from an empty tile.
        DefaultLayout();

        if (historyData != null)
        {
            VRLogger.LogDebug("[PersonalPosterHistoryRecordItem]:UpdateHistoryPoster, curHistoryData = " +
                              historyData.ToString());
            // While the tile is hovered, the slider is hidden behind the info panel, and it comes
            // back on exit.
            enterFloatWindowAction = new Action(EnterFloatHistoryRecordAction);
            exitFloatWindowAction = new Action(ExitFloatHistoryRecordAction);
            //如果无效则另外关照
            if (historyData.GetIsDown())
            {
                UpdateDownMovie(historyData);
            }
            else
            {
                SetDownFlag(false);
                //部分文案需要更新
                StringTools.SetText(NameText, historyData.GetVodName());
                UpdateBtmInfoNameText(historyData.GetVodName());
                LanroVel.VodInfo vodInfo = historyData.GetVodInfo();
                //有海报
                if (vodInfo != null)
                {
                    // For an unknown entry, UpdatePlayHistoryProcess is called with no arguments,
                    // which passes playTime 0 and duration 0. The placeholder is shown instead of
                    // downloading the picture.
                    if (historyData.IsUnknown())
                    {
                        UpdateBtmInfoBriefText(HistoryLogic.GetExceptionPlayTimeStr(historyData.progressTime));
                        UpdatePlayHistoryProcess();
                        SetTag(vodInfo.picture);
                        SetTexture();
                    }
                    else
                    {
                        UpdateBtmInfoBriefText(HistoryLogic.GetProcessText(vodInfo, historyData.volumeId,
                            historyData.progressTime));
                        UpdatePlayHistoryProcess(vodInfo, historyData.volumeId, historyData.progressTime);
                        SetTag(vodInfo.picture);
                        UpdatePosterDownloadTask(vodInfo.picture);
                    }
                }
                else
                {
                    // vodInfo is null in this branch, so UpdatePlayHistoryProcess skips the
                    // duration lookup and passes a duration of 0.
                    UpdateBtmInfoBriefText(HistoryLogic.GetProcessText(vodInfo, historyData.volumeId,
                        historyData.progressTime));
                    UpdatePlayHistoryProcess(vodInfo, historyData.volumeId, historyData.progressTime);
                    SetTag(null);
                    UpdatePosterDownloadTask(null);
                    VRLogger.Log("[PersonalPosterHistoryRecordItem]: historyData vodInfo is null.");
                }
            }
        }
        else
        {
            VRLogger.Log("[PersonalPosterHistoryRecordItem]: historyData is null.");
        }
    }

    //默认的资源字段
    private void DefaultLayout()
    {
        // A null picture detaches any earlier download callback and shows the placeholder texture.
        UpdatePosterDownloadTask(null);
        historyProcessSlider.gameObject.SetActive(false);
        SetTag(null);
        SetDownFlag(false);
        //部分文案需要更新
        StringTools.SetText(NameText, "");
    }

    private void UpdatePlayHistoryProcess(LanroVel.VodInfo vodInfo = null, string volumId = "", int playTime = 0)
    {
        int durationSeconds = 0;
        if (vodInfo != null)
        {
            // The duration is looked up only when vodInfo is present; otherwise 0 seconds is
            // passed. The slider is shown whatever percentage comes back.
            durationSeconds = HistoryLogic.GetHistoryDuration(vodInfo, volumId);
        }

        float currentProcess = HistoryLogic.GetPlayProcessPrecent(playTime, durationSeconds);

        historyProcessSlider.value = currentProcess;
        historyProcessSlider.gameObject.SetActive(true);
    }

    private void UpdateDownMovie(AggregationPlayHistory historyData)
    {
        // Down content shows the UnknownContent string and no slider or tag. It still fetches the
        // poster when vodInfo exists; otherwise the placeholder from DefaultLayout stays.
        StringTools.SetText(NameText, StringResource.Get("UnknownContent"));
        UpdateBtmInfoNameText(StringResource.Get("UnknownContent"));
        UpdateBtmInfoBriefText(HistoryLogic.GetExceptionPlayTimeStr(historyData.progressTime));
        historyProcessSlider.gameObject.SetActive(false);
        SetTag(null);
        if (historyData.GetVodInfo() != null)
        {
            UpdatePosterDownloadTask(historyData.GetVodInfo().picture);
        }

        SetDownFlag(true);
    }


    private void EnterFloatHistoryRecordAction()
    {
        historyProcessSlider.gameObject.SetActive(false);
    }

    private void ExitFloatHistoryRecordAction()
    {
        // The slider comes back only for history data that is not down, which matches the cases
        // where UpdateHistoryPoster made it visible.
        if (!IsNulItemData())
        {
            AggregationPlayHistory historyData = curPosterData.itemData as AggregationPlayHistory;
            if (historyData != null && !historyData.GetIsDown())
            {
                historyProcessSlider.gameObject.SetActive(true);
            }
        }
    }

    #endregion

    #region 收藏点位

    /// <summary>
    /// 收藏点位
    /// </summary>
    public void UpdateCollectionPoster()
    {
        VRLogger.LogDebug(TAG + ":UpdateCollectionPoster");
        CollectionListInfo collectionListInfo = curPosterData.itemData as CollectionListInfo;
        // The poster is cleared first, so the placeholder stays unless a picture is found below.
        UpdatePosterDownloadTask(null);
        UpdateBtmInfoBriefText(string.Empty);

        //历史信息遮挡处理
        historyProcessSlider.gameObject.SetActive(false);
        //下架遮挡处理
        SetDownFlag(false);
        SetTag(null);
        if (collectionListInfo != null)
        {
            if (collectionListInfo.vodBriefInfo != null)
            {
                VRLogger.LogDebug(TAG + ":UpdateCollectionPoster, collectionListInfo : " +
                                  collectionListInfo.vodBriefInfo.vodName + " state:" + collectionListInfo.state
                                  + " VODID :" + collectionListInfo.vodBriefInfo.vodId);
            }

            // The down check runs before the vodBriefInfo check, so down content shows
            // UnknownContent even when it has a name.
            if (collectionListInfo.GetIsDown())
            {
                VRLogger.LogDebug(TAG + "UpdateCollectionPoster THIS VIDEO IS DOWN ");
                UpdateDownMovie(collectionListInfo);
            }
            else if (!collectionListInfo.IsNullVodBriefInfo())
            {
                VRLogger.LogDebug(TAG + "UpdateCollectionPoster vodBriefInfo is  not null");
                //名字上显示名字
                if (!string.IsNullOrEmpty(collectionListInfo.vodBriefInfo.vodName))
                {
                    VRLogger.LogDebug(TAG + "UpdateCollectionPoster vodBriefInfo vodName is not null");
                    StringTools.SetText(NameText, collectionListInfo.vodBriefInfo.vodName);
                    UpdateBtmInfoNameText(collectionListInfo.vodBriefInfo.vodName);
                }
                else
                {
                    //名字显示未知
                    StringTools.SetText(NameText, StringResource.Get("UnknownContent"));
                    UpdateBtmInfoNameText(StringResource.Get("UnknownContent"));
                }

                // With no picture, the placeholder set above remains and the tag stays hidden.
                if (collectionListInfo.vodBriefInfo.picture != null)
                {
                    UpdatePosterDownloadTask(collectionListInfo.vodBriefInfo.picture);
                    SetTag(collectionListInfo.vodBriefInfo.picture);
                }
                else
                {
                    VRLogger.LogDebug(TAG + "picture is null");
                }
            }
            else
            {
                // Without vodBriefInfo, the entry's own contentName is used as the title, falling
                // back to UnknownContent.
                if (!string.IsNullOrEmpty(collectionListInfo.contentName))
                {
                    VRLogger.LogDebug(TAG + "UpdateCollectionPoster contentName is not null");
                    StringTools.SetText(NameText, collectionListInfo.contentName);
                    UpdateBtmInfoNameText(collectionListInfo.contentName);
                }
                else
                {
                    VRLogger.LogDebug(TAG + " UpdateCollectionPoster content vodbriefinfo is null");
                    StringTools.SetText(NameText, StringResource.Get("UnknownContent"));
                    UpdateBtmInfoNameText(StringResource.Get("UnknownContent"));
                }
                VRLogger.LogDebug("UpdateCollectionPoster vodBriefInfo = NULL ");
            }

            //处理下架和和进入和退出有冲突
            if (isHovered && BtmInfoNameText.gameObject.activeSelf)
            {
              VRLogger.LogDebug(TAG + "UpdateCollectionPoster isHovered,and BtmInfoNameText is active ,set nametext disactive");
                // When data is rebound under a hovering pointer, the tile name is hidden so that
                // it matches the layout EnterState produced.
                NameText.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Unlike the history overload, this one leaves the slider and tag to its caller, which has
    /// already hidden them.
    /// </summary>
    private void UpdateDownMovie(CollectionListInfo collectionListInfo)
    {
        //部分文案需要更新
        StringTools.SetText(NameText, StringResource.Get("UnknownContent"));
        UpdateBtmInfoNameText(StringResource.Get("UnknownContent"));

        if (!collectionListInfo.IsNullVodBriefInfo())
        {
            UpdatePosterDownloadTask(collectionListInfo.vodBriefInfo.picture);
        }

        SetDownFlag(true);
    }

    #endregion

    public void ConfirmEditor()
    {
        CheckBox.gameObject.SetActive(true);
        // The flag is static, so switching it on here changes the hover behaviour of every item.
        isEditorState = true;
    }

    public void CancelEditor()
    {
        CheckBox.gameObject.SetActive(false);
        isEditorState = false;
        //做一些深层逻辑  如果离开状态还是选中状态就不一样了
        IsSelected = false;
        if (curPosterData != null)
        {
            curPosterData.isSelected = false;
        }

        // If the pointer already rests on the texture or the name, the hover layout is applied
        // now, because OnEnter skipped it while edit mode was on.
        if (VRControllerInputModule.FindInputModule().GetCurrentEventData().pointerEnter == ItemTexture.gameObject ||
            VRControllerInputModule.FindInputModule().GetCurrentEventData().pointerEnter == NameText.gameObject)
        {
            OnEnter();
        }
    }

    public void UpdateEditorPosterData()
    {
        //从普通进入编辑状态的时候要初始化编辑按钮
        if (!CheckBox.gameObject.activeSelf)
        {
            // ConfirmEditor runs only when the checkbox is hidden, so this call also turns on the
            // static edit flag.
            ConfirmEditor();
        }

        //只要更新了选中状态数组----按钮会改变全部状态
        if (selectedPosterArray.Contains(curPosterData))
        {
            // Because the check state comes only from the shared list, data selected before a
            // rebind is checked again afterwards.
            SelectState();
        }
        else
        {
            NormalState();
        }
    }

    public static void ClearSelectArrayData()
    {
        // Each data flag is reset before the list is emptied. Checkboxes are not redrawn here, so
        // callers follow with UpdateEditorPosterData or CancelEditor.
        selectedPosterArray.ForEach(d => { d.isSelected = false; });
        selectedPosterArray.Clear();
    }

    private void UpdateBtmInfoNameText(string nameText)
    {
        // Null or empty names are ignored and the previous text is kept. While BtmInfo is inactive
        // the text is assigned directly; otherwise StringTools.SetText is used.
        if (!string.IsNullOrEmpty(nameText))
        {
            if (!BtmInfo.activeInHierarchy)
            {
                BtmInfoNameText.text = nameText;
            }
            else
            {
                StringTools.SetText(BtmInfoNameText, nameText);
            }
        }
    }

    private void UpdateBtmInfoBriefText(string briefText)
    {
        if (!string.IsNullOrEmpty(briefText))
        {
            if (!BtmInfo.activeInHierarchy)
            {
                BtmInfoBriefText.text = briefText;
            }
            else
            {
                StringTools.SetText(BtmInfoBriefText, briefText);
            }
        }
        else
        {
            // An empty brief text is stored as empty, and EnterState reads that to pick the 60%
            // panel height.
            StringTools.SetText(BtmInfoBriefText, string.Empty);
        }
    }

    private void SetTag(LanroVel.Picture picture)
    {
        VRLogger.Log(" PersonalPosterItem SetTag start");
        // Only the first tag is used, and the marker is hidden whenever that tag is missing or
        // IsNull reports it as empty.
        if (picture == null || picture.tags == null || picture.tags.Length == 0 || picture.tags[0].IsNull())
        {
            VipMarker.gameObject.SetActive(false);
            VipText.gameObject.SetActive(false);
        }
        else
        {
            VipMarker.gameObject.SetActive(true);
            VipText.gameObject.SetActive(true);
            VipText.text = picture.tags[0].text;
            int style = picture.tags[0].style;
            int length = StringTools.GetStrLength(VipText.text, VipText);
            // The marker width is fitted to the measured text as length × text x-scale × 1.2; for
            // example, a length of 40 at scale 0.5 gives 24.
            VipMarker.rectTransform.sizeDelta = new Vector2(
                length * VipText.transform.localScale.x * 1.2f, VipMarker.rectTransform.sizeDelta.y);

            VipText.rectTransform.sizeDelta = new Vector2(length, VipText.rectTransform.sizeDelta.y);

            // Styles 1 to 3 choose fixed marker colours. Any other style hides only the marker,
            // and VipText stays visible.
            if (style == 1)
            {
                VipMarker.color = new Color(1.000f, 0.458f, 0.000f, 1f);
            }
            else if (style == 2)
            {
                VipMarker.color = new Color(0.929f, 0.165f, 0.168f, 1f);
            }
            else if (style == 3)
            {
                VipMarker.color = new Color(0.082f, 0.588f, 0.819f, 1f);
            }
            else
            {
                //0就是什么都不显示
                VipMarker.gameObject.SetActive(false);
            }
        }
    }

    private void UpdatePosterDownloadTask(LanroVel.Picture picture)
    {
        if (imageDownloadTask != null)
        {
            // Detaching first stops a slower, earlier download from overwriting the new poster
            // when it completes.
            imageDownloadTask.ActionUrlTex -= OnComplete;
        }

        //显示无海报图
        if (picture == null)
        {
            OnImageDownloadFailed();
        }
        else
        {
            //获取最小海报
            string url = picture.GetSmallestTitlePosterUrl();

            // A null task from the pool shows the placeholder instead of waiting for a callback.
            imageDownloadTask = ImagePools.Instance.LoadImage(url);
            if (imageDownloadTask != null)
            {
                imageDownloadTask.ActionUrlTex += OnComplete;
            }
            else
            {
                OnImageDownloadFailed();
            }
        }
    }

    private void SetTexture(Texture texture = null)
    {
        if (ItemTexture == null)
        {
            VRLogger.LogError(" SetTexture failed uiTexture is null");
            return;
        }

        // The placeholder clears the texture, tints it to 30% alpha and shows DefaultIcon; a real
        // texture gets full opacity and hides the icon.
        if (texture == null)
        {
            ItemTexture.color = new Color(1f, 1f, 1f, 0.3f);
            ItemTexture.texture = null;
            DefaultIcon.gameObject.SetActive(true);
        }
        else
        {
            ItemTexture.texture = texture;
            ItemTexture.color = new Color(1f, 1f, 1f, 1f);
            DefaultIcon.gameObject.SetActive(false);
        }
    }

    private void SetDownFlag(bool isShow)
    {
        if (isShow)
        {
            // The label text is set only when the marker is shown.
            DownText.text = StringResource.Get("DownMovieMarker");
        }

        DownMarker.SetActive(isShow);
    }
}

/*
 * PosterComData holds what one poster shows: a user object, an image URL, a title, info text, a
 * short-video flag and optional hover callbacks. PosterCom displays it. Init must run first; it
 * finds the UITexture, the title text and the optional "SettingBtn" child, then clears the poster.
 * SetData clears the poster, starts an image download through ImagePools, and fills the title and
 * info; short videos put the title in onlyTitleObj instead. Hover shows the setting button, starts
 * the hover tween and calls the data's enter and exit actions. A click passes UserData to the
 * handler and dispatches an Exit event. ToMoreMode turns the poster into a "more" entry without
 * downloading.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class PosterComData
{
    /// <summary>
    /// Every field starts null and IsShortVideo starts false.
    /// </summary>
    public PosterComData()
    {
        userData = null;
        posterUrl = null;
        title = null;
        info = null;
    }

    public PosterComData(object userData, string posterUrl, string title, string info = null, bool isShortVideo = false)
    {
        this.userData = userData;
        this.posterUrl = posterUrl;
        this.title = title;
        this.info = info;
        IsShortVideo = isShortVideo;
    }

    public object UserData
    {
        get { return userData; }
        set { userData = value; }
    }

    public string PosterUrl
    {
        get { return posterUrl; }
        set { posterUrl = value; }
    }

    public string Title
    {
        get { return title; }
        set { title = value; }
    }

    public string Info
    {
        get { return info; }
        set { info = value; }
    }

    public bool IsShortVideo { get; set; }


    /// <summary>
    /// Leaves IsShortVideo and the hover actions unchanged.
    /// </summary>
    public void Update(object userData, string posterUrl, string title, string info = null)
    {
        this.userData = userData;
        this.posterUrl = posterUrl;
        this.title = title;
        this.info = info;
    }

    public Action PosterEnterAction { get { return posterEnterAction; } set { posterEnterAction = value; } }

    public Action PosterExitAction { get { return posterExitAction; } set { posterExitAction = value; } }

    private object userData;
    private string posterUrl;
    private string title;
    private string info;

    private Action posterEnterAction;

    private Action posterExitAction;
}

[RequireComponent(typeof(UITexture))]
public class PosterCom : AudioComponent,ImageDownloadListener
{
    /// <summary>
    /// Style decides whether the setting button is looked up. HighlightEdge also reads it to choose
    /// an outline.
    /// </summary>
    public enum Style
    {
        VerticalTop,
        VerticalBottom,
        HorizontalTop,
        HorizontalMiddle,
        HorizontalBottom
    }

    [SerializeField]
    private Style posterStyle;
    [SerializeField]
    private Text titleObj;
    [SerializeField]
    private Text onlyTitleObj;
    [SerializeField]
    private Text infoObj;

    private UITexture uiTexture;
    private Texture moreModeTexture;

    private Action<object> onClickHandler;
    private PosterComData data;

    private ImageDownloadTask imageDownloadTask;

    private Transform settingBtn;
    private LocalVideoSettingButton localVideoSettingButton;
    private const string SettingButtonName = "SettingBtn";

    private PosterHoverTween posterHoverTween;
    /// <summary>
    /// Tween returned by the hover enter. It is kept so OnDisable can Recover it, and it is dropped
    /// on exit.
    /// </summary>
    private HWTween onEnterTween;

    public Style PosterStyle
    {
        get { return posterStyle; }
    }

    /// <summary>
    /// Write-only. SetData's Clean sets it to null, so it must be assigned after SetData.
    /// </summary>
    public Action<object> OnClickHandler
    {
        set { onClickHandler = value; }
    }

    public Text TitleObj
    {
        get
        {
            // Lazy fallback: the first Text under the parent, inactive ones included.
            if (titleObj == null)
            {
                titleObj = transform.parent.GetComponentInChildren<Text>(true);
            }
            return titleObj;
        }
    }

    protected override void OnDisable()
    {
        if (onEnterTween != null)
        {
            onEnterTween.Recover();
        }
    }

    public void Init(PosterHoverTween posterHoverTween = null)
    {
        InitObjectMember();
        // Clean runs after the members are found so it can clear the texts that were just located.
        Clean();
        this.posterHoverTween = posterHoverTween;
    }

    private void UpdatePosterDownloadTask(string url)
    {
        // The texture object is shown again here, after InitObjectMember or a null SetData hid it.
        if (uiTexture)
        {
            uiTexture.gameObject.SetActive(true);
        }
        if (imageDownloadTask != null)
        {
            // Stops listening to the previous task so a late result cannot replace the new image.
            imageDownloadTask.StopListen();
        }
        // A null task is treated as a failed download and shows the default texture.
        imageDownloadTask = ImagePools.Instance.LoadImage(url, 0, 0);
        if (imageDownloadTask != null)
        {
            imageDownloadTask.ActionUrlTex += OnComplete;
        }
        else
        {
            OnImageDownloadFailed();
        }
    }

    private void UpdateTitle(string title, bool isShortVideo = false)
    {
        // A short video with an onlyTitleObj shows only that text. Every other case clears
        // onlyTitleObj and uses titleObj.
        if (isShortVideo && onlyTitleObj != null)
        {
            UpdateOnlyTitle(title);
            return;
        }
        UpdateOnlyTitle(string.Empty);
        if (titleObj == null)
        {
            return;
        }
        if (title == null)
        {
            titleObj.text = string.Empty;
        }
        else
        {
            titleObj.text = title;
            StringTools.SetText(titleObj, title);
        }
    }

    private void UpdateOnlyTitle(string title)
    {
        // Clears the title and info texts first, so the normal title path in UpdateTitle sets
        // titleObj again after this call.
        SetTextObjText(titleObj, string.Empty);
        SetTextObjText(infoObj, string.Empty);
        if (onlyTitleObj == null)
        {
            return;
        }
        if (title == null)
        {
            onlyTitleObj.text = string.Empty;
        }
        else
        {
            onlyTitleObj.text = title;
            StringTools.SetText(onlyTitleObj, title);
        }
    }

    private void UpdateInfo(string info)
    {
        // A null info leaves the info text as Clean left it, which is empty.
        if (info != null)
        {
            StringTools.SetText(infoObj, info);
        }
    }

    private void InitObjectMember()
    {
        if (uiTexture == null)
        {
            uiTexture = transform.GetComponent<UITexture>();
        }
        if (uiTexture != null)
        {
            uiTexture.gameObject.SetActive(false);
        }

        // 初始化Title
        if (titleObj == null)
        {
            titleObj = transform.parent.GetComponentInChildren<Text>(true);
        }

        // 初始化LocalVideoSetting
        if (posterStyle != Style.VerticalTop && posterStyle != Style.VerticalBottom)
        {
            settingBtn = transform.Find(SettingButtonName);
            if (settingBtn != null)
            {
                localVideoSettingButton = settingBtn.GetComponent<LocalVideoSettingButton>();
                // Initializing the button also initializes its settings panel.
                localVideoSettingButton.Init();
            }
        }
    }

    protected override void OnClick()
    {
        base.OnClick();
        if (onClickHandler != null)
        {
            // The handler receives the data's UserData, and then the Exit event is sent.
            onClickHandler(data.UserData);
            EventDispatcher.Instance.DispatchEvent(MyEventType.Exit);
        }

    }

    protected override void OnEnter()
    {
        base.OnEnter();
        ShowSettingButton();
        if(posterHoverTween != null)
        {
            onEnterTween = posterHoverTween.OnHoverEnter(transform);
        }

        // Data is null for empty slots, so the check avoids calling actions on nothing.
        if (data != null && data.PosterEnterAction != null)
            data.PosterEnterAction();
    }

    protected override void OnExit()
    {
        base.OnExit();
        HideSettingButton();
        if (posterHoverTween != null)
        {
            posterHoverTween.OnHoverExit(transform);
            onEnterTween = null;
        }

        if (data != null && data.PosterExitAction != null)
            data.PosterExitAction();
    }

    #region [职责 修改UI显示状态]

    private void SetTexture(Texture texture)
    {
        if (uiTexture == null)
        {
            VRLogger.LogError("SetTexture failed uiTexture is null", null);
            return;
        }
        uiTexture.mainTexture = texture;
    }

    private void SetTextObjText(Text textObj, string text)
    {
        if (textObj != null)
        {
            textObj.text = text;
        }
    }

    private void Clean()
    {
        // Resets the texture and all three texts and drops the download listener. Clearing the
        // click handler here is why callers set it after SetData.
        SetDefaultTexture();
        SetTextObjText(titleObj, string.Empty);
        SetTextObjText(infoObj, string.Empty);
        SetTextObjText(onlyTitleObj, string.Empty);

        if (imageDownloadTask != null)
        {
            imageDownloadTask.StopListen();
            imageDownloadTask = null;
        }

        onClickHandler = null;
    }

    private void SetDefaultTexture()
    {
        SetDefaultPosterTexture();
    }

    private void ShowSettingButton()
    {
        if (settingBtn != null)
        {
            settingBtn.gameObject.SetActive(true);
            // The button gets the current poster's UserData each time it is shown, so its panel
            // edits the format for that poster.
            if (data != null)
            {
                localVideoSettingButton.SetData(data.UserData);
            }
        }
    }

    private void HideSettingButton()
    {
        if (settingBtn != null)
        {
            settingBtn.gameObject.SetActive(false);
            localVideoSettingButton.HideLocalVideoSettingPanel();
        }
    }

    #endregion
    #region imageCallback

    public void OnComplete(Texture2D texture2D)
    {
        VRLogger.LogDebug("LoadImage Success.", null);
        SetTexture(texture2D);
    }

    public void OnComplete(string url, Texture texture2D)
    {
        VRLogger.LogDebug("LoadImage Success.", null);
        SetTexture(texture2D);
    }

    public void OnImageDownloadFailed()
    {
        VRLogger.LogDebug("LoadImage Failed.", null);
        SetDefaultPosterTexture();
    }

    public void SetDefaultPosterTexture()
    {
        if (posterStyle == Style.VerticalTop || posterStyle == Style.VerticalBottom)
        {
            SetTexture(UIMgr.Instance.DefaultPosterTextureHorizontal);
        }
        else
        {
            SetTexture(UIMgr.Instance.DefaultPosterTextureHorizontal);
        }

    }

    #endregion

    public void SetData(PosterComData data)
    {
        // Passing the same reference again does nothing, so changes made to that object's fields
        // are not redrawn.
        if (this.data == data)
        {
            return;
        }
        Clean();
        this.data = data;
        if (data == null)
        {
            // Clean has already set the default texture. A null data then hides the texture object
            // entirely.
            uiTexture.gameObject.SetActive(false);
            return;
        }
        UpdatePosterDownloadTask(data.PosterUrl);
        UpdateTitle(data.Title, data.IsShortVideo);
        // Info is filled only for posters that are not short videos.
        if (!data.IsShortVideo)
        {
            UpdateInfo(data.Info);
        }
    }

    public void ToMoreMode(PosterComData data)
    {
        if (this.data == data)
        {
            return;
        }
        // Unlike SetData, no Clean is done here, so an existing click handler is kept. The
        // download listener stops, the texture switches to moreModeTexture, and the title and info
        // are cleared.
        this.data = data;
        if (this.data == null)
        {
            Clean();
            return;
        }
        if (imageDownloadTask != null)
        {
            imageDownloadTask.StopListen();
        }
        uiTexture.mainTexture = moreModeTexture;
        SetTextObjText(titleObj, string.Empty);
        SetTextObjText(infoObj, string.Empty);
    }

    public void AddBoxCollider()
    {
        // Empty posters get no collider.
        if (data != null)
        {
            transform.gameObject.AddComponent<BoxCollider>();
        }
    }

    public void RemoveBoxCollider()
    {
        Destroy(transform.gameObject.GetComponent<BoxCollider>());
    }
}

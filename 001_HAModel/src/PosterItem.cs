/*
 * Shows one poster in a paged list: title, tag badge, score or episode count, a bottom info panel
 * and a poster image downloaded to fit the item size. SetData clears the item, reads fixed keys
 * from the data's Attachment, starts the download and fills the texts. The download task then
 * calls OnComplete, or OnImageDownloadFailed runs when no task is created, and SetTexture swaps
 * the dim default icon for the image. Hovering runs EnterState, which reveals the info panel and
 * animates the poster forward; leaving or disabling runs NormalState. Local videos also show a
 * settings gear from the EPG view while hovered.
 */
using UnityEngine;
using UnityEngine.UI;
using LanroVel;

public class PosterItem:PageItem,ImageDownloadListener
{
    public Text NameText;
    public GameObject Poster;   
    public Image VipMarker;
    public Text VipText;
    public GameObject BtmInfo;
    public Text BtmInfoNameText;
    public Text BtmInfoBriefText;
    public Image EpisodeScoreImg;
    public Text EpisodeScoreText;
    public Image DefaultIcon;
    /// <summary>
    /// Read from Attachment on each SetData. Only Advert and VOD get a tag, and only VOD gets a
    /// summary and a score or episode count.
    /// </summary>
    private ContentType contentType;
    [HideInInspector]
    public bool IsLocalVideo;
    private LocalVideoSettingButton localVideoSettingButton;
    /// <summary>
    /// Layout sizes captured in Awake. ClearData and NormalState put them back after SetTag and
    /// EnterState have resized the elements.
    /// </summary>
    private Vector2 initBtmInfoSize;
    private Vector2 VipMarkerSize;
    private Vector2 VipTextSize;
    /// <summary>
    /// The current download. UpdatePosterDownloadTask replaces it, and ClearData releases it back
    /// to ImagePools.
    /// </summary>
    private ImageDownloadTask imageDownloadTask;
    private EPGView EpgView { get; set; }
    /// <summary>
    /// Last URL picked by GetPosterUrl.
    /// </summary>
    private string posterUrl=string.Empty;
    private int BTM_INFO_BRIEF_TEXT_FONT_SIZE = 12; //海报底部简介显示的文字大小
    private const float EpisodeScoreBgAlpha = 0.5f;
    float amplitude = 25f;  //宽度额外增加量，使文字两侧有空间
    public override void SetData(PageItemData data)
    {
        // Clearing first drops the previous item's texts, tag, texture and download, so a reused
        // item shows nothing stale.
        ClearData();
        base.SetData(data);
        OnClickHandler = data.OnClickHandler;
        // The keys "contentType" and "name" must exist in Attachment and hold a ContentType and a
        // string; a missing key or a different type throws.
        contentType = (ContentType)data.Attachment["contentType"];
        IsLocalVideo = (contentType == ContentType.LocalVideo);
        string nameText= (string)data.Attachment["name"];
        if (!string.IsNullOrEmpty(nameText))
        {
            StringTools.SetText(NameText, nameText);
        }
        // GetPosterUrl runs after IsLocalVideo is set, because local videos always take the small
        // horizontal poster.
        UpdatePosterDownloadTask(GetPosterUrl(data));
        // Until the download completes, the default icon shows over a texture dimmed to alpha 0.3.
        DefaultIcon.gameObject.SetActive(true);
        ItemTexture.color = new Color(1, 1, 1, 0.3f);
        // Hidden until hover; EnterState shows it again.
        SetEpisodeScoreActive(false);
        UpdateBtmInfoNameText(nameText);
        SetEpisodeScoreImgAttri();  //设置“集数”或“分数“背景属性

        // Other content types get no tag, summary or score and keep ClearData's empty values.
        switch (contentType)
        {
            case ContentType.Advert:  //广告
                SetTag(data);
                break;
            case ContentType.VOD:
                string briefText = (string)data.Attachment["summary"];
                UpdateBtmInfoBriefText(briefText);
                SetScoreEpsoide(data);
                SetTag(data);
                break;
        }

        // An item refilled while the pointer is still on it gets its hover layout at once, because
        // no new OnEnter arrives.
        if (isHovered)
        {
            EnterState();
        }
    }

    /// <summary>
    /// 更新底部标题名字
    /// </summary>
    /// <param name="text"></param>
    private void UpdateBtmInfoNameText(string nameText)
    {
        // Null or empty keeps the old text. An inactive panel gets plain assignment, while an
        // active panel goes through StringTools.SetText.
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

    /// <summary>
    /// 更新简介
    /// </summary>
    /// <param name="nameText"></param>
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
    }

    /// <summary>
    /// 更新评分/集数
    /// </summary>
    /// <param name="data"></param>
    private void SetScoreEpsoide(PageItemData data)
    {
        // vodType 0 shows a score; any other value shows an episode count built from "beOverFlag"
        // and "sum".
        int vodType =(int) data.Attachment["vodType"];
        if (vodType == 0)
        {
            string score = (string)data.Attachment["score"];
            float x = 0;
            //解析并截取小数点后一位
            if (float.TryParse(score, out x))
            {
                // Rounded to one decimal: "8.26" becomes 8.3 and shows "8.3". "0.04" rounds to 0,
                // falls outside 0.05 to 10 and writes nothing, so the text stays as ClearData left
                // it. Scores that cannot be parsed also show nothing.
                x = (float)System.Math.Round(x, 1);
                if (x >= 0.05f && x <= 10.0f)
                {
                    UpdateEpisodeScoreText(string.Format("{0:N1}", x));
                }
            }
        }
        else
        {
            int beOverFlag = (int)data.Attachment["beOverFlag"];
            int sum = (int)data.Attachment["sum"];
            // A zero or negative count clears the text.
            if (sum <= 0)
            {
                UpdateEpisodeScoreText(string.Empty);
                return;
            }
            // beOverFlag 0 appends the "AllOver" resource to the count. Any other flag fills the
            // "UpdateTo" format string with the count.
            if (beOverFlag == 0)
            {
                UpdateEpisodeScoreText(sum + StringResource.Get("AllOver"));
            }
            else
            {
                UpdateEpisodeScoreText(string.Format(StringResource.Get("UpdateTo"), sum));
            }
        }
    }

    /// <summary>
    /// 设置左上角标签属性
    /// </summary>
    /// <param name="data"></param>
    private void SetTag(PageItemData data)
    {
        // Without "tagStyle" both badge parts are hidden. With it, "tagText" must also exist.
        if (!data.Attachment.ContainsKey("tagStyle"))
        {
            VipMarker.gameObject.SetActive(false);
            VipText.gameObject.SetActive(false);
            return;
        }
        else
        {
            VipMarker.gameObject.SetActive(true);
            VipText.gameObject.SetActive(true);
        }
        int tagStyle = (int)data.Attachment["tagStyle"];
        string tagText = (string)data.Attachment["tagText"];
        VipText.text = tagText;
        int length = StringTools.GetStrLength(VipText.text, VipText);
        // Marker width is the measured text length times the text's x scale times 1.2, so length
        // 40 at scale 0.5 gives 24. The text box gets the unscaled length.
        VipMarker.rectTransform.sizeDelta = new Vector2(length * VipText.transform.localScale.x *1.2f, VipMarker.rectTransform.sizeDelta.y);
        VipText.rectTransform.sizeDelta = new Vector2(length , VipText.rectTransform.sizeDelta.y);
        if (tagStyle == 1)  //HOT
        {
            VipMarker.color = new Color(1, 0.458f, 0, 1);
        }
        else if (tagStyle == 2) //vip
        {
            VipMarker.color = new Color(0.929f, 0.165f, 0.168f, 1);
        }
        else if (tagStyle == 3) //更新
        {
            VipMarker.color = new Color(0.082f, 0.588f, 0.819f, 1);
        }
        else
        {
            // An unknown style hides only the marker; the text stays shown.
            VipMarker.gameObject.SetActive(false);
        }
           
    }

    //在这个类完成初始化时的通用动画状态设置
    protected override void Awake()
    {
        // The sizes must be read before any SetData or ClearData changes them, since ClearData
        // restores the badge and panel to these values.
        ItemTexture.color = new Color(1, 1, 1, 0.3f);
        VipText.rectTransform.anchoredPosition = Vector3.zero;
        initBtmInfoSize = BtmInfo.GetComponent<RectTransform>().sizeDelta;
        VipMarkerSize = VipMarker.GetComponent<RectTransform>().sizeDelta;
        VipTextSize = VipText.GetComponent<RectTransform>().sizeDelta;
        // The brief-text font size comes from the field and overrides the one set on the
        // component.
        BtmInfoBriefText.fontSize = BTM_INFO_BRIEF_TEXT_FONT_SIZE;       
        base.Awake();
    }

    /// <summary>
    /// 显示齿轮
    /// </summary>
    private void ShowSettingButton()
    {
        // The gear is placed at 40% of the item width and 25% of its height, so a 400 by 225 item
        // gives offset (160, 56.25, 0). If EpgView is null, any button fetched earlier is reused.
        if (EpgView!=null)
        {
            RectTransform rm =GetComponent<RectTransform>();
            Vector3 offset = new Vector3(rm.sizeDelta.x * 0.4f, rm.sizeDelta.y * 0.25f,0);
            localVideoSettingButton = EpgView.GetLocalVideoSettingButton(Poster.transform, offset);
        }
        else
        {
            VRLogger.Log("EPGView is null ! ");
        }
        
        if (localVideoSettingButton != null)
        {
            localVideoSettingButton.gameObject.SetActive(true);
            // The gear gets the item's payload only when there is one.
            if (Data.ItemData != null)
            {
                localVideoSettingButton.SetData(Data.ItemData);
            }
        }
    }

    /// <summary>
    /// 齿轮隐藏到UIRoot下
    /// </summary>
    private void HideSettingButton()
    {
        if (EpgView != null)
        {
            // Requests the button with UIRoot as its transform and a zero offset, then hides it
            // along with its settings panel.
            localVideoSettingButton = EpgView.GetLocalVideoSettingButton(EpgView.UIRoot, Vector3.zero);
        }
        else
        {
            VRLogger.Log("EPGView is null ! ");
        }

        if (localVideoSettingButton != null)
        {
            localVideoSettingButton.gameObject.SetActive(false);
            localVideoSettingButton.HideLocalVideoSettingPanel();
        }
    }

    /// <summary>
    /// 创建海报图片下载任务
    /// </summary>
    private void UpdatePosterDownloadTask(string[] url)
    {
        // Stops listening to the old task, so its completion cannot overwrite this item's new
        // texture.
        if (imageDownloadTask != null)
        {
            imageDownloadTask.StopListen();
        }
        VRLogger.LogDebug("PosterItem:UpdatePosterDownloadTask:url:" + url[0]);
        // The width and height strings from GetPosterUrl are always integer literals, so int.Parse
        // does not fail on them.
        imageDownloadTask = ImagePools.Instance.LoadImage(url[0], int.Parse(url[1]), int.Parse(url[2]));

        //添加下载任务完成的监听
        if (imageDownloadTask != null)
        {
            imageDownloadTask.ActionUrlTex += OnComplete;
        }
        else
        {
            // With no task, the default texture is shown at once.
            OnImageDownloadFailed();
        }
    }

    public override string[] GetPosterUrl(PageItemData data, float x = 0, float y = 0)
    {
        string[] pictureAttach = new string[3];
        Vector2 itemSize = Vector2.zero;
        // A zero x or y means the size of the item's texture element is used instead.
        if (x == 0 || y == 0)
        {
            itemSize = ItemTexture.rectTransform.sizeDelta;
        }
        else
        {
            itemSize = new Vector2(x, y);
        }

        // Local videos always take "horzPosterurlS" at 320 by 180. Otherwise a square counts as
        // horizontal: 600 by 338 has x of at least 480 and takes "horzPosterurlM" at 640 by 360,
        // while 250 by 350 takes "vertiPosterurlS" at 260 by 360.
        if ( IsLocalVideo|| itemSize.x >= itemSize.y)
        {
            if ( IsLocalVideo|| itemSize.x < 480f)    //横图 默认传小图
            {
                posterUrl = (string)data.Attachment["horzPosterurlS"];
                pictureAttach[1] = 320.ToString();
                pictureAttach[2] = 180.ToString();
            }
            else    //横图 传大图
            {
                posterUrl = (string)data.Attachment["horzPosterurlM"];
                pictureAttach[1] = 640.ToString();
                pictureAttach[2] = 360.ToString();
            }

        }
        else
        {
            if (itemSize.y < 540f)  //竖图 默认传小图
            {
                posterUrl = (string)data.Attachment["vertiPosterurlS"];
                pictureAttach[1] = 260.ToString();
                pictureAttach[2] = 360.ToString();
            }
            else   //竖图 传大图
            {
                posterUrl = (string)data.Attachment["vertiPosterurlM"];
                pictureAttach[1] = 520.ToString();
                pictureAttach[2] = 720.ToString();
            }          
        }
        pictureAttach[0] = posterUrl;
        return pictureAttach;
    }

    public override void ClearData()
    {
        base.ClearData();
        IsLocalVideo = false;
        NameText.text = string.Empty;
        posterUrl = string.Empty;
        VipMarker.gameObject.SetActive(false);
        VipText.gameObject.SetActive(false);
        VipText.text = string.Empty;
        VipMarker.rectTransform.sizeDelta = VipMarkerSize;
        VipText.rectTransform.sizeDelta = VipTextSize;   
        BtmInfoNameText.text = string.Empty;
        BtmInfoBriefText.text = string.Empty;
        UpdateEpisodeScoreText(string.Empty);
        ItemTexture.texture = null;
        ItemTexture.color = new Color(1, 1, 1, 0.3f);
        DefaultIcon.gameObject.SetActive(false);

        // Only an item that is not hovered has its panel and poster reset to scale one and z 0. A
        // hovered item keeps its pose, and SetData reapplies EnterState.
        if (!isHovered)//已退出状态
        {
            BtmInfo.GetComponent<RectTransform>().sizeDelta = initBtmInfoSize;
            BtmInfo.SetActive(false);
            BtmInfo.transform.localScale = Vector3.one;
            BtmInfo.transform.localPosition = new Vector3(BtmInfo.transform.localPosition.x, BtmInfo.transform.localPosition.y, 0);
            Poster.transform.localScale = Vector3.one;
            Vector3 pstr =new Vector3(Poster.transform.localPosition.x, Poster.transform.localPosition.y, 0);
            Poster.transform.localPosition = pstr;
        }

        if (imageDownloadTask!=null)
        {
            // Releases the pool entry by the task's URL, then stops listening so a late completion
            // does not reach this item.
            ImagePools.Instance.releaseImage(imageDownloadTask.Url);
            imageDownloadTask.StopListen();
            imageDownloadTask = null;
        }

    }

    protected override void OnClick()
    {
        //设置UI中，点击齿轮会触发下面OnExit方法，可以直接return掉;
        if (Data==null)
        {
            return;
        }

        base.OnClick();
        
    }

    protected override void OnEnter()
    {
        //设置UI中，下架的内容点击后会显示，不应该做任何显示动画。
        if (Data == null)
        {
            return;
        }

        base.OnEnter();
        EnterState();
        if (IsLocalVideo)
        {            
            // The EPG view is looked up through UIMgr only once and cached for later hovers;
            // OnExit does the same.
            if (EpgView == null)
            {
                EpgView = (EPGView)UIMgr.Instance.GetViewBaseObj(AllView.EPGView);
            }
            ShowSettingButton();
        }
    }

    protected override void OnExit()
    {
        //设置UI中，下架的内容点击后会显示，不应该做任何显示动画。
        if (Data == null)
        {
            return;
        }

        base.OnExit();
        NormalState();
        if (IsLocalVideo)
        {            
            if (EpgView == null)
            {
                EpgView = (EPGView)UIMgr.Instance.GetViewBaseObj(AllView.EPGView);
            }
            HideSettingButton();
        }
    }
    /// <summary>
    /// 动画播放 文本呈现 海报放大 上移
    /// </summary>
    private void EnterState()
    {
        // The panel's scale and z offset are set directly, while the poster animates to the same
        // scale and offset over AnimationTime.
        BtmInfo.transform.localScale = Vector3.one * AnimationToScale;
        BtmInfo.transform.localPosition = new Vector3(BtmInfo.transform.localPosition.x, BtmInfo.transform.localPosition.y, AnimationToOffset);
        BtmInfo.SetActive(true);
        // Reapplies the current texts now that the panel is active, so they go through
        // StringTools.SetText.
        UpdateBtmInfoNameText(BtmInfoNameText.text);
        UpdateBtmInfoBriefText(BtmInfoBriefText.text);
        SetEpisodeScoreActive(true);
        // Without a summary the panel shrinks to 60% height, so 100 becomes 60; NormalState
        // restores the full height.
        if (string.IsNullOrEmpty(BtmInfoBriefText.text))
        {
            BtmInfo.GetComponent<RectTransform>().sizeDelta 
                = new Vector2(initBtmInfoSize.x, initBtmInfoSize.y * 0.6f);
        }        

        #region 动画
        BtmInfo.GetComponent<CanvasGroup>().AlphaTo(0.15f, 1);

        Poster.transform.LocalScaleTo(AnimationTime, Vector3.one*AnimationToScale);
        Vector3 target =new Vector3(Poster.transform.localPosition.x, Poster.transform.localPosition.y, AnimationToOffset);
        Poster.transform.LocalPositionTo(AnimationTime, target);
        #endregion
    }
    private void NormalState()
    {

        // The panel is deactivated right after its fade is started, and its size, scale and z
        // return to the values captured in Awake.
        BtmInfo.GetComponent<CanvasGroup>().AlphaTo(0.15f, 0);
        BtmInfo.SetActive(false);

        SetEpisodeScoreActive(false);

        BtmInfo.transform.localScale = Vector3.one;
        BtmInfo.GetComponent<RectTransform>().sizeDelta = initBtmInfoSize;
        BtmInfo.transform.localPosition = new Vector3(BtmInfo.transform.localPosition.x, BtmInfo.transform.localPosition.y, 0);

        #region 动画       
        Poster.transform.LocalScaleTo(AnimationTime, Vector3.one);
        Vector3 target = new Vector3(Poster.transform.localPosition.x, Poster.transform.localPosition.y, 0);
        Poster.transform.LocalPositionTo(AnimationTime, target);
        #endregion       
    }

    public void OnComplete(Texture2D texture2D)
    {
        VRLogger.Log(gameObject.name + "OnComplete");
        // A null texture is logged but still passed on, so SetTexture falls back to the default
        // icon.
        if (texture2D == null)
        {
            VRLogger.LogError("OnComplete:texture2D==null");
        }
        SetTexture(texture2D);
    }

    /// <summary>
    /// 图片加载成功时会执行此方法
    /// </summary>
    /// <param name="url"></param>
    /// <param name="texture2D"></param>
    public void OnComplete(string url, Texture texture2D)
    {
        VRLogger.LogDebug("PosterItem:OnComplete:url:" + url);
        if (texture2D == null)
        {
            VRLogger.LogError("PosterItem :OnComplete:texture2D==null");
        }
        SetTexture(texture2D);
    }


    /// <summary>
    /// 海报图片加载失败,执行此方法
    /// </summary>
    public void OnImageDownloadFailed()
    {
        #region 设置默认纹理
        SetTexture();
        #endregion

    }

    /// <summary>
    /// 设置海报显示的纹理  为空则设置默认纹理
    /// 默认纹理表示下载失败
    /// </summary>
    /// <param name="texture"></param>
    private void SetTexture(Texture texture = null)
    {
        if (ItemTexture == null)
        {
            VRLogger.LogError("PosterItem : SetTexture failed uiTexture is null");
            return;
        }

        // Null keeps whatever texture is assigned but dims it to 0.3 and shows the default icon. A
        // real texture is shown at full alpha with the icon hidden.
        if (texture == null)
        {
            ItemTexture.color = new Color(1, 1, 1, 0.3f);
            DefaultIcon.gameObject.SetActive(true);
            VRLogger.LogDebug("PosterItem:SetTexture:DefaultIcon");
        }
        else
        {
            ItemTexture.texture = texture  ;
            ItemTexture.color = new Color(1, 1, 1, 1);
            DefaultIcon.gameObject.SetActive(false);
        }
    }

    protected override void OnDisable()
    {
        // Disabling runs the hover exit, so the poster, panel and any gear return to their normal
        // state.
        OnExit();
    }

    /// <summary>
    /// 设置"集数"或"分数"背景显示与否
    /// </summary>
    /// <param name="isActive"></param>
    private void SetEpisodeScoreActive(bool isActive)
    {
        EpisodeScoreText.gameObject.SetActive(isActive);
        if (EpisodeScoreImg != null)
        {
            // The background shows only when there is text, so an item without a score or count
            // shows no empty badge.
            if(!string.IsNullOrEmpty( EpisodeScoreText.text))
            {
                EpisodeScoreImg.gameObject.SetActive(isActive);
            }
            else
            {
                EpisodeScoreImg.gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// 更新"集数"或"分数"
    /// </summary>
    /// <param name="str"></param>
    private void UpdateEpisodeScoreText(string str)
    {
        EpisodeScoreText.text = str;
        if (EpisodeScoreImg != null)
        {
            // The text box takes its preferred width and the background gets 25 more, so a
            // preferred width of 30 gives 55.
            float virX = EpisodeScoreText.preferredWidth;
            EpisodeScoreText.rectTransform.sizeDelta = new Vector2(virX, EpisodeScoreText.rectTransform.sizeDelta.y);
            RectTransform rect = EpisodeScoreImg.transform as RectTransform;
            rect.sizeDelta = new Vector2(virX + amplitude, rect.sizeDelta.y);
        }
    }

    /// <summary>
    /// 设置集数或者分数底部背景图
    /// </summary>
    private void SetEpisodeScoreImgAttri()
    {
        if (EpisodeScoreImg == null)
        {
            return;
        }

        // Runs on each SetData before any score text is set. The width is left for
        // UpdateEpisodeScoreText to size.
        Vector3 locScale = Vector3.one;
        Vector2 sizeDelta = new Vector2(EpisodeScoreImg.rectTransform.sizeDelta.x, 20);//背景高度设置为20
        EpisodeScoreImg.transform.localScale = locScale;
        EpisodeScoreImg.rectTransform.sizeDelta = sizeDelta;
        Image img = EpisodeScoreImg.GetComponent<Image>();//背景半透明
        img.color = new Color(img.color.r, img.color.g, img.color.b, EpisodeScoreBgAlpha);
    }
}

/*
 * Shows the account panel: user name, VIP expiry text and avatar when logged in, or a "not logged
 * in" label otherwise. Awake resets to the logged-out look, and SetData later switches the labels
 * and starts an avatar download through ImagePools. The download task reports back through
 * OnComplete or the failure path, and both set HeadPic. The pointer hooks map hover to the
 * inherited enter/normal visual states, and a click shows a toast chosen by which label is
 * currently active.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccountInfoCtrl : AudioComponent, ImageDownloadListener 
{
    public Texture DefaultTexture;
    public Text NameText;
    public Text NotLoginText;
    public RawImage HeadPic;
    public Text ExpirDate;

    private ImageDownloadTask imageDownloadTask;

    //当没有VIP和名称时候的Y坐标
    private Vector3 middlePos = new Vector3(27.5f, 0.5f, 0);

    //当有VIP和名称时候的Y坐标
    private Vector3 haveVipAndNamePos = new Vector3(27.5f, 12.1f, 0);

    #region  构造

    protected override void Awake()
    {
        base.Awake();
        // Puts the panel in the logged-out look before any SetData call arrives.
        SetAccountInfoDefault();
    }

    /// <summary>
    /// Last name written to NameText; SetData skips rewriting the text when the same name arrives
    /// again.
    /// </summary>
    private string curUserName = string.Empty;
    #endregion

    #region 下载图片回调接口

    public void OnComplete(Texture2D texture2D)
    {
        HeadPic.texture = texture2D;
    }

    public void OnComplete(string url, Texture texture2D)
    {
        HeadPic.texture = texture2D;
    }

    /// <summary>
    /// Also runs when ImagePools returns no task, so a failed or impossible download both end on
    /// DefaultTexture.
    /// </summary>
    public void OnImageDownloadFailed()
    {
        HeadPic.texture = DefaultTexture;
        ToastView.ShowToast(StringResource.Get("ImageDownloadFailed"));
    }

    #endregion

    //设置信息，name，过期时间，用户头像
    public void SetData(string userName,string picUrl, string expDate, bool hasUserLogin)
    {
        NameText.gameObject.SetActive(hasUserLogin);
        NotLoginText.gameObject.SetActive(!hasUserLogin);
        ExpirDate.gameObject.SetActive(hasUserLogin);

        if (hasUserLogin)
        {
            //已经登录
            if (!string.IsNullOrEmpty(userName))
            {
                if (userName != curUserName)
                {
                    StringTools.SetText(NameText, userName);
                    curUserName = userName;
                }
            }
            else
            {
                StringTools.SetText(NameText, StringResource.Get("NoNickName"));
            }

            // Three cases: null gives an empty line with the name centred; "" gives the NotVip
            // text; anything else is the date followed by the OverTime text, e.g. "2030-01-01"
            // plus that suffix.
            ExpirDate.text = expDate == null ? string.Empty :
                expDate.Equals(string.Empty) ? StringResource.Get("NotVip") :
                    expDate + StringResource.Get("OverTime");
            NameText.transform.localPosition = expDate == null ? middlePos : haveVipAndNamePos;
        }

        // The avatar is handled whether or not the user is logged in; an empty URL falls back to
        // DefaultTexture.
        if (!string.IsNullOrEmpty(picUrl))
        {
            UpdatePosterDownloadTask(picUrl);
        }
        else
        {
            HeadPic.texture = DefaultTexture;
        }
    }

    public void SetAccountInfoDefault()
    {
        NotLoginText.text = StringResource.Get("NotLogin");
        NotLoginText.gameObject.SetActive(true);
        NameText.gameObject.SetActive(false);
        ExpirDate.gameObject.SetActive(false);
        HeadPic.texture = DefaultTexture;

        ExpirDate.text = string.Empty;
        StringTools.SetText(NameText, string.Empty);
        curUserName = string.Empty;
    }

    protected override void OnClick()
    {
        base.OnClick();
        // The active label reflects the last SetData or SetAccountInfoDefault call, so it stands
        // in for the login state.
        if (NotLoginText.gameObject.activeSelf)
        {
            ToastView.ShowToast(StringResource.Get("ToastPleaseLogin"));
        }
        else
        {
            ToastView.ShowToast(StringResource.Get("AccountInfoHaveNotice"));
        }
    }

    //下载海报图片
    private void UpdatePosterDownloadTask(string url)
    {
        if (imageDownloadTask != null)
        {
            // The previous task is told to stop listening before a new one replaces it in the
            // field.
            imageDownloadTask.StopListen();
        }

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

    protected override void OnEnter()
    {
        base.OnEnter();
        EnterState();
    }

    protected override void OnExit()
    {
        base.OnExit();
        NormalState();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Returns to the normal look when disabled, so a panel hidden while hovered does not come
        // back in the hover state.
        NormalState();
    }
}

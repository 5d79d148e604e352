/*
 * Shows a tip panel over a list when there is no network, no content or a server return code, with
 * tip text, an optional icon and an optional button. Every Show overload ends in one of two
 * setters. The public seven-parameter one toggles the button and icon by flags and fills missing
 * text from the "NoNet" and "Retry" string resources. The private six-parameter one shows the icon
 * only for a non-null sprite and the button only for a non-empty label. Both store a callback with
 * its sender and args, which a button click invokes once before clearing them and hiding the
 * panel; HidePanel clears them too.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 无网络提示面板
/// </summary>
public class ListNetTipBox : MonoBehaviour
{
    public PageItem BtnRetry; //重试按钮
    public Text TipText;         //提示文本
    public Image Icon; //图片
    public Sprite NoNetIcon;
    public Sprite NoContentIcon;

    /// <summary>
    /// Callback stored by the last Show call. It receives the sender and args stored beside it, not
    /// the button's own click arguments.
    /// </summary>
    protected Action<object, PageItemData> OnListNetTipBoxClose;
    protected object sender;
    protected PageItemData args;

    /// <summary>
    /// The button is hooked once here, so each later Show only swaps the stored callback instead of
    /// adding handlers.
    /// </summary>
    void Awake()
    {
        //添加按钮事件
        BtnRetry.OnClickHandler += BtnRetryClicked;
    }

    void BtnRetryClicked(object sender, PageItemData senderData)
    {
        if (OnListNetTipBoxClose != null)
        {
            // Invoked with the values captured at Show time. Clearing them right after means a
            // second click before the next Show calls nothing.
            OnListNetTipBoxClose(this.sender, args);

            //把action 仍空 防止gc
            OnListNetTipBoxClose = null;
            this.sender = null;
            args = null;
        }

        HidePanel();
    }

    public virtual void Show(string tip)
    {
        // The trailing bool binds this to the seven-parameter overload, so the icon and button
        // stay visible and the label defaults to "Retry".
        Show(tip, null, null, null, null, true);
    }

    public virtual void Show(string tip, string btnText)
    {
        Show(tip, btnText, null, null, null, true);
    }

    public virtual void Show(Action<object, PageItemData> callback, object sender, PageItemData args)
    {
        //只显示空内容按钮
        Show(null, null, callback, sender, args, true);
    }


    public virtual void Show(string tip, Action<object, PageItemData> callback, object sender, PageItemData args)
    {
        //只显示提示和空内容按钮
        Show(tip, null, callback, sender, args, true);
    }




    /// <summary>
    /// 现阶段外部可直接调用有
    /// Show(string tip) 显示无网络提示和重试按钮
    /// Show(string tip,string btnText) 显示无网络提示和自定义按钮
    /// Show(Action callback,object sender,PageItemData args) 只显示无网络方法，callback执行一些操作
    /// </summary>
    /// <param name="tip"></param>
    /// <param name="btnText"></param>
    /// <param name="callback"></param>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public virtual void Show(string tip, string btnText, Action<object, PageItemData> callback, object sender, PageItemData args, bool showIco = true, bool showBtnRetry = true)
    {
        // Visibility is set on every call, so a button hidden by an earlier call comes back only
        // when this flag is true.
        if (showBtnRetry)
        {
            BtnRetry.gameObject.SetActive(true);
        }
        else
        {
            BtnRetry.gameObject.SetActive(false);
        }
        if (showIco)
        {
            Icon.gameObject.SetActive(true);
        }
        else
        {
            Icon.gameObject.SetActive(false);
        }

        //文本
        if (tip == null)
        {
            // A null tip falls back to the "NoNet" resource; an empty string is shown as it is.
            TipText.text = StringResource.Get("NoNet");
        }
        else
        {
            TipText.text = tip;
        }

        //按钮文本
        if (btnText == null)
        {
            // The label goes to the first Text under the button, even when showBtnRetry has hidden
            // it.
            BtnRetry.GetComponentInChildren<Text>().text = StringResource.Get("Retry");
        }
        else
        {
            BtnRetry.GetComponentInChildren<Text>().text = btnText;
        }

        //action
        OnListNetTipBoxClose = callback;
        // Overwrites any earlier callback without invoking it.
        this.sender = sender;
        this.args = args;

        //显示
        ShowPanel();
    }

    /// <summary>
    /// Passing a Sprite as the third argument binds to the private overload, so the button stays
    /// hidden because its label is null.
    /// </summary>
    public virtual void Show(string tip, Sprite icon)
    {
        Show(tip, null, icon, null, null, null);
    }

    /// <summary>
    /// 把该方法外部调用退化为protected的，只能通过内部封装的方法内部调用
    /// 现阶段外部可直接调用有
    /// ShowNoContentTip()
    /// ShowNoNetTip()
    /// </summary>
    /// <param name="tip"></param>
    /// <param name="btnText"></param>
    /// <param name="icon"></param>
    /// <param name="callback"></param>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private void Show(string tip, string btnText, Sprite icon, Action<object, PageItemData> callback, object sender, PageItemData args)
    {
        // Unlike the public setter, icon visibility here follows the sprite: null hides it,
        // otherwise the sprite is assigned first and then shown.
        if (icon == null)
        {
            this.Icon.gameObject.SetActive(false);
        }
        else
        {
            Icon.transform.GetComponent<Image>().sprite = icon;
            this.Icon.gameObject.SetActive(true);
        }

        //文本
        if (tip == null)
        {
            TipText.text = StringResource.Get("NoNet");
        }
        else
        {
            TipText.text = tip;
        }

        // A null or empty label hides the button, so only callers that pass a label, such as
        // ShowNoNetTip, get a clickable button.
        if (string.IsNullOrEmpty(btnText))
        {
            BtnRetry.gameObject.SetActive(false);
        }
        else
        {
            BtnRetry.GetComponentInChildren<Text>().text = btnText;
            BtnRetry.gameObject.SetActive(true);
        }

        //action
        OnListNetTipBoxClose = callback;
        this.sender = sender;
        this.args = args;

        //显示
        ShowPanel();
    }

    public virtual void ShowNoContentTip(string tip)
    {
        Show(tip, NoContentIcon);
    }

    /// <summary>
    ///  返回错误提示
    /// </summary>
    /// <param name="retCode"></param>
    public virtual void Show(int retCode, Action callback)
    {
        // The tip text comes from the return code, and SetIcon then replaces the icon sprite after
        // Show. Each branch wraps the parameterless callback so it can be stored as the button
        // callback, with null sender and args.
        string tip = Utils.GetTipsByRetCode(retCode);
        switch (retCode)
        {
            // Codes 1, 2 and 5 label the button "OK" but pass showBtnRetry false, so the button is
            // hidden.
            case 1:
            case 2:
            case 5:
                Show(tip, StringResource.Get("OK"), delegate (object x, PageItemData y)
                {
                    callback();
                }, null, null, true, false);
                SetIcon(AssetsMgr.Instance.Personal_NetError);
                break;
            // Only codes 3 and 4 leave the button visible, labelled "Retry".
            case 3:
            case 4:
                Show(tip, StringResource.Get("Retry"), delegate (object x, PageItemData y)
                {
                    callback();
                }, null, null, true, true);
                SetIcon(AssetsMgr.Instance.Personal_NetError);
                break;
            // Any other code, for example 7, gets a "Retry" label on a hidden button.
            default:
                Show(tip, StringResource.Get("Retry"), delegate (object x, PageItemData y)
                {
                    callback();
                }, null, null, true, false);
                SetIcon(AssetsMgr.Instance.Personal_NetError);
                break;
        }
    }

    public virtual void ShowNoNetTip(string tip, string btnText, Action<object, PageItemData> callback, object sender, PageItemData args)
    {
        Show(tip, btnText, NoNetIcon, callback, sender, args);
    }

    /// <summary>
    /// 有文本没按钮提示
    /// </summary>
    /// <param name="tip"></param>
    public virtual void ShowNoBtnTip(string tip)
    {
        // With both flags false the icon and button are hidden; the tip still defaults to "NoNet"
        // when null.
        Show(tip, null, null, null, null, false, false);
    }

    public virtual void ShowPanel()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Deactivates the panel and drops the stored callback, sender and args without invoking the
    /// callback.
    /// </summary>
    public virtual void HidePanel()
    {
        gameObject.SetActive(false);
        OnListNetTipBoxClose = null;
        sender = null;
        args = null;
    }

    /// <summary>
    /// Only the sprite changes; the icon's visibility stays as the last Show left it.
    /// </summary>
    public void SetIcon(string path)
    {
        Icon.sprite = AssetsMgr.Instance.GetSprite(path);
    }
}

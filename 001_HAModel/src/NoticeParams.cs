using System;
using UnityEngine;

/// <summary>
/// Parameters passed to NoticeView
/// </summary>
public class NoticeParams : IEventParams
{
    /// <summary>显示文本内容</summary>
    public string content;

    /// <summary>低优先级不能弹出高优先级,相等可以</summary>
    public int priority;

    /// <summary>取消按钮执行内容</summary>
    public Action cancelAction;

    /// <summary>确认按钮执行内容</summary>
    public Action okAction;

    /// <summary>取消按钮显示文本</summary>
    public string cancelBtnText;

    /// <summary>确认按钮显示文本</summary>
    public string okBtnText;

    /// <summary>是否显示取消按钮</summary>
    public bool showCancelBtn;

    /// <summary>单击ok之后特殊处理，如果资源未加载好，则先加载资源，显示loading界面</summary>
    public Func<bool> okBtnCloseEvent;

    /// <summary>单击cancel之后特殊处理</summary>
    public Func<bool> cancelBtnCloseEvent;

    /// <summary>显示loading界面</summary>
    public bool loadingIconOnly;

    /// <summary>关闭时间,会自动关闭NoticeView</summary>
    public float closeTime;

    /// <summary>自动关闭</summary>
    public bool autoClose;

    /// <summary>异常Noitice界面 返回按键处理</summary>
    public Action onBackAction;

    /// <summary>内容靠左，否则居中</summary>
    public bool isMiddleLeft;


    /// <summary>
    /// 两个按键
    /// </summary>
    /// <param name="contextCode">显示文本</param>
    /// <param name="ok">确认按钮执行方法</param>
    /// <param name="cancel">取消按钮执行方法</param>
    /// <param name="okBtnTextCode">确定按钮文本ID</param>
    /// <param name="cancelBtnTextCode">取消按钮文本ID</param>
    /// <param name="showCancelBtn">是否显示取消按钮</param>
    /// <param name="okBtncloseEvent">点击确认按钮额外执行的特殊操作</param>
    /// <param name="cancelBtncloseEvent">点击取消按钮额外执行的特殊操作</param>
    /// <param name="priority">优先级</param>
    /// <param name="onBack">异常Noitice界面 返回按键处理</param>
    /// <param name="isMiddleLeft">内容靠左，否则居中</param>
    public NoticeParams(
        string contextCode,
        Action ok,
        Action cancel,
        string okBtnTextCode = "OK",
        string cancelBtnTextCode = "Cancel",
        bool showCancelBtn = true,
        Func<bool> okBtncloseEvent = null,
        Func<bool> cancelBtncloseEvent = null,
        int priority = 10,
        Action onBack = null,
        bool isMiddleLeft = false)

    {
        // The text is looked up as a resource key first; the lookup is always logged as content.
        this.content = ConvertToStringResource(contextCode, true);

        //This part is used for the abnormal prompt italic information
        if (string.IsNullOrEmpty(content))
        {
            // When no resource exists for the key, the key itself is shown, so raw messages can be
            // passed in directly.
            content = contextCode;
        }

        this.okAction = ok;
        this.cancelAction = cancel;
        // Button captions are resource keys too, so the defaults "OK" and "Cancel" are keys rather
        // than final text.
        this.cancelBtnText = ConvertToStringResource(cancelBtnTextCode);
        this.okBtnText = ConvertToStringResource(okBtnTextCode);
        this.showCancelBtn = showCancelBtn;
        this.okBtnCloseEvent = okBtncloseEvent;
        this.cancelBtnCloseEvent = cancelBtncloseEvent;
        this.priority = priority;
        this.onBackAction = onBack;
        this.isMiddleLeft = isMiddleLeft;
    }

    /// <summary>
    /// 单个按钮
    /// </summary>
    /// <param name="contextCode">显示文本</param>
    /// <param name="okBtnTextCode">确认按钮文本ID</param>
    /// <param name="ok">确认按钮执行方法</param>
    /// <param name="closeEvent">点击确认按钮额外执行的特殊操作</param>
    /// <param name="priority">优先级</param>
    /// <param name="onBack">异常Noitice界面 返回按键处理</param>
    /// <param name="isMiddleLeft">内容靠左，否则居中</param>
    public NoticeParams(string contextCode, string okBtnTextCode = "OK", Action ok = null, Func<bool> closeEvent = null,
        int priority = 10, Action onBack = null, bool isMiddleLeft = false)
    {
        // Same fallback as the two-button form: an unknown key is displayed as given.
        this.content = ConvertToStringResource(contextCode, true);

        //This part is used for the abnormal prompt italic information
        if (string.IsNullOrEmpty(content))
        {
            content = contextCode;
        }
        
        this.okAction = ok;
        // Only the OK button is used here, so the cancel action, close check and caption stay
        // unset.
        this.cancelAction = null;
        this.okBtnText = ConvertToStringResource(okBtnTextCode);
        this.showCancelBtn = false;
        this.okBtnCloseEvent = closeEvent;
        this.cancelBtnCloseEvent = null;
        this.priority = priority;
        this.onBackAction = onBack;
        this.isMiddleLeft = isMiddleLeft;
    }

    /// <summary>
    /// 两个按钮,多余文本的形式
    /// </summary>
    public NoticeParams(string contextCode, string extraContent, Action ok = null, Action cancel = null, string okBtnTextCode = "OK", string cancelBtnTextCode = "Cancel", bool showCancelBtn = true, Func<bool> okBtncloseEvent = null, Func<bool> cancelBtncloseEvent = null, int priority = 10, Action onBack = null)

    {
        // The resource text and extraContent are concatenated with no separator, and there is no
        // fallback to the key; if the lookup finds nothing, only extraContent is shown.
        this.content = ConvertToStringResource(contextCode, true) + extraContent;
        this.okAction = ok;
        this.cancelAction = cancel;
        this.cancelBtnText = ConvertToStringResource(cancelBtnTextCode);
        this.okBtnText = ConvertToStringResource(okBtnTextCode);
        this.showCancelBtn = showCancelBtn;
        this.okBtnCloseEvent = okBtncloseEvent;
        this.cancelBtnCloseEvent = cancelBtncloseEvent;
        this.priority = priority;
        this.onBackAction = onBack;
    }

    /// <summary>
    /// 带取消的Loading
    /// </summary>
    /// <param name="closeEvent">取消Loading界面，还原</param>
    /// <param name="contextCode">显示文本</param>
    /// <param name="priority">优先级</param>
    /// <param name="onBack">异常Noitice界面 返回按键处理</param>
    public NoticeParams(Func<bool> closeEvent, string contextCode = "RequestingDramaDetails", int priority = 10,
        Action onBack = null)
    {
        // In a loading notice the OK close check is polled every physics step by NoticeView, which
        // closes the notice once it returns true.
        loadingIconOnly = true;
        content = ConvertToStringResource(contextCode, true);
        okBtnCloseEvent = closeEvent;
        this.priority = priority;
        this.onBackAction = onBack;
    }

    /// <summary>
    /// 延迟关闭的Loading
    /// </summary>
    /// <param name="closeTime">换成界面关闭时间</param>
    /// <param name="contextCode">显示文本</param>
    /// <param name="priority">优先级</param>
    /// <param name="onBack">异常Noitice界面 返回按键处理</param>
    public NoticeParams(float closeTime, string contextCode = "RequestingDramaDetails", int priority = 10,
        Action onBack = null)
    {
        // closeTime is in seconds and is passed to Invoke, so 2.5 closes the notice two and a half
        // seconds after it opens.
        this.closeTime = closeTime;
        // autoClose takes precedence in NoticeView, so the loading icon is hidden even though
        // loadingIconOnly is set.
        this.autoClose = true;
        this.loadingIconOnly = true;
        content = ConvertToStringResource(contextCode, true);
        this.priority = priority;
        this.onBackAction = onBack;
    }

    /// <summary>
    /// 不带取消的Loading
    /// </summary>
    /// <param name="contextCode">显示文本</param>
    /// <param name="onBack">异常Noitice界面 返回按键处理</param>
    public NoticeParams(string contextCode, Action onBack = null)
    {
        // With no close check and no timer, this loading notice stays up until something else
        // closes it; priority keeps its default of 0, not 10.
        loadingIconOnly = true;
        content = ConvertToStringResource(contextCode, true);
        this.onBackAction = onBack;
    }

    /// <summary>
    /// 错误信息 
    /// </summary>
    /// <param name="contextCode">显示文本</param>
    /// <param name="erroCode">错误码</param>
    /// <param name="onBack">异常Noitice界面 返回按键处理</param>
    public NoticeParams(string contextCode, string erroCode, Action onBack = null)
    {
        // The result has the form "text:code", for example "Failed:1002". This form sets no button
        // or loading flag and keeps priority 0.
        string ShowContent = string.Format("{0}:{1}", ConvertToStringResource(contextCode, true), erroCode);
        content = ShowContent;
        this.onBackAction = onBack;
    }

    /// <summary>
    /// The isContent flag only turns on logging of the key; the lookup is the same either way.
    /// </summary>
    private string ConvertToStringResource(string key, bool isContent = false)
    {
        string result = StringResource.Get(key);
        if (isContent)
        {
            VRLogger.Log("[NoticeParams]:content is " + key);
        }

        return result;
    }
}

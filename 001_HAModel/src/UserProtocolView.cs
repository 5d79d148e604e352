/*
 * Shows the first-sign agreement dialog. On entry it fills the title and button texts from
 * localized resources and sets HAHelper.showUserProtocol. On exit it deactivates its game object.
 * SetInitPos places the view in front.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新用户协议视图
/// </summary>
public class UserProtocolView : ViewBase
{
    [SerializeField]
    private Text noticeTitle;

    [SerializeField]
    private Text cancelText;

    [SerializeField]
    private Text confirmText;
    

    private const float DEFAULT_DEPTH = 12f;

    public override void OnEnterView()
    {
        base.OnEnterView();
        SetText();
        HAHelper.showUserProtocol = true;
    }

    public override void OnExitView()
    {
        base.OnExitView();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置多语言文本
    /// </summary>
    private void SetText()
    {
        noticeTitle.text = StringResource.Get("GalvoRioVideoNotice");
        cancelText.text = StringResource.Get("Cancel");
        confirmText.text = StringResource.Get("Agree");
    }
    public override void SetInitPos()
    {
        base.SetInitPos();
        transform.localPosition = new Vector3(0, 0, DEFAULT_DEPTH);
        // Depth and scale share one constant, so 12 gives position (0,0,12) and scale (12,12,12).
        transform.localScale = Vector3.one * DEFAULT_DEPTH;
    }
}

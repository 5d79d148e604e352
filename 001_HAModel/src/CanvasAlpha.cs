/*
 * Fades a CanvasGroup between fully hidden and fully shown, or down to 0.1 alpha, through one
 * HWTween held in alphaTween; each new fade stops the tween that was running. A fade to 0
 * deactivates the GameObject when it ends and, unless the notice view is active, hides the
 * controller laser and model. A fade to 1 reactivates the object, restores raycast blocking and
 * shows the controller again when it starts.
 */
using UnityEngine;

/// <summary>
/// 透明度的枚举值
/// </summary>
public enum AlphaState
{
    Alpha0, Alpha1
}

/// <summary>
/// 控制CanvasGroup透明度的脚本
/// </summary>
public class CanvasAlpha : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public AlphaState state;
    private HWTween alphaTween;
    private bool hideContrller = true;

    /// <summary>
    /// 设置透明度
    /// </summary>
    public void SetAlpha(AlphaState alpha)
    {
        SetAlpha(alpha, 1f);
    }

    /// <summary>
    /// 设置透明度
    /// </summary>
    public void SetAlpha(AlphaState alpha, float duration)
    {
        // The running tween is stopped first so two fades never drive the same CanvasGroup at
        // once.
        if (alphaTween != null)
        {
            alphaTween.Stop();
        }
        alphaTween = canvasGroup.AlphaTo(duration, alpha == AlphaState.Alpha0 ? 0 : 1);
        // Hiding hooks the end of the fade and showing hooks its start, so the object is active
        // before a fade-in becomes visible.
        if (alpha == AlphaState.Alpha0)
        {
            alphaTween.SetOnEnd(OnToAlpha0End);
        }
        else
        {
            alphaTween.SetOnStart(OnStartTween);
        }
    }

    public void StopTween()
    {
        if (alphaTween != null)
        {
            alphaTween.Stop();
            // Unlike SetAlpha, this also clears the reference, so a later stop has nothing to act
            // on.
            alphaTween = null;
        }
    }

    /// <summary>
    /// 当透明度变为0
    /// </summary>
    private void OnToAlpha0End()
    {
        gameObject.SetActive(false);
        // While a notice view is active, the controller laser and model stay visible even though
        // this canvas has faded out.
        bool noticeViewOpen = false;
        if (UIMgr.Instance.GetViewBaseObj(AllView.NoticeView) != null)
        {
            noticeViewOpen = UIMgr.Instance.GetViewBaseObj(AllView.NoticeView).gameObject.activeInHierarchy;
        }
        if (hideContrller && !noticeViewOpen)
        {
            UIMgr.Instance.HideControllerLaserAndModel();
        }
    }

    private void OnStartTween()
    {
        gameObject.SetActive(true);
        // Raycast blocking is restored here because SetAlphaHalf turns it off.
        canvasGroup.blocksRaycasts = true;
        if (hideContrller)
        {
            UIMgr.Instance.ShowControllerLaserAndModel();
        }
    }

    /// <summary>
    /// 用1秒把透明度渐变到0.1，结束后不再接收射线
    /// </summary>
    public void SetAlphaHalf()
    {
        if (alphaTween != null)
        {
            alphaTween.Stop();
        }
        // The object stays active and no controller callbacks run; only raycast blocking is
        // dropped when the fade ends.
        alphaTween = canvasGroup.AlphaTo(1f, 0.1f);
        alphaTween.SetOnEnd(OnAlphaHalf);
    }

    private void OnAlphaHalf()
    {
        canvasGroup.blocksRaycasts = false;
    }

    private void OnDestroy()
    {
        if (alphaTween != null)
        {
            alphaTween.Stop();
            alphaTween = null;
        }
    }
}

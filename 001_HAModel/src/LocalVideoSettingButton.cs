/*
 * Hover-scaled button that opens the LocalVideoSettingPanel under itself. It passes the panel the
 * stored format for the userData last given to SetData.
 */
using UnityEngine;

public class LocalVideoSettingButton : AudioComponent
{
    public LocalVideoSettingPanel LocalVideoSettingPanel;

    private object userData;

    private const float tweenTime = 0.15f;

    /// <summary>
    /// Rests at 0.8 and grows to full size while hovered.
    /// </summary>
    private readonly Vector3 normalScale = Vector3.one * 0.8f;
    private readonly Vector3 hoverScale = Vector3.one * 1f;

    protected override void OnClick()
    {
        base.OnClick();
        // Show activates the panel and reparents it before SetData refreshes its controls.
        LocalVideoSettingPanel.Show(transform);
        LocalVideoSettingPanel.SetData(Tools.GetLocalVideoFormat(userData), userData);
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        transform.LocalScaleTo(tweenTime, hoverScale);
    }

    protected override void OnExit()
    {
        base.OnExit();
        transform.LocalScaleTo(tweenTime, normalScale);
    }

    public override void Init()
    {
        base.Init();
        LocalVideoSettingPanel.Init();
    }

    public void SetData(object userData)
    {
        this.userData = userData;
    }

    public void HideLocalVideoSettingPanel()
    {
        LocalVideoSettingPanel.Hide();
    }
}

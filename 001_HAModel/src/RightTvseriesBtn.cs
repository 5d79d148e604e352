/*
 * Page-forward button. A touchpad left swipe and a click both raise OnClickPageBtnHandler with
 * true, and hover enlarges the button and moves it 20 units back along z. The swipe listener is
 * registered only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using PluginsTools;

public class RightTvseriesBtn : AudioComponent
{
    public RightTvseriesBtn()
        : base()
    {
    }
    private Image flowImg;
    private Vector3 curPos;
    public System.Action<bool> OnClickPageBtnHandler { get; set; }

    protected override void Awake()
    {
        base.Awake();
        flowImg = this.GetComponent<Image>();
        curPos = transform.localPosition;
    }

    protected override void OnEnable()
    {
        PluginsHvrInputManager.RegisterOnTouchpadSwipeLeft(OnSwipe);
    }

    protected override void OnDisable()
    {
        PluginsHvrInputManager.UnRegisterOnTouchpadSwipeLeft(OnSwipe);
    }

    protected override void OnClick()
    {
        base.OnClick();
        OnSwipe();
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        transform.LocalScaleTo(ANIM_TIME, Vector3.one * SCALE_NUM);
        // curPos accumulates, so each enter must be paired with an exit, which adds the 20 back
        // and returns the button to its Awake position.
        curPos += new Vector3(0, 0, -20);
        transform.LocalPositionTo(ANIM_TIME, curPos);
    }

    protected override void OnExit()
    {
        base.OnExit();
        transform.LocalScaleTo(ANIM_TIME, Vector3.one);
        curPos -= new Vector3(0, 0, -20);
        transform.LocalPositionTo(ANIM_TIME, curPos);
    }

    private void OnSwipe()
    {
        if (OnClickPageBtnHandler != null)
            OnClickPageBtnHandler(true);
    }

    public void SetBtnGrey()
    {
        flowImg.color = Color.grey;
        // Greying also turns off raycastTarget, so the image gets no UI raycast hits until
        // SetBtnNormal restores it.
        SetRaycastEnable(false);
    }

    public void SetBtnNormal()
    {
        flowImg.color = Color.white;
        SetRaycastEnable(true);
    }

    private void SetRaycastEnable(bool isEnable)
    {
        flowImg.raycastTarget = isEnable;
    }
}

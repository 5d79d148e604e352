/*
 * Handles one page button of a paged list. A click and a touchpad right swipe both lead to
 * OnSwipe, which passes false to OnClickPageBtnHandler when one is set. The swipe listener is
 * registered in OnEnable and removed in OnDisable, so swipes count only while the button is
 * enabled. SetBtnGrey and SetBtnNormal tint the image and switch its raycast target.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LeftTvSeriesBtn : AudioComponent
{
    public Action<bool> OnClickPageBtnHandler { get; set; }

    private Image flowImg;
    private Vector3 curPos;

    protected override void Awake()
    {
        base.Awake();
        flowImg = GetComponent<Image>();
        curPos = transform.localPosition;
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();
        PluginsTools.PluginsHvrInputManager.RegisterOnTouchpadSwipeRight(OnSwipe);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        PluginsTools.PluginsHvrInputManager.UnRegisterOnTouchpadSwipeRight(OnSwipe);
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
        // curPos keeps accumulating rather than resetting, so every enter must be matched by an
        // exit: a rest z of 0 goes to -20 on enter and back to 0 on exit.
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
        {
            OnClickPageBtnHandler(false);
        }
    }

    public void SetBtnGrey()
    {
        flowImg.color = Color.grey;
        SetRaycastEnable(false);
    }

    public void SetBtnNormal()
    {
        flowImg.color = Color.white;
        SetRaycastEnable(true);
    }

    private void SetRaycastEnable(bool isEnable)
    {
        // With raycastTarget off, the Image no longer receives pointer hits, so a greyed button
        // gets no enter, exit or click.
        this.flowImg.raycastTarget = isEnable;
    }
}

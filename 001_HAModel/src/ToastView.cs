/*
 * Shows a short message. The static ShowToast stores the position in a static field, then asks
 * UIMgr to open the view with the message. InitMsg resizes the text and background to the clamped
 * preferred width, moves the container, and starts a coroutine that adds up frame time until
 * SHOW_TIME, then closes the view. A new message while the toast is up resets the timer instead of
 * starting a second coroutine. Disabling the view stops the coroutine and clears its handle, so
 * the next show starts a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToastView : ViewBase
{
    /// <summary>
    /// Seconds of display, added up from Time.deltaTime each frame.
    /// </summary>
    private readonly float SHOW_TIME = 3.5f;
    private float amplitude = 30.0f;

    [SerializeField]
    private Text text;

    [SerializeField]
    private RectTransform bgContainer;


    private float curShowTime;

    /// <summary>
    /// TOAST_DEPTH serves as both the panel's z position and its uniform scale.
    /// </summary>
    private static readonly Vector3 defaultPanelPos = new Vector3(0, 0, TOAST_DEPTH);
    private static readonly Vector3 defaultScale = Vector3.one * TOAST_DEPTH;

    private static readonly Vector3 defaultPos = new Vector3(0f, -0.03f, 0f);

    public static Vector3 PlayViewToastPos = new Vector3(0f, -0.09f, 0f);

    public static void ShowToast(string showMsg)
    {
        VRLogger.LogDebug("ShowToast "+showMsg);
        ShowToast(showMsg, defaultPos);
    }

    
    public static void ShowToast(string showMsg, Vector3 toastPos)
    {
        // Must be set before OpenView, because InitMsg reads this static field when the view
        // receives the message.
        curToastPos = toastPos;
        UIMgr.Instance.OpenView(AllView.ToastView, new StringEventParam(showMsg), null);
    }

    private static Vector3 curToastPos;

    Coroutine coroutine;

    const float TOAST_MIN_WIDTH = 130.0f;
    const float TOAST_MAX_WIDTH = 455.0f;
    const float TEXT_SCALE = 1.3f;
    const float TOAST_DEPTH = 6.5f;

    public override void InitMsg(IEventParams ie)
    {
        base.InitMsg(ie);
        if (ie == null) return;
        // The parameter is expected to be a StringEventParam carrying the text.
        string showMsg = (ie as StringEventParam).value;

        if (string.IsNullOrEmpty(showMsg)) return;

        //change showMsg ,only refresh width and position
        if (!text.text.Equals(showMsg))
        {
            UpdateText(showMsg);
            // Position is only applied when the text changes, so repeating the same message at a
            // new position keeps the old position.
            bgContainer.parent.localPosition = curToastPos;
        }

        //toast view is appearing or start appear animation or just appear
        if (coroutine == null)
        {
            gameObject.SetActive(true);
            coroutine = StartCoroutine(WaitToShow());
        }
        //already appear,just reset disappear time
        else
        {
            // Restarts the countdown, so the toast stays up for the full SHOW_TIME after the
            // newest message.
            curShowTime = 0f;
        }
    }

    void UpdateText(string str)
    {
        text.text = str;
        float width = text.preferredWidth;
        VRLogger.Log("ToastView: textWidth = " + width);

        // A preferred width of 80 becomes 130, and one of 500 becomes 455.
        width = Mathf.Clamp(width, TOAST_MIN_WIDTH, TOAST_MAX_WIDTH);

        text.GetComponent<RectTransform>().sizeDelta = new Vector2(width, text.GetComponent<RectTransform>().sizeDelta.y);
        // The background is padded and scaled: a text width of 130 gives (130 + 30) × 1.3 = 208.
        bgContainer.sizeDelta = new Vector2((width + amplitude) * TEXT_SCALE, bgContainer.sizeDelta.y);
    }

    private IEnumerator WaitToShow()
    {
        while (curShowTime < SHOW_TIME)
        {
            curShowTime += Time.deltaTime;
            // Yielding 0 waits one frame, so the timer advances by one deltaTime per frame.
            yield return 0;
        }

        // Reset here so the next show counts from zero.
        curShowTime = 0.0f;
        UIMgr.Instance.CloseView(AllView.ToastView);
       
    }

    protected override void OnAwakeEvent()
    {
        base.OnAwakeEvent();
    }

    protected override void OnDisableEvent()
    {
        base.OnDisableEvent();
        if (coroutine != null)
        {
            // Stopping the coroutine and nulling the handle lets the next InitMsg start a new
            // countdown.
            StopCoroutine(coroutine);
            coroutine = null;
        }
    }

    public override void OnEnterView()
    {
        base.OnEnterView();
    }

    public override void OnExitView()
    {
        base.OnExitView();
        gameObject.SetActive(false);
    }

    public override void SetInitPos()
    {
        base.SetInitPos();
        // Both the position and the scale are placed at TOAST_DEPTH, independent of the toast's
        // message position set in InitMsg.
        transform.localPosition = defaultPanelPos;
        transform.localScale = defaultScale;
    }
}

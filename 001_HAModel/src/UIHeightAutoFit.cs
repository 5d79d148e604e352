/*
 * Resizes this RectTransform's height to fit its children whenever the DetailPageAutoFit event
 * fires. It adds a fixed padding to the total. The listener is added in Awake and removed in
 * OnDestroy.
 */
using UnityEngine;

public class UIHeightAutoFit : MonoBehaviour
{
    private RectTransform rectTrans;
    public float length = 30;
    void Awake()
    {
        rectTrans = GetComponent<RectTransform>();
        EventDispatcher.Instance.AddEventListener(MyEventType.DetailPageAutoFit,AutoFit);
    }

    void AutoFit(IEventParams ie)
    {
        var height = 0f;
        for (int i = 0; i < transform.childCount; i++)
        {
            RectTransform rect = transform.GetChild(i).GetComponent<RectTransform>();
            // Each child's rect height is scaled by its x scale only. For example, a child 100
            // high at scale 0.5 counts as 50.
            float childHeight = rect.rect.height * (rect.localScale.x / 1);
            VRLogger.Log("child height: " + childHeight);
            height += childHeight;
        }

        // Width is kept, and the padding is added after the sum. Children 50 and 80 with length 30
        // give a height of 160.
        rectTrans.sizeDelta = new Vector2(rectTrans.sizeDelta.x, height + length);
    }


    void OnDestroy()
    {
        EventDispatcher.Instance.RemoveEventListener(MyEventType.DetailPageAutoFit,AutoFit);
    }
}

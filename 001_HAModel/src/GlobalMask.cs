/*
 * Blocks input while Busy is set: InterceptAllInput brings the child Box back to its local origin,
 * InterceptPartsInput only deselects through the input module, and RecoverInput reselects, parks
 * Box 1024 units away on every axis and clears Busy.
 */
using UnityEngine;

public class GlobalMask : MonoBehaviour {

    private const int DEFAULT_SORTING_LAYER = 10;
    public static GlobalMask Instance;
    readonly Vector3 farAway = new Vector3(1024, 1024, 1024);

    public bool Busy = false;
    private Transform box;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        box = transform.Find("Box");
        if (GetComponent<Canvas>() != null)
        {
            // Sorting order 10 draws this canvas above canvases with lower orders.
            GetComponent<Canvas>().sortingOrder = DEFAULT_SORTING_LAYER;
        }
    }

    public void InterceptAllInput()
    {
        box.localPosition = Vector3.zero;
        Busy = true;
    }

    public void InterceptPartsInput()
    {
        VRControllerInputModule.DisSelect();
        Busy = true;
    }

    public void RecoverInput()
    {
        VRControllerInputModule.ReSelect();
        box.localPosition = farAway;
        Busy = false;
    }
}

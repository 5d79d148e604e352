// Stands in for the headset SDK's input module (global namespace, as its users name it). Its
// raycasts are the host's pointer (UnityEngine.Host.Enter/Exit/Click), so the current event data
// is what the pointer is over, and the controller's trigger, on its down edge, clicks that object.
// It keeps the pointer type (laser or gaze) and the gaze click time, and can drop the selection
// (DisSelect) and take it back (ReSelect).
using HVRCORE;
using UnityEngine;
using UnityEngine.EventSystems;

public class VRControllerInputModule : MonoBehaviour
{
	public enum PointerType
	{
		Laser,
		Gaze,
	}

	/// <summary>
	/// Seconds the gaze must rest on an object to click it.
	/// </summary>
	public float GazeTime = 2f;

	public PointerType Pointer { get; private set; } = PointerType.Laser;

	// The object the pointer was over when the selection was dropped.
	private static GameObject deselected;

	/// <summary>
	/// A trigger press clicks what the pointer is over, on the frame the trigger goes down.
	/// </summary>
	private void Update()
	{
		// The right slot, where the headset's one controller sits.
		IController controller = HvrApi.GetControllerHandle().GetControllerByIndex(1);
		if (controller.IsButtonDown(ButtonType.Trigger) && Host.Hovered != null)
		{
			Host.Click(Host.Hovered);
		}
	}

	public static VRControllerInputModule FindInputModule()
	{
		return FindObjectOfType<VRControllerInputModule>();
	}

	public void UpdatePointer(PointerType pointerType)
	{
		Pointer = pointerType;
	}

	public PointerEventData GetCurrentEventData()
	{
		GameObject hovered = Host.Hovered;
		PointerEventData eventData = new PointerEventData(EventSystem.current);
		eventData.pointerEnter = hovered;
		eventData.pointerCurrentRaycast = new RaycastResult { gameObject = hovered };
		return eventData;
	}

	/// <summary>
	/// The pointer lets go of the object it is over, which gets its exit.
	/// </summary>
	public static void DisSelect()
	{
		GameObject hovered = Host.Hovered;
		if (hovered != null)
		{
			deselected = hovered;
			Host.Exit(hovered);
		}
	}

	/// <summary>
	/// The pointer takes back the object it let go of, if that is still active.
	/// </summary>
	public static void ReSelect()
	{
		if (deselected != null)
		{
			GameObject target = deselected;
			deselected = null;
			Host.Enter(target);
		}
	}
}

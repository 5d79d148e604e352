/*
 * Keeps the view fixed against head rotation and limits both eye cameras to one layer while
 * enabled, restoring their culling masks when disabled.
 */
using UnityEngine;
using UnityEngine.VR;

public class LockCamera : MonoBehaviour {

	private Transform transformCache;

	private Camera leftCamera;
	private Camera rightCamera;
	private int cullMask;

	/// <summary>
	/// Bit 1 set, so only layer 1 is drawn.
	/// </summary>
	const int CULL_MASK_NOTHING = 1 << 1;

	public LockCamera() {
	}

	private void Awake() {
		transformCache = transform.parent;

		leftCamera = Tools.Find("HVR/CameraAndControllers/Camera/Main Camera/left").GetComponent<Camera>();
		rightCamera = Tools.Find("HVR/CameraAndControllers/Camera/Main Camera/right").GetComponent<Camera>();

		// Both cameras are later restored to this left-camera mask.
		cullMask = leftCamera.cullingMask;
	}

	private void OnRenderObject() {
		// Setting the parent to the inverse head rotation cancels tracked rotation on every
		// render.
		transformCache.rotation = Quaternion.Inverse(InputTracking.GetLocalRotation(VRNode.CenterEye));
	}

	private void OnEnable() {
		leftCamera.cullingMask = CULL_MASK_NOTHING;
		rightCamera.cullingMask = CULL_MASK_NOTHING;
	}

	private void OnDisable() {
		leftCamera.cullingMask = cullMask;
		rightCamera.cullingMask = cullMask;
	}

}

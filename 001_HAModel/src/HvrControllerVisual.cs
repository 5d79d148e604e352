/*
 * Places a controller model at a fixed arm-like offset from the camera. Each frame, while the
 * controller is active, it copies only the controller's orientation onto that model and never its
 * position. The sideways shoulder offset is mirrored by handedness and recomputed when the
 * application pauses or resumes.
 */
using UnityEngine;

public class HvrControllerVisual : MonoBehaviour
{
	//Inspector
	public Transform CameraObject;
	public Transform ControllerObject;
	public Vector3 PosDeltaInChoosedLeftHandOrRight = new Vector3(-0.3f, 0, 0);
	private readonly Vector3 vElbowOffset = new Vector3(0f, -0.55f, 0f);

	private readonly Vector3 vWristOffset = new Vector3(0, 0, 0.35f);

	private Vector3 vShoulderOffset;

	private HVRCORE.Posture pos;
	private Vector3 rotAngle;

	private Quaternion rot;

	//赋值相机绕世界坐标系的转角，防止被遮挡
	//因为控制器父节点绕手柄方向旋转
	private Transform cameraTransform;

	private void Start()
	{
		// cameraTransform is still null at this point, so this call only sets vShoulderOffset. The
		// placement happens below, once the transform is known.
		CaculateShoulderOffset();

		cameraTransform = ChangeVRType.Instance.RotateByTransform;
		// Example: with the camera at (0, 1.6, 0), right = (1, 0, 0) and right-hand mode, the
		// controller lands at (0.3, 1.05, 0.35).
		ControllerObject.position = CameraObject.position +
		                            vElbowOffset +
		                            cameraTransform.right * vShoulderOffset.x +
		                            Quaternion.identity * vWristOffset;
	}

	private void OnApplicationPause(bool isPause)
	{
		CaculateShoulderOffset();
	}

	private void CaculateShoulderOffset()
	{
		if (PluginsTools.PluginsHvrInputManager.IsLeftHandMode())
		{
			vShoulderOffset = PosDeltaInChoosedLeftHandOrRight;
		}

		else
		{
			vShoulderOffset = -PosDeltaInChoosedLeftHandOrRight;
		}

		if (cameraTransform != null)
		{
			ControllerObject.position = CameraObject.position +
			                            vElbowOffset +
			                            cameraTransform.right * vShoulderOffset.x +
			                            Quaternion.identity * vWristOffset;
		}
	}

	private void Update()
	{
		if (!PluginsTools.PluginsHvrInputManager.IsActivated())
		{
			return;
		}

		pos = new HVRCORE.Posture();
		PluginsTools.PluginsHvrInputManager.GetPosture(ref pos);

		ControllerObject.rotation = pos.rotation;
	}
}

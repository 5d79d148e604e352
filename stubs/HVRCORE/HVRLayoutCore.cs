// Stands in for the headset SDK's layout component, which sits on the HVR camera rig
// ("HVRCamera") and lays out its two eye cameras, "Left Camera" and "Right Camera", as children.
// On Awake it takes the eye cameras the rig has, makes the missing ones, and publishes them.
using UnityEngine;

namespace HVRCORE
{
	public class HVRLayoutCore : MonoBehaviour
	{
		public static Transform m_LeftCamObj;

		public static Transform m_RightCamObj;

		private void Awake()
		{
			m_LeftCamObj = EyeCamera("Left Camera");
			m_RightCamObj = EyeCamera("Right Camera");
		}

		private Transform EyeCamera(string cameraName)
		{
			Transform eye = transform.Find(cameraName);
			if (eye == null)
			{
				eye = new GameObject(cameraName).transform;
				eye.SetParent(transform, false);
			}
			if (eye.GetComponent<Camera>() == null)
			{
				eye.gameObject.AddComponent<Camera>();
			}
			return eye;
		}
	}
}

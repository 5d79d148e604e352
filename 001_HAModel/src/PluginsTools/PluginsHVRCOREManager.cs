/*
 * Static wrappers over HvrApi for headset control: yaw, orientation and center resets, clip
 * planes, the SVS effect and pose locking. Most of them go through one lazily cached helmet
 * handle.
 */
using HVRCORE;
using UnityEngine;

namespace PluginsTools
{
	public class PluginsHVRCOREManager
	{
		private static IHelmetHandle helmetHandle = null;

		public static IHelmetHandle HelmetHandle
		{
			get
			{
				if (helmetHandle == null)
				{
					helmetHandle = HvrApi.GetHelmetHandle();
				}
				return helmetHandle;
			}
		}

		public static int ResetYaw()
		{
			// Fetches a fresh handle on every call instead of using the cached HelmetHandle.
			IHelmetHandle hmdHandle = HvrApi.GetHelmetHandle();
			return hmdHandle.ResetYaw();
		}

		public static void HVR_SetClipPlaneParams(float m_nearClipPlane = 0.01f, float m_farClipPlane = 1000)
		{
			HVRPluginCore.HVR_SetClipPlaneParams(m_nearClipPlane, m_farClipPlane);
		}

		public static void EnableSvsEffect(bool enable)
		{
			HvrApi.EnableSvsEffect(enable);
		}

		public static int SetLockPos(bool canLock)
		{
			// LockView is set before the call and flipped back when SetPoseLock returns non-zero,
			// so it keeps the new state only after the success code 0.
			PluginsHvrInputManager.LockView = canLock;
			int result = HelmetHandle.SetPoseLock(canLock);
			if (result == 0)
			{
				if (canLock)
				{
					VRLogger.LogWarning("[LockView]: lock success.");
				}
				else
				{
					VRLogger.LogWarning("[LockView]: unlock success.");
				}
			}
			else
			{
				PluginsHvrInputManager.LockView = !canLock;
				if (canLock)
				{
					VRLogger.LogWarning("[LockView]: lock failed.");
				}
				else
				{
					VRLogger.LogWarning("[LockView]: unlock failed.");
				}
			}
			return result;
		}

		public static int ResetOrientation()
		{
			return HelmetHandle.ResetOrientation();
		}

		public static int ResetCenter()
		{
			return HelmetHandle.ResetCenter();
		}
	}
}

// Stands in for the headset SDK's plugin core: the clip planes of the eye cameras, kept as set.
namespace HVRCORE
{
	public static class HVRPluginCore
	{
		public static float NearClipPlane { get; private set; }

		public static float FarClipPlane { get; private set; }

		public static void HVR_SetClipPlaneParams(float nearClipPlane, float farClipPlane)
		{
			NearClipPlane = nearClipPlane;
			FarClipPlane = farClipPlane;
		}
	}
}

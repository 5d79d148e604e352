// Stands in for the headset SDK's plugin core. Nothing is drawn, so the eye cameras' clip planes go nowhere.
namespace HVRCORE
{
	public static class HVRPluginCore
	{
		public static void HVR_SetClipPlaneParams(float nearClipPlane, float farClipPlane)
		{
		}
	}
}

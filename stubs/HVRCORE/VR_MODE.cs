// Stands in for the headset SDK's VR_MODE: the sensor containers that the native plugin
// (vrunityplugin, HVR_SensorGetContainer) reports. The values match stubs/native/vrunityplugin.c.
namespace HVRCORE
{
	public enum VR_MODE
	{
		MODE_NO_DEVICE = 0,
		MODE_HVR = 1,
	}
}

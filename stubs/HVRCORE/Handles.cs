// Stands in for the headset SDK's controller, helmet and render handles. The helmet records each
// recentring and the pose lock; the render handle records the monocular display switch. The host
// reads them through the static members and clears them with Reset.
namespace HVRCORE
{
	public interface IControllerHandle
	{
		int[] GetValidIndices();

		IController GetControllerByIndex(int index);

		bool IsLeftHandMode();
	}

	public interface IHelmetHandle
	{
		int ResetCenter();

		int ResetOrientation();

		int ResetYaw();

		int SetPoseLock(bool enable);
	}

	public interface IRenderHandle
	{
		void EnableMonocularDisplay(bool enable);
	}

	/// <summary>
	/// Two slots, left (0) and right (1). The headset's one controller sits in the right slot; the
	/// left slot holds no controller.
	/// </summary>
	public class ControllerHandle : IControllerHandle
	{
		private static readonly int[] validIndices = { 0, 1 };

		private readonly Controller[] controllers = { new Controller(false), new Controller(true) };

		public int[] GetValidIndices()
		{
			return validIndices;
		}

		public IController GetControllerByIndex(int index)
		{
			return controllers[index];
		}

		public bool IsLeftHandMode()
		{
			return Controller.LeftHandMode;
		}
	}

	public class HelmetHandle : IHelmetHandle
	{
		public static int ResetCenterCount { get; private set; }

		public static int ResetOrientationCount { get; private set; }

		public static int ResetYawCount { get; private set; }

		public static bool PoseLocked { get; private set; }

		public static void Reset()
		{
			ResetCenterCount = 0;
			ResetOrientationCount = 0;
			ResetYawCount = 0;
			PoseLocked = false;
		}

		public int ResetCenter()
		{
			ResetCenterCount++;
			return 0;
		}

		public int ResetOrientation()
		{
			ResetOrientationCount++;
			return 0;
		}

		public int ResetYaw()
		{
			ResetYawCount++;
			return 0;
		}

		public int SetPoseLock(bool enable)
		{
			PoseLocked = enable;
			return 0;
		}
	}

	public class RenderHandle : IRenderHandle
	{
		public static bool MonocularDisplay { get; private set; }

		public void EnableMonocularDisplay(bool enable)
		{
			MonocularDisplay = enable;
		}
	}
}

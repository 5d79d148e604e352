// Stands in for the headset SDK's controller, helmet and render handles. There is no helmet and no
// display here: recentring, the pose lock and the monocular display switch succeed and change nothing.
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
		public int ResetCenter()
		{
			return 0;
		}

		public int ResetOrientation()
		{
			return 0;
		}

		public int ResetYaw()
		{
			return 0;
		}

		public int SetPoseLock(bool enable)
		{
			return 0;
		}
	}

	public class RenderHandle : IRenderHandle
	{
		public void EnableMonocularDisplay(bool enable)
		{
		}
	}
}

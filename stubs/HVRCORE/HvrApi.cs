// Stands in for the headset SDK's entry point, HvrApi: it hands out the controller, helmet and
// render handles (one of each, kept for the run). Nothing is drawn, so the SVS effect switch changes nothing.
namespace HVRCORE
{
	public static class HvrApi
	{
		private static readonly ControllerHandle controllerHandle = new ControllerHandle();
		private static readonly HelmetHandle helmetHandle = new HelmetHandle();
		private static readonly RenderHandle renderHandle = new RenderHandle();

		public static IControllerHandle GetControllerHandle()
		{
			return controllerHandle;
		}

		public static IHelmetHandle GetHelmetHandle()
		{
			return helmetHandle;
		}

		public static IRenderHandle GetRenderHandle()
		{
			return renderHandle;
		}

		public static void EnableSvsEffect(bool enable)
		{
		}
	}
}

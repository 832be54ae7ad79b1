using DRAVEVIO.Robotics.Paint.Controller.IRC5;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.RobotBase
{
	/// <summary>
	/// Allows access only while the controller's mode is one of the given modes.
	/// </summary>
	public class AccessibilityControllerMode : IAccessibilityHandler
	{
		private readonly RobotController _controller;
		private readonly ControllerMode _modes;

		public AccessibilityControllerMode(RobotController controller, ControllerMode modes)
		{
			_controller = controller;
			_modes = modes;
		}

		public bool IsAccessAllowed()
		{
			return (_controller.Mode & _modes) != 0;
		}
	}
}

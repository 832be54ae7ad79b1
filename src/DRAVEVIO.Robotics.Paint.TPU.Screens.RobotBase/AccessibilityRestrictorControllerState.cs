using DRAVEVIO.Robotics.Paint.Controller.IRC5;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.RobotBase
{
	/// <summary>
	/// Denies access while the controller is in the given state.
	/// </summary>
	public class AccessibilityRestrictorControllerState : IAccessibilityHandler
	{
		private readonly RobotController _controller;
		private readonly ControllerState _state;

		public AccessibilityRestrictorControllerState(RobotController controller, ControllerState state)
		{
			_controller = controller;
			_state = state;
		}

		public bool IsAccessAllowed()
		{
			return _controller.State != _state;
		}
	}
}

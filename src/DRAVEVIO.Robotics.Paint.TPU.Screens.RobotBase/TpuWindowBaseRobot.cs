using System.Collections.Generic;
using DRAVEVIO.Robotics.Paint.Controller.IRC5;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.RobotBase
{
	/// <summary>
	/// Base of the robot screens: the controller they use and the handlers that allow access.
	/// </summary>
	public class TpuWindowBaseRobot : TpuWindowBase
	{
		private readonly List<IAccessibilityHandler> _accessibilityHandlers = new List<IAccessibilityHandler>();

		/// <summary>
		/// The controller of all robot screens, set before any is created.
		/// </summary>
		public static RobotController Controller { get; set; }

		/// <summary>
		/// Adds a handler that TpuActivate asks whether the screen may be used.
		/// </summary>
		protected void AddAccessibilityHandler(IAccessibilityHandler handler)
		{
			_accessibilityHandlers.Add(handler);
		}

		/// <summary>
		/// Disables the screen when one of its handlers denies access.
		/// </summary>
		protected override void TpuActivate()
		{
			base.TpuActivate();
			Enabled = _accessibilityHandlers.TrueForAll(delegate(IAccessibilityHandler handler) { return handler.IsAccessAllowed(); });
		}
	}
}

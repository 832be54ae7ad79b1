namespace DRAVEVIO.Robotics.Paint.TPU.Screens.RobotBase
{
	/// <summary>
	/// Tells whether a robot screen may be used now.
	/// </summary>
	public interface IAccessibilityHandler
	{
		/// <summary>
		/// True when access is allowed.
		/// </summary>
		bool IsAccessAllowed();
	}
}

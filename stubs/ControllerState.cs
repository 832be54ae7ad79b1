// Stand-in for the robot controller (a device): part of the plain stand-in in RobotController.cs.
namespace DRAVEVIO.Robotics.Paint.Controller.IRC5
{
	/// <summary>
	/// Operating state of the controller.
	/// </summary>
	public enum ControllerState
	{
		MOTORS_OFF,
		AUTO
	}
}

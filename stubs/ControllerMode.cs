// Stand-in for the robot controller (a device): part of the plain stand-in in RobotController.cs.
using System;

namespace DRAVEVIO.Robotics.Paint.Controller.IRC5
{
	/// <summary>
	/// Operating mode of the controller.
	/// </summary>
	[Flags]
	public enum ControllerMode
	{
		AUTO = 1,
		MANUAL = 2
	}
}

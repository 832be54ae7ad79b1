using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint.Controller.IRC5;
using DRAVEVIO.Robotics.Paint.TPU.Screens.RobotBase;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.DateTime
{
	/// <summary>
	/// Starts the date and time screen on the controller stand-in.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			TpuWindowBaseRobot.Controller = new RobotController();
			Application.Run(CreateScreen());
		}

		/// <summary>
		/// Creates the screen with its Menu in its host form, on the controller already set.
		/// </summary>
		public static TpuHostForm CreateScreen()
		{
			TpuWndDateTime window = new TpuWndDateTime();
			window.Menu = new TpuShortcutBar.TpuShortcut("Menu",
				new TpuShortcutBar.TpuShortcut("Server"),
				new TpuShortcutBar.TpuShortcut("Test"),
				new TpuShortcutBar.TpuShortcut("OK"),
				new TpuShortcutBar.TpuShortcut("Cancel"));
			return new TpuHostForm(window);
		}
	}
}

using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint.Controller.IRC5;
using DRAVEVIO.Robotics.Paint.TPU;
using DRAVEVIO.Robotics.Paint.TPU.Screens.RobotBase;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.DateTime.Tests
{
	/// <summary>
	/// Opens the screen as the start does and acts on it as a user.
	/// </summary>
	class Screen
	{
		public readonly RobotController Controller = new RobotController();
		public TpuHostForm Form;
		public Control Window;

		/// <summary>
		/// Opens the screen on a controller with that zone, time server and clock.
		/// </summary>
		public Screen(string timeZone, string timeServer)
		{
			Controller.SetTimeZone(timeZone);
			Controller.SetTimeServer(timeServer);
			Controller.Time = new System.DateTime(2031, 4, 5, 6, 7, 0);
		}

		public Screen Open()
		{
			TpuWindowBaseRobot.Controller = Controller;
			Form = Program.CreateScreen();
			Window = Form.Controls["TpuWndDateTime"];
			Form.Show();
			// The screen fills the address field in work it queues once it is shown.
			Pump(() => Get<Control>("tbTimeServerAddress").Text != "[ timeserver address ]");
			return this;
		}

		public T Get<T>(string name) where T : Control
		{
			return (T)Window.Controls[name];
		}

		public string Message
		{
			get { return Form.Controls["messageLine"].Text; }
		}

		public void Command(string id)
		{
			((TpuWindowBase)Window).OnTpuCommand(((TpuWindowBase)Window).Menu.GetItem(id));
		}

		/// <summary>
		/// Runs the window's queued work until the condition holds or the time is over.
		/// </summary>
		public static bool Pump(Func<bool> condition)
		{
			for (System.DateTime end = System.DateTime.Now.AddSeconds(5); System.DateTime.Now < end; Thread.Sleep(10))
			{
				Application.DoEvents();
				if (condition())
				{
					return true;
				}
			}
			return false;
		}

		public static void Key(Control control, Keys key)
		{
			Call(control, "OnKeyDown", new KeyEventArgs(key));
		}

		/// <summary>
		/// Escape goes through the key preprocessing, as a pressed key does.
		/// </summary>
		public static void Escape(Control control)
		{
			Message message = System.Windows.Forms.Message.Create(control.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero);
			control.PreProcessMessage(ref message);
		}

		public static void Type(Control control, string text)
		{
			foreach (char character in text)
			{
				Call(control, "OnKeyPress", new KeyPressEventArgs(character));
			}
			Key(control, Keys.Enter);
		}

		private static void Call(Control control, string method, EventArgs e)
		{
			control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
		}
	}
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Paint.TPU
{
	/// <summary>
	/// Form that hosts a window with its message line and shortcut bar, and starts it once shown.
	/// </summary>
	public class TpuHostForm : Form
	{
		private const int MESSAGE_HEIGHT = 20;
		private const int SHORTCUT_HEIGHT = 36;

		private readonly TpuWindowBase _window;
		private readonly Label _messageLine = new Label();

		public TpuHostForm(TpuWindowBase window)
		{
			_window = window;
			TpuShortcutBar shortcutBar = new TpuShortcutBar();
			shortcutBar.Name = "shortcutBar";
			shortcutBar.Bounds = new Rectangle(0, window.Height + MESSAGE_HEIGHT, window.Width, SHORTCUT_HEIGHT);
			_messageLine.Name = "messageLine";
			_messageLine.Bounds = new Rectangle(0, window.Height, window.Width, MESSAGE_HEIGHT);
			Controls.Add(window);
			Controls.Add(_messageLine);
			Controls.Add(shortcutBar);
			shortcutBar.Window = window;
			ClientSize = new Size(window.Width, window.Height + MESSAGE_HEIGHT + SHORTCUT_HEIGHT);
			Text = window.Name;
		}

		/// <summary>
		/// Shows a text on the message line, in red when it is a warning.
		/// </summary>
		internal void ShowMessage(string text, bool warning)
		{
			_messageLine.Text = text;
			_messageLine.ForeColor = warning ? Color.Red : SystemColors.ControlText;
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			_window.TpuStart(null);
		}
	}
}

using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.TPU
{
	/// <summary>
	/// Popup over the whole window that shows a text and an OK button that finishes it.
	/// </summary>
	public class TpuPopupFullscreen : TpuPopupBase
	{
		public TpuPopupFullscreen(string text, Buttons buttons)
		{
			Label label = new Label();
			label.Name = "lblText";
			label.Text = text;
			label.Dock = DockStyle.Fill;
			label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			Button button = new Button();
			button.Name = buttons.ToString();
			button.Text = GetString(buttons.ToString());
			button.Dock = DockStyle.Bottom;
			button.Click += new EventHandler(Button_Click);
			Controls.Add(label);
			Controls.Add(button);
			Dock = DockStyle.Fill;
		}

		private void Button_Click(object sender, EventArgs e)
		{
			try
			{
				TpuFinishWindow();
			}
			catch (Exception x)
			{
				Log.Exception(x);
			}
		}
	}
}

using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	/// <summary>
	/// Field that shows its Text and asks for a pad to edit it on a click or Enter.
	/// </summary>
	public class TpuPadEdit : TpuControl
	{
		/// <summary>
		/// Raised on a click or Enter while the field is enabled.
		/// </summary>
		public new event Handler<TpuPadEdit> OnEnter;

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Enter)
			{
				RaiseEnter();
			}
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			RaiseEnter();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
			TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, TextColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
		}

		private void RaiseEnter()
		{
			try
			{
				if (Enabled && OnEnter != null)
				{
					OnEnter(this);
				}
			}
			catch (Exception x)
			{
				Log.Exception(x);
			}
		}
	}
}

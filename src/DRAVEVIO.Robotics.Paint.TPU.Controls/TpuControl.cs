using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	/// <summary>
	/// Base of the TPU controls that draw themselves: white, focused by a click, given the Up, Down
	/// and Enter keys, and redrawn when their Text changes.
	/// </summary>
	public class TpuControl : Control
	{
		public TpuControl()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.Selectable | ControlStyles.ResizeRedraw, true);
			BackColor = Color.White;
		}

		public new bool DoubleBuffered
		{
			get { return base.DoubleBuffered; }
			set { base.DoubleBuffered = value; }
		}

		/// <summary>
		/// Color of the text: gray while disabled.
		/// </summary>
		protected Color TextColor
		{
			get { return Enabled ? ForeColor : SystemColors.GrayText; }
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Enter || base.IsInputKey(keyData);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}
	}
}

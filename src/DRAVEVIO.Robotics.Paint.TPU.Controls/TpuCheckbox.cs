using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	/// <summary>
	/// Check box that reports each change of Checked, made by the user or in code.
	/// </summary>
	public class TpuCheckbox : CheckBox
	{
		/// <summary>
		/// Raised with the new value when Checked changes.
		/// </summary>
		public event Handler<TpuCheckbox, bool> CheckChanged;

		/// <summary>
		/// When true, the parent's background shows through.
		/// </summary>
		public bool Transparent
		{
			get { return BackColor == Color.Transparent; }
			set { BackColor = value ? Color.Transparent : SystemColors.Control; }
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged(e);
			if (CheckChanged != null)
			{
				CheckChanged(this, Checked);
			}
		}
	}
}

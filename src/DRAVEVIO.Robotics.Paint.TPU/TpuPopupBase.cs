using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.TPU
{
	/// <summary>
	/// Base of the popups that a window shows in front of itself; Escape leaves a popup.
	/// </summary>
	public class TpuPopupBase : TpuWindowBase
	{
		public TpuPopupBase()
		{
			BorderStyle = BorderStyle.FixedSingle;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData != Keys.Escape)
			{
				return base.ProcessCmdKey(ref msg, keyData);
			}
			try
			{
				TpuFinishWindow();
			}
			catch (Exception x)
			{
				Log.Exception(x);
			}
			return true;
		}
	}
}

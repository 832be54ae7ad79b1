using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	/// <summary>
	/// Label of the TPU screens.
	/// </summary>
	public class TpuLabel : Label
	{
	}
}

namespace DRAVEVIO.Robotics.Paint.TPU
{
	/// <summary>
	/// Buttons of a fullscreen popup.
	/// </summary>
	public enum Buttons
	{
		OK
	}
}

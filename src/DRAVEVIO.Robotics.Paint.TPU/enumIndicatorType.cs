namespace DRAVEVIO.Robotics.Paint.TPU
{
	/// <summary>
	/// Kinds of message shown on the message line.
	/// </summary>
	public enum enumIndicatorType
	{
		WARNING
	}
}

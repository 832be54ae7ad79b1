namespace DRAVEVIO.Robotics.Paint.TPU
{
	/// <summary>
	/// Waiting messages; the name of each is its strings key.
	/// </summary>
	public enum enumIndicatorText
	{
		BUSY
	}
}

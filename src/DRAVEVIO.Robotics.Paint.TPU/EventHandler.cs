namespace DRAVEVIO.Robotics.Paint.TPU
{
	/// <summary>
	/// Event of a TPU control that passes the control and its new value.
	/// </summary>
	public delegate void EventHandler<TSender, TValue>(TSender sender, TValue value);
}

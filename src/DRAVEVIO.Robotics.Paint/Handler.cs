namespace DRAVEVIO.Robotics.Paint
{
	/// <summary>
	/// Handler without arguments.
	/// </summary>
	public delegate void Handler();

	/// <summary>
	/// Handler with one argument.
	/// </summary>
	public delegate void Handler<T>(T value);

	/// <summary>
	/// Handler with two arguments.
	/// </summary>
	public delegate void Handler<T1, T2>(T1 value1, T2 value2);
}

using System;

namespace DRAVEVIO.Robotics.Paint.Logging
{
	/// <summary>
	/// Writes log entries to standard output, one line an entry.
	/// </summary>
	public static class Log
	{
		/// <summary>
		/// Severity of a log entry.
		/// </summary>
		public enum Severity
		{
			DEBUG_INFO,
			ERROR
		}

		/// <summary>
		/// Logs an exception as an error.
		/// </summary>
		public static void Exception(Exception exception)
		{
			Msg(Severity.ERROR, exception.ToString().Replace(Environment.NewLine, " | "));
		}

		/// <summary>
		/// Logs a message.
		/// </summary>
		public static void Msg(Severity severity, string message)
		{
			Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1} {2}", System.DateTime.Now, severity, message);
		}
	}
}

// Stand-in for the robot controller (a device). It holds its values in memory and logs each value
// written; only TestTimeServer reaches out, with one real SNTP request.
using System;
using System.Net;
using System.Net.Sockets;
using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.Controller.IRC5
{
	/// <summary>
	/// Plain stand-in for the robot controller that the robot screens talk to.
	/// </summary>
	public class RobotController
	{
		private const int SNTP_PORT = 123;
		private const int SNTP_TIMEOUT = 3000;

		private TimeSpan _clockOffset = TimeSpan.Zero;
		private string _timeZone = TimeZoneInfo.Local.Id;
		private string _timeServer = string.Empty;

		/// <summary>
		/// State of the controller.
		/// </summary>
		public ControllerState State { get; set; } = ControllerState.MOTORS_OFF;

		/// <summary>
		/// Mode of the controller.
		/// </summary>
		public ControllerMode Mode { get; set; } = ControllerMode.MANUAL;

		/// <summary>
		/// The controller clock: the machine's clock plus an offset that set changes.
		/// </summary>
		public System.DateTime Time
		{
			get { return System.DateTime.Now + _clockOffset; }
			set
			{
				_clockOffset = value - System.DateTime.Now;
				Log.Msg(Log.Severity.DEBUG_INFO, "Controller: Time = " + value.ToString("yyyy-MM-dd HH:mm:ss"));
			}
		}

		/// <summary>
		/// Gets the controller's time zone.
		/// </summary>
		public string GetTimeZone()
		{
			return _timeZone;
		}

		/// <summary>
		/// Sets the controller's time zone.
		/// </summary>
		public void SetTimeZone(string timeZone)
		{
			_timeZone = timeZone;
			Log.Msg(Log.Severity.DEBUG_INFO, "Controller: TimeZone = " + timeZone);
		}

		/// <summary>
		/// Gets the controller's time server, empty when it has none.
		/// </summary>
		public string GetTimeServer()
		{
			return _timeServer;
		}

		/// <summary>
		/// Sets the controller's time server.
		/// </summary>
		public void SetTimeServer(string timeServer)
		{
			_timeServer = timeServer;
			Log.Msg(Log.Severity.DEBUG_INFO, "Controller: TimeServer = " + timeServer);
		}

		/// <summary>
		/// Asks the server for its time with one SNTP request. On an answer, time is set to the
		/// server's time in the controller's zone and true is returned.
		/// </summary>
		public bool TestTimeServer(string address, ref System.DateTime time)
		{
			try
			{
				using (UdpClient client = new UdpClient())
				{
					byte[] request = new byte[48];
					// Leap indicator 0, version 3, mode 3 (client).
					request[0] = 0x1B;
					client.Client.ReceiveTimeout = SNTP_TIMEOUT;
					client.Connect(address, SNTP_PORT);
					client.Send(request, request.Length);
					IPEndPoint remote = null;
					byte[] answer = client.Receive(ref remote);
					if (answer.Length < 48)
					{
						return false;
					}
					// The transmit timestamp: seconds and fraction since 1900-01-01 UTC, big endian.
					ulong seconds = (ulong)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(answer, 40)) & 0xFFFFFFFF;
					ulong fraction = (ulong)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(answer, 44)) & 0xFFFFFFFF;
					System.DateTime utc = new System.DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)
						.AddSeconds(seconds).AddMilliseconds(fraction * 1000.0 / 0x100000000L);
					time = TimeZoneInfo.ConvertTimeFromUtc(utc, TimeZoneInfo.FindSystemTimeZoneById(_timeZone));
					return true;
				}
			}
			catch (Exception x)
			{
				Log.Msg(Log.Severity.DEBUG_INFO, "Controller: no answer from time server " + address + ": " + x.Message);
				return false;
			}
		}
	}
}

/*
 * Tests the network time part of the screen: the network box, the time server address field and
 * its alpha pad, and the Server and Test commands. AnswerOnce plays an SNTP server on the loopback
 * address for a single request. TestServer runs the Test command, waits for the popup it shows,
 * and returns that popup's text. Checking the network box enables the address field and Test and
 * disables the date and time selectors, and unchecking it does the reverse. The controller's zone
 * and server change only when OK is run.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using Xunit;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.DateTime.Tests
{
	public class NetworkTests
	{
		/// <summary>
		/// Answers one SNTP request on 127.0.0.1 with the given time.
		/// </summary>
		private static void AnswerOnce(System.DateTime utc)
		{
			// The socket is bound before the thread starts, so a request sent right after this
			// call is not lost.
			UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 123));
			new Thread(delegate()
			{
				// The socket is disposed after one answer, so a second request gets no reply and
				// times out.
				using (server)
				{
					IPEndPoint client = null;
					server.Receive(ref client);
					byte[] answer = new byte[48];
					// In the SNTP header this is leap indicator 0, version 3 and mode 4, a server
					// answer.
					answer[0] = 0x1C;
					// Writes whole seconds since 1900 in big endian order at offset 40, where
					// RobotController reads the transmit timestamp. The fraction stays zero.
					BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)(uint)(utc - new System.DateTime(1900, 1, 1)).TotalSeconds)).CopyTo(answer, 40);
					server.Send(answer, answer.Length, client);
				}
			}).Start();
		}

		/// <summary>
		/// Runs the Test command and returns the text of the popup it shows, then closes it.
		/// </summary>
		private static string TestServer(Screen screen)
		{
			screen.Command("Test");
			TpuPopupFullscreen popup = null;
			// The popup appears only after the window's queued work runs, so Pump keeps processing
			// messages until it is shown.
			Screen.Pump(() => (popup = screen.Window.Controls.OfType<TpuPopupFullscreen>().FirstOrDefault()) != null);
			((Button)popup.Controls["OK"]).PerformClick();
			return popup.Controls["lblText"].Text;
		}

		[Fact]
		public void NetworkBoxSwitchesTheFields()
		{
			Screen screen = new Screen("Etc/UTC", "").Open();
			TpuCheckbox network = screen.Get<TpuCheckbox>("cbNetworkTimeSetting");
			TpuPadEdit address = screen.Get<TpuPadEdit>("tbTimeServerAddress");
			network.Checked = true;
			Assert.True(address.Enabled);
			Assert.True(screen.Form.Controls["shortcutBar"].Controls["Test"].Enabled);
			Assert.False(screen.Get<TpuSelector>("tpuSelectorDate").Enabled);
			// With an empty address, Test only asks for a server name.
			Assert.Equal("Please enter the name of the time server.", TestServer(screen));
			network.Checked = false;
			Assert.False(address.Enabled);
			Assert.False(screen.Form.Controls["shortcutBar"].Controls["Test"].Enabled);
			Assert.True(screen.Get<TpuSelector>("tpuSelectorTime").Enabled);
			// Changing the server on the controller while the box is unchecked must be picked up
			// when the box is checked again.
			screen.Controller.SetTimeServer("ntp.test");
			network.Checked = true;
			Assert.Equal("ntp.test", address.Text);
			screen.Form.Close();
		}

		[Fact]
		public void PadAndServerFillTheAddressThatOkWrites()
		{
			Screen screen = new Screen("Europe/Zurich", "ntp.one").Open();
			TpuPadEdit address = screen.Get<TpuPadEdit>("tbTimeServerAddress");
			TpuPopupAlphaPad pad = TpuPopupAlphaPad.Instance;
			TextBox value = (TextBox)pad.Controls["tbValue"];
			// Enter on the address opens the shared alpha pad filled with the current address.
			Screen.Key(address, Keys.Enter);
			Assert.Equal("ntp.one", value.Text);
			value.Text = "ntp.two";
			Screen.Key(value, Keys.Enter);
			Assert.Equal("ntp.two", address.Text);
			Screen.Key(address, Keys.Enter);
			// A blank entry is expected to keep ntp.two.
			value.Text = " ";
			Screen.Key(value, Keys.Enter);
			Screen.Key(address, Keys.Enter);
			value.Text = "ntp.three";
			((Button)pad.Controls["Cancel"]).PerformClick();
			Assert.Equal("ntp.two", address.Text);
			screen.Command("OK");
			Assert.Equal("ntp.two", screen.Controller.GetTimeServer());

			screen = new Screen("Europe/Zurich", "ntp.one").Open();
			// The controller's server changes after the screen opened, and the Server command is
			// expected to open the pad on ntp.four.
			screen.Controller.SetTimeServer("ntp.four");
			screen.Command("Server");
			Assert.True(Screen.Pump(() => pad.Parent != null));
			Screen.Key(value, Keys.Enter);
			Assert.Equal("ntp.four", screen.Get<TpuPadEdit>("tbTimeServerAddress").Text);
			screen.Form.Close();
		}

		[Fact]
		public void TestShowsTheServersTimeInTheChosenZone()
		{
			Screen screen = new Screen("Etc/UTC", "127.0.0.1").Open();
			Screen.Key(screen.Get<TpuListBox>("lbCountry"), Keys.Down);
			// Asia/Kabul is UTC+4:30, so an answer of 12:00 UTC shows as 16:30 on the same day.
			AnswerOnce(new System.DateTime(2029, 6, 1, 12, 0, 0));
			string text = TestServer(screen);
			Assert.StartsWith("Connection to 127.0.0.1 succeeded. Time in Asia/Kabul:", text);
			Assert.Equal("2029-06-01", screen.Get<TpuSelector>("tpuSelectorDate").Value);
			Assert.Equal("16:30", screen.Get<TpuSelector>("tpuSelectorTime").Value);
			// Test fills only the selectors; the chosen zone reaches the controller only through
			// OK.
			Assert.Equal("Etc/UTC", screen.Controller.GetTimeZone());
			// No listener is left, so this request runs into the three second receive timeout.
			Assert.Equal("Connection to 127.0.0.1 timed out.", TestServer(screen));
			screen.Form.Close();
		}
	}
}

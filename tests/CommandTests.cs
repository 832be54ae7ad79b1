/*
 * Drives the date and time screen's commands through its shortcut bar and checks what reaches the
 * controller. Each test builds a Screen on a controller with a known zone, server and clock, acts
 * as a user would, then checks the controller's values and whether the host form closed. OK and
 * Cancel are pressed through the shortcut bar's buttons, so the real click path runs. The theory
 * checks that a controller in the wrong state or mode leaves the screen disabled.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint.Controller.IRC5;
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using Xunit;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.DateTime.Tests
{
	public class CommandTests
	{
		/// <summary>
		/// Finds the bar's button by the command id and clicks it.
		/// </summary>
		private static void Click(Screen screen, string id)
		{
			((Button)screen.Form.Controls["shortcutBar"].Controls[id]).PerformClick();
		}

		[Fact]
		public void OkInManualModeWritesAndCloses()
		{
			Screen screen = new Screen("Etc/UTC", "ntp.old").Open();
			screen.Get<TpuCheckbox>("cbNetworkTimeSetting").Checked = false;
			// One step down from Etc/UTC lands on a country whose zone is expected to be
			// Asia/Kabul.
			Screen.Key(screen.Get<TpuListBox>("lbCountry"), Keys.Down);
			Click(screen, "OK");
			Assert.Equal("", screen.Controller.GetTimeServer());
			Assert.Equal("Asia/Kabul", screen.Controller.GetTimeZone());
			Assert.True(screen.Form.IsDisposed);
		}

		[Fact]
		public void OkAfterAWaitDoesNotSetTheClockBack()
		{
			Screen screen = new Screen("Etc/UTC", "").Open();
			// Lets the controller clock run about two seconds past the time shown when the screen
			// opened.
			System.Threading.Thread.Sleep(2000);
			System.DateTime now = screen.Controller.Time;
			Click(screen, "OK");
			Assert.True(screen.Controller.Time >= now);
		}

		[Fact]
		public void CancelWritesNothingAndCloses()
		{
			Screen screen = new Screen("Etc/UTC", "").Open();
			Screen.Key(screen.Get<TpuListBox>("lbCountry"), Keys.Down);
			Screen.Type(screen.Get<TpuSelector>("tpuSelectorTime"), "0930");
			Click(screen, "Cancel");
			Assert.Equal("Etc/UTC", screen.Controller.GetTimeZone());
			// Thirty seconds of tolerance covers the clock running during the test; the typed
			// 09:30 must not appear.
			Assert.Equal(new System.DateTime(2031, 4, 5, 6, 7, 0), screen.Controller.Time, TimeSpan.FromSeconds(30));
			Assert.True(screen.Form.IsDisposed);
		}

		[Theory]
		[InlineData(ControllerState.AUTO, ControllerMode.MANUAL)]
		[InlineData(ControllerState.MOTORS_OFF, (ControllerMode)0)]
		public void DeniedAccessDisablesTheScreenAndItsCommands(ControllerState state, ControllerMode mode)
		{
			Screen screen = new Screen("Etc/UTC", "");
			screen.Controller.State = state;
			screen.Controller.Mode = mode;
			screen.Open();
			Assert.False(screen.Window.Enabled);
			Click(screen, "Cancel");
			Assert.False(screen.Form.IsDisposed);
			// Cancel does not close a disabled screen, so the test closes it itself.
			screen.Form.Close();
		}
	}
}

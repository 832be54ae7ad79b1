/*
 * Types digits into the date and time selectors, ends each entry with Enter, and runs OK to check
 * what reaches the controller clock. An entry that is out of range or names no real day must leave
 * the shown value and the clock as they were.
 */
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using Xunit;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.DateTime.Tests
{
	public class DateTimeTests
	{
		[Fact]
		public void TypedDateAndTimeReachTheController()
		{
			Screen screen = new Screen("Europe/Zurich", "").Open();
			Screen.Type(screen.Get<TpuSelector>("tpuSelectorDate"), "20300415");
			Screen.Type(screen.Get<TpuSelector>("tpuSelectorTime"), "0745");
			// Thirty seconds of tolerance covers the clock running between the write and the read.
			screen.Command("OK");
			Assert.Equal(new System.DateTime(2030, 4, 15, 7, 45, 0), screen.Controller.Time, System.TimeSpan.FromSeconds(30));
		}

		[Fact]
		public void RefusedOrImpossibleInputKeepsTheTime()
		{
			Screen screen = new Screen("Europe/Zurich", "").Open();
			TpuSelector date = screen.Get<TpuSelector>("tpuSelectorDate");
			TpuSelector time = screen.Get<TpuSelector>("tpuSelectorTime");
			// Month 13 and hour 24 are expected to be refused, which keeps the values the screen
			// opened with.
			Screen.Type(date, "20301301");
			Screen.Type(time, "2400");
			Assert.Equal("2031-04-05", date.Value);
			Assert.Equal("06:07", time.Value);
			// February 31 has valid fields but names no real day, so OK must still leave the clock
			// at its starting time.
			Screen.Type(date, "20300231");
			screen.Command("OK");
			Assert.Equal(new System.DateTime(2031, 4, 5, 6, 7, 0), screen.Controller.Time, System.TimeSpan.FromSeconds(30));
		}
	}
}

/*
 * Checks how the country list drives the time zone list and the message line. The Zones helper
 * reads the zone list's item texts, so each assertion covers both the zones and their order.
 * Cursor keys on the country list refill the zones at once. A country with no zone leaves the list
 * empty and puts a warning on the message line. Enter on the country list opens a selection popup.
 * Escape must leave the country unchanged, while Enter takes the row under the cursor.
 */
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using Xunit;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.DateTime.Tests
{
	public class CountryTests
	{
		private static string[] Zones(Screen screen)
		{
			return screen.Get<TpuListBox>("lbTimeZones").Items.Select(item => item.Text).ToArray();
		}

		[Fact]
		public void CursorListsTheZonesOfTheCountry()
		{
			Screen screen = new Screen("Europe/Berlin", "").Open();
			TpuListBox countries = screen.Get<TpuListBox>("lbCountry");
			// Starting at Germany, Down moves to Ghana, which has one zone, and Up moves back.
			Screen.Key(countries, Keys.Down);
			Assert.Equal("Ghana", countries.Text);
			Assert.Equal(new[] { "Africa/Accra" }, Zones(screen));
			Screen.Key(countries, Keys.Up);
			Assert.Equal(new[] { "Europe/Zurich", "Europe/Berlin" }, Zones(screen));
			// In the zone list, Down moves from the first zone, Europe/Zurich, to the second.
			Screen.Key(screen.Get<TpuListBox>("lbTimeZones"), Keys.Down);
			Assert.Equal("Europe/Berlin", screen.Get<TpuListBox>("lbTimeZones").Text);
			screen.Form.Close();
		}

		[Fact]
		public void CountryWithoutZoneEmptiesTheZonesAndWarns()
		{
			Screen screen = new Screen("America/Sao_Paulo", "").Open();
			// One step up from the country of America/Sao_Paulo is expected to be Bouvet Island,
			// which has no zone.
			Screen.Key(screen.Get<TpuListBox>("lbCountry"), Keys.Up);
			Assert.Empty(Zones(screen));
			Assert.Contains("Bouvet Island", screen.Message);
			screen.Form.Close();
		}

		[Fact]
		public void PopupSetsTheCountryOnlyOnEnter()
		{
			Screen screen = new Screen("Europe/Zurich", "").Open();
			TpuListBox countries = screen.Get<TpuListBox>("lbCountry");
			Screen.Key(countries, Keys.Enter);
			TpuGrid grid = (TpuGrid)screen.Window.Controls["TpuPopupSelect"].Controls["gridItems"];
			// Row 0 of the popup grid is its heading, so the countries start at row 1, and the
			// cursor starts on the current country.
			Assert.Equal("List of countries", grid.Items[0, 0].Text);
			Assert.Equal("Switzerland", grid.Items[0, grid.Row].Text);
			Screen.Key(grid, Keys.Down);
			// Escape goes through key preprocessing, as a real key press does, and is expected to
			// drop the moved cursor.
			Screen.Escape(grid);
			Assert.Null(screen.Window.Controls["TpuPopupSelect"]);
			Assert.Equal("Switzerland", countries.SelectedItem.Text);
			Assert.Equal(new[] { "Europe/Zurich" }, Zones(screen));

			Screen.Key(countries, Keys.Enter);
			grid = (TpuGrid)screen.Window.Controls["TpuPopupSelect"].Controls["gridItems"];
			Screen.Key(grid, Keys.Up);
			// Up and then Enter picks the country above Switzerland.
			Screen.Key(grid, Keys.Enter);
			Assert.Null(screen.Window.Controls["TpuPopupSelect"]);
			Assert.Equal("Sweden", countries.Text);
			Assert.Equal(new[] { "Europe/Stockholm" }, Zones(screen));
			screen.Form.Close();
		}
	}
}

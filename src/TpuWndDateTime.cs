/*
 * Lets the operator set the controller's clock, time zone and network time server, and on Windows
 * CE also the local clock of the panel running this code. At data init it reads the controller's
 * time, zone and server, then loads two tab-separated resource files into a
 * zone-name-to-country-code map, a country-name-to-code map and per-country zone groups, and fills
 * the country and zone lists from them. The date and time selectors edit one shared _dateTime, and
 * a stopwatch times its age so the saved clock includes the seconds spent on the screen. A
 * checkbox switches between manual entry and a server address, and _manualsettingFlag decides
 * which of the two OK writes. The server lookup and the server test run on the thread pool and
 * hand their results back to the UI thread with BeginInvoke.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using DRAVEVIO.Robotics.Paint;
using DRAVEVIO.Robotics.Paint.Convert;
using DRAVEVIO.Robotics.Paint.Logging;
using DRAVEVIO.Robotics.Paint.TPU.Screens.RobotBase;

using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.Controller;
using DRAVEVIO.Robotics.Paint.Controller.IRC5;
using System.Collections;
using System.IO;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.DateTime
{
	public class TpuWndDateTime : TpuWindowBaseRobot
	{
		#region Constants

		private const int TIMER_INTERVAL = 3000;

		#endregion

		#region Members

		/// <summary>
		/// Maps each trimmed zone name to the country code text of its file line, which may hold
		/// several comma-separated codes; rebuilt by ReadTimeZones.
		/// </summary>
		private Hashtable	_listOftimeZone;
		/// <summary>
		/// Maps each trimmed country name to its trimmed code; rebuilt by ReadCountryNames and used
		/// in both directions by FindCountryCodeOrName.
		/// </summary>
		private Hashtable	_listOfCountryName;
      /// <summary>
      /// True while in manual mode; on OK it makes SaveAllSettingsIfOK send an empty server instead
      /// of the typed address.
      /// </summary>
      private bool _manualsettingFlag = true;
      private string _infoTimeServerAddress = string.Empty;
		/// <summary>
		/// Zone groups in file order; a code that reappears after another code starts a new group,
		/// so one country can own several entries.
		/// </summary>
		private List<CountryTimeZone> _listCountryTimeZone;
      /// <summary>
      /// Working clock value: seeded from the controller, rebuilt by the selector handlers or
      /// replaced by a successful server test, and written out on OK.
      /// </summary>
      private System.DateTime _dateTime;
		// Time since _dateTime's time of day was read or typed; OK adds it, so the clock runs on.
		private System.Diagnostics.Stopwatch _dateTimeAge = new System.Diagnostics.Stopwatch();

		private System.ComponentModel.IContainer components = null;
		private TpuSelector tpuSelectorDate;
		private TpuSelector tpuSelectorTime;
		private TpuLabel lblTimeZone;
		private TpuLabel lblCountry;
		private TpuListBox lbCountry;
		private TpuListBox lbTimeZones;
		private TpuCheckbox cbNetworkTimeSetting;
		private TpuPadEdit tbTimeServerAddress;
		private TpuLabel lblTimeServer;
		private TpuLabel lblDate;
		private TpuLabel lblTime;
		#endregion



		#region Constructor

		/// <summary>
		/// Exceptions are logged rather than thrown, so a failure in setup still yields a window.
		/// </summary>
		public TpuWndDateTime() : base()
		{
			try
			{
				InitializeComponent();

				// Without a controller no accessibility handlers are added; the handlers take the
				// allowed controller state and the allowed modes (auto or manual).
				if (Controller != null)
				{
					AddAccessibilityHandler(new AccessibilityRestrictorControllerState(
						Controller, DRAVEVIO.Robotics.Paint.Controller.IRC5.ControllerState.AUTO));

               AddAccessibilityHandler(new AccessibilityControllerMode(Controller, DRAVEVIO.Robotics.Paint.Controller.IRC5.ControllerMode.AUTO | DRAVEVIO.Robotics.Paint.Controller.IRC5.ControllerMode.MANUAL));
				}

				// add validation entries
				tpuSelectorDate.ValidationEntries.Add(new DRAVEVIO.Robotics.Paint.TPU.Controls.ValidationRegularExpression(@"(19|20)[0-9]{2}[- /.](0[1-9]|1[012])[- /.](0[1-9]|[12][0-9]|3[01])"));
				// Both patterns are unanchored: the date needs a four-digit year from 1900 to
				// 2099, a month 01–12 and a day 01–31, and the time needs an hour 00–23 and
				// minutes 00–59 with an optional colon.
				tpuSelectorTime.ValidationEntries.Add(new DRAVEVIO.Robotics.Paint.TPU.Controls.ValidationRegularExpression(@"(2[0-3]|1\d|0\d)[:]?[0-5]\d"));
			}
			catch (Exception e)
			{
				Log.Exception(e);
			}
		}

		#endregion
		#region Base_Methods
		/// <summary>
		/// Initialize data
		/// </summary>
		/// <param name="data"></param>
		protected override void TpuInitializeDataFinished(object data)
		{
			try
			{
				base.TpuInitializeDataFinished (data);

            // Overwritten inside GetNetworkTimeServerDetails with the controller's server, so this
            // value only stands if that call fails before that point.
            _infoTimeServerAddress = GetString("TimeServerAddress");
				GetNetworkTimeServerDetails();
				cbNetworkTimeSetting.CheckChanged += new DRAVEVIO.Robotics.Paint.Handler<TpuCheckbox, bool>(this.cbNetworkTimeSetting_CheckChanged);

            // Runs before the value handlers are attached, so any change event raised by writing
            // the selectors finds no handler and cannot rebuild _dateTime.
            updateDateFields();
				tpuSelectorDate.ValueChanged += new DRAVEVIO.Robotics.Paint.TPU.EventHandler<TpuSelector, string>(tpuSelectorDate_ValueChanged);
				tpuSelectorTime.ValueChanged += new DRAVEVIO.Robotics.Paint.TPU.EventHandler<TpuSelector, string>(tpuSelectorTime_ValueChanged);
			}
			catch (Exception e)
			{
				Log.Exception(e);
			}
		}

		protected override void TpuActivate()
		{
			base.TpuActivate();
			this.TpuFocusFirst();
		}

		/// <summary>
		/// Detaches the three handlers that TpuInitializeDataFinished attached; a new delegate with
		/// the same target and method removes the stored one, since delegates compare by target and
		/// method.
		/// </summary>
		protected override void TpuDeactivate()
		{
			try
			{
				base.TpuDeactivate();

				// remove event handler
            cbNetworkTimeSetting.CheckChanged -= new DRAVEVIO.Robotics.Paint.Handler<TpuCheckbox, bool>(this.cbNetworkTimeSetting_CheckChanged);
				tpuSelectorDate.ValueChanged -= new DRAVEVIO.Robotics.Paint.TPU.EventHandler<TpuSelector, string>(tpuSelectorDate_ValueChanged);
				tpuSelectorTime.ValueChanged -= new DRAVEVIO.Robotics.Paint.TPU.EventHandler<TpuSelector, string>(tpuSelectorTime_ValueChanged);
			}
			catch (Exception e)
			{
				Log.Exception(e);
			}
		}
		#endregion

		#region Time_events

		/// <summary>
		/// Takes "yyyy-MM-dd" text and keeps the current time of day: "2024-05-17" splits into
		/// 2024, 5 and 17, and hour, minute and second come from _dateTime; text with fewer than
		/// three parts changes nothing.
		/// </summary>
		private void tpuSelectorDate_ValueChanged(TpuSelector sender, string value)
		{
			try
			{
				string[] time = value.Split('-');
				if (time.Length > 2)
				{
				   // An impossible date such as day 31 in a 30-day month throws here and is only
				   // logged, so _dateTime stays unchanged.
				   _dateTime = new System.DateTime((int)Convert.Convert.ToDouble(time[0]), (int)Convert.Convert.ToDouble(time[1]), (int)Convert.Convert.ToDouble(time[2]), _dateTime.Hour, _dateTime.Minute, _dateTime.Second);
				}
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}
		/// <summary>
		/// Takes "HH:mm" text and keeps the current date: "13:45" becomes 13:45:00; text without a
		/// colon splits into one part and is ignored.
		/// </summary>
		private void tpuSelectorTime_ValueChanged(TpuSelector sender, string value)
		{
			try
			{
				string[] time = value.Split(':');
				if (time.Length > 1)
				{
				   _dateTime = new System.DateTime(_dateTime.Year, _dateTime.Month, _dateTime.Day, (int)Convert.Convert.ToDouble(time[0]), (int)Convert.Convert.ToDouble(time[1]), 0);
					// Restarting the age means the time added on OK counts only from this moment
					// of typing.
					_dateTimeAge.Restart();
				}
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}
		/// <summary>
		/// Sets the clock of the device running this code, and only when the platform is Windows
		/// CE; on any other platform the call does nothing.
		/// </summary>
		private void SetDateTime(System.DateTime controllerTime)
		{
         try
         {
                 if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
                 {
                        Log.Msg(Log.Severity.DEBUG_INFO, "Environment.OSVersion.Platform == PlatformID.WinCE");

                        // Each date part is narrowed to an unsigned 16-bit field; wDayOfWeek is
                        // left at 0.
                        SYSTEMTIME lpSystemTime = new SYSTEMTIME();
                        lpSystemTime.wYear = (ushort)controllerTime.Year;
                        lpSystemTime.wMonth = (ushort)controllerTime.Month;
                        lpSystemTime.wDay = (ushort)controllerTime.Day;
                        lpSystemTime.wHour = (ushort)controllerTime.Hour;
                        lpSystemTime.wMinute = (ushort)controllerTime.Minute;
                        lpSystemTime.wSecond = (ushort)controllerTime.Second;
                        lpSystemTime.wMilliseconds = (ushort)controllerTime.Millisecond;

                        Log.Msg(Log.Severity.DEBUG_INFO, string.Format("SetLocalTime({0}) ", lpSystemTime.ToString()));
                        SetLocalTime(lpSystemTime);
                 }

         }
         catch (Exception ex)
         {
             Log.Exception(ex);
         }
		}

		/// <summary>
		/// Declared as a class, so P/Invoke passes a pointer to it; the field order and the 16-bit
		/// widths must match the native SYSTEMTIME layout.
		/// </summary>
		private class SYSTEMTIME
		{
			public UInt16 wYear;
			public UInt16 wMonth;
			public UInt16 wDayOfWeek;
			public UInt16 wDay;
			public UInt16 wHour;
			public UInt16 wMinute;
			public UInt16 wSecond;
			public UInt16 wMilliseconds;
		}
		[DllImport("CoreDll.dll")]
		static extern bool SetLocalTime(SYSTEMTIME lpSystemTime);
		#endregion

		public override void OnTpuCommand(TpuShortcutBar.TpuShortcut sender)
		{
			try
			{
				base.OnTpuCommand(sender);

				switch (sender.ID)
				{
					// Cancel closes the window without writing anything to the controller.
					case "Cancel":
						this.TpuFinishWindow();
						break;

					case "OK":
                  // Saving runs on the UI thread between showing and hiding the busy message, so
                  // the window closes only after all controller writes return or fail.
                  this.TpuShowWaitingMessage(enumIndicatorText.BUSY);

                  SaveAllSettingsIfOK();
							this.TpuHideMessage();
							this.TpuFinishWindow();
							break;
					case "Server":
						// GetTimeServer runs on a pool thread so the UI stays responsive; the
						// alpha pad is opened back on the UI thread, and a null result opens
						// nothing.
						ThreadPool.QueueUserWorkItem(delegate(object x)
						{
							string timeServer = Controller.GetTimeServer();
							if (timeServer != null)
							{
								BeginInvoke(new DRAVEVIO.Robotics.Paint.Handler(delegate
								{
									ShowServer(timeServer);
								}));
							}
						});
						break;
					case "Test":
						CommandTestTimeServer();
						break;
				}
			}
			catch (Exception e)
			{
				Log.Exception(e);
			}
		}

		/// <summary>
		/// Test TimeServer to check valid address.
		/// </summary>
		private void CommandTestTimeServer()
		{
			try
			{

				// realDate and isValidDateTime are captured by both delegates: the worker writes
				// them, and the UI delegate reads them only after the worker has queued it.
				System.DateTime realDate;
				bool isValidDateTime=false;
				realDate=new System.DateTime();

				string timeserverAddress = tbTimeServerAddress.Text.Trim();
				// An address made only of spaces counts as empty after Trim and shows the prompt
				// instead of a test.
				if (!string.IsNullOrEmpty(timeserverAddress))
				{
					this.TpuShowWaitingMessage(enumIndicatorText.BUSY);
					// The selected zone is set on the controller for the duration of the test, so
					// the returned time refers to that zone. The previous zone is restored on the
					// worker thread once the test returns or fails.
					string currentTimeZone = Controller.GetTimeZone();
					Controller.SetTimeZone(lbTimeZones.SelectedItem.Text);

                    ThreadPool.QueueUserWorkItem(delegate(object x)
					{
						try
						{
							// A throwing test leaves isValidDateTime false, so the timed-out popup
							// is shown and the zone is still restored on the next line.
							isValidDateTime = Controller.TestTimeServer(timeserverAddress, ref realDate);
						}
						catch (Exception ex)
						{
							Log.Exception(ex);
						}
						Controller.SetTimeZone(currentTimeZone);
                        BeginInvoke(new DRAVEVIO.Robotics.Paint.Handler(delegate()
						{
							this.TpuHideMessage();
							if (isValidDateTime)
							{
								// A successful test replaces the working value with the server's
								// time, which the selectors then show.
								_dateTime = realDate;
								string timeZoneName = lbTimeZones.SelectedItem.Text.Trim();

								string message = string.Format( GetString("ConnectionTest"), timeserverAddress, timeZoneName, _dateTime.ToString());
							   
								TpuPopupFullscreen popup = new TpuPopupFullscreen(message, Buttons.OK);
									

								this.TpuShowPopup(popup);
								updateDateFields();
                        
							}
							else
							{

								// The failure message reads the address box again rather than the
								// value that was tested.
								string message = string.Format(GetString("ConnectionTestTimedOut"), this.tbTimeServerAddress.Text.Trim());
								TpuPopupFullscreen popup = new TpuPopupFullscreen(message, Buttons.OK);
                                this.TpuShowPopup(popup);
							}
						}));
					});
				}
				else
				{
					this.TpuShowPopup(new TpuPopupFullscreen(GetString("PleaseEnterTheTimeServerName"), Buttons.OK));
				}
			}
			catch (Exception e)
			{
				Log.Exception(e);
			}
		}
		/// <summary>
		/// Set values from parameters
		/// </summary>
		private void updateDateFields()
		{
			try
			{
				// Writes the working value in the formats the selector handlers parse back:
				// "yyyy-MM-dd" and 24-hour "HH:mm", so seconds are not shown.
				tpuSelectorDate.Value = _dateTime.ToString("yyyy-MM-dd");
				tpuSelectorTime.Value = _dateTime.ToString("HH:mm");
			}
			catch (Exception e)
			{
				Log.Exception(e);
			}
		}

		/// <summary>
		/// Opens the shared alpha pad prefilled with the controller's server; the result reaches
		/// TpuPopupFinished like that of any alpha pad.
		/// </summary>
		private void ShowServer(string timeServer)
		{
			TpuPopupAlphaPad popup = TpuPopupAlphaPad.Instance;
			popup.Text = GetString("TimeServer");
			popup.Value = timeServer;
			popup.Tag = "TimeServer";
			this.TpuShowPopup(popup);
		}

		#region TpuWindowBase Members

		protected override void TpuPopupFinished(TpuPopupBase tpuPopup)
		{
			// call base class
			base.TpuPopupFinished(tpuPopup);

			// check popup type
			if (tpuPopup is TpuPopupAlphaPad)
			{
				TpuPopupAlphaPad AlphaPad = (TpuPopupAlphaPad)tpuPopup;

				// no action
				if (AlphaPad.DialogResult == System.Windows.Forms.DialogResult.Cancel) return;
				// A blank pad value keeps the address text as it was; otherwise the trimmed value
				// replaces it.
				string PreText = string.Empty;
				try
				{
					PreText = tbTimeServerAddress.Text.Trim();
					if (string.IsNullOrEmpty(AlphaPad.Value.Trim()))
					{
						this.tbTimeServerAddress.Text = PreText;
					}
					else
					{
						this.tbTimeServerAddress.Text = AlphaPad.Value.Trim();
					}
				}
				catch (Exception e)
				{
					Log.Exception(e);
				}
				return;
			}
			else if (tpuPopup is TpuPopupSelectCountry)
			{
				TpuPopupSelectCountry CountrySelection = (TpuPopupSelectCountry)tpuPopup;
				// no action
				if (CountrySelection.DialogResult != System.Windows.Forms.DialogResult.OK) return;
				// Only an OK result changes the country; selecting it may fill the zone list
				// through the cursor handler.
				lbCountry.SelectedText = CountrySelection.Value;
			}
		}

		#endregion
		#region Country_Timezone

		/// <summary>
		/// Groups lines by their first tab field: a line whose code differs from the previous one
		/// closes the current group and starts a new one, and equal codes add a zone to it. Lines
		/// with fewer than three fields are skipped; a missing file gives an empty list.
		/// </summary>
		private List<CountryTimeZone> ReadTimeZones()
		{
			List<CountryTimeZone> listCountryTimeZone = null;
			CountryTimeZone countryTimeZone = null;
			DRAVEVIO.Robotics.Paint.TPU.Screens.DateTime.TimeZone timeZone = null;
			// Reading starts at line index 35, so every line before it is skipped.
			int noOfLine = 35;
			string fileName = string.Empty;
			string countryCode = string.Empty;

			try
			{
				_listOftimeZone = new Hashtable();
				// Read the timezone file.
				listCountryTimeZone = new List<CountryTimeZone>();
				countryTimeZone = new CountryTimeZone();

				fileName = this.ResourceFolder + "/zone1970.tab";
				if (File.Exists(fileName)) // Is file exist
				{
					using (StreamReader sReader = new StreamReader(fileName, Encoding.UTF8))
					{
						// Splitting on '\n' leaves any '\r' at the end of each field; the zone
						// name is trimmed where it is stored as a key and again where it is shown.
						string[] result = sReader.ReadToEnd().Split('\n');
						countryCode = string.Empty;
						for (int lineCounter = noOfLine; lineCounter < result.Length; lineCounter++)
						{
							string[] timeZoneLine = result[lineCounter].Split('\t');
							if (timeZoneLine.Length > 2)
							{
								if (countryCode != timeZoneLine[0])
								{
									countryCode = timeZoneLine[0];
									// The very first group is created empty, with no code, and is
									// never added.
									if (!string.IsNullOrEmpty(countryTimeZone.CountryCode))
									{
										listCountryTimeZone.Add(countryTimeZone);
									}
									countryTimeZone = new CountryTimeZone();
									timeZone = new DRAVEVIO.Robotics.Paint.TPU.Screens.DateTime.TimeZone();
									countryTimeZone.CountryCode = timeZoneLine[0];
									timeZone.Coordinates = timeZoneLine[1];
									timeZone.TimeZoneName = timeZoneLine[2];
									countryTimeZone.TimeZones = new List<DRAVEVIO.Robotics.Paint.TPU.Screens.DateTime.TimeZone>();
									countryTimeZone.TimeZones.Add(timeZone);
								}
								else
								{
									timeZone = new DRAVEVIO.Robotics.Paint.TPU.Screens.DateTime.TimeZone();
									timeZone.Coordinates = timeZoneLine[1];
									timeZone.TimeZoneName = timeZoneLine[2];
									countryTimeZone.TimeZones.Add(timeZone);
								}
								// Closes the last group: a file ending in '\n' splits into an
								// empty final element, so index Length - 2 is the last data line.
								// For three lines "a\nb\nc\n" the array has 4 elements and line
								// "c" sits at index 2.
								if (result.Length - 2 == lineCounter)
								{
									listCountryTimeZone.Add(countryTimeZone);
								}
								// This map goes from zone name to country code and feeds the
								// lookup of the current zone. Hashtable.Add throws on a repeated
								// zone name, and the catch below then ends the read with the
								// list built so far.
								_listOftimeZone.Add(timeZoneLine[2].Trim(), countryCode);
							}
						}

					}
				}
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
			return listCountryTimeZone;
		}
		/// <summary>
		/// With isCountryCode true it matches keys exactly and returns the value; with false it
		/// matches values, a value also matching when it appears inside Value, and returns the key.
		/// In both loops the last match in hash order wins. Errors are logged and rethrown.
		/// </summary>
		private string FindCountryCodeOrName(string Value, Hashtable table, bool isCountryCode)
		{
			string result = string.Empty;
			try
			{
				// A comma list of codes is tried one part at a time: for "AA,BB" the part "AA" is
				// looked up first, and the first part giving a non-empty name is returned.
				string[] parts = Value.Split(',');
				if (parts.Length > 1 && !isCountryCode)
				{
					//to handle multiplecountries
					for (int i = 0; i < parts.Length; i++)
					{
						result = FindCountryCodeOrName(parts[i], table, isCountryCode);
						if (result.Length > 0)
						{
							return result;
						}
					}
				}
				else
				{
					IDictionaryEnumerator myEnumerator = table.GetEnumerator();
					if (isCountryCode)
					{
						while (myEnumerator.MoveNext())
						{
							if (myEnumerator.Key.ToString().Trim().Equals(Value))
							{
								result = myEnumerator.Value.ToString();
							}
						}

					}
					else
					{
						while (myEnumerator.MoveNext())
						{
							if (myEnumerator.Value.ToString().Trim().Equals(Value) || Value.IndexOf(myEnumerator.Value.ToString()) >= 0)
							{
								result = myEnumerator.Key.ToString();
							}
						}

					}
				}
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Builds the name-to-code map from the lines at or after index 26 that have at least two
		/// tab fields. A repeated name makes Hashtable.Add throw, which ends the read with the
		/// entries so far.
		/// </summary>
		private Hashtable ReadCountryNames()
		{
			string fileName = string.Empty;
			int noOfLine = 26;
			Country country = null;

			try
			{
				_listOfCountryName = new Hashtable();

				// ISO3166 file
				fileName = this.ResourceFolder + "/iso3166.tab";
				if (File.Exists(fileName)) // Is file exist
				{
					using (StreamReader sReader = new StreamReader(fileName, Encoding.UTF8))
					{
						string[] result = sReader.ReadToEnd().Split('\n');
						for (int lineCounter = noOfLine; lineCounter < result.Length; lineCounter++)
						{
							country = new Country();
							string[] countryLine = result[lineCounter].Split('\t');
							if (countryLine.Length > 1)
							{
								country.CountryCode = countryLine[0].Trim();
								country.CountryName = countryLine[1].Trim();
								_listOfCountryName.Add(country.CountryName.Trim(), country.CountryCode.Trim());
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
			return _listOfCountryName;

		}

		/// <summary>
		/// Needs both maps filled first; the country list is filled in sorted name order, and an
		/// exception is logged and rethrown to the caller's catch.
		/// </summary>
		private void GetCountryNames()
		{
			try
			{
				ArrayList arrayList = new ArrayList();
				// Add keys to ArrayList.
				arrayList.AddRange(_listOfCountryName.Keys);
				// Sort the values of the ArrayList.
				arrayList.Sort();
				foreach (object value in arrayList)
				{
					TpuListBox.TpuListBoxItem item = new TpuListBox.TpuListBoxItem(value.ToString(), value);
					lbCountry.Items.Insert(lbCountry.Items.Count, item);
				}

				//fill the timezone fields
				string timeZone = Controller.GetTimeZone();
				// The controller's zone text is looked up among the zone names to get a
				// country code, and that code is then turned into a country name for preselection.
				string countryCode = FindCountryCodeOrName(timeZone, _listOftimeZone, true);
				string countryName = FindCountryCodeOrName(countryCode, _listOfCountryName, false);
				if (countryName.Length > 0)
				{
					lbCountry.SelectedText = countryName;
				}
				lbCountry.Invalidate();
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
				throw;
			}
		}
		#endregion

		/// <summary>
		/// Runs after GetCountryNames, so whatever the zone list held is replaced by the
		/// controller's current zone alone, selected at index 0.
		/// </summary>
		private void GetTimeZoneDetails()
		{
			try
			{
				string currentTimeZone = Controller.GetTimeZone();



				// Update the lbTimeZones.
				lbTimeZones.Items.Clear();
				lbTimeZones.Items.Insert(0, new TpuListBox.TpuListBoxItem(currentTimeZone));
				// The cursor handler is detached while the country text is blanked, so the
				// blanking cannot clear or refill the zone list.
				lbCountry.OnCursorChanged -= new TpuListBox.TpuListBox_OnCursorChanged(lbCountry_OnCursorChanged);
				lbCountry.Text = string.Empty;
				lbCountry.OnCursorChanged += new TpuListBox.TpuListBox_OnCursorChanged(lbCountry_OnCursorChanged);
				lbTimeZones.Cursor = 0;
			}

			catch (Exception e)
			{
				Log.Exception(e);
			}
		}

		/// <summary>
		/// The order matters: the time and its stopwatch are taken first, both files are read
		/// before the lists are filled, and the mode is chosen from whether the controller has a
		/// server.
		/// </summary>
		private void GetNetworkTimeServerDetails()
		{
			try
			{
				_dateTime = Controller.Time;
				_dateTimeAge.Restart();
				_listCountryTimeZone = ReadTimeZones();
				_listOfCountryName = ReadCountryNames();
				GetCountryNames();
				GetTimeZoneDetails();

				string serverName = Controller.GetTimeServer() ?? string.Empty;
				_infoTimeServerAddress = serverName;
				// Update the TimeServer
				if (string.IsNullOrEmpty(serverName))
				{
					// Control updates are queued with BeginInvoke so they run on the UI thread
					// after this method returns.
					BeginInvoke(new DRAVEVIO.Robotics.Paint.Handler(delegate
						{
							tbTimeServerAddress.Text = serverName.Trim();
							cbNetworkTimeSetting.Checked = false;
							ManualTimeSettings();
						}));

				}
				else
				{
					BeginInvoke(new DRAVEVIO.Robotics.Paint.Handler(delegate
						{
							cbNetworkTimeSetting.Checked = true;
							tbTimeServerAddress.Text = serverName.Trim();
							NetworkTimeSettings();
						}));

				}
			}

			catch (Exception e)
			{
				Log.Exception(e);
			}
		}

		#region Helpermethods

		/// <summary>
		/// Manual mode enables the date and time selectors and disables the address box and the
		/// Test command; the flag makes OK clear the server.
		/// </summary>
		private void ManualTimeSettings()
		{
			try
			{
				tbTimeServerAddress.Enabled = false;
				tbTimeServerAddress.Invalidate();
				tpuSelectorDate.Enabled = true;
				tpuSelectorDate.Invalidate();
				tpuSelectorTime.Enabled = true;
				tpuSelectorTime.Invalidate();

			   TpuShortcutBar.TpuShortcut compItem = this.Menu.GetItem("Test");
				if (compItem != null)
				{
					compItem.Enabled = false;
				}
				_manualsettingFlag = true;
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}

		/// <summary>
		/// Network mode is the reverse of manual mode: the address box and Test are enabled and the
		/// selectors are locked.
		/// </summary>
		private void NetworkTimeSettings()
		{
			try
			{
				tbTimeServerAddress.Enabled = true;
				tbTimeServerAddress.Invalidate();

				tpuSelectorDate.Enabled = false;
				tpuSelectorDate.Invalidate();
				tpuSelectorTime.Enabled = false;
				tpuSelectorTime.Invalidate();

			   TpuShortcutBar.TpuShortcut compItem = this.Menu.GetItem("Test");

				if (compItem != null)
				{
					compItem.Enabled = true;
				}


				_manualsettingFlag = false;
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}
		#endregion
		#region Button_Events
		/// <summary>
		/// Looks up the code of the chosen country name, then lists the zones of every group whose
		/// code equals it or contains it, so a group listing several codes also matches.
		/// </summary>
		private void lbCountry_OnCursorChanged(int cursor)
		{
			string lastFoundCountryCode = string.Empty;
			bool foundCountryCode = false;
			try
			{
				//get the loaded countrycode
				string countryName = lbCountry.SelectedItem.Text;
				string countryCode = FindCountryCodeOrName(countryName, _listOfCountryName, true);
				if (!string.IsNullOrEmpty(countryCode))
				{
					foreach (CountryTimeZone country in _listCountryTimeZone)
					{

						if (country.CountryCode == countryCode || country.CountryCode.IndexOf(countryCode) >= 0)
						{
							// The list is cleared only at the first matching entry, so the zones of
							// all entries that hold the country are shown together.
							if (string.IsNullOrEmpty(lastFoundCountryCode))
							{
								lbTimeZones.Items.Clear();
							}
							lastFoundCountryCode = country.CountryCode;
							for (int i = 0; i < country.TimeZones.Count; i++)
							{
								lbTimeZones.Items.Insert(lbTimeZones.Items.Count,
									new TpuListBox.TpuListBoxItem(country.TimeZones[i].TimeZoneName.Trim()));
								lbTimeZones.Invalidate();
								foundCountryCode = true;
							}
							lbTimeZones.Cursor = 0;
							lbTimeZones.Invalidate();
						}
					}
				}
				// With no zone found the list is emptied; the warning is skipped for the two
				// placeholder entries that are compared here.
				if (!foundCountryCode && System.Convert.ToString(lbCountry.SelectedItem) != "<List of countries>")
				{
					lbTimeZones.Items.Clear();
					lbTimeZones.Invalidate();
					if (System.Convert.ToString(lbCountry.SelectedItem) != "<" + GetString("SelectCountry") + ">")
					{
						this.TpuShowMessage(
							string.Format("Timezone '{0}'could not be found", lbCountry.SelectedItem.Text),
							enumIndicatorType.WARNING);
					}
				}
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
				// Rethrown after logging, so the exception reaches whatever raised the cursor
				// change.
				throw;
			}
		}
		/// <summary>
		/// Opens the country picker with all names sorted and the current country preselected; its
		/// result is applied in TpuPopupFinished.
		/// </summary>
		private void lbCountry_OnEnter(TpuListBox sender, int value)
		{
			List<string> countryList = new List<string>();
			foreach (string countryName in _listOfCountryName.Keys)
			{
				countryList.Add(countryName);
			}
			countryList.Sort();

			TpuPopupSelectCountry popup = new TpuPopupSelectCountry(GetString("TimeZone"), lbCountry.SelectedItem.Text, countryList);
			this.TpuShowPopup(popup);
		}

		/// <summary>
		/// Errors are only logged, so OK still closes the window even when a write fails.
		/// </summary>
		private void SaveAllSettingsIfOK()
		{
			try
			{
				if (_manualsettingFlag)
				{
					Controller.SetTimeServer(string.Empty);
				}
				else
				{
					Controller.SetTimeServer(tbTimeServerAddress.Text.Trim());
				}
				// The zone is written before the time, and the panel clock is set last from the
				// same _dateTime, moved on by the time since it was read or typed.
				Controller.SetTimeZone(lbTimeZones.SelectedItem.Text.Trim());
				// Moves the clock on by its age: read or typed at 10:00:00 and saved 90 seconds
				// later, 10:01:30 is written.
				_dateTime = _dateTime + _dateTimeAge.Elapsed;
				Controller.Time = _dateTime;
				SetDateTime(_dateTime);
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}

		}
		#endregion
		/// <summary>
		/// The pad is prefilled with the controller's stored server, not with the text in the box.
		/// </summary>
		private void tbTimeServerAddress_OnEnter(TpuPadEdit sender)
		{
			try
			{
				TpuPopupAlphaPad popup = TpuPopupAlphaPad.Instance;
				popup.Text = GetString("TimeServerAddress");
				popup.Value = Controller.GetTimeServer();
				popup.Tag = "TimeServerAddress";
            popup.SetSymbolsEnabled = true;
				this.TpuShowPopup(popup);
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}

		}

		private void cbNetworkTimeSetting_CheckChanged(TpuCheckbox sender, bool value)
		{
			try
			{
				// A call from another thread is requeued on the UI thread with the same arguments
				// and this call returns.
				if (InvokeRequired)
				{
					BeginInvoke(new EventHandler<TpuCheckbox, bool>(this.cbNetworkTimeSetting_CheckChanged), sender, value);
					return;
				}
				if (value)
				{
					_infoTimeServerAddress = Controller.GetTimeServer();
					tbTimeServerAddress.Enabled = true;
					tbTimeServerAddress.Invalidate();
					// A typed address is kept; only an empty box is filled with the controller's
					// server.
					if (string.IsNullOrEmpty(tbTimeServerAddress.Text))
					{
						tbTimeServerAddress.Text = _infoTimeServerAddress;
					}
					NetworkTimeSettings();
				}
				else
				{
					// Unchecking clears the cached address, and ManualTimeSettings sets the flag
					// that makes OK send an empty server.
					_infoTimeServerAddress = string.Empty;
					tbTimeServerAddress.Enabled = false;
					tbTimeServerAddress.Invalidate();
					ManualTimeSettings();
				}
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Builds and places the controls; the sample text in the selectors and the address box is
		/// replaced during data init, and the two country list handlers attached here stay for the
		/// window's life.
		/// </summary>
		private void InitializeComponent()
		{
			this.tpuSelectorDate = new TpuSelector();
			this.tpuSelectorTime = new TpuSelector();
			this.lblTimeZone = new TpuLabel();
			this.lblCountry = new TpuLabel();
			this.lbCountry = new TpuListBox();
			this.lbTimeZones = new TpuListBox();
			this.cbNetworkTimeSetting = new TpuCheckbox();
			this.tbTimeServerAddress = new TpuPadEdit();
			this.lblTimeServer = new TpuLabel();
			this.lblDate = new TpuLabel();
			this.lblTime = new TpuLabel();
			this.SuspendLayout();
			// 
			// tpuSelectorDate
			// 
			this.tpuSelectorDate.BackColor = System.Drawing.Color.White;
			this.tpuSelectorDate.Characters = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
			this.tpuSelectorDate.DoubleBuffered = false;
			this.tpuSelectorDate.Location = new System.Drawing.Point(99, 110);
			this.tpuSelectorDate.Name = "tpuSelectorDate";
			this.tpuSelectorDate.Size = new System.Drawing.Size(185, 40);
			this.tpuSelectorDate.TabIndex = 8;
			this.tpuSelectorDate.Value = "2008-03-14";
			// 
			// tpuSelectorTime
			// 
			this.tpuSelectorTime.BackColor = System.Drawing.Color.White;
			this.tpuSelectorTime.Characters = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
			this.tpuSelectorTime.DoubleBuffered = false;
			this.tpuSelectorTime.Location = new System.Drawing.Point(99, 151);
			this.tpuSelectorTime.Name = "tpuSelectorTime";
			this.tpuSelectorTime.Size = new System.Drawing.Size(91, 40);
			this.tpuSelectorTime.TabIndex = 10;
			this.tpuSelectorTime.Value = "HH.mm";
			// 
			// lblTimeZone
			// 
			this.lblTimeZone.Location = new System.Drawing.Point(3, 78);
			this.lblTimeZone.Name = "lblTimeZone";
			this.lblTimeZone.Size = new System.Drawing.Size(95, 20);
			this.lblTimeZone.TabIndex = 5;
			this.lblTimeZone.Text = "Time Zone";
			// 
			// lblCountry
			// 
			this.lblCountry.Location = new System.Drawing.Point(3, 52);
			this.lblCountry.Name = "lblCountry";
			this.lblCountry.Size = new System.Drawing.Size(95, 20);
			this.lblCountry.TabIndex = 3;
			this.lblCountry.Text = "Country";
			// 
			// lbCountry
			// 
			this.lbCountry.Location = new System.Drawing.Point(99, 52);
			this.lbCountry.Name = "lbCountry";
			this.lbCountry.Size = new System.Drawing.Size(218, 20);
			this.lbCountry.TabIndex = 4;
			this.lbCountry.OnCursorChanged += new TpuListBox.TpuListBox_OnCursorChanged(this.lbCountry_OnCursorChanged);
			this.lbCountry.OnEnter += new DRAVEVIO.Robotics.Paint.TPU.EventHandler<TpuListBox, int>(this.lbCountry_OnEnter);
			// 
			// lbTimeZones
			// 
			this.lbTimeZones.Location = new System.Drawing.Point(99, 78);
			this.lbTimeZones.Name = "lbTimeZones";
			this.lbTimeZones.Size = new System.Drawing.Size(218, 20);
			this.lbTimeZones.TabIndex = 6;
			// 
			// cbNetworkTimeSetting
			// 
			this.cbNetworkTimeSetting.BackColor = System.Drawing.Color.WhiteSmoke;
			this.cbNetworkTimeSetting.Location = new System.Drawing.Point(99, 3);
			this.cbNetworkTimeSetting.Name = "cbNetworkTimeSetting";
			this.cbNetworkTimeSetting.Size = new System.Drawing.Size(218, 20);
			this.cbNetworkTimeSetting.TabIndex = 0;
			this.cbNetworkTimeSetting.Text = "Network";
			this.cbNetworkTimeSetting.Transparent = true;
			// 
			// tbTimeServerAddress
			// 
			this.tbTimeServerAddress.Location = new System.Drawing.Point(99, 26);
			this.tbTimeServerAddress.Name = "tbTimeServerAddress";
			this.tbTimeServerAddress.Size = new System.Drawing.Size(218, 23);
			this.tbTimeServerAddress.TabIndex = 2;
			this.tbTimeServerAddress.Text = "[ timeserver address ]";
			this.tbTimeServerAddress.OnEnter += new DRAVEVIO.Robotics.Paint.Handler<TpuPadEdit>(this.tbTimeServerAddress_OnEnter);
			// 
			// lblTimeServer
			// 
			this.lblTimeServer.Location = new System.Drawing.Point(3, 29);
			this.lblTimeServer.Name = "lblTimeServer";
			this.lblTimeServer.Size = new System.Drawing.Size(95, 20);
			this.lblTimeServer.TabIndex = 1;
			this.lblTimeServer.Text = "Time Server";
			// 
			// lblDate
			// 
			this.lblDate.Location = new System.Drawing.Point(3, 119);
			this.lblDate.Name = "lblDate";
			this.lblDate.Size = new System.Drawing.Size(95, 20);
			this.lblDate.TabIndex = 7;
			this.lblDate.Text = "Date";
			// 
			// lblTime
			// 
			this.lblTime.Location = new System.Drawing.Point(3, 160);
			this.lblTime.Name = "lblTime";
			this.lblTime.Size = new System.Drawing.Size(95, 20);
			this.lblTime.TabIndex = 9;
			this.lblTime.Text = "Time";
			// 
			// TpuWndDateTime
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Controls.Add(this.tbTimeServerAddress);
			this.Controls.Add(this.cbNetworkTimeSetting);
			this.Controls.Add(this.lbTimeZones);
			this.Controls.Add(this.lbCountry);
			this.Controls.Add(this.lblTime);
			this.Controls.Add(this.lblDate);
			this.Controls.Add(this.lblTimeServer);
			this.Controls.Add(this.lblCountry);
			this.Controls.Add(this.lblTimeZone);
			this.Controls.Add(this.tpuSelectorTime);
			this.Controls.Add(this.tpuSelectorDate);
			this.Name = "TpuWndDateTime";
			this.Size = new System.Drawing.Size(320, 192);
			this.ResumeLayout(false);
		}

		#endregion
	}
}

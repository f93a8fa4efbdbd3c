using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using Zentevo.Rosebud.Client;
using Zentevo.Rosebud.UI;
using Zentevo.Tools.GPS;
using Zentevo.Tools.TTN;
using Zentevo.WindowsCE;
using Zentevo.WindowsCE.Forms;

/// <summary>
/// One test for each job of Rosebud (R1-R9): through MainForm as far as the licence check lets it
/// run, and behind it through RosebudClient and the forms created directly.
/// </summary>
public class JobTests : Fixture
{
	/// <summary>
	/// The message expected once the licence dialog is cancelled, after which Main ends.
	/// </summary>
	private const string NoLicence = "Keine Lizenz vorhanden um diese Anwendung auszuführen.";

	/// <summary>
	/// Returns a LoginForm handler that clicks the given keypad buttons in order.
	/// </summary>
	private static Func<Form, bool> Login(params string[] buttons)
	{
		return Ui.With<LoginForm>(login => { foreach (string button in buttons) Ui.Click(login, button); });
	}

	[Fact]
	public void R1_StartLogsInListsTheCommandsThenAsksForTheLicenceAndEnds()
	{
		string[] commands = null;
		string password = null;
		UiThread.Run(() =>
		{
			// Runs while the licence dialog is open, the point at which the main window exists and
			// is filled, so the list and the client's password are read there.
			Action atLicence = () =>
			{
				MainForm main = Application.OpenForms.OfType<MainForm>().Single();
				ListBox list = Ui.Field<ListBox>(main, "CommandsListBox");
				commands = list.Items.Cast<object>().Select(list.GetItemText).ToArray();
				password = Ui.Field<RosebudClient>(main, "_client").Password;
			};
			// The keypad sequence traces to the password: 1, 2, 9, then Back removes the 9, then
			// 3, 4, giving "1234".
			using (Ui ui = new Ui(Login("ButtonOne", "ButtonTwo", "ButtonNine", "ButtonBack", "ButtonThree", "ButtonFour"), CancelLicence(atLicence)))
			{
				Ui.Call(typeof(MainForm), "Main");
				Assert.Equal(new[] { NoLicence }, ui.Messages);
			}
		});
		Assert.Equal(new[] { "Status", "Heizung ein", "Heizung aus", "Temperatur", "Name" }, commands);
		Assert.Equal("1234", password);
		Assert.Empty(Application.OpenForms.OfType<MainForm>());
	}

	[Fact]
	public void R1_XOnTheKeypadEndsTheProgram()
	{
		UiThread.Run(() =>
		{
			// Abort after one digit ends Main before the licence check, so no message appears.
			using (Ui ui = new Ui(Login("ButtonFive", "ButtonAbort")))
			{
				Ui.Call(typeof(MainForm), "Main");
				Assert.Empty(ui.Messages);
			}
		});
		Assert.Empty(Application.OpenForms.OfType<MainForm>());
	}

	[Fact]
	public void R2_ACommandIsSentWithPasswordAndParameterAndLogged()
	{
		UiThread.Run(() =>
		{
			MainForm main = new MainForm();
			// MainForm's private InputParameterValues is bound by name so that the client asks for
			// parameter values through the main window's form.
			Host host = new Host("Beispiel", (RosebudClient.InputParameterValuesDelegate) Delegate.CreateDelegate(
				typeof(RosebudClient.InputParameterValuesDelegate), main, "InputParameterValues"));
			// Placing the host's client in the private field gives MainForm's handler the same
			// client that the test drives.
			Ui.SetField(main, "_client", host.Client);
			host.Client.Password = "1234";
			host.Choose("Temperatur");
			// {PASSWORD} and {Grad} are placeholders; the outbox later shows them replaced by the
			// password and the entered value.
			Assert.Equal("{PASSWORD} TEMP {Grad}", host.Client.SelectedCommandNative);
			Assert.Equal("Setzt die Solltemperatur in Grad Celsius.", host.Client.SelectedCommandDescription);
			using (Ui ui = new Ui(Ui.With<InputParameterForm>(form =>
			{
				TextBox degrees = Ui.Field<Panel>(form, "MainPanel").Controls.OfType<TextBox>().Single();
				Assert.Equal("20", degrees.Text);
				// 99 lies outside 5 to 30, so closing is refused with a message and the form stays
				// visible; 21 is accepted and closes it.
				degrees.Text = "99";
				form.Close();
				Assert.True(form.Visible);
				degrees.Text = "21";
				form.Close();
			})))
			{
				host.Client.ExecuteCommand();
				Assert.Equal(new[] { "'Grad' muss zwischen 5 und 30 liegen." }, ui.Messages);
			}
			// Cancelling the parameter form sends nothing, which is why the outbox ends up with
			// only two lines.
			using (new Ui(Ui.With<InputParameterForm>(form => Ui.Click(form, "CancelMenuItem"))))
				host.Client.ExecuteCommand();
			host.Choose("Status");
			host.Client.ExecuteCommand();
			host.Form.Close();
			main.Dispose();
		});
		Assert.Equal(new[] { "+491701234567\t1234 TEMP 21", "+491701234567\t1234 STATUS" }, File.ReadAllLines(Outbox));
		string[] log = File.ReadAllLines(Path.Combine(Folder, "Beispiel.log"));
		Assert.Equal("Datum\tZeit\tProfil\tRufnummer\tText", log[0]);
		Assert.EndsWith("\tBeispiel\t+491701234567\t1234 TEMP 21", log[1]);
		// Three lines: the header plus one per sent command, TEMP first and then STATUS.
		Assert.Equal(3, log.Length);
	}

	[Fact]
	public void R3_TheProfileMenuListsAllProfilesAndSwitches()
	{
		string[] profiles = null;
		bool[] checkedItems = null;
		string switchedTo = null;
		UiThread.Run(() =>
		{
			Action atLicence = () =>
			{
				MainForm main = Application.OpenForms.OfType<MainForm>().Single();
				MenuItem profileMenu = Ui.Field<MenuItem>(main, "ProfileMenuItem");
				profiles = profileMenu.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray();
				checkedItems = profileMenu.MenuItems.Cast<MenuItem>().Select(m => m.Checked).ToArray();
				// Profiles come from the XML files in the profile folder, with the current one
				// checked; clicking the second entry switches the client to Zweit.
				profileMenu.MenuItems[1].PerformClick();
				switchedTo = Ui.Field<RosebudClient>(main, "_client").CurrentProfile;
			};
			using (new Ui(Login("ButtonOne", "ButtonTwo", "ButtonThree", "ButtonFour"), CancelLicence(atLicence)))
				Ui.Call(typeof(MainForm), "Main");
		});
		Assert.Equal(new[] { "Beispiel", "Zweit" }, profiles);
		Assert.Equal(new[] { true, false }, checkedItems);
		Assert.Equal("Zweit", switchedTo);
		UiThread.Run(() =>
		{
			// A client created without a profile name starts on Zweit, the profile switched to in
			// the first run, and Zweit's PasswordLength of 0 means no password is needed.
			Host host = new Host(null);
			Assert.Equal("Zweit", host.Client.CurrentProfile);
			Assert.False(host.Client.PasswordNeeded);
			host.Form.Close();
		});
	}

	[Fact]
	public void R4_TheGpsCalculatorConvertsTypedPositionsAndShowsThemOnTheMap()
	{
		string maps = Directory.CreateDirectory(Path.Combine(Folder, "maps")).FullName;
		// The map folder and the map URL are read from the machine-wide hive, not from the user's.
		SetSetting(Registry.LocalMachine, "Init.Common", "TTNMapDirectory", maps);
		SetSetting(Registry.LocalMachine, "Init.Common", "DradarioGetMapUrl", "http://getmap.example/?lat={LAT}&lon={LON}");
		UiThread.Run(() =>
		{
			GpsCalculatorForm form = new GpsCalculatorForm();
			Ui.Show(form);
			Button map = Ui.Field<Button>(form, "MapIntegrationMenuButton");
			Assert.True(map.Visible);
			Assert.False(map.Enabled);
			// Type raises OnGotFocus to make the box the keypad's target and then clicks one digit
			// button per character.
			Type("LatitudeDegreesATextBox", "48");
			Type("LatitudeMinutesATextBox", "07");
			Type("LatitudeSecondsATextBox", "30");
			Type("LongitudeDegreesATextBox", "016");
			Type("LongitudeMinutesATextBox", "22");
			// The map button stays disabled until all six fields of the A block hold a value.
			Assert.False(map.Enabled);
			Type("LongitudeSecondsATextBox", "30");
			Assert.True(map.Enabled);
			// 07'30" is 7.5 minutes, shown in B as 07.50; divided by 60 it gives 0.125, shown in C
			// as 12500. Longitude 22'30" likewise becomes 22.50 and 37500.
			Assert.Equal(new[] { "48", "07", "50", "016", "22", "50" }, new[] { "LatitudeDegreesBTextBox", "LatitudeMinutesBTextBox",
				"LatitudeHundredthMinutesBTextBox", "LongitudeDegreesBTextBox", "LongitudeMinutesBTextBox", "LongitudeHundredthMinutesBTextBox" }
				.Select(box => Ui.Field<TextBox>(form, box).Text));
			Assert.Equal(new[] { "48", "12500", "016", "37500" }, new[] { "LatitudeDegreesCTextBox", "LatitudeDecimalMinutesCTextBox",
				"LongitudeDegreesCTextBox", "LongitudeDecimalMinutesCTextBox" }.Select(box => Ui.Field<TextBox>(form, box).Text));

			using (Ui ui = new Ui())
			{
				Ui.Click(form, "TomTomMenuItem");
				Ui.Click(form, "HfrmobileMenuItem");
				// The position is written first; the map URL then has its placeholders filled with
				// degrees, minutes and seconds run together.
				Assert.Equal(new[] { "Position gesetzt.", "http://getmap.example/?lat=480750&lon=0162250" }, ui.Messages);
			}

			Ui.Field<ComboBox>(form, "ModeComboBox").SelectedIndex = 1;
			// Mode 1 makes B the input: 31.20 minutes is 31'12" and gives 0.52, or 52000; 24.50
			// minutes is 24'30" and gives 0.40833.
			TypeAll("LatitudeDegreesB 52", "LatitudeMinutesB 31", "LatitudeHundredthMinutesB 20", "LongitudeDegreesB 013", "LongitudeMinutesB 24", "LongitudeHundredthMinutesB 50");
			Assert.Equal("52 31 12 013 24 30", Texts("LatitudeDegreesA", "LatitudeMinutesA", "LatitudeSecondsA", "LongitudeDegreesA", "LongitudeMinutesA", "LongitudeSecondsA"));
			Assert.Equal("52 52000 013 40833", Texts("LatitudeDegreesC", "LatitudeDecimalMinutesC", "LongitudeDegreesC", "LongitudeDecimalMinutesC"));

			Ui.Field<ComboBox>(form, "ModeComboBox").SelectedIndex = 2;
			// Mode 2 makes C the input: 0.12345 degrees is 7.407 minutes, shown as 07'24" in A and
			// 07.41 in B; 0.54321 degrees is 32.593 minutes, shown as 32'35" and 32.59.
			TypeAll("LatitudeDegreesC 50", "LatitudeDecimalMinutesC 12345", "LongitudeDegreesC 008", "LongitudeDecimalMinutesC 54321");
			Assert.Equal("50 07 24 008 32 35", Texts("LatitudeDegreesA", "LatitudeMinutesA", "LatitudeSecondsA", "LongitudeDegreesA", "LongitudeMinutesA", "LongitudeSecondsA"));
			Assert.Equal("50 07 41 008 32 59", Texts("LatitudeDegreesB", "LatitudeMinutesB", "LatitudeHundredthMinutesB", "LongitudeDegreesB", "LongitudeMinutesB", "LongitudeHundredthMinutesB"));
			form.Close();

			void Type(string box, string digits)
			{
				Ui.Call(Ui.Field<TextBox>(form, box), "OnGotFocus", EventArgs.Empty);
				foreach (char digit in digits) Ui.Click(form, "ButtonNum" + digit);
			}
			// Each input is "box digits", the box named without its TextBox ending.
			void TypeAll(params string[] inputs)
			{
				foreach (string[] input in inputs.Select(i => i.Split(' '))) Type(input[0] + "TextBox", input[1]);
			}
			string Texts(params string[] boxes)
			{
				return string.Join(" ", boxes.Select(box => Ui.Field<TextBox>(form, box + "TextBox").Text));
			}
		});
		// The written point stores each coordinate as decimal degrees times 100000, so 48.125
		// becomes 4812500.
		Place place = new Poi(Path.Combine(maps, "Rosebud.ov2")).GetSinglePlace();
		Assert.Equal(4812500, place.latitude);
		Assert.Equal(1637500, place.longitude);
		Assert.Matches("^D[0-9]{4}T[0-9]{6}$", place.name);
	}

	[Fact]
	public void R5_TheSmsLogInformationTellsWhatTheLogHoldsAndTheLogOpens()
	{
		UiThread.Run(() =>
		{
			Host host = new Host("Beispiel");
			// Beispiel keeps an SMS log, while Zweit's profile sets SmsLog to false, as checked at
			// the end.
			Assert.True(host.Client.IsSmsLogEnabled);
			string log = Path.Combine(Folder, "Beispiel.log");
			Assert.Equal("Datei: " + log + "\r\nAnzahl SMS: 0\r\nErste SMS: -\r\nLetzte SMS: -", host.Client.GetSmsLogInformation());
			host.Client.Password = "1234";
			host.Choose("Status");
			host.Client.ExecuteCommand();
			host.Client.ExecuteCommand();
			string today = DateTime.Now.ToString("yyyy-MM-dd");
			// Two sends give a count of 2, with first and last times both dated today.
			Assert.Matches("^Datei: .*\r\nAnzahl SMS: 2\r\nErste SMS: " + today + " [0-9:]{8}\r\nLetzte SMS: " + today + " [0-9:]{8}$", host.Client.GetSmsLogInformation());
			host.Client.ViewSmsLogFile();
			Assert.Equal(log, Viewer.Viewed(ViewerLog));
			host.Form.Close();
			Assert.False(new Host("Zweit").Client.IsSmsLogEnabled);
		});
	}

	[Fact]
	public void R6_ProfileInfoShowsTheProfileAndRevealsNumberAndPasswordOnceConfirmed()
	{
		UiThread.Run(() =>
		{
			Host host = new Host("Beispiel");
			host.Client.Password = "1234";
			using (Ui ui = new Ui(Ui.With<ProfileInfoForm>(form =>
			{
				Assert.Equal("Beispiel", Ui.Field<TextBox>(form, "ProfileNameTextBox").Text);
				Assert.Equal(Path.Combine(Folder, "Beispiel.xml"), Ui.Field<TextBox>(form, "DeviceFileNameTextBox").Text);
				Assert.Equal("Ferienhaus Heizung", Ui.Field<TextBox>(form, "DeviceNameTextBox").Text);
				Assert.Equal("International", Ui.Field<ComboBox>(form, "DeviceNumberTypeComboBox").Text);
				TextBox number = Ui.Field<TextBox>(form, "DeviceNumberTextBox");
				TextBox password = Ui.Field<TextBox>(form, "DevicePasswordTextBox");
				Assert.Equal("+491701234567", number.Text);
				Assert.Equal('*', number.PasswordChar);
				// A wrong confirmation leaves the number masked and shows an invalid-password
				// message; the right one reveals both the number and the password.
				Ui.Field<TextBox>(form, "DevicePasswordConfirmTextBox").Text = "9999";
				Ui.Click(form, "DeviceNumberMenuItem");
				Assert.Equal('*', number.PasswordChar);
				Ui.Field<TextBox>(form, "DevicePasswordConfirmTextBox").Text = "1234";
				Ui.Click(form, "DeviceNumberMenuItem");
				Ui.Click(form, "DevicePassowrdMenuItem");
				Assert.Equal('\0', number.PasswordChar);
				Assert.Equal('\0', password.PasswordChar);
				Assert.Equal("1234", password.Text);
				form.Close();
			})))
			{
				Dialog.Show(host.Form, new ProfileInfoForm(host.Client));
				Assert.Equal(new[] { "Passwort ungültig." }, ui.Messages);
			}
			host.Form.Close();
		});
	}

	[Fact]
	public void R7_HelpOpensThePageAndAboutShowsTheLicenceInformation()
	{
		string information = null;
		UiThread.Run(() =>
		{
			MainForm main = new MainForm();
			Ui.Call(main, "HelpContentsMenuItem_Click", null, EventArgs.Empty);
			Type licence = typeof(MainForm).Assembly.GetType("Zentevo.WindowsMobile.Cryptography.LicenseCe");
			Ui.Call(licence, "Initialize", "Rosebud1x", main);
			// Two licence-cancelling handlers are queued ahead of the about form's handler.
			// Clicking the form copies its text and reports that with a message.
			using (Ui ui = new Ui(CancelLicence(), CancelLicence(), Ui.With<AboutForm>(form =>
			{
				information = Ui.Field<TextBox>(form, "InformationTextBox").Text;
				Assert.NotNull(Ui.Field<PictureBox>(form, "ApplicationSymbolPictureBox").Image);
				Ui.Call(form, "AboutForm_Click", form, EventArgs.Empty);
				form.Close();
			})))
			{
				Dialog.Show(null, new AboutForm());
				Assert.StartsWith("Application information was copied to the clipboard.", ui.Messages.Single());
			}
			main.Dispose();
		});
		Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Rosebud.htm"), Viewer.Viewed(ViewerLog));
		Assert.StartsWith("Die Software wird im Ist-Zustand ausgeliefert.", information);
		Assert.Contains("  APP: Rosebud 1.2-RC1-Pro\r\n", information);
		Assert.Contains("  ID: " + new DeviceId().GetPresetId() + "\r\n  KEY: \r\n", information);
		Assert.EndsWith("Libraries:\r\n  zentevo4cf.dll 1.0.7.76\r\n  " + new LibraryInfo().ProductInformation, information);
		// The clipboard holds the information text followed by a line break.
		Assert.Equal(information + "\r\n", TextClipboard.Get());
	}

	[Fact]
	public void R8_ClosingAsksFirstWhenTheSettingSaysSo()
	{
		// With AskBeforeClose set, closing asks first: No sets Cancel on the event, and Yes leaves
		// it unset.
		SetSetting("Init.Settings", "AskBeforeClose", 1);
		UiThread.Run(() =>
		{
			MainForm main = new MainForm();
			Host host = new Host("Zweit");
			Ui.SetField(main, "_client", host.Client);
			System.ComponentModel.CancelEventArgs closing = new System.ComponentModel.CancelEventArgs();
			using (Ui ui = new Ui(Ui.Answer(DialogResult.No)))
			{
				Ui.Call(main, "OnClosing", closing);
				Assert.Equal(new[] { "Rosebud wirklich beenden?" }, ui.Messages);
			}
			Assert.True(closing.Cancel);
			closing = new System.ComponentModel.CancelEventArgs();
			using (new Ui(Ui.Answer(DialogResult.Yes)))
				Ui.Call(main, "OnClosing", closing);
			Assert.False(closing.Cancel);
			host.Form.Close();
			main.Dispose();
		});
	}

	[Fact]
	public void R9_PoiFilesAreWrittenReadDumpedAndConvertedBothWays()
	{
		string ov2 = Path.Combine(Folder, "places.ov2");
		Poi poi = new Poi(ov2);
		poi.WriteSinglePlace(new Place { latitude = 4812500, longitude = 1637500, name = "Köln" });
		// The written file passes Validate, and both single and first reads return the written
		// place.
		Assert.True(Poi.Validate(ov2));
		Assert.Equal("Köln", poi.GetSinglePlace().name);
		Assert.Equal(4812500, poi.GetFirstPlace().latitude);
		string dumped = null;
		poi.Dump(line => dumped = line);
		Assert.Equal("SIMPLE; 4812500; 1637500; Köln", dumped);

		string intermediate = Path.Combine(Folder, "places.txt");
		Poi.DumpIntermediateFile(ov2, intermediate);
		// In the intermediate text, the line at index 1 holds name, latitude and longitude
		// separated by tabs, in the system default encoding.
		Assert.Equal("Köln\t4812500\t1637500", File.ReadAllLines(intermediate, System.Text.Encoding.Default)[1]);
		// The appended comment line produces no place, and a line without a name gives a place
		// with an empty name.
		File.AppendAllText(intermediate, "\n# comment\n5000000\t1000000\n");
		string copy = Path.Combine(Folder, "copy.ov2");
		Poi.FromIntermediateFile(intermediate, copy);
		var lines = new System.Collections.Generic.List<string>();
		new Poi(copy).Dump(lines.Add);
		Assert.Equal(new[] { "SIMPLE; 4812500; 1637500; Köln", "SIMPLE; 5000000; 1000000; " }, lines);

		string empty = Path.Combine(Folder, "empty.ov2");
		// An empty file, a one-byte file and a missing file are all rejected by Validate.
		File.WriteAllBytes(empty, new byte[0]);
		Assert.False(Poi.Validate(empty));
		File.WriteAllBytes(empty, new byte[] { 0x07 });
		Assert.False(Poi.Validate(empty));
		Assert.False(Poi.Validate(Path.Combine(Folder, "missing.ov2")));
	}
}

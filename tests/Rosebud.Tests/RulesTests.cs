/*
 * Exercises each rule directly against its own class, using fixed inputs and expected outputs, so
 * a failing test points at one rule. The GPS tests trace numbers through validity and conversion.
 * The parameter and keypad tests drive Windows Forms controls that are never shown. The log test
 * writes and reads files under Folder. The profile test runs its Host calls on UiThread's STA
 * thread.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zentevo.Rosebud.Client;
using Zentevo.Tools.Excel;
using Zentevo.Tools.GPS;

/// <summary>
/// The rules that Rosebud's jobs rest on: the GPS notations and their conversions, the parameter
/// checks, the keypad, the TSV log and the profile errors.
/// </summary>
public class RulesTests : Fixture
{
	[Fact]
	public void ANotationIsValidOnlyWithAllFieldsInRange()
	{
		// An empty A is invalid, and its latitude text shows each unset field as two dashes.
		Assert.False(new A().IsValid());
		Assert.Equal("--° --' --\"", GPSCoordinates.GetLatitudeValue(new A()).Replace("--", "--"));
		// Two-digit minutes and seconds, with three-digit longitude degrees, make a valid baseline
		// that the next lines break one field at a time.
		A a = new A { LatitudeDegrees = "48", LatitudeMinutes = "07", LatitudeSeconds = "30", LongitudeDegrees = "016", LongitudeMinutes = "22", LongitudeSeconds = "30" };
		Assert.True(a.IsValid());
		// Minutes must stay below 60. A single digit such as "7" fails although 7 is in range, so
		// the field's width is checked as well.
		a.LatitudeMinutes = "60";
		Assert.False(a.IsValid());
		a.LatitudeMinutes = "7";
		Assert.False(a.IsValid());
		// The degree limits 90 and 180 themselves are accepted, while 91 is not.
		Assert.True(new B { LatitudeDegrees = "90", LatitudeMinutes = "00", LatitudeHMinutes = "99", LongitudeDegrees = "180", LongitudeMinutes = "59", LongitudeHMinutes = "00" }.IsValid());
		Assert.False(new B { LatitudeDegrees = "91", LatitudeMinutes = "00", LatitudeHMinutes = "00", LongitudeDegrees = "180", LongitudeMinutes = "00", LongitudeHMinutes = "00" }.IsValid());
		// Four decimal digits ("1250") are refused, whereas C's valid values elsewhere have five.
		Assert.False(new C { LatitudeDegrees = "48", LatitudeDecimalMinutes = "1250", LongitudeDegrees = "016", LongitudeDecimalMinutes = "37500" }.IsValid());
	}

	[Fact]
	public void ConversionsFromBAndCGiveTheOtherNotations()
	{
		B b = new B { LatitudeDegrees = "48", LatitudeMinutes = "07", LatitudeHMinutes = "50", LongitudeDegrees = "016", LongitudeMinutes = "22", LongitudeHMinutes = "50" };
		// Hundredths of a minute become seconds: 0.50 min × 60 = 30 s.
		A fromB = GPSCalc.GetA(b);
		Assert.Equal(new[] { "48", "07", "30", "016", "22", "30" }, new[] { fromB.LatitudeDegrees, fromB.LatitudeMinutes, fromB.LatitudeSeconds, fromB.LongitudeDegrees, fromB.LongitudeMinutes, fromB.LongitudeSeconds });
		// C holds the degree fraction in five digits: 07.50 min / 60 = 0.12500°, and 22.50 / 60 =
		// 0.37500°.
		C fromBC = GPSCalc.GetC(b);
		Assert.Equal(new[] { "12500", "37500" }, new[] { fromBC.LatitudeDecimalMinutes, fromBC.LongitudeDecimalMinutes });

		C c = new C { LatitudeDegrees = "48", LatitudeDecimalMinutes = "50000", LongitudeDegrees = "016", LongitudeDecimalMinutes = "25000" };
		// The other way: 0.50000° × 60 = 30.00 min, and 0.25000° × 60 = 15.00 min.
		B fromC = GPSCalc.GetB(c);
		Assert.Equal(new[] { "48", "30", "00", "016", "15", "00" }, new[] { fromC.LatitudeDegrees, fromC.LatitudeMinutes, fromC.LatitudeHMinutes, fromC.LongitudeDegrees, fromC.LongitudeMinutes, fromC.LongitudeHMinutes });
		A fromCA = GPSCalc.GetA(c);
		Assert.Equal(new[] { "30", "00", "15", "00" }, new[] { fromCA.LatitudeMinutes, fromCA.LatitudeSeconds, fromCA.LongitudeMinutes, fromCA.LongitudeSeconds });
		// Parts are cut, not rounded. 0.99999° × 60 = 59.9994 min gives 59 min, and 0.9994 × 60 =
		// 59.96 s gives 59 s, not 60. 0.12345° gives 7.407 min, which is 07 min 24 s.
		A whole = GPSCalc.GetA(new C { LatitudeDegrees = "49", LatitudeDecimalMinutes = "99999", LongitudeDegrees = "050", LongitudeDecimalMinutes = "12345" });
		Assert.Equal(new[] { "59", "59", "07", "24" }, new[] { whole.LatitudeMinutes, whole.LatitudeSeconds, whole.LongitudeMinutes, whole.LongitudeSeconds });
		Assert.True(whole.IsValid());
		// Converting an empty C yields an invalid B rather than throwing.
		Assert.False(GPSCalc.GetB(new C()).IsValid());
	}

	[Fact]
	public void ParameterValuesAreRefusedWhenEmptyNotANumberOrOutsideTheLimits()
	{
		// The arguments are name, numeric flag, lower limit, upper limit and default; for text the
		// limits bound the length.
		CommandParameter number = new CommandParameter("Grad", true, 5, 30, "20");
		CommandParameter text = new CommandParameter("Name", false, 1, 4, "Tor");
		Panel panel = new Panel { Width = 200 };
		// The panel gets one text box per parameter, prefilled with its default, and its height
		// ends 8 pixels below the last box.
		UiCommons.GetParameterControls(panel, new[] { number, text });
		TextBox[] boxes = panel.Controls.OfType<TextBox>().ToArray();
		Assert.Equal(new[] { "20", "Tor" }, boxes.Select(b => b.Text));
		Assert.Equal(boxes[1].Bottom + 8, panel.Height);

		// Each case names the expected message and the box expected in ErrorControl. The number is
		// checked before the text, so "Garage" is reached only once "30" passes.
		foreach (var refused in new[] { new { Number = "", Text = "Tor", Message = "Bitte einen Wert für 'Grad' eingeben.", Box = 0 },
			new { Number = "x1", Text = "Tor", Message = "'Grad' muss eine Zahl sein.", Box = 0 },
			new { Number = "4", Text = "Tor", Message = "'Grad' muss zwischen 5 und 30 liegen.", Box = 0 },
			new { Number = "30", Text = "Garage", Message = "'Name' muss 1 bis 4 Zeichen lang sein.", Box = 1 } })
		{
			boxes[0].Text = refused.Number;
			boxes[1].Text = refused.Text;
			CommandException error = Assert.Throws<CommandException>(() => UiCommons.SetValues(panel.Controls, new[] { number, text }));
			Assert.Equal(refused.Message, error.Message);
			Assert.Same(boxes[refused.Box], error.ErrorControl);
		}
		boxes[1].Text = "Haus";
		// Values are stored only after every box passes, so the number keeps "30" from the last
		// case.
		UiCommons.SetValues(panel.Controls, new[] { number, text });
		Assert.Equal(new[] { "30", "Haus" }, new[] { number.Value, text.Value });
	}

	[Fact]
	public void TheKeypadShowsOneStarADigitAndClosesAtFullLength()
	{
		Form form = new Form();
		Label label = new Label();
		// A length of 3 closes the form with OK at the third digit.
		PasswordHelper helper = new PasswordHelper(3);
		helper.AddNumber(form, label, 1);
		helper.AddNumber(form, label, 2);
		Assert.Equal("**", label.Text);
		// Pressing Back on an empty entry does not throw and leaves the "-" placeholder.
		helper.Back(label);
		helper.Back(label);
		helper.Back(label);
		Assert.Equal("-", label.Text);
		Assert.Equal(DialogResult.None, form.DialogResult);
		// The 9 typed after the closing third digit is not added to the password.
		foreach (int digit in new[] { 7, 0, 5, 9 }) helper.AddNumber(form, label, digit);
		Assert.Equal("705", helper.Password);
		Assert.Equal(DialogResult.OK, form.DialogResult);
	}

	[Fact]
	public void TheTsvLogWritesItsHeaderOnceAndReadsTheRowsBack()
	{
		string file = Path.Combine(Folder, "log.tsv");
		// Opening the existing file a second time appends without repeating the header.
		using (TsvLog log = new TsvLog(file, "A\tB")) log.Add("1\t2");
		using (TsvLog log = new TsvLog(file, "A\tB")) log.Add("3\t4");
		Assert.Equal(new[] { "A\tB", "1\t2", "3\t4" }, File.ReadAllLines(file));
		// The third argument opens the log for reading. Read skips the header, splits each row on
		// tabs and returns null after the last row, and Add is refused.
		using (TsvLog log = new TsvLog(file, "A\tB", true))
		{
			Assert.Equal(new[] { "1", "2" }, log.Read());
			Assert.Equal(new[] { "3", "4" }, log.Read());
			Assert.Null(log.Read());
			Assert.Throws<System.Exception>(() => log.Add("5\t6"));
		}
		// A missing file in read mode is no error: Exist is false and Read returns null at once.
		using (TsvLog missing = new TsvLog(Path.Combine(Folder, "none.tsv"), "A", true))
		{
			Assert.False(missing.Exist);
			Assert.Null(missing.Read());
		}
	}

	[Fact]
	public void AProfileThatCannotBeOpenedIsReportedWithItsFile()
	{
		File.WriteAllText(Path.Combine(Folder, "Kaputt.xml"), "<Profile><Device Name=\"x\" /></Profile>");
		UiThread.Run(() =>
		{
			// The error message starts with the profile's full path.
			System.ApplicationException error = Assert.Throws<System.ApplicationException>(() => new Host("Kaputt"));
			Assert.StartsWith("Profil '" + Path.Combine(Folder, "Kaputt.xml") + "' kann nicht geöffnet werden:", error.Message);
			// With no .xml files left, a Host given no profile name reports the folder instead.
			foreach (string profile in Directory.GetFiles(Folder, "*.xml")) File.Delete(profile);
			Assert.Equal("Kein Profil im Ordner '" + Folder + "' gefunden.", Assert.Throws<System.ApplicationException>(() => new Host(null)).Message);
		});
	}
}

/*
 * Implements a keypad-driven converter form that keeps three coordinate groups, labelled A, B and
 * C, in step. Focusing an entry box makes it the keypad target. Each digit pressed goes through
 * Input, which copies the group chosen in the mode combo box into its object, asks GpsConverter
 * for the other two, and writes those back to the non-source boxes. The three coordinate objects
 * are the form's shared state: SetValuesToControls reads them for display, and the map menu
 * handlers read them to launch a navigator. Initialize must run InitializeComponent before
 * anything touches controls. The map menu is only reachable when a matching integration is
 * reported present.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zentevo.Windows.Forms;
using Zentevo.Tools.PDA;
using GpsConverter = Zentevo.Tools.GPS.GPSCalc;
using GpsCoordinateType = Zentevo.Tools.GPS.GPSCoordinates.Type;
using DegreesMinutesSeconds = Zentevo.Tools.GPS.A;
using DegreesDecimalMinutes = Zentevo.Tools.GPS.B;
using DecimalDegrees = Zentevo.Tools.GPS.C;


namespace Zentevo.Rosebud.UI
{
	/// <summary>
	/// The form holds no conversion arithmetic itself. Conversion between groups goes through
	/// GpsConverter, and validity checks go through IsValid on the coordinate objects.
	/// </summary>
	public class GpsCalculatorForm : Form
	{
		#region Controls defenition

		/// <summary>
		/// Static captions such as symbols, hemisphere letters and group headings; none of them is
		/// read after layout.
		/// </summary>
		Label LongitudeALabel;		
		Label LatitudeANorthLabel;
		Label LatitudeMinutesALabel;
		Label LatitudeDegreesALabel;
		Label LongitudeDegreesALabel;
		Label LongitudeMinutesALabel;
		Label GpsCoordinatesALabel;
		Label LatitudeALabel;
		Label LongitudeSecondsALabel;
		Label LongitudeEastALabel;
		Label GpsCoordinatesBLabel;
		Label GpsCoordinatesCLabel;
		Label LatitudeCLabel;
		Label LongitudeCLabel;
		Label LatitudeCommaCLabel;
		Label LongitudeCommaCLabel;
		Label LatitudeDegreesCLabel;
		Label LongitudeDegreesCLabel;
		Label LongitudeBLabel;
		Label LatitudeBLabel;
		Label LatitudeDegreesBLabel;
		Label LongitudeDegreesBLabel;
		Label LatitudeCommaBLabel;
		Label LongitudeCommaBLabel;		
		Label LatitudeBNorthLabel;
		Label LongitudeEastBLabel;
		Label LongitudeEastCLabel;
		Label LatitudeCNorthLabel;
		Label LatitudeHundredthMinutesBLabel;
		Label LongitudeHundredthMinutesBLabel;
		Label LatitudeSecondsALabel;
		
		/// <summary>
		/// Digit-entry boxes: six for group A, six for group B and four for group C. Their
		/// MaxLength, set in InitializeComponent, decides when Input starts a box over.
		/// </summary>
		TextBox LatitudeMinutesATextBox;
		TextBox LatitudeSecondsATextBox;
		TextBox LongitudeDegreesATextBox;
		TextBox LongitudeMinutesATextBox;
		TextBox LongitudeSecondsATextBox;
		TextBox LatitudeDegreesATextBox;
		TextBox LongitudeDegreesCTextBox;
		TextBox LatitudeDegreesCTextBox;
		TextBox LatitudeDecimalMinutesCTextBox;
		TextBox LongitudeDecimalMinutesCTextBox;
		TextBox LatitudeDegreesBTextBox;
		TextBox LongitudeDegreesBTextBox;
		TextBox LatitudeMinutesBTextBox;
		TextBox LongitudeMinutesBTextBox;
		TextBox LatitudeHundredthMinutesBTextBox;
		TextBox LongitudeHundredthMinutesBTextBox;
		
		/// <summary>
		/// ButtonNum0 to ButtonNum9 form the on-screen keypad. MapIntegrationMenuButton opens
		/// MapIntegrationContextMenu and stays hidden unless Initialize finds an integration.
		/// </summary>
		Button MapIntegrationMenuButton;
		Button ButtonNum0;
		Button ButtonNum1;
		Button ButtonNum2;
		Button ButtonNum3;
		Button ButtonNum4;
		Button ButtonNum5;
		Button ButtonNum6;
		Button ButtonNum7;
		Button ButtonNum8;
		Button ButtonNum9;
		ComboBox ModeComboBox;

		ContextMenu MapIntegrationContextMenu;
		MenuItem HfrmobileMenuItem;
		MenuItem TomTomMenuItem;

		#endregion

		#region Fields

		/// <summary>
		/// The text box that keypad digits go to. It is null only until Initialize calls
		/// SetInputControl, and Input does nothing while it is null.
		/// </summary>
		private TextBox _inputControl;
		readonly MapIntegrations _mapIntegrations = new MapIntegrations("ZentevoSoft", "Rosebud");
		/// <summary>
		/// Current value of each group. Input replaces the two non-source objects with new ones
		/// from GpsConverter on every digit, so references to them must not be kept elsewhere.
		/// </summary>
		private DegreesMinutesSeconds _degreesMinutesSeconds = new DegreesMinutesSeconds();
		private DegreesDecimalMinutes _degreesDecimalMinutes = new DegreesDecimalMinutes();
		private DecimalDegrees _decimalDegrees = new DecimalDegrees();

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="GpsCalculatorForm"/> class.
		/// </summary>
		public GpsCalculatorForm()
		{
			// All control setup happens in Initialize, passed here as an InitializeFunction
			// delegate.
			new InitializeTool(new InitializeFunction(Initialize));
		}

		#endregion

		#region Properties

		/// <summary>
		/// Casts the combo box index straight onto the enum, so the item order in ModeComboBox must
		/// match the enum's numbering. With nothing selected (index -1) it yields None, and Input
		/// then converts nothing.
		/// </summary>
		private GpsCoordinateType CalculationMode
		{
			get
			{
				return ModeComboBox.SelectedIndex >= 0 ? (GpsCoordinateType) ModeComboBox.SelectedIndex : GpsCoordinateType.None;
			}
		}

		#endregion

		#region Private / Protected Methods

		/// <summary>
		/// Assigns only when the text differs, so boxes whose value is unchanged are left as they
		/// are.
		/// </summary>
		private static void SetText(Control textBox, string text)
		{
			if (textBox.Text != text) textBox.Text = text;
		}

		private void Initialize()
		{
			// Must come first, because every following line uses controls it creates.
			InitializeComponent();

			// None matches no group, so all three groups are filled from the initial objects and
			// the map button's Enabled state is set once.
			SetValuesToControls(GpsCoordinateType.None);
			SetInputControl(LatitudeDegreesATextBox);
			// Setting the index raises SelectedIndexChanged, which moves the keypad target to the
			// first box of the selected group.
			ModeComboBox.SelectedIndex = 0;
			// InitializeComponent leaves the button hidden and both items disabled. An item is
			// enabled and its click handler hooked only when its integration is reported present.
			if (_mapIntegrations.HasTomTomNavigator)
			{
				MapIntegrationMenuButton.Visible = true;
				TomTomMenuItem.Enabled = true;
				TomTomMenuItem.Click += TomTomMenuItem_Click;
			}
			if (_mapIntegrations.HasDradarioGetMap)
			{
				MapIntegrationMenuButton.Visible = true;
				HfrmobileMenuItem.Enabled = true;
				HfrmobileMenuItem.Click += HfrmobileMenuItem_Click;
			}
		}

		/// <summary>
		/// Copies the six group-A box strings into the object's properties unchanged; no parsing
		/// happens here.
		/// </summary>
		private void SetValuesToA()
		{
			_degreesMinutesSeconds.LatitudeDegrees = LatitudeDegreesATextBox.Text;
			_degreesMinutesSeconds.LatitudeMinutes = LatitudeMinutesATextBox.Text;
			_degreesMinutesSeconds.LatitudeSeconds = LatitudeSecondsATextBox.Text;
			_degreesMinutesSeconds.LongitudeDegrees = LongitudeDegreesATextBox.Text;
			_degreesMinutesSeconds.LongitudeMinutes = LongitudeMinutesATextBox.Text;
			_degreesMinutesSeconds.LongitudeSeconds = LongitudeSecondsATextBox.Text;
		}

		/// <summary>
		/// Same copy for the six group-B boxes.
		/// </summary>
		private void SetValuesToB()
		{
			_degreesDecimalMinutes.LatitudeDegrees = LatitudeDegreesBTextBox.Text;
			_degreesDecimalMinutes.LatitudeMinutes = LatitudeMinutesBTextBox.Text;
			_degreesDecimalMinutes.LatitudeHMinutes = LatitudeHundredthMinutesBTextBox.Text;
			_degreesDecimalMinutes.LongitudeDegrees = LongitudeDegreesBTextBox.Text;
			_degreesDecimalMinutes.LongitudeMinutes = LongitudeMinutesBTextBox.Text;
			_degreesDecimalMinutes.LongitudeHMinutes = LongitudeHundredthMinutesBTextBox.Text;
		}

		/// <summary>
		/// Same copy for the four group-C boxes.
		/// </summary>
		private void SetValuesToC()
		{
			_decimalDegrees.LatitudeDegrees = LatitudeDegreesCTextBox.Text;
			_decimalDegrees.LatitudeDecimalMinutes = LatitudeDecimalMinutesCTextBox.Text;
			_decimalDegrees.LongitudeDegrees = LongitudeDegreesCTextBox.Text;
			_decimalDegrees.LongitudeDecimalMinutes = LongitudeDecimalMinutesCTextBox.Text;
		}

		/// <summary>
		/// Writes every group except the one named by type back to its boxes, so the group being
		/// typed into is never overwritten mid-entry. For example, in mode B only the A and C boxes
		/// are refreshed. The map button is then enabled from the group-C object's IsValid result.
		/// </summary>
		private void SetValuesToControls(GpsCoordinateType type)
		{
			if (type != GpsCoordinateType.A)
			{
				SetText(LatitudeDegreesATextBox, _degreesMinutesSeconds.LatitudeDegrees);
				SetText(LatitudeMinutesATextBox, _degreesMinutesSeconds.LatitudeMinutes);
				SetText(LatitudeSecondsATextBox, _degreesMinutesSeconds.LatitudeSeconds);
				SetText(LongitudeDegreesATextBox, _degreesMinutesSeconds.LongitudeDegrees);
				SetText(LongitudeMinutesATextBox, _degreesMinutesSeconds.LongitudeMinutes);
				SetText(LongitudeSecondsATextBox, _degreesMinutesSeconds.LongitudeSeconds);
			}
			if (type != GpsCoordinateType.B)
			{
				SetText(LatitudeDegreesBTextBox, _degreesDecimalMinutes.LatitudeDegrees);
				SetText(LatitudeMinutesBTextBox, _degreesDecimalMinutes.LatitudeMinutes);
				SetText(LatitudeHundredthMinutesBTextBox, _degreesDecimalMinutes.LatitudeHMinutes);
				SetText(LongitudeDegreesBTextBox, _degreesDecimalMinutes.LongitudeDegrees);
				SetText(LongitudeMinutesBTextBox, _degreesDecimalMinutes.LongitudeMinutes);
				SetText(LongitudeHundredthMinutesBTextBox, _degreesDecimalMinutes.LongitudeHMinutes);
			}
			if (type != GpsCoordinateType.C)
			{
				SetText(LatitudeDegreesCTextBox, _decimalDegrees.LatitudeDegrees);
				SetText(LatitudeDecimalMinutesCTextBox, _decimalDegrees.LatitudeDecimalMinutes);
				SetText(LongitudeDegreesCTextBox, _decimalDegrees.LongitudeDegrees);
				SetText(LongitudeDecimalMinutesCTextBox, _decimalDegrees.LongitudeDecimalMinutes);
			}
			MapIntegrationMenuButton.Enabled = _decimalDegrees.IsValid();
		}

		/// <summary>
		/// Builds a fixed layout for a 240 by 293 client area. Group A sits near the top, group B
		/// starts at y 96 and group C at y 176, with the keypad and the mode and map controls at
		/// the bottom. Each entry box gets a MaxLength, a pre-filled value and a GotFocus handler.
		/// </summary>
		private void InitializeComponent()
		{
			LatitudeSecondsALabel = new Label();
			LatitudeSecondsATextBox = new TextBox();
			LatitudeMinutesALabel = new Label();
			LatitudeMinutesATextBox = new TextBox();
			LatitudeDegreesALabel = new Label();
			LongitudeDegreesATextBox = new TextBox();
			LongitudeDegreesALabel = new Label();
			LongitudeALabel = new Label();
			LongitudeMinutesATextBox = new TextBox();
			LongitudeMinutesALabel = new Label();
			LongitudeSecondsATextBox = new TextBox();
			LongitudeSecondsALabel = new Label();
			GpsCoordinatesALabel = new Label();
			LatitudeALabel = new Label();
			LatitudeDegreesATextBox = new TextBox();
			LatitudeANorthLabel = new Label();
			LongitudeEastALabel = new Label();
			GpsCoordinatesBLabel = new Label();
			LatitudeCLabel = new Label();
			LongitudeCLabel = new Label();
			LongitudeDegreesCTextBox = new TextBox();
			LatitudeDegreesCTextBox = new TextBox();
			LatitudeCommaCLabel = new Label();
			LongitudeCommaCLabel = new Label();
			LatitudeDecimalMinutesCTextBox = new TextBox();
			LongitudeDecimalMinutesCTextBox = new TextBox();
			LatitudeDegreesCLabel = new Label();
			LongitudeDegreesCLabel = new Label();
			GpsCoordinatesCLabel = new Label();
			LatitudeDegreesBTextBox = new TextBox();
			LatitudeBNorthLabel = new Label();
			LatitudeCommaBLabel = new Label();
			LatitudeMinutesBTextBox = new TextBox();
			LongitudeDegreesBTextBox = new TextBox();
			LatitudeHundredthMinutesBLabel = new Label();
			LongitudeMinutesBTextBox = new TextBox();
			LatitudeDegreesBLabel = new Label();
			LongitudeDegreesBLabel = new Label();
			LongitudeEastBLabel = new Label();
			LongitudeHundredthMinutesBLabel = new Label();
			LatitudeHundredthMinutesBTextBox = new TextBox();
			LongitudeCommaBLabel = new Label();
			LongitudeHundredthMinutesBTextBox = new TextBox();
			LongitudeBLabel = new Label();
			LatitudeBLabel = new Label();
			LongitudeEastCLabel = new Label();
			LatitudeCNorthLabel = new Label();
			ButtonNum1 = new Button();
			ButtonNum2 = new Button();
			ButtonNum3 = new Button();
			ButtonNum4 = new Button();
			ButtonNum5 = new Button();
			ButtonNum6 = new Button();
			ButtonNum7 = new Button();
			ButtonNum8 = new Button();
			ButtonNum9 = new Button();
			ButtonNum0 = new Button();
			ModeComboBox = new ComboBox();
			MapIntegrationMenuButton = new Button();
			MapIntegrationContextMenu = new ContextMenu();
			TomTomMenuItem = new MenuItem();
			HfrmobileMenuItem = new MenuItem();
			// 
			// LatitudeSecondsALabel
			// 
			this.LatitudeSecondsALabel.Location = new Point(208, 32);
			this.LatitudeSecondsALabel.Size = new Size(8, 20);
			this.LatitudeSecondsALabel.Text = "\"";
			// 
			// LatitudeSecondsATextBox
			// 
			this.LatitudeSecondsATextBox.Location = new Point(184, 32);
			this.LatitudeSecondsATextBox.MaxLength = 2;
			this.LatitudeSecondsATextBox.Size = new Size(23, 20);
			this.LatitudeSecondsATextBox.Text = "00";
			this.LatitudeSecondsATextBox.GotFocus += new EventHandler(this.LatitudeSecondsATextBox_GotFocus);
			// 
			// LatitudeMinutesALabel
			// 
			this.LatitudeMinutesALabel.Location = new Point(168, 32);
			this.LatitudeMinutesALabel.Size = new Size(8, 20);
			this.LatitudeMinutesALabel.Text = "'";
			// 
			// LatitudeMinutesATextBox
			// 
			this.LatitudeMinutesATextBox.Location = new Point(144, 32);
			this.LatitudeMinutesATextBox.MaxLength = 2;
			this.LatitudeMinutesATextBox.Size = new Size(23, 20);
			this.LatitudeMinutesATextBox.Text = "00";
			this.LatitudeMinutesATextBox.GotFocus += new EventHandler(this.LatitudeMinutesATextBox_GotFocus);
			// 
			// LatitudeDegreesALabel
			// 
			this.LatitudeDegreesALabel.Location = new Point(128, 32);
			this.LatitudeDegreesALabel.Size = new Size(8, 20);
			this.LatitudeDegreesALabel.Text = "°";
			// 
			// LongitudeDegreesATextBox
			// 
			this.LongitudeDegreesATextBox.Location = new Point(96, 56);
			this.LongitudeDegreesATextBox.MaxLength = 3;
			this.LongitudeDegreesATextBox.Size = new Size(28, 20);
			this.LongitudeDegreesATextBox.Text = "016";
			this.LongitudeDegreesATextBox.GotFocus += new EventHandler(this.LongitudeDegreesATextBox_GotFocus);
			// 
			// LongitudeDegreesALabel
			// 
			this.LongitudeDegreesALabel.Location = new Point(128, 56);
			this.LongitudeDegreesALabel.Size = new Size(8, 20);
			this.LongitudeDegreesALabel.Text = "°";
			// 
			// LongitudeALabel
			// 
			this.LongitudeALabel.Location = new Point(16, 58);
			this.LongitudeALabel.Size = new Size(72, 20);
			this.LongitudeALabel.Text = "Längengrad:";
			// 
			// LongitudeMinutesATextBox
			// 
			this.LongitudeMinutesATextBox.Location = new Point(144, 56);
			this.LongitudeMinutesATextBox.MaxLength = 2;
			this.LongitudeMinutesATextBox.Size = new Size(23, 20);
			this.LongitudeMinutesATextBox.Text = "00";
			this.LongitudeMinutesATextBox.GotFocus += new EventHandler(this.LongitudeMinutesATextBox_GotFocus);
			// 
			// LongitudeMinutesALabel
			// 
			this.LongitudeMinutesALabel.Location = new Point(168, 56);
			this.LongitudeMinutesALabel.Size = new Size(8, 20);
			this.LongitudeMinutesALabel.Text = "'";
			// 
			// LongitudeSecondsATextBox
			// 
			this.LongitudeSecondsATextBox.Location = new Point(184, 56);
			this.LongitudeSecondsATextBox.MaxLength = 2;
			this.LongitudeSecondsATextBox.Size = new Size(23, 20);
			this.LongitudeSecondsATextBox.Text = "00";
			this.LongitudeSecondsATextBox.GotFocus += new EventHandler(this.LongitudeSecondsATextBox_GotFocus);
			// 
			// LongitudeSecondsALabel
			// 
			this.LongitudeSecondsALabel.Location = new Point(208, 56);
			this.LongitudeSecondsALabel.Size = new Size(8, 20);
			this.LongitudeSecondsALabel.Text = "\"";
			// 
			// GpsCoordinatesALabel
			// 
			this.GpsCoordinatesALabel.Font = new Font("Microsoft Sans Serif", 8.25F, (FontStyle) (FontStyle.Bold | FontStyle.Underline));
			this.GpsCoordinatesALabel.Location = new Point(8, 8);
			this.GpsCoordinatesALabel.Size = new Size(224, 20);
			this.GpsCoordinatesALabel.Text = "A: Grade, Minuten und Sekunden";
			// 
			// LatitudeALabel
			// 
			this.LatitudeALabel.Location = new Point(16, 34);
			this.LatitudeALabel.Size = new Size(72, 20);
			this.LatitudeALabel.Text = "Breitengrad:";
			// 
			// LatitudeDegreesATextBox
			// 
			this.LatitudeDegreesATextBox.Location = new Point(96, 32);
			this.LatitudeDegreesATextBox.MaxLength = 2;
			this.LatitudeDegreesATextBox.Size = new Size(28, 20);
			this.LatitudeDegreesATextBox.Text = "48";
			this.LatitudeDegreesATextBox.GotFocus += new EventHandler(this.LatitudeDegreesATextBox_GotFocus);
			// 
			// LatitudeANorthLabel
			// 
			this.LatitudeANorthLabel.Location = new Point(222, 34);
			this.LatitudeANorthLabel.Size = new Size(16, 20);
			this.LatitudeANorthLabel.Text = "N";
			// 
			// LongitudeEastALabel
			// 
			this.LongitudeEastALabel.Location = new Point(222, 58);
			this.LongitudeEastALabel.Size = new Size(16, 20);
			this.LongitudeEastALabel.Text = "O";
			// 
			// GpsCoordinatesBLabel
			// 
			this.GpsCoordinatesBLabel.Font = new Font("Microsoft Sans Serif", 8.25F, (FontStyle) (FontStyle.Bold | FontStyle.Underline));
			this.GpsCoordinatesBLabel.Location = new Point(8, 96);
			this.GpsCoordinatesBLabel.Size = new Size(200, 20);
			this.GpsCoordinatesBLabel.Text = "B: Grad und Dezimalminuten";
			// 
			// LatitudeCLabel
			// 
			this.LatitudeCLabel.Location = new Point(16, 200);
			this.LatitudeCLabel.Size = new Size(72, 20);
			this.LatitudeCLabel.Text = "Breitengrad:";
			// 
			// LongitudeCLabel
			// 
			this.LongitudeCLabel.Location = new Point(16, 224);
			this.LongitudeCLabel.Size = new Size(72, 20);
			this.LongitudeCLabel.Text = "Längengrad:";
			// 
			// LongitudeDegreesCTextBox
			// 
			this.LongitudeDegreesCTextBox.Location = new Point(96, 224);
			this.LongitudeDegreesCTextBox.MaxLength = 3;
			this.LongitudeDegreesCTextBox.Size = new Size(28, 20);
			this.LongitudeDegreesCTextBox.Text = "016";
			this.LongitudeDegreesCTextBox.GotFocus += new EventHandler(this.LongitudeDegreesCTextBox_GotFocus);
			// 
			// LatitudeDegreesCTextBox
			// 
			this.LatitudeDegreesCTextBox.Location = new Point(96, 200);
			this.LatitudeDegreesCTextBox.MaxLength = 2;
			this.LatitudeDegreesCTextBox.Size = new Size(28, 20);
			this.LatitudeDegreesCTextBox.Text = "48";
			this.LatitudeDegreesCTextBox.GotFocus += new EventHandler(this.LatitudeDegreesCTextBox_GotFocus);
			// 
			// LatitudeCommaCLabel
			// 
			this.LatitudeCommaCLabel.Location = new Point(128, 200);
			this.LatitudeCommaCLabel.Size = new Size(8, 20);
			this.LatitudeCommaCLabel.Text = ",";
			// 
			// LongitudeCommaCLabel
			// 
			this.LongitudeCommaCLabel.Location = new Point(128, 224);
			this.LongitudeCommaCLabel.Size = new Size(8, 20);
			this.LongitudeCommaCLabel.Text = ",";
			// 
			// LatitudeDecimalMinutesCTextBox
			// 
			this.LatitudeDecimalMinutesCTextBox.Location = new Point(144, 200);
			this.LatitudeDecimalMinutesCTextBox.MaxLength = 5;
			this.LatitudeDecimalMinutesCTextBox.Size = new Size(48, 20);
			this.LatitudeDecimalMinutesCTextBox.Text = "00000";
			this.LatitudeDecimalMinutesCTextBox.GotFocus += new EventHandler(this.LatitudeDecimalMinutesCTextBox_GotFocus);
			// 
			// LongitudeDecimalMinutesCTextBox
			// 
			this.LongitudeDecimalMinutesCTextBox.Location = new Point(144, 224);
			this.LongitudeDecimalMinutesCTextBox.MaxLength = 5;
			this.LongitudeDecimalMinutesCTextBox.Size = new Size(48, 20);
			this.LongitudeDecimalMinutesCTextBox.Text = "00000";
			this.LongitudeDecimalMinutesCTextBox.GotFocus += new EventHandler(this.LongitudeDecimalMinutesCTextBox_GotFocus);
			// 
			// LatitudeDegreesCLabel
			// 
			this.LatitudeDegreesCLabel.Location = new Point(198, 200);
			this.LatitudeDegreesCLabel.Size = new Size(8, 20);
			this.LatitudeDegreesCLabel.Text = "°";
			// 
			// LongitudeDegreesCLabel
			// 
			this.LongitudeDegreesCLabel.Location = new Point(198, 224);
			this.LongitudeDegreesCLabel.Size = new Size(8, 20);
			this.LongitudeDegreesCLabel.Text = "°";
			// 
			// GpsCoordinatesCLabel
			// 
			this.GpsCoordinatesCLabel.Font = new Font("Microsoft Sans Serif", 8.25F, (FontStyle) (FontStyle.Bold | FontStyle.Underline));
			this.GpsCoordinatesCLabel.Location = new Point(8, 176);
			this.GpsCoordinatesCLabel.Size = new Size(184, 20);
			this.GpsCoordinatesCLabel.Text = "C: Dezimalgrad";
			// 
			// LatitudeDegreesBTextBox
			// 
			this.LatitudeDegreesBTextBox.Location = new Point(96, 120);
			this.LatitudeDegreesBTextBox.MaxLength = 2;
			this.LatitudeDegreesBTextBox.Size = new Size(28, 20);
			this.LatitudeDegreesBTextBox.Text = "48";
			this.LatitudeDegreesBTextBox.GotFocus += new EventHandler(this.LatitudeDegreesBTextBox_GotFocus);
			// 
			// LatitudeBNorthLabel
			// 
			this.LatitudeBNorthLabel.Location = new Point(222, 120);
			this.LatitudeBNorthLabel.Size = new Size(16, 20);
			this.LatitudeBNorthLabel.Text = "N";
			// 
			// LatitudeCommaBLabel
			// 
			this.LatitudeCommaBLabel.Location = new Point(170, 120);
			this.LatitudeCommaBLabel.Size = new Size(8, 20);
			this.LatitudeCommaBLabel.Text = ",";
			// 
			// LatitudeMinutesBTextBox
			// 
			this.LatitudeMinutesBTextBox.Location = new Point(144, 120);
			this.LatitudeMinutesBTextBox.MaxLength = 2;
			this.LatitudeMinutesBTextBox.Size = new Size(23, 20);
			this.LatitudeMinutesBTextBox.Text = "00";
			this.LatitudeMinutesBTextBox.GotFocus += new EventHandler(this.LatitudeMinutesBTextBox_GotFocus);
			// 
			// LongitudeDegreesBTextBox
			// 
			this.LongitudeDegreesBTextBox.Location = new Point(96, 144);
			this.LongitudeDegreesBTextBox.MaxLength = 3;
			this.LongitudeDegreesBTextBox.Size = new Size(28, 20);
			this.LongitudeDegreesBTextBox.Text = "016";
			this.LongitudeDegreesBTextBox.GotFocus += new EventHandler(this.LongitudeDegreesBTextBox_GotFocus);
			// 
			// LatitudeHundredthMinutesBLabel
			// 
			this.LatitudeHundredthMinutesBLabel.Location = new Point(208, 120);
			this.LatitudeHundredthMinutesBLabel.Size = new Size(8, 20);
			this.LatitudeHundredthMinutesBLabel.Text = "'";
			// 
			// LongitudeMinutesBTextBox
			// 
			this.LongitudeMinutesBTextBox.Location = new Point(144, 144);
			this.LongitudeMinutesBTextBox.MaxLength = 2;
			this.LongitudeMinutesBTextBox.Size = new Size(23, 20);
			this.LongitudeMinutesBTextBox.Text = "00";
			this.LongitudeMinutesBTextBox.GotFocus += new EventHandler(this.LongitudeMinutesBTextBox_GotFocus);
			// 
			// LatitudeDegreesBLabel
			// 
			this.LatitudeDegreesBLabel.Location = new Point(128, 120);
			this.LatitudeDegreesBLabel.Size = new Size(8, 20);
			this.LatitudeDegreesBLabel.Text = "°";
			// 
			// LongitudeDegreesBLabel
			// 
			this.LongitudeDegreesBLabel.Location = new Point(128, 144);
			this.LongitudeDegreesBLabel.Size = new Size(8, 20);
			this.LongitudeDegreesBLabel.Text = "°";
			// 
			// LongitudeEastBLabel
			// 
			this.LongitudeEastBLabel.Location = new Point(222, 144);
			this.LongitudeEastBLabel.Size = new Size(16, 20);
			this.LongitudeEastBLabel.Text = "O";
			// 
			// LongitudeHundredthMinutesBLabel
			// 
			this.LongitudeHundredthMinutesBLabel.Location = new Point(208, 144);
			this.LongitudeHundredthMinutesBLabel.Size = new Size(8, 20);
			this.LongitudeHundredthMinutesBLabel.Text = "'";
			// 
			// LatitudeHundredthMinutesBTextBox
			// 
			this.LatitudeHundredthMinutesBTextBox.Location = new Point(184, 120);
			this.LatitudeHundredthMinutesBTextBox.MaxLength = 2;
			this.LatitudeHundredthMinutesBTextBox.Size = new Size(23, 20);
			this.LatitudeHundredthMinutesBTextBox.Text = "00";
			this.LatitudeHundredthMinutesBTextBox.GotFocus += new EventHandler(this.LatitudeHundredthMinutesBTextBox_GotFocus);
			// 
			// LongitudeCommaBLabel
			// 
			this.LongitudeCommaBLabel.Location = new Point(170, 144);
			this.LongitudeCommaBLabel.Size = new Size(8, 20);
			this.LongitudeCommaBLabel.Text = ",";
			// 
			// LongitudeHundredthMinutesBTextBox
			// 
			this.LongitudeHundredthMinutesBTextBox.Location = new Point(184, 144);
			this.LongitudeHundredthMinutesBTextBox.MaxLength = 2;
			this.LongitudeHundredthMinutesBTextBox.Size = new Size(23, 20);
			this.LongitudeHundredthMinutesBTextBox.Text = "00";
			this.LongitudeHundredthMinutesBTextBox.GotFocus += new EventHandler(this.LongitudeHundredthMinutesBTextBox_GotFocus);
			// 
			// LongitudeBLabel
			// 
			this.LongitudeBLabel.Location = new Point(16, 144);
			this.LongitudeBLabel.Size = new Size(72, 20);
			this.LongitudeBLabel.Text = "Längengrad:";
			// 
			// LatitudeBLabel
			// 
			this.LatitudeBLabel.Location = new Point(16, 120);
			this.LatitudeBLabel.Size = new Size(72, 20);
			this.LatitudeBLabel.Text = "Breitengrad:";
			// 
			// LongitudeEastCLabel
			// 
			this.LongitudeEastCLabel.Location = new Point(216, 224);
			this.LongitudeEastCLabel.Size = new Size(16, 20);
			this.LongitudeEastCLabel.Text = "O";
			// 
			// LatitudeCNorthLabel
			// 
			this.LatitudeCNorthLabel.Location = new Point(216, 200);
			this.LatitudeCNorthLabel.Size = new Size(16, 20);
			this.LatitudeCNorthLabel.Text = "N";
			// 
			// ButtonNum1
			// 
			this.ButtonNum1.Location = new Point(8, 248);
			this.ButtonNum1.Size = new Size(24, 20);
			this.ButtonNum1.Text = "1";
			this.ButtonNum1.Click += new EventHandler(this.ButtonNum1_Click);
			// 
			// ButtonNum2
			// 
			this.ButtonNum2.Location = new Point(40, 248);
			this.ButtonNum2.Size = new Size(24, 20);
			this.ButtonNum2.Text = "2";
			this.ButtonNum2.Click += new EventHandler(this.ButtonNum2_Click);
			// 
			// ButtonNum3
			// 
			this.ButtonNum3.Location = new Point(72, 248);
			this.ButtonNum3.Size = new Size(24, 20);
			this.ButtonNum3.Text = "3";
			this.ButtonNum3.Click += new EventHandler(this.ButtonNum3_Click);
			// 
			// ButtonNum4
			// 
			this.ButtonNum4.Location = new Point(104, 248);
			this.ButtonNum4.Size = new Size(24, 20);
			this.ButtonNum4.Text = "4";
			this.ButtonNum4.Click += new EventHandler(this.ButtonNum4_Click);
			// 
			// ButtonNum5
			// 
			this.ButtonNum5.Location = new Point(136, 248);
			this.ButtonNum5.Size = new Size(24, 20);
			this.ButtonNum5.Text = "5";
			this.ButtonNum5.Click += new EventHandler(this.ButtonNum5_Click);
			// 
			// ButtonNum6
			// 
			this.ButtonNum6.Location = new Point(8, 272);
			this.ButtonNum6.Size = new Size(24, 20);
			this.ButtonNum6.Text = "6";
			this.ButtonNum6.Click += new EventHandler(this.ButtonNum6_Click);
			// 
			// ButtonNum7
			// 
			this.ButtonNum7.Location = new Point(40, 272);
			this.ButtonNum7.Size = new Size(24, 20);
			this.ButtonNum7.Text = "7";
			this.ButtonNum7.Click += new EventHandler(this.ButtonNum7_Click);
			// 
			// ButtonNum8
			// 
			this.ButtonNum8.Location = new Point(72, 272);
			this.ButtonNum8.Size = new Size(24, 20);
			this.ButtonNum8.Text = "8";
			this.ButtonNum8.Click += new EventHandler(this.ButtonNum8_Click);
			// 
			// ButtonNum9
			// 
			this.ButtonNum9.Location = new Point(104, 272);
			this.ButtonNum9.Size = new Size(24, 20);
			this.ButtonNum9.Text = "9";
			this.ButtonNum9.Click += new EventHandler(this.ButtonNum9_Click);
			// 
			// ButtonNum0
			// 
			this.ButtonNum0.Location = new Point(136, 272);
			this.ButtonNum0.Size = new Size(24, 20);
			this.ButtonNum0.Text = "0";
			this.ButtonNum0.Click += new EventHandler(this.ButtonNum0_Click);
			// 
			// ModeComboBox
			// 
			this.ModeComboBox.Items.Add("A>BC");
			this.ModeComboBox.Items.Add("B>AC");
			this.ModeComboBox.Items.Add("C>AB");
			this.ModeComboBox.Location = new Point(168, 248);
			this.ModeComboBox.Size = new Size(64, 21);
			this.ModeComboBox.SelectedIndexChanged += new EventHandler(this.ModeComboBox_SelectedIndexChanged);
			// 
			// MapIntegrationMenuButton
			// 
			this.MapIntegrationMenuButton.Location = new Point(168, 272);
			this.MapIntegrationMenuButton.Size = new Size(64, 20);
			this.MapIntegrationMenuButton.Text = "Karte";
			this.MapIntegrationMenuButton.Visible = false;
			this.MapIntegrationMenuButton.Click += new EventHandler(this.MapIntegrationMenuButton_Click);
			// 
			// MapIntegrationContextMenu
			// 
			this.MapIntegrationContextMenu.MenuItems.Add(TomTomMenuItem);
			this.MapIntegrationContextMenu.MenuItems.Add(HfrmobileMenuItem);

			TomTomMenuItem.Enabled = false;
			TomTomMenuItem.Text = "TTN";

			HfrmobileMenuItem.Enabled = false;
			HfrmobileMenuItem.Text = "hfrmobile";
			// 
			// GpsCalculatorForm
			// 
			this.ClientSize = new Size(240, 293);
			this.Controls.Add(ModeComboBox);
			this.Controls.Add(ButtonNum1);
			this.Controls.Add(LatitudeANorthLabel);
			this.Controls.Add(GpsCoordinatesALabel);
			this.Controls.Add(LatitudeALabel);
			this.Controls.Add(LatitudeDegreesATextBox);
			this.Controls.Add(LatitudeDegreesALabel);
			this.Controls.Add(LatitudeMinutesATextBox);
			this.Controls.Add(LatitudeMinutesALabel);
			this.Controls.Add(LatitudeSecondsATextBox);
			this.Controls.Add(LatitudeSecondsALabel);
			this.Controls.Add(LongitudeALabel);
			this.Controls.Add(LongitudeDegreesATextBox);
			this.Controls.Add(LongitudeDegreesALabel);
			this.Controls.Add(LongitudeMinutesATextBox);
			this.Controls.Add(LongitudeMinutesALabel);
			this.Controls.Add(LongitudeSecondsATextBox);
			this.Controls.Add(LongitudeSecondsALabel);
			this.Controls.Add(LongitudeEastALabel);
			this.Controls.Add(GpsCoordinatesBLabel);
			this.Controls.Add(LatitudeCLabel);
			this.Controls.Add(LongitudeCLabel);
			this.Controls.Add(LongitudeDegreesCTextBox);
			this.Controls.Add(LatitudeDegreesCTextBox);
			this.Controls.Add(LatitudeCommaCLabel);
			this.Controls.Add(LongitudeCommaCLabel);
			this.Controls.Add(LatitudeDecimalMinutesCTextBox);
			this.Controls.Add(LongitudeDecimalMinutesCTextBox);
			this.Controls.Add(LatitudeDegreesCLabel);
			this.Controls.Add(LongitudeDegreesCLabel);
			this.Controls.Add(GpsCoordinatesCLabel);
			this.Controls.Add(LatitudeDegreesBTextBox);
			this.Controls.Add(LatitudeBNorthLabel);
			this.Controls.Add(LatitudeCommaBLabel);
			this.Controls.Add(LatitudeMinutesBTextBox);
			this.Controls.Add(LongitudeDegreesBTextBox);
			this.Controls.Add(LatitudeHundredthMinutesBLabel);
			this.Controls.Add(LongitudeMinutesBTextBox);
			this.Controls.Add(LatitudeDegreesBLabel);
			this.Controls.Add(LongitudeDegreesBLabel);
			this.Controls.Add(LongitudeEastBLabel);
			this.Controls.Add(LongitudeHundredthMinutesBLabel);
			this.Controls.Add(LatitudeHundredthMinutesBTextBox);
			this.Controls.Add(LongitudeCommaBLabel);
			this.Controls.Add(LongitudeHundredthMinutesBTextBox);
			this.Controls.Add(LongitudeBLabel);
			this.Controls.Add(LatitudeBLabel);
			this.Controls.Add(LongitudeEastCLabel);
			this.Controls.Add(LatitudeCNorthLabel);
			this.Controls.Add(ButtonNum2);
			this.Controls.Add(ButtonNum3);
			this.Controls.Add(ButtonNum4);
			this.Controls.Add(ButtonNum5);
			this.Controls.Add(ButtonNum6);
			this.Controls.Add(ButtonNum7);
			this.Controls.Add(ButtonNum8);
			this.Controls.Add(ButtonNum9);
			this.Controls.Add(ButtonNum0);
			this.Controls.Add(MapIntegrationMenuButton);
			this.Text = "Rosebud GPS-Rechner";
		}

		/// <summary>
		/// Appends one digit to the keypad target and recalculates. Example with MaxLength 2: in a
		/// box showing "48", pressing 5 gives "5" on dark blue, then pressing 1 gives "51" on
		/// green, marking the box full.
		/// </summary>
		private void Input(int number)
		{
			if (_inputControl == null) return;
			// A full box is cleared first, so the next digit begins a fresh value instead of being
			// refused by MaxLength.
			if (_inputControl.MaxLength == _inputControl.Text.Length) _inputControl.Text = string.Empty;
			_inputControl.Text += number.ToString();
			_inputControl.BackColor = _inputControl.MaxLength == _inputControl.Text.Length ? Color.Green : Color.DarkBlue;

			// The selected mode decides which group is read as the source, not the focused box;
			// the other two groups are rebuilt from it.
			if (CalculationMode == GpsCoordinateType.A)
			{				
				SetValuesToA();
				_degreesDecimalMinutes = GpsConverter.GetB(_degreesMinutesSeconds);
				_decimalDegrees = GpsConverter.GetC(_degreesMinutesSeconds);
			}
			else if (CalculationMode == GpsCoordinateType.B)
			{
				SetValuesToB();
				_degreesMinutesSeconds = GpsConverter.GetA(_degreesDecimalMinutes);
				_decimalDegrees = GpsConverter.GetC(_degreesDecimalMinutes);
			}
			else if (CalculationMode == GpsCoordinateType.C)
			{
				SetValuesToC();
				_degreesMinutesSeconds = GpsConverter.GetA(_decimalDegrees);
				_degreesDecimalMinutes = GpsConverter.GetB(_decimalDegrees);
			}

			// Refreshes every group except the source one and re-evaluates the map button.
			SetValuesToControls(CalculationMode);
		}

		#endregion

		#region GUI-Events

		/// <summary>
		/// Each keypad button passes its digit to Input.
		/// </summary>
		private void ButtonNum1_Click(object sender, EventArgs e) { Input(1); }

		private void ButtonNum2_Click(object sender, EventArgs e) { Input(2); }

		private void ButtonNum3_Click(object sender, EventArgs e) { Input(3); }

		private void ButtonNum4_Click(object sender, EventArgs e) { Input(4); }

		private void ButtonNum5_Click(object sender, EventArgs e) { Input(5); }

		private void ButtonNum6_Click(object sender, EventArgs e) { Input(6); }

		private void ButtonNum7_Click(object sender, EventArgs e) { Input(7); }

		private void ButtonNum8_Click(object sender, EventArgs e) { Input(8); }

		private void ButtonNum9_Click(object sender, EventArgs e) { Input(9); }

		private void ButtonNum0_Click(object sender, EventArgs e) { Input(0); }

		/// <summary>
		/// Makes a text box the keypad target. The previous target first takes over the new box's
		/// current colours, then the new box is painted white on dark blue. Senders whose exact
		/// type is not TextBox are ignored.
		/// </summary>
		private void SetInputControl(object sender)
		{
			if (sender.GetType() == typeof(TextBox))
			{
				if (_inputControl != null)
				{
					_inputControl.BackColor = ((TextBox) sender).BackColor;
					_inputControl.ForeColor = ((TextBox) sender).ForeColor;
				}
				_inputControl = (TextBox) sender;
				_inputControl.ForeColor = Color.White;
				_inputControl.BackColor = Color.DarkBlue;
			}
		}

		#region 001 LatitudeDegreesATextBox.GotFocus += new EventHandler(this.LatitudeDegreesATextBox_GotFocus);
		/// <summary>
		/// Focusing any entry box routes later keypad digits to it; every handler below does the
		/// same.
		/// </summary>
		private void LatitudeDegreesATextBox_GotFocus(object sender, EventArgs e) { SetInputControl(sender); }
		#endregion

		#region 002 LatitudeMinutesATextBox.GotFocus += new EventHandler(this.LatitudeMinutesATextBox_GotFocus);
		private void LatitudeMinutesATextBox_GotFocus(object sender, EventArgs e) { SetInputControl(sender); }
		#endregion

		#region 004 LatitudeSecondsATextBox.GotFocus += new EventHandler(this.LatitudeSecondsATextBox_GotFocus);
		private void LatitudeSecondsATextBox_GotFocus(object sender, EventArgs e) { SetInputControl(sender); }
		#endregion

		#region 005 LongitudeDegreesATextBox.GotFocus += new EventHandler(this.LongitudeDegreesATextBox_GotFocus);
		private void LongitudeDegreesATextBox_GotFocus(object sender, EventArgs e) { SetInputControl(sender); }
		#endregion

		#region 006 LongitudeMinutesATextBox.GotFocus += new EventHandler(this.LongitudeMinutesATextBox_GotFocus);
		private void LongitudeMinutesATextBox_GotFocus(object sender, EventArgs e) { SetInputControl(sender); }
		#endregion

		#region 007 LongitudeSecondsATextBox.GotFocus += new EventHandler(this.LongitudeSecondsATextBox_GotFocus);
		private void LongitudeSecondsATextBox_GotFocus(object sender, EventArgs e) { SetInputControl(sender); }
		#endregion
		
		#region 009 LatitudeDegreesBTextBox.GotFocus += new EventHandler(this.LatitudeDegreesBTextBox_GotFocus);
		private void LatitudeDegreesBTextBox_GotFocus(object sender, EventArgs e) { SetInputControl(sender); }
		#endregion

		#region 010 LatitudeMinutesBTextBox.GotFocus += new EventHandler(this.LatitudeMinutesBTextBox_GotFocus);
		private void LatitudeMinutesBTextBox_GotFocus(object sender, EventArgs e) { SetInputControl(sender); }
		#endregion

		#region 011 LatitudeHundredthMinutesBTextBox.GotFocus += new EventHandler(this.LatitudeHundredthMinutesBTextBox_GotFocus);
		private void LatitudeHundredthMinutesBTextBox_GotFocus(object sender, EventArgs e) { SetInputControl(sender); }
		#endregion

		#region 012 LongitudeDegreesBTextBox.GotFocus += new EventHandler(this.LongitudeDegreesBTextBox_GotFocus);
		private void LongitudeDegreesBTextBox_GotFocus(object sender, EventArgs e) { SetInputControl(sender); }
		#endregion

		#region 013 LongitudeMinutesBTextBox.GotFocus += new EventHandler(this.LongitudeMinutesBTextBox_GotFocus);
		private void LongitudeMinutesBTextBox_GotFocus(object sender, EventArgs e) { SetInputControl(sender); }
		#endregion

		#region 014 LongitudeHundredthMinutesBTextBox.GotFocus += new System.EventHandler(this.LongitudeHundredthMinutesBTextBox_GotFocus);
		private void LongitudeHundredthMinutesBTextBox_GotFocus(object sender, EventArgs e) { SetInputControl(sender); }
		#endregion

		#region 015 LatitudeDegreesCTextBox.GotFocus += new EventHandler(this.LatitudeDegreesCTextBox_GotFocus);
		private void LatitudeDegreesCTextBox_GotFocus(object sender, EventArgs e) { SetInputControl(sender); }
		#endregion

		#region 016 LatitudeDecimalMinutesCTextBox.GotFocus += new EventHandler(this.LatitudeDecimalMinutesCTextBox_GotFocus);
		private void LatitudeDecimalMinutesCTextBox_GotFocus(object sender, EventArgs e) { SetInputControl(sender); }
		#endregion

		#region 017 LongitudeDegreesCTextBox.GotFocus += new EventHandler(this.LongitudeDegreesCTextBox_GotFocus);
		private void LongitudeDegreesCTextBox_GotFocus(object sender, EventArgs e) { SetInputControl(sender); }
		#endregion

		#region 018 LongitudeDecimalMinutesCTextBox.GotFocus += new EventHandler(this.LongitudeDecimalMinutesCTextBox_GotFocus);
		private void LongitudeDecimalMinutesCTextBox_GotFocus(object sender, EventArgs e) { SetInputControl(sender); }
		#endregion
		
		#region 021 ModeComboBox.SelectedIndexChanged += new EventHandler(this.ModeComboBox_SelectedIndexChanged);
		/// <summary>
		/// Moves the keypad target to the first latitude box of the chosen group. Values are not
		/// recalculated until the next digit is pressed.
		/// </summary>
		private void ModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (CalculationMode == GpsCoordinateType.A) SetInputControl(LatitudeDegreesATextBox);
			else if (CalculationMode == GpsCoordinateType.B) SetInputControl(LatitudeDegreesBTextBox);
			else if (CalculationMode == GpsCoordinateType.C) SetInputControl(LatitudeDegreesCTextBox);
		}
		#endregion

		#region 037 MapIntegrationMenuButton.Click += new EventHandler(this.MapIntegrationMenuButton_Click);
		/// <summary>
		/// Shows the menu at the button's top-left corner, in button coordinates.
		/// </summary>
		private void MapIntegrationMenuButton_Click(object sender, EventArgs e) { MapIntegrationContextMenu.Show(MapIntegrationMenuButton, new Point(0, 0)); }
		#endregion

		#region 100 TomTomMenuItem.Click += new EventHandler(this.TomTomMenuItem_Click);
		private void TomTomMenuItem_Click(object sender, EventArgs e)
		{
			// Joins the group-C degree and decimal-minute strings and parses them as one integer,
			// so "48" and "12345" give 4812345. Nothing is sent when the group-C object is not
			// valid.
			if (_decimalDegrees.IsValid()) _mapIntegrations.OpenTomTomNavigator(
				Convert.ToInt32(_decimalDegrees.LatitudeDegrees + _decimalDegrees.LatitudeDecimalMinutes),
				Convert.ToInt32(_decimalDegrees.LongitudeDegrees + _decimalDegrees.LongitudeDecimalMinutes));
		}
		#endregion

		#region 101 HfrmobileMenuItem.Click += new EventHandler(this.HfrmobileMenuItem_Click);
		private void HfrmobileMenuItem_Click(object sender, EventArgs e)
		{
			// Uses the same scheme with group B's three parts, so "48", "07" and "50" give 480750.
			// Nothing is sent when the group-B object is not valid.
			if (_degreesDecimalMinutes.IsValid()) _mapIntegrations.OpenDradarioGetMap(
				Convert.ToInt32(_degreesDecimalMinutes.LatitudeDegrees + _degreesDecimalMinutes.LatitudeMinutes + _degreesDecimalMinutes.LatitudeHMinutes),
				Convert.ToInt32(_degreesDecimalMinutes.LongitudeDegrees + _degreesDecimalMinutes.LongitudeMinutes + _degreesDecimalMinutes.LongitudeHMinutes));
		}
		#endregion
		
		#endregion
	}
}

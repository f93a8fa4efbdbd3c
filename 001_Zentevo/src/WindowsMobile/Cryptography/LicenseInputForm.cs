/*
 * Dialog for typing a license key, which also shows the device id so the user can request one. The
 * constructor builds the controls, enables orientation layout and stores the prefilled key. Load
 * copies that key into the text box with the caret at its end, and Closed copies the text back
 * into License unless the dialog was cancelled. Cancel is the only menu entry.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Zentevo.WindowsCE;
using Zentevo.WindowsCE.Forms;
using Zentevo.WindowsMobile.Forms;

namespace Zentevo.WindowsMobile.Cryptography
{
	internal class LicenseInputForm : Form
	{
        #region Fields

        /// <summary>
        /// Set only after InitializeComponent, so OnResize does no layout until the controls exist.
        /// </summary>
        readonly bool       _initialized;
        OrientationHelper   _orientationHelper;

        private Label InputLicenseLabel;
        private TextBox LicenseTextBox;
        private Label InfoLabel;
        private Label InfoLabelTwo;
        private MenuItem MenuItemCancel;
        private MainMenu MainMenu;

		private string _license;

        #endregion

        #region POD-Getters

        public string License
        {
            get { return _license; }
        }

        #endregion

        #region Constructors

        public LicenseInputForm(string license)
		{
			InitializeComponent();
			_initialized = true;
			ResizeAndMoveControls();
			InfoLabelTwo.Text += "\n" + new DeviceId().GetId();
			_license = license;
		}

        #endregion

		protected override void OnResize(System.EventArgs e)
		{
			if (_initialized)
				ResizeAndMoveControls();
			base.OnResize(e);
		}
		
		private void InitializeComponent()
		{
			// Create and configure components
			// ReSharper disable RedundantNameQualifier
			this.InputLicenseLabel = new System.Windows.Forms.Label();
			this.LicenseTextBox = new System.Windows.Forms.TextBox();
			this.InfoLabel = new System.Windows.Forms.Label();
			this.InfoLabelTwo = new System.Windows.Forms.Label();
			this.MenuItemCancel = new System.Windows.Forms.MenuItem();
			this.MainMenu = new System.Windows.Forms.MainMenu();
			// ReSharper restore RedundantNameQualifier
			
			// Create menu structure.
			this.MainMenu.MenuItems.Add(this.MenuItemCancel);
			this.MenuItemCancel.Text = "&Cancel";
			this.MenuItemCancel.Click += new EventHandler(this.MenuItemCancel_Click);

			// Configure components.
			this.InputLicenseLabel.Location = new System.Drawing.Point(8, 64);
			this.InputLicenseLabel.Size = new System.Drawing.Size(16, 20);
			this.InputLicenseLabel.Text = "#";
			this.LicenseTextBox.Location = new System.Drawing.Point(32, 64);
			this.LicenseTextBox.Size = new System.Drawing.Size(192, 20);
			this.LicenseTextBox.Text = String.Empty;
			this.InfoLabel.Location = new System.Drawing.Point(8, 16);
			this.InfoLabel.Size = new System.Drawing.Size(216, 40);
			this.InfoLabel.Text = "Input the license key which you have received via e-mail.";
			this.InfoLabelTwo.Location = new System.Drawing.Point(8, 104);
			this.InfoLabelTwo.Size = new System.Drawing.Size(216, 104);
			this.InfoLabelTwo.Text = "Your device ID is:";
			
			// Configures Form.
			this.Menu = this.MainMenu;
			this.ClientSize = new System.Drawing.Size(234, 284);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Text = "Licensing";
			this.Load += new EventHandler(this.LicenseInputForm_Load);
			this.Closed += new EventHandler(this.LicenseInputForm_Closed);
			this.Controls.Add(this.InfoLabel);
			this.Controls.Add(this.LicenseTextBox);
			this.Controls.Add(this.InputLicenseLabel);
			this.Controls.Add(this.InfoLabelTwo);
		}
		
		private void ResizeAndMoveControls()
		{
			if (_orientationHelper == null)
			{
				// Initialize OrientationHelper and declare Controls.
				this._orientationHelper = new OrientationHelper();
				this._orientationHelper.Add(this.InputLicenseLabel, 5, 45, 16, 20);
				this._orientationHelper.Add(this.LicenseTextBox, 32, 45, 192, 20);
				this._orientationHelper.Add(this.InfoLabel, 5, 5, 251, 32);
				this._orientationHelper.Add(this.InfoLabelTwo, 5, 72, 296, 64);
			}
			
			// Determine size and position of controls.
			this._orientationHelper.ResizeAndMoveControls();
		}
		
		//
		// Event-handlers
		//
        void LicenseInputForm_Load(object sender, EventArgs e)
		{
			// The input panel is shown on load and hidden again in the Closed handler.
			InputPanel.Show();
			LicenseTextBox.Text = _license;
			LicenseTextBox.Select(LicenseTextBox.Text.Length, 0);
			LicenseTextBox.Focus();
		}
        void LicenseInputForm_Closed(object sender, EventArgs e)
		{
			InputPanel.Hide();
			// Any result other than Cancel keeps the typed text, so a cancelled dialog leaves
			// License at the value passed to the constructor.
			if (DialogResult != DialogResult.Cancel)
				_license = LicenseTextBox.Text;
		}
        void MenuItemCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
	}
}

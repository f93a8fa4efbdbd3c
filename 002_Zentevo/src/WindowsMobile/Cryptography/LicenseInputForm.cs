/*
 * Shows a dialog in which the user types a license key, with the device ID shown underneath. The
 * key passed to the constructor is put into the text box when the form loads. When the form
 * closes, the text box contents are kept unless Cancel was chosen. The soft input panel is shown
 * on load and hidden on close, and the layout follows orientation through OrientationHelper.
 */
using System;
using System.Windows.Forms;
using Zentevo.WindowsCE;
using Zentevo.WindowsMobile.Forms;
using Zentevo.WindowsCE.Forms;

namespace Zentevo.WindowsMobile.Cryptography {
    /// <summary>
    /// Provides a form for requesting an application license code.
    /// </summary>
    internal class LicenseInputForm : Form {
        /// <summary>
        /// Set only after InitializeComponent, so resizes raised while it sets ClientSize are
        /// ignored.
        /// </summary>
        private readonly bool _initialized;
        private OrientationHelper _orientationHelper;
        /// <summary>
        /// Holds the prefilled key until the form closes, and afterwards the text the user typed.
        /// </summary>
        private string _license;
        private Label InputLicenseLabel;
        private TextBox LicenseTextBox;
        private Label InfoLabel;
        private Label InfoLabelTwo;
        private MenuItem MenuItemCancel;
        private MainMenu MainMenu;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseInputForm"/> class.
        /// </summary>
        /// <param name="license">The license.</param>
        public LicenseInputForm(string license) {
            InitializeComponent();
            _initialized = true;
            // Needed here because any resize before the flag was set was skipped.
            ResizeAndMoveControls();
            // Appends the ID on a new line below the "Your device ID is:" prompt.
            InfoLabelTwo.Text += "\n" + new DeviceId().GetId();
            _license = license;
        }

        /// <summary>
        /// Gets the license code entered by the user.
        /// </summary>
        public string License {
            get { return _license; }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Resize"></see> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
        protected override void OnResize(EventArgs e) {
            if (_initialized) ResizeAndMoveControls();
            base.OnResize(e);
        }

        private void InitializeComponent() {
            MainMenu = new MainMenu();
            MenuItemCancel = new MenuItem();
            InputLicenseLabel = new Label();
            LicenseTextBox = new TextBox();
            InfoLabel = new Label();
            InfoLabelTwo = new Label();
            //
            // MainMenu
            //
            MainMenu.MenuItems.Add(MenuItemCancel);
            //
            // MenuItemCancel
            //
            MenuItemCancel.Text = "&Cancel";
            MenuItemCancel.Click += new EventHandler(MenuItemCancel_Click);
            //
            // InputLicenseLabel
            //
            InputLicenseLabel.Location = new System.Drawing.Point(8, 64);
            InputLicenseLabel.Size = new System.Drawing.Size(16, 20);
            InputLicenseLabel.Text = "#";
            //
            // LicenseTextBox
            //
            LicenseTextBox.Location = new System.Drawing.Point(32, 64);
            LicenseTextBox.Size = new System.Drawing.Size(192, 20);
            LicenseTextBox.Text = string.Empty;
            //
            // InfoLabel
            //
            InfoLabel.Location = new System.Drawing.Point(8, 16);
            InfoLabel.Size = new System.Drawing.Size(216, 40);
            InfoLabel.Text = "Input the license key which you have received via e-mail.";
            //
            // InfoLabelTwo
            //
            InfoLabelTwo.Location = new System.Drawing.Point(8, (13*8));
            InfoLabelTwo.Size = new System.Drawing.Size(216, 104);
            InfoLabelTwo.Text = "Your device ID is:";
            //
            // LicenseInputForm
            //
            ClientSize = new System.Drawing.Size(234, 284);
            Controls.Add(InfoLabel);
            Controls.Add(LicenseTextBox);
            Controls.Add(InputLicenseLabel);
            Controls.Add(InfoLabelTwo);
            MaximizeBox = false;
            Menu = MainMenu;
            MinimizeBox = false;
            Text = "Licensing";
            Load += new EventHandler(LicenseInputForm_Load);
            Closed += new EventHandler(LicenseInputForm_Closed);
        }

        private void ResizeAndMoveControls() {
            if (_orientationHelper == null) {
                _orientationHelper = new OrientationHelper();
                _orientationHelper.Add(InputLicenseLabel, 5, 5 + (5*8), 16, 20);
                _orientationHelper.Add(LicenseTextBox, 32, 5 + (5*8), 192, 20);
                _orientationHelper.Add(InfoLabel, 5, 5, (41*6) + 5, 4*8);
                _orientationHelper.Add(InfoLabelTwo, 5, 8 + (8*8), 296, 8*8);
            }
            _orientationHelper.ResizeAndMoveControls();
        }

        private void LicenseInputForm_Load(object sender, EventArgs e) {
            InputPanel.Show();
            LicenseTextBox.Text = _license;
            // Puts the caret after the existing text without selecting it, so typing extends the
            // key.
            LicenseTextBox.Select(LicenseTextBox.Text.Length, 0);
            LicenseTextBox.Focus();
        }

        private void LicenseInputForm_Closed(object sender, EventArgs e) {
            InputPanel.Hide();
            // Any result other than Cancel keeps the typed text, including None when the form is
            // closed without one.
            if (DialogResult != DialogResult.Cancel) _license = LicenseTextBox.Text;
        }

        private void MenuItemCancel_Click(object sender, EventArgs e) {
            // Setting DialogResult on a modal form closes it, which then runs
            // LicenseInputForm_Closed.
            DialogResult = DialogResult.Cancel;
        }
    }
}

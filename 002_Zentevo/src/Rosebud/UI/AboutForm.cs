/*
 * Builds the about dialog, which shows the product name, version and contact labels above a
 * read-only text box that ends up holding system information from the current license manager and
 * a list of libraries. The form's own constructor only hands Initalize to InitializeTool.
 * Initalize fills the text box, and the layout is applied afterwards through OrientationHelper.
 * Tapping the form copies the text box contents to the clipboard.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Zentevo.WindowsCE.Forms;
using Zentevo.WindowsCE;
using Zentevo.Windows.Forms;

namespace Zentevo.Rosebud.UI {
    public class AboutForm : Form, IDisposable {

        /// <summary>
        /// Stays false until InitializeComponent has run, so a Resize raised earlier does not try
        /// to lay out controls that do not exist yet.
        /// </summary>
        private bool _initialized;
        private OrientationHelper _orientationHelper;
        private System.Windows.Forms.Label ApplicationNameLabel;
        private System.Windows.Forms.Label VersionLabel;
        private System.Windows.Forms.Label CopyrightLabel;
        private System.Windows.Forms.Label WebUrlLabel;
        private System.Windows.Forms.Label MailLabel;
        private System.Windows.Forms.Label ZentevoLabel;
        private System.Windows.Forms.PictureBox ApplicationSymbolPictureBox;
        private System.Windows.Forms.TextBox InformationTextBox;

        void IDisposable.Dispose() {
            Dispose();
        }

        public AboutForm() {
            new InitializeTool(Initalize);
        }

        protected override void OnResize(EventArgs e) {
            if (_initialized) ResizeAndMoveControls();
            base.OnResize(e);
        }

        private void Initalize() {
            InitializeComponent();
            _initialized = true;
            // The blank line separates the resource text loaded by InitializeComponent from the
            // system information appended next.
            InformationTextBox.Text += "\r\n\r\n";
            AddSystemInformation();
            AddZentevoPdaToolsInfo();
            ResizeAndMoveControls();
        }

        private void AddSystemInformation() {
            // Each read of Current throws LicensingException when no manager has been set, and
            // otherwise runs EnsureLicense, so this line runs that check twice.
            string sysInfoFormatted = Cryptography.LicenseBase.Current.GetSystemInformationFormatted("Rosebud 1.2-RC1-Pro", Cryptography.LicenseBase.Current.Id);
            // Strips the line break left after the KEY line, so the next section alone decides the
            // spacing.
            InformationTextBox.Text += sysInfoFormatted.TrimEnd('\r', '\n');
        }

        private void AddZentevoPdaToolsInfo() {
            InformationTextBox.Text += "\r\n\r\nLibraries:"
                + "\r\n  zentevo4cf.dll 1.0.7.76"
                + "\r\n  " + new LibraryInfo().ProductInformation;
        }

        private void AboutForm_Click(object sender, EventArgs e) {
            // The extra line break makes the pasted text end with a newline.
            TextClipboard.Put(InformationTextBox.Text + "\r\n");
            MessageBox.Show("Application information was copied to the clipboard. Paste this information into an e-mail and send it to me in order to obtain a license.");
        }

        private void InitializeComponent() {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
            this.ApplicationNameLabel = new System.Windows.Forms.Label();
            this.VersionLabel = new System.Windows.Forms.Label();
            this.CopyrightLabel = new System.Windows.Forms.Label();
            this.ZentevoLabel = new System.Windows.Forms.Label();
            this.InformationTextBox = new System.Windows.Forms.TextBox();
            this.WebUrlLabel = new System.Windows.Forms.Label();
            this.MailLabel = new System.Windows.Forms.Label();
            this.ApplicationSymbolPictureBox = new System.Windows.Forms.PictureBox();
            // 
            // ApplicationNameLabel
            // 
            this.ApplicationNameLabel.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this.ApplicationNameLabel.Location = new System.Drawing.Point(5, 8);
            this.ApplicationNameLabel.Size = new System.Drawing.Size(248, 32);
            this.ApplicationNameLabel.Text = "Rosebud";
            // 
            // VersionLabel
            // 
            this.VersionLabel.Location = new System.Drawing.Point(8, 88);
            this.VersionLabel.Size = new System.Drawing.Size(224, 20);
            this.VersionLabel.Text = "Version 1.2-RC1-Pro";
            this.VersionLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // CopyrightLabel
            // 
            this.CopyrightLabel.Location = new System.Drawing.Point(64, 40);
            this.CopyrightLabel.Size = new System.Drawing.Size(152, 16);
            this.CopyrightLabel.Text = "Copyright © 2005-2011";
            // 
            // ZentevoLabel
            // 
            this.ZentevoLabel.Location = new System.Drawing.Point(64, 58);
            this.ZentevoLabel.Size = new System.Drawing.Size(160, 20);
            this.ZentevoLabel.Text = "Jane Example";
            // 
            // InformationTextBox
            // 
            this.InformationTextBox.Location = new System.Drawing.Point(8, 112);
            this.InformationTextBox.Multiline = true;
            this.InformationTextBox.ReadOnly = true;
            this.InformationTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.InformationTextBox.Size = new System.Drawing.Size(224, 136);
            this.InformationTextBox.Text = resources.GetString("InformationTextBox.Text");
            // 
            // WebUrlLabel
            // 
            this.WebUrlLabel.Location = new System.Drawing.Point(8, 254);
            this.WebUrlLabel.Size = new System.Drawing.Size(224, 20);
            this.WebUrlLabel.Text = "http://www.mobiletools.example";
            this.WebUrlLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // MailLabel
            // 
            this.MailLabel.Location = new System.Drawing.Point(8, 272);
            this.MailLabel.Size = new System.Drawing.Size(224, 20);
            this.MailLabel.Text = "mailto:info@mobiletools.example";
            this.MailLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ApplicationSymbolPictureBox
            // 
            this.ApplicationSymbolPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("ApplicationSymbolPictureBox.Image")));
            this.ApplicationSymbolPictureBox.Location = new System.Drawing.Point(16, 40);
            this.ApplicationSymbolPictureBox.Size = new System.Drawing.Size(32, 32);
            // 
            // AboutForm
            // 
            this.ClientSize = new System.Drawing.Size(240, 287);
            this.Controls.Add(this.ApplicationNameLabel);
            this.Controls.Add(this.VersionLabel);
            this.Controls.Add(this.CopyrightLabel);
            this.Controls.Add(this.ZentevoLabel);
            this.Controls.Add(this.InformationTextBox);
            this.Controls.Add(this.WebUrlLabel);
            this.Controls.Add(this.MailLabel);
            this.Controls.Add(this.ApplicationSymbolPictureBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text = "Über Rosebud";
            this.Click += new System.EventHandler(this.AboutForm_Click);

        }

        private void ResizeAndMoveControls() {
            // The helper is built and the four controls are registered only on the first call;
            // later calls reuse them.
            if (_orientationHelper == null) {
                _orientationHelper = new OrientationHelper();
                _orientationHelper.Add(VersionLabel, 8, 78, 301, 16);
                _orientationHelper.Add(InformationTextBox, 8, 101, 301, 67);
                _orientationHelper.Add(WebUrlLabel, 8, 175, 301, 16);
                _orientationHelper.Add(MailLabel, 8, 191, 301, 16);
            }
            _orientationHelper.ResizeAndMoveControls();
        }
    }
}

/*
 * Shows an about dialog whose read-only text box collects application, runtime, OS and device id
 * details plus library versions. Initialize builds the controls, enables resize handling and lays
 * the controls out. It then applies an optional client font and appends the system and library
 * text, in that order. Clicking the form background copies the whole text to the clipboard so it
 * can be sent to request a license.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using Zentevo.Cryptography;
using Zentevo.WindowsCE;
using Zentevo.WindowsCE.Forms;
using Zentevo.Windows.Forms;
using Zentevo.PdaStore.Commons;
using Zentevo.Text;
using Zentevo.WindowsMobile.Forms;

namespace Zentevo.PdaStore.UI
{
	public class AboutForm : Form, IDisposable
	{
        private bool _initialized;
        
		private OrientationHelper _orientationHelper;

        private Label NameLabel;
        private Label VersionLabel;
        private Label CopyrightLabel;
        private Label WebLabel;
        private Label MailLabel;
        private Label ZentevoLabel;
        private TextBox InformationTextBox;
        private PictureBox IconPictureBox;

        public AboutForm()
		{
			new InitializeTool(Initialize);
		}

	    void IDisposable.Dispose()
	    {
	        base.Dispose();
	    }

	    /// <summary>
	    /// Resize events can arrive before Initialize has built the controls; the flag skips layout
	    /// until then.
	    /// </summary>
	    protected override void OnResize(EventArgs e)
		{
			if (_initialized)
				ResizeAndMoveControls();
			base.OnResize(e);
		}

        /// <summary>
        /// _initialized is set only after InitializeComponent, since ResizeAndMoveControls
        /// registers the controls it creates.
        /// </summary>
        private void Initialize()
		{
			// Required by the DevExpert WinCE .NET Form Designer
			InitializeComponent();
			
			_initialized = true;
			ResizeAndMoveControls();

			InitializeFont();
			LicenseBase.AddSystemInfo(InformationTextBox, ApplicationInfo.NameAndVersion);
			AddZentevoPdaToolsInfo();
		}

		/// <summary>
		/// The client font is skipped when Client.FontExclude returns true for "AboutForm".
		/// </summary>
		private void InitializeFont()
		{
			if ((Client.Font != null) && (!Client.FontExclude("AboutForm")))
				InformationTextBox.Font = Client.Font;
		}

		private void AddZentevoPdaToolsInfo()
		{
            InformationTextBox.Text +=
                "\r\n\r\nLibraries:" +
                "\r\n  zentevo4cf.dll 1.0.7.76" +
				"\r\n  " + new LibraryInfo().ProductInformation;
		}

        private void AboutForm_Click(object sender, EventArgs e)
		{
			TextClipboard.Put(InformationTextBox.Text + "\r\n");
			MessageBox.Show("Application information was copied to the clipboard. Paste this information into an e-Mail and send it to me in order to obtain a license.");
		}

		#region DevExpert WinCE .NET Form Designer generated code

		private void InitializeComponent()
		{

            var resources = new ComponentResourceManager(typeof(AboutForm));
            this.NameLabel = new Label();
            this.VersionLabel = new Label();
            this.CopyrightLabel = new Label();
            this.ZentevoLabel = new Label();
            this.InformationTextBox = new TextBox();
            this.WebLabel = new Label();
            this.MailLabel = new Label();
            this.IconPictureBox = new PictureBox();

		    this.NameLabel.Font = new Font("Arial", 14F, FontStyle.Bold | FontStyle.Italic);
			this.NameLabel.Location = new Point(5, 8);
			this.NameLabel.Size = new Size(248, 32);
            this.NameLabel.Text = "PDAStore";
		    this.VersionLabel.Location = new Point(8, 88);
			this.VersionLabel.Size = new Size(224, 20);
			this.VersionLabel.Text = "Version 1.2-Beta3-Trial";
			this.VersionLabel.TextAlign = ContentAlignment.TopRight;
            this.CopyrightLabel.Location = new Point(64, 40);
			this.CopyrightLabel.Size = new Size(168, 16);
			this.CopyrightLabel.Text = "Copyright © 2005-2011";
            this.ZentevoLabel.Location = new Point(64, 58);
			this.ZentevoLabel.Size = new Size(160, 20);
			this.ZentevoLabel.Text = "Jane Example";
            
            this.InformationTextBox.Location = new Point(8, 112);
            this.InformationTextBox.Multiline = true;
            this.InformationTextBox.ReadOnly = true;
            this.InformationTextBox.ScrollBars = ScrollBars.Vertical;
            this.InformationTextBox.Size = new Size(224, 132);
			this.InformationTextBox.Text = resources.GetString("InformationTextBox.Text");
            this.WebLabel.Location = new Point(8, 256);
			this.WebLabel.Size = new Size(224, 16);
			this.WebLabel.Text = "http://www.vendor.example";
			this.WebLabel.TextAlign = ContentAlignment.TopRight;
            this.MailLabel.Location = new Point(8, 272);
			this.MailLabel.Size = new Size(224, 16);
			this.MailLabel.Text = "mailto:contact@vendor.example";
			this.MailLabel.TextAlign = ContentAlignment.TopRight;
            this.IconPictureBox.Image = ((Image)(resources.GetObject("IconPictureBox.Image")));
            this.IconPictureBox.Location = new Point(16, 40);
            this.IconPictureBox.Size = new Size(32, 32);
			this.BackColor = Color.White;
		    this.ClientSize = new Size(240, 288);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Text = "Über PDAStore ...";
			this.Click += new EventHandler(this.AboutForm_Click);
			this.Controls.Add(this.NameLabel);
			this.Controls.Add(this.VersionLabel);
			this.Controls.Add(this.CopyrightLabel);
			this.Controls.Add(this.ZentevoLabel);
            this.Controls.Add(this.InformationTextBox);
            this.Controls.Add(this.WebLabel);
			this.Controls.Add(this.MailLabel);
			this.Controls.Add(this.IconPictureBox);
		}

		/// <summary>
		/// The helper is created and the four controls are registered only on the first call; later
		/// calls just reapply its layout.
		/// </summary>
		private void ResizeAndMoveControls()
		{
			if (_orientationHelper == null)
			{
				this._orientationHelper = new OrientationHelper();
				this._orientationHelper.Add(this.VersionLabel, 8, 78, 301, 16);
				this._orientationHelper.Add(this.InformationTextBox, 8, 101, 301, 67);
				this._orientationHelper.Add(this.WebLabel, 8, 175, 301, 16);
				this._orientationHelper.Add(this.MailLabel, 8, 191, 301, 16);
			}

			this._orientationHelper.ResizeAndMoveControls();

		}

		#endregion
	}
}

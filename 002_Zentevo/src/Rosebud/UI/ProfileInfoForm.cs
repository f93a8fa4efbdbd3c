/*
 * Read-only dialog that shows the client's current profile: its name, file, configuration name,
 * device number, number type and password. The number and the password are masked. The Info menu
 * switches either one to clear text, but only when the confirm box holds the same text as the
 * stored password. The InitializeTool created in the constructor runs Initialize, which fills
 * every field from the client.
 */
using System;
using System.Windows.Forms;
using Zentevo.Rosebud.Client;
using Zentevo.Windows.Forms;
using Zentevo.WindowsMobile.Cryptography;

namespace Zentevo.Rosebud.UI
{
	public class ProfileInfoForm: Form
	{
		#region Private Fields
		private System.Windows.Forms.Label ProfileNameLabel;
		private System.Windows.Forms.TextBox ProfileNameTextBox;
		private System.Windows.Forms.Label DeviceNameLabel;
		private System.Windows.Forms.TextBox DeviceNameTextBox;
		private System.Windows.Forms.Label DeviceNumberLabel;
		private System.Windows.Forms.TextBox DeviceNumberTextBox;
		private System.Windows.Forms.MainMenu MainMenu;
		private System.Windows.Forms.MenuItem InfoMenuItem;
		private System.Windows.Forms.MenuItem DeviceNumberMenuItem;
		private System.Windows.Forms.MenuItem DevicePassowrdMenuItem;
		private System.Windows.Forms.Label DevicePasswordLabel;
		private System.Windows.Forms.TextBox DevicePasswordTextBox;
		private System.Windows.Forms.TextBox DevicePasswordConfirmTextBox;
		private System.Windows.Forms.Label DevicePasswordConfirmLabel;
		private System.Windows.Forms.Label DeviceFileNameLabel;
		private System.Windows.Forms.TextBox DeviceFileNameTextBox;
		private System.Windows.Forms.Label DeviceNumberTypeLabel;
		private System.Windows.Forms.ComboBox DeviceNumberTypeComboBox;
		private readonly RosebudClient _client;
		#endregion
		#region Construction
		public ProfileInfoForm(RosebudClient client) : base()
		{
			_client=client;
            new InitializeTool(new InitializeFunction(Initialize));
		}
		#endregion
		#region Private Methods
		private void Initialize()
		{
			InitializeComponent();
            UiCommons.InitializeDeviceNumberTypeComboBox(this.DeviceNumberTypeComboBox);
			ProfileNameTextBox.Text=_client.CurrentProfile;
			DeviceFileNameTextBox.Text=_client.GetFileName();
			DeviceNameTextBox.Text=_client.ConfigurationName;
			DeviceNumberTextBox.Text=_client.DeviceNumber;
			Item.SelectItem(DeviceNumberTypeComboBox,_client.DeviceNumberType);
			DevicePasswordTextBox.Text=_client.Password;
			DeviceFileNameTextBox.SelectionStart=DeviceFileNameTextBox.Text.Length;
			DeviceFileNameTextBox.SelectionLength=0;
			// The confirm box is the only editable control, so it takes the focus for entering the
			// password.
			DevicePasswordConfirmTextBox.Focus();
		}
		/// <summary>
		/// Compares the typed confirmation with the password loaded from the client; on a mismatch
		/// it shows an error and the caller leaves the masking as it is.
		/// </summary>
		private bool CheckPassword()
		{
			if (DevicePasswordTextBox.Text==DevicePasswordConfirmTextBox.Text)
				return true;
			else
			{
				MessageBox.Show("Passwort ungültig.","Fehler",MessageBoxButtons.OK,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
				return false;
			}
		}
		private void InitializeComponent()
		{
			// Form
			this.ProfileNameLabel = new Label();
			this.ProfileNameTextBox = new TextBox();
			this.DeviceNameLabel = new Label();
			this.DeviceNameTextBox = new TextBox();
			this.DeviceNumberLabel = new Label();
			this.DeviceNumberTextBox = new TextBox();
			this.DevicePasswordLabel = new Label();
			this.DevicePasswordTextBox = new TextBox();
			this.MainMenu = new MainMenu();
			this.InfoMenuItem = new MenuItem();
			this.DeviceNumberMenuItem = new MenuItem();
			this.DevicePassowrdMenuItem = new MenuItem();
			this.DevicePasswordConfirmTextBox = new TextBox();
			this.DevicePasswordConfirmLabel = new Label();
			this.DeviceFileNameLabel = new Label();
			this.DeviceFileNameTextBox = new TextBox();
			this.DeviceNumberTypeLabel = new Label();
			this.DeviceNumberTypeComboBox = new ComboBox();
			// ProfileNameLabel
			this.ProfileNameLabel.Location = new System.Drawing.Point(8, 10);
			this.ProfileNameLabel.Size = new System.Drawing.Size(80, 20);
			this.ProfileNameLabel.Text = "Profilname:";
			// ProfileNameTextBox
			this.ProfileNameTextBox.Location = new System.Drawing.Point(96, 8);
			this.ProfileNameTextBox.ReadOnly = true;
			this.ProfileNameTextBox.Size = new System.Drawing.Size(136, 20);
			this.ProfileNameTextBox.Text = "-";
			// DeviceNameLabel
			this.DeviceNameLabel.Location = new System.Drawing.Point(8, 34);
			this.DeviceNameLabel.Size = new System.Drawing.Size(80, 20);
			this.DeviceNameLabel.Text = "Name:";
			// DeviceNameTextBox
			this.DeviceNameTextBox.Location = new System.Drawing.Point(96, 32);
			this.DeviceNameTextBox.ReadOnly = true;
			this.DeviceNameTextBox.Size = new System.Drawing.Size(136, 20);
			this.DeviceNameTextBox.Text = "-";
			// DeviceNumberLabel
			this.DeviceNumberLabel.Location = new System.Drawing.Point(8, 82);
			this.DeviceNumberLabel.Size = new System.Drawing.Size(80, 20);
			this.DeviceNumberLabel.Text = "Rufnummer:";
			// DeviceNumberTextBox
			this.DeviceNumberTextBox.Location = new System.Drawing.Point(96, 80);
			this.DeviceNumberTextBox.PasswordChar = '*';
			this.DeviceNumberTextBox.ReadOnly = true;
			this.DeviceNumberTextBox.Size = new System.Drawing.Size(136, 20);
			this.DeviceNumberTextBox.Text = "-";
			// DevicePasswordLabel
			this.DevicePasswordLabel.Location = new System.Drawing.Point(8, 128);
			this.DevicePasswordLabel.Size = new System.Drawing.Size(80, 20);
			this.DevicePasswordLabel.Text = "Passwort:";
			// DevicePasswordTextBox
			this.DevicePasswordTextBox.Location = new System.Drawing.Point(96, 128);
			this.DevicePasswordTextBox.PasswordChar = '*';
			this.DevicePasswordTextBox.ReadOnly = true;
			this.DevicePasswordTextBox.Size = new System.Drawing.Size(136, 20);
			this.DevicePasswordTextBox.Text = "-";
			// MainMenu
			this.MainMenu.MenuItems.Add(this.InfoMenuItem);
			// InfoMenuItem
			this.InfoMenuItem.MenuItems.Add(this.DeviceNumberMenuItem);
			this.InfoMenuItem.MenuItems.Add(this.DevicePassowrdMenuItem);
			this.InfoMenuItem.Text = "Info";
			this.InfoMenuItem.Popup+=new EventHandler(this.InfoMenuItem_Popup);
			// DeviceNumberMenuItem
			this.DeviceNumberMenuItem.Text = "Rufnummer";
			this.DeviceNumberMenuItem.Click+=new EventHandler(this.DeviceNumberMenuItem_Click);
			// DevicePassowrdMenuItem
			this.DevicePassowrdMenuItem.Text = "Passwort";
			this.DevicePassowrdMenuItem.Click+=new EventHandler(this.DevicePassowrdMenuItem_Click);
			// DevicePasswordConfirmTextBox
			this.DevicePasswordConfirmTextBox.Location = new System.Drawing.Point(96, 152);
			this.DevicePasswordConfirmTextBox.PasswordChar = '*';
			this.DevicePasswordConfirmTextBox.Size = new System.Drawing.Size(136, 20);
			this.DevicePasswordConfirmTextBox.Text = String.Empty;
			// DevicePasswordConfirmLabel
			this.DevicePasswordConfirmLabel.Location = new System.Drawing.Point(8, 152);
			this.DevicePasswordConfirmLabel.Size = new System.Drawing.Size(80, 20);
			this.DevicePasswordConfirmLabel.Text = "Bestätigen:";
			// DeviceFileNameLabel
			this.DeviceFileNameLabel.Location = new System.Drawing.Point(8, 58);
			this.DeviceFileNameLabel.Size = new System.Drawing.Size(80, 20);
			this.DeviceFileNameLabel.Text = "Datei:";
			// DeviceFileNameTextBox
			this.DeviceFileNameTextBox.Location = new System.Drawing.Point(96, 56);
			this.DeviceFileNameTextBox.ReadOnly = true;
			this.DeviceFileNameTextBox.Size = new System.Drawing.Size(136, 20);
			this.DeviceFileNameTextBox.Text = "-";
			// DeviceNumberTypeLabel
			this.DeviceNumberTypeLabel.Location = new System.Drawing.Point(8, 104);
			this.DeviceNumberTypeLabel.Size = new System.Drawing.Size(80, 20);
			this.DeviceNumberTypeLabel.Text = "Rufnr-Typ:";
			// DeviceNumberTypeComboBox
			this.DeviceNumberTypeComboBox.Enabled = false;
			this.DeviceNumberTypeComboBox.Location = new System.Drawing.Point(96, 104);
			this.DeviceNumberTypeComboBox.Size = new System.Drawing.Size(136, 21);
			this.Controls.Add(this.DeviceNumberTypeComboBox);
			this.Controls.Add(this.ProfileNameTextBox);
			this.Controls.Add(this.ProfileNameLabel);
			this.Controls.Add(this.DeviceNameLabel);
			this.Controls.Add(this.DeviceNameTextBox);
			this.Controls.Add(this.DeviceNumberLabel);
			this.Controls.Add(this.DeviceNumberTextBox);
			this.Controls.Add(this.DevicePasswordLabel);
			this.Controls.Add(this.DevicePasswordTextBox);
			this.Controls.Add(this.DevicePasswordConfirmTextBox);
			this.Controls.Add(this.DevicePasswordConfirmLabel);
			this.Controls.Add(this.DeviceFileNameLabel);
			this.Controls.Add(this.DeviceFileNameTextBox);
			this.Controls.Add(this.DeviceNumberTypeLabel);
			this.Menu = this.MainMenu;
			this.Text = "Rosebud Profil";
		}
		#endregion
		#region Event Handlers
		/// <summary>
		/// A check mark means the value is currently shown unmasked.
		/// </summary>
		private void InfoMenuItem_Popup(object sender,EventArgs e)
		{
			DeviceNumberMenuItem.Checked=DeviceNumberTextBox.PasswordChar!='*';
			DevicePassowrdMenuItem.Checked=DevicePasswordTextBox.PasswordChar!='*';
		}
		/// <summary>
		/// Switches between masking with '*' and '\0', which turns masking off; a second successful
		/// click masks the value again.
		/// </summary>
		private void DeviceNumberMenuItem_Click(object sender, EventArgs e)
		{
			if (CheckPassword())
				DeviceNumberTextBox.PasswordChar=DeviceNumberTextBox.PasswordChar=='*'?'\0':'*';
		}
		private void DevicePassowrdMenuItem_Click(object sender, EventArgs e)
		{
			if (CheckPassword())
				DevicePasswordTextBox.PasswordChar=DevicePasswordTextBox.PasswordChar=='*'?'\0':'*';
		}
		#endregion
	}
}

/*
 * Read-only dialog showing the current profile's name, file, device name, number, number type and
 * password taken from the passed RosebudClient. The number and password are masked with '*'; the
 * Info menu toggles each mask, but only after the text typed into the confirmation box equals the
 * stored password. The menu popup sets each item's check mark to whether its field is currently
 * revealed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zentevo.Rosebud.Client;

namespace Zentevo.Rosebud.Ppc
{
	/// <summary>
	/// Zusammenfassung für ProfileInfoForm.
	/// </summary>
	public class ProfileInfoForm : System.Windows.Forms.Form
	{
		#region fields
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

		private RosebudClient _client;
		#endregion

		public ProfileInfoForm(RosebudClient client)
		{
			_client=client;
			// The InitializeTool reference is not kept; Initialize is what fills the fields from
			// _client.
			new Zentevo.Windows.Forms.InitializeTool(new Zentevo.Windows.Forms.InitializeFunction(Initialize));
		}

		private void Initialize()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
			// The combo box is filled before SelectItem picks the client's number type; it stays
			// disabled, so it only displays the value.
			UiCommons.InitializeDeviceNumberTypeComboBox(DeviceNumberTypeComboBox);

			ProfileNameTextBox.Text=_client.CurrentProfile;
			DeviceFileNameTextBox.Text=_client.GetFileName();
			DeviceNameTextBox.Text=_client.ConfigurationName;
			DeviceNumberTextBox.Text=_client.DeviceNumber;
			Zentevo.Windows.Forms.Item.SelectItem(DeviceNumberTypeComboBox,_client.DeviceNumberType);
			DevicePasswordTextBox.Text=_client.Password;
			// Places the caret at the end of the file name instead of the start.
			DeviceFileNameTextBox.SelectionStart=DeviceFileNameTextBox.Text.Length;
			DeviceFileNameTextBox.SelectionLength=0;
			// Focus goes to the confirmation box, where the password must be retyped before the
			// masked fields can be revealed.
			DevicePasswordConfirmTextBox.Focus();
		}

		private bool CheckPassword()
		{
			// Compares against the client's password as copied into DevicePasswordTextBox by
			// Initialize; an empty confirmation matches only an empty password.
			if(DevicePasswordTextBox.Text==DevicePasswordConfirmTextBox.Text)
				return true;
			else
			{
				MessageBox.Show("Passwort ungültig.","Fehler",MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
				return false;
			}
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.ProfileNameLabel = new System.Windows.Forms.Label();
			this.ProfileNameTextBox = new System.Windows.Forms.TextBox();
			this.DeviceNameLabel = new System.Windows.Forms.Label();
			this.DeviceNameTextBox = new System.Windows.Forms.TextBox();
			this.DeviceNumberLabel = new System.Windows.Forms.Label();
			this.DeviceNumberTextBox = new System.Windows.Forms.TextBox();
			this.DevicePasswordLabel = new System.Windows.Forms.Label();
			this.DevicePasswordTextBox = new System.Windows.Forms.TextBox();
			this.MainMenu = new System.Windows.Forms.MainMenu();
			this.InfoMenuItem = new System.Windows.Forms.MenuItem();
			this.DeviceNumberMenuItem = new System.Windows.Forms.MenuItem();
			this.DevicePassowrdMenuItem = new System.Windows.Forms.MenuItem();
			this.DevicePasswordConfirmTextBox = new System.Windows.Forms.TextBox();
			this.DevicePasswordConfirmLabel = new System.Windows.Forms.Label();
			this.DeviceFileNameLabel = new System.Windows.Forms.Label();
			this.DeviceFileNameTextBox = new System.Windows.Forms.TextBox();
			this.DeviceNumberTypeLabel = new System.Windows.Forms.Label();
			this.DeviceNumberTypeComboBox = new System.Windows.Forms.ComboBox();
			// 
			// ProfileNameLabel
			// 
			this.ProfileNameLabel.Location = new System.Drawing.Point(8, 10);
			this.ProfileNameLabel.Size = new System.Drawing.Size(80, 20);
			this.ProfileNameLabel.Text = "Profilname:";
			// 
			// ProfileNameTextBox
			// 
			this.ProfileNameTextBox.Location = new System.Drawing.Point(96, 8);
			this.ProfileNameTextBox.ReadOnly = true;
			this.ProfileNameTextBox.Size = new System.Drawing.Size(136, 20);
			this.ProfileNameTextBox.Text = "-";
			// 
			// DeviceNameLabel
			// 
			this.DeviceNameLabel.Location = new System.Drawing.Point(8, 34);
			this.DeviceNameLabel.Size = new System.Drawing.Size(80, 20);
			this.DeviceNameLabel.Text = "Name:";
			// 
			// DeviceNameTextBox
			// 
			this.DeviceNameTextBox.Location = new System.Drawing.Point(96, 32);
			this.DeviceNameTextBox.ReadOnly = true;
			this.DeviceNameTextBox.Size = new System.Drawing.Size(136, 20);
			this.DeviceNameTextBox.Text = "-";
			// 
			// DeviceNumberLabel
			// 
			this.DeviceNumberLabel.Location = new System.Drawing.Point(8, 82);
			this.DeviceNumberLabel.Size = new System.Drawing.Size(80, 20);
			this.DeviceNumberLabel.Text = "Rufnummer:";
			// 
			// DeviceNumberTextBox
			// 
			this.DeviceNumberTextBox.Location = new System.Drawing.Point(96, 80);
			this.DeviceNumberTextBox.PasswordChar = '*';
			this.DeviceNumberTextBox.ReadOnly = true;
			this.DeviceNumberTextBox.Size = new System.Drawing.Size(136, 20);
			this.DeviceNumberTextBox.Text = "-";
			// 
			// DevicePasswordLabel
			// 
			this.DevicePasswordLabel.Location = new System.Drawing.Point(8, 128);
			this.DevicePasswordLabel.Size = new System.Drawing.Size(80, 20);
			this.DevicePasswordLabel.Text = "Passwort:";
			// 
			// DevicePasswordTextBox
			// 
			this.DevicePasswordTextBox.Location = new System.Drawing.Point(96, 128);
			this.DevicePasswordTextBox.PasswordChar = '*';
			this.DevicePasswordTextBox.ReadOnly = true;
			this.DevicePasswordTextBox.Size = new System.Drawing.Size(136, 20);
			this.DevicePasswordTextBox.Text = "-";
			// 
			// MainMenu
			// 
			this.MainMenu.MenuItems.Add(this.InfoMenuItem);
			// 
			// InfoMenuItem
			// 
			this.InfoMenuItem.MenuItems.Add(this.DeviceNumberMenuItem);
			this.InfoMenuItem.MenuItems.Add(this.DevicePassowrdMenuItem);
			this.InfoMenuItem.Text = "Info";
			this.InfoMenuItem.Popup += new System.EventHandler(this.InfoMenuItem_Popup);
			// 
			// DeviceNumberMenuItem
			// 
			this.DeviceNumberMenuItem.Text = "Rufnummer";
			this.DeviceNumberMenuItem.Click += new System.EventHandler(this.DeviceNumberMenuItem_Click);
			// 
			// DevicePassowrdMenuItem
			// 
			this.DevicePassowrdMenuItem.Text = "Passwort";
			this.DevicePassowrdMenuItem.Click += new System.EventHandler(this.DevicePassowrdMenuItem_Click);
			// 
			// DevicePasswordConfirmTextBox
			// 
			this.DevicePasswordConfirmTextBox.Location = new System.Drawing.Point(96, 152);
			this.DevicePasswordConfirmTextBox.PasswordChar = '*';
			this.DevicePasswordConfirmTextBox.Size = new System.Drawing.Size(136, 20);
			this.DevicePasswordConfirmTextBox.Text = "";
			// 
			// DevicePasswordConfirmLabel
			// 
			this.DevicePasswordConfirmLabel.Location = new System.Drawing.Point(8, 152);
			this.DevicePasswordConfirmLabel.Size = new System.Drawing.Size(80, 20);
			this.DevicePasswordConfirmLabel.Text = "Bestätigen:";
			// 
			// DeviceFileNameLabel
			// 
			this.DeviceFileNameLabel.Location = new System.Drawing.Point(8, 58);
			this.DeviceFileNameLabel.Size = new System.Drawing.Size(80, 20);
			this.DeviceFileNameLabel.Text = "Datei:";
			// 
			// DeviceFileNameTextBox
			// 
			this.DeviceFileNameTextBox.Location = new System.Drawing.Point(96, 56);
			this.DeviceFileNameTextBox.ReadOnly = true;
			this.DeviceFileNameTextBox.Size = new System.Drawing.Size(136, 20);
			this.DeviceFileNameTextBox.Text = "-";
			// 
			// DeviceNumberTypeLabel
			// 
			this.DeviceNumberTypeLabel.Location = new System.Drawing.Point(8, 104);
			this.DeviceNumberTypeLabel.Size = new System.Drawing.Size(80, 20);
			this.DeviceNumberTypeLabel.Text = "Rufnr-Typ:";
			// 
			// DeviceNumberTypeComboBox
			// 
			this.DeviceNumberTypeComboBox.Enabled = false;
			this.DeviceNumberTypeComboBox.Location = new System.Drawing.Point(96, 104);
			this.DeviceNumberTypeComboBox.Size = new System.Drawing.Size(136, 21);
			// 
			// ProfileInfoForm
			// 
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
			this.Text = "Profil-Info";

		}
		#endregion

		private void InfoMenuItem_Popup(object sender, System.EventArgs e)
		{
			// A field counts as revealed when its PasswordChar is anything but '*'.
			DeviceNumberMenuItem.Checked=DeviceNumberTextBox.PasswordChar!='*';
			DevicePassowrdMenuItem.Checked=DevicePasswordTextBox.PasswordChar!='*';
		}

		private void DeviceNumberMenuItem_Click(object sender, System.EventArgs e)
		{
			if(CheckPassword())
				DeviceNumberTextBox.PasswordChar=(DeviceNumberTextBox.PasswordChar=='*')?'\0':'*';
		}

		private void DevicePassowrdMenuItem_Click(object sender, System.EventArgs e)
		{
			if(CheckPassword())
				DevicePasswordTextBox.PasswordChar=(DevicePasswordTextBox.PasswordChar=='*')?'\0':'*';
		}
	}
}

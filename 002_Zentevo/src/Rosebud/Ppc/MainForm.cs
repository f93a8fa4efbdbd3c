/*
 * Main window that loads a profile into a RosebudClient, lists its commands and runs the selected
 * one. Initialize is handed to an InitializeTool; it builds the controls, loads the default
 * profile (asking for a password if the client needs one), fills the profile menu and then checks
 * the license, exiting the application if any step fails. Every handler reads the shared _client
 * field and returns or disables itself while it is null. Profile changes from the menu replace
 * _client through SetProfile, and SetInfoText then brings the labels and the execute button in
 * line with the client's selected command.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zentevo.Rosebud.UI;

namespace Zentevo.Rosebud.Ppc
{
	/// <summary>
	/// Zusammenfassung für MainForm.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private const string c_AppName="Rosebud";
		/// <summary>
		/// Null until SetProfile succeeds, and set back to null when a password prompt is
		/// cancelled; all handlers test it before use.
		/// </summary>
		private Client.RosebudClient _client=null;
		private System.Windows.Forms.ListBox CommandsListBox;
		private System.Windows.Forms.Label CommandLabel;
		private System.Windows.Forms.Label CommandInfoLabel;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItemTools;
		private System.Windows.Forms.MenuItem menuItemGPSCalc;
		private System.Windows.Forms.MenuItem menuItemHelp;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.MenuItem menuItemSeparator1;
		private System.Windows.Forms.MenuItem menuItemHelpContents;
		private System.Windows.Forms.MenuItem menuItemSMSLog;
		private System.Windows.Forms.MenuItem menuItemProfileInfo;
		private System.Windows.Forms.MenuItem menuItemProfile;
		private System.Windows.Forms.MenuItem menuItemProfileEmpty;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.Button ButtonExecute;
		private Zentevo.Windows.Forms.InitializeTool _initializeTool;

		public MainForm()
		{
			// Only the delegate is passed here; controls exist after Initialize has run, which is
			// why OnGotFocus checks Completed.
			_initializeTool=new Zentevo.Windows.Forms.InitializeTool(new Zentevo.Windows.Forms.InitializeFunction(Initialize));
		}

		private void Initialize()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			// Konfiguration holen und Fenster aufbauen
			try
			{
				// A null profile is passed on to the client unchanged; a false result means the
				// login was cancelled or the client could not be created, so the application
				// stops.
				if(!SetProfile(null))
				{
					Application.Exit();
					return;
				}
				SetInfoText();
				FillProfilesMenu();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,
					c_AppName,MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
				Application.Exit();
				return;
			}

			// Lizenzsystem durchlaufen
			Zentevo.WindowsMobile.Cryptography.LicenseCe.Initialize("Rosebud1x",this);
			// Licensing runs only after the profile has loaded, so a missing license ends the
			// application even after a successful login.
			if(!Zentevo.Cryptography.LicenseBase.Current.HasLicense)
			{
				MessageBox.Show("Keine Lizenz vorhanden um diese Anwendung auszuführen.",c_AppName);
				Application.Exit();
			}

			CommandsListBox.Focus();
		}

		private void CheckTrialExpired()
		{
		}

		private bool SetProfile(string profile)
		{
			try
			{
				// The old client is replaced before the password is asked for, so cancelling the
				// prompt leaves no profile loaded at all.
				_client=new Client.RosebudClient(this,null,CommandsListBox,profile);
			
				if(_client.PasswordNeeded)
				{
					LoginForm loginform=new LoginForm(_client.PasswordLength);
					if(Zentevo.WindowsCE.Forms.Dialog.Show(this,loginform)==DialogResult.OK)
						_client.Password=loginform.Password;
					else
					{
						// Dropping the client clears the command list and disables the controls,
						// and ChangeProfile's following SetInfoText call then returns early.
						_client=null;
						EnableProfile(false);
						return false;
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,
					c_AppName,MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
				// A failure here ends the application, including when the user switches profile
				// from the menu.
				Application.Exit();
				return false;
			}

			EnableProfile(true);
			return true;
		}

		private void EnableProfile(bool enable)
		{
			if(!enable)
			{
				// create empty list box
				CommandsListBox.SelectedItem=null;
				// DataSource must be detached before Items.Clear, because items cannot be removed
				// from a list box while it is bound.
				CommandsListBox.DataSource=null;
				CommandsListBox.Items.Clear();

				// set labels
				CommandLabel.Text="-";
				CommandInfoLabel.Text="-";
			}

			// enable
			CommandsListBox.Enabled=enable;
			ButtonExecute.Enabled=enable;
			CommandLabel.Enabled=enable;
			CommandInfoLabel.Enabled=enable;
		}

		/// <summary>
		/// Appends "..." to the button text while disabled and strips it again on enable, e.g.
		/// "Ausführen" becomes "Ausführen..." and then "Ausführen" again. A null button leaves all
		/// text unchanged.
		/// </summary>
		private void EnableControls(bool enable,Button executeButton)
		{
			CommandsListBox.Enabled=enable;
			ButtonExecute.Enabled=enable;
			CommandLabel.Enabled=enable;
			CommandInfoLabel.Enabled=enable;

			// set button labels
			if(executeButton!=null)
				if(!enable)
					executeButton.Text+="...";
				else
					executeButton.Text=executeButton.Text.Replace("...",string.Empty);

			// Refresh repaints immediately, so the disabled state shows before the caller's
			// blocking call runs.
			CommandsListBox.Refresh();
			ButtonExecute.Refresh();
			CommandLabel.Refresh();
			CommandInfoLabel.Refresh();
		}

		private void SetInfoText()
		{
			if(_client==null)
				return;

			CommandLabel.Text=_client.SelectedCommandNative;
			if(_client.IsSelectedCommand)
			{
				CommandInfoLabel.Text=_client.SelectedCommandDescription;
				// The execute button is enabled only when the client reports a selected command;
				// otherwise the description shows "-".
				ButtonExecute.Enabled=true;
			}
			else
			{
				CommandInfoLabel.Text="-";
				ButtonExecute.Enabled=false;
			}
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemProfile = new System.Windows.Forms.MenuItem();
			this.menuItemProfileEmpty = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuItemTools = new System.Windows.Forms.MenuItem();
			this.menuItemGPSCalc = new System.Windows.Forms.MenuItem();
			this.menuItemSMSLog = new System.Windows.Forms.MenuItem();
			this.menuItemProfileInfo = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItemHelpContents = new System.Windows.Forms.MenuItem();
			this.menuItemSeparator1 = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.CommandsListBox = new System.Windows.Forms.ListBox();
			this.ButtonExecute = new System.Windows.Forms.Button();
			this.CommandLabel = new System.Windows.Forms.Label();
			this.CommandInfoLabel = new System.Windows.Forms.Label();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.menuItemFile);
			this.mainMenu.MenuItems.Add(this.menuItemTools);
			this.mainMenu.MenuItems.Add(this.menuItemHelp);
			// 
			// menuItemFile
			// 
			this.menuItemFile.MenuItems.Add(this.menuItemProfile);
			this.menuItemFile.MenuItems.Add(this.menuItemExit);
			this.menuItemFile.Text = "&Datei";
			this.menuItemFile.Popup += new System.EventHandler(this.menuItemFile_Popup);
			// 
			// menuItemProfile
			// 
			this.menuItemProfile.MenuItems.Add(this.menuItemProfileEmpty);
			this.menuItemProfile.Text = "Profil";
			// 
			// menuItemProfileEmpty
			// 
			this.menuItemProfileEmpty.Enabled = false;
			this.menuItemProfileEmpty.Text = "Leer";
			// 
			// menuItemExit
			// 
			this.menuItemExit.Text = "&Beenden";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItemTools
			// 
			this.menuItemTools.MenuItems.Add(this.menuItemGPSCalc);
			this.menuItemTools.MenuItems.Add(this.menuItemSMSLog);
			this.menuItemTools.MenuItems.Add(this.menuItemProfileInfo);
			this.menuItemTools.Text = "&Extras";
			this.menuItemTools.Popup += new System.EventHandler(this.menuItemTools_Popup);
			// 
			// menuItemGPSCalc
			// 
			this.menuItemGPSCalc.Text = "&GPS-Rechner";
			this.menuItemGPSCalc.Click += new System.EventHandler(this.menuItemGPSCalc_Click);
			// 
			// menuItemSMSLog
			// 
			this.menuItemSMSLog.Text = "&SMSLog";
			this.menuItemSMSLog.Click += new System.EventHandler(this.menuItemSMSLog_Click);
			// 
			// menuItemProfileInfo
			// 
			this.menuItemProfileInfo.Text = "Profil-Info";
			this.menuItemProfileInfo.Click += new System.EventHandler(this.menuItemProfileInfo_Click);
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.MenuItems.Add(this.menuItemHelpContents);
			this.menuItemHelp.MenuItems.Add(this.menuItemSeparator1);
			this.menuItemHelp.MenuItems.Add(this.menuItemAbout);
			this.menuItemHelp.Text = "&Hilfe";
			// 
			// menuItemHelpContents
			// 
			this.menuItemHelpContents.Text = "&Inhalt";
			this.menuItemHelpContents.Click += new System.EventHandler(this.menuItemHelpContents_Click);
			// 
			// menuItemSeparator1
			// 
			this.menuItemSeparator1.Text = "-";
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Text = "Ü&ber";
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// CommandsListBox
			// 
			this.CommandsListBox.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold);
			this.CommandsListBox.Location = new System.Drawing.Point(8, 8);
			this.CommandsListBox.Size = new System.Drawing.Size(224, 140);
			this.CommandsListBox.Visible = false;
			this.CommandsListBox.SelectedIndexChanged += new System.EventHandler(this.CommandsListBox_SelectedIndexChanged);
			// 
			// ButtonExecute
			// 
			this.ButtonExecute.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold);
			this.ButtonExecute.Location = new System.Drawing.Point(8, 152);
			this.ButtonExecute.Size = new System.Drawing.Size(224, 40);
			this.ButtonExecute.Text = "Ausführen";
			this.ButtonExecute.Click += new System.EventHandler(this.ButtonExecute_Click);
			// 
			// CommandLabel
			// 
			this.CommandLabel.Location = new System.Drawing.Point(8, 202);
			this.CommandLabel.Size = new System.Drawing.Size(224, 20);
			this.CommandLabel.Text = "-";
			// 
			// CommandInfoLabel
			// 
			this.CommandInfoLabel.Location = new System.Drawing.Point(8, 232);
			this.CommandInfoLabel.Size = new System.Drawing.Size(224, 32);
			this.CommandInfoLabel.Text = "-";
			// 
			// MainForm
			// 
			this.Controls.Add(this.CommandLabel);
			this.Controls.Add(this.ButtonExecute);
			this.Controls.Add(this.CommandsListBox);
			this.Controls.Add(this.CommandInfoLabel);
			this.Menu = this.mainMenu;
			this.Text = c_AppName;
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyUp);

		}
		#endregion

		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		static void Main() 
		{
			Application.Run(new MainForm());
		}

		private void FillProfilesMenu()
		{
			if(_client==null)
				return;

			// Removes the disabled "Leer" placeholder as well; each profile gets its own item
			// wired to ChangeProfile, and the current profile is checked.
			menuItemProfile.MenuItems.Clear();
			MenuItem item;
			foreach(string profile in _client.AllProfiles)
			{
				item=new MenuItem();
				item.Text=profile;
				item.Checked=profile==_client.CurrentProfile;
				item.Click+=new System.EventHandler(ChangeProfile);
				menuItemProfile.MenuItems.Add(item);
			}
		}

		private void ChangeProfile(object sender, System.EventArgs e)
		{
			SetProfile(((MenuItem)sender).Text);
			SetInfoText();
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// The prompt defaults to No (Button2), so accidentally confirming it keeps the
			// application open.
			if(_client!=null && _client.AskBeforeClose)
			{
				// create message string
				string message=string.Format("{0} wirklich beenden?",c_AppName);

				// display message box
				DialogResult result=MessageBox.Show(message,c_AppName,MessageBoxButtons.YesNo,
					MessageBoxIcon.Question,MessageBoxDefaultButton.Button2);

				// handle result
				if(result==DialogResult.No)
					e.Cancel=true;
			}

			base.OnClosing(e);
		}

		private void ExecuteCommand()
		{
			if(_client==null)
				return;

			EnableControls(false,ButtonExecute);
			// Runs synchronously on the UI thread; the controls stay disabled until it returns.
			_client.ExecuteCommand();
			EnableControls(true,ButtonExecute);
		}

		private void ButtonExecute_Click(object sender, System.EventArgs e)
		{
			ExecuteCommand();
		}

		protected override void OnGotFocus(System.EventArgs e)
		{
			base.OnGotFocus(e);
			if(_initializeTool.Completed)
				CommandsListBox.Focus();
		}

		private void FormMain_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter anywhere on the form runs the selected command, like the execute button.
			if(e.KeyCode==Keys.Enter)
				ExecuteCommand();
		}

		private void menuItemTools_Popup(object sender, System.EventArgs e)
		{
			CheckTrialExpired();
			// SMSLog is enabled only with a loaded client whose SMS log is turned on.
			menuItemSMSLog.Enabled=_client==null?false:_client.IsSmsLogEnabled;
			menuItemProfileInfo.Enabled=_client!=null;
		}

		private void menuItemGPSCalc_Click(object sender, System.EventArgs e)
		{
			Zentevo.WindowsCE.Forms.Dialog.Show(this,new GpsCalculatorForm());
		}

		private void menuItemSMSLog_Click(object sender, System.EventArgs e)
		{
			if(_client==null)
				return;

			// With a null button the text stays unchanged; SetInfoText afterwards restores the
			// execute button state, which EnableControls(true) had enabled regardless of
			// selection.
			EnableControls(false,null);
			MessageBox.Show(_client.GetSmsLogInformation(),"SMSLog");
			EnableControls(true,null);
			SetInfoText();
		}

		private void menuItemProfileInfo_Click(object sender, System.EventArgs e)
		{
			if(_client!=null)
				Zentevo.WindowsCE.Forms.Dialog.Show(this,new ProfileInfoForm(_client));
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			Zentevo.WindowsCE.Forms.Dialog.Show(this,new AboutForm());
		}

		private void CommandsListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetInfoText();
		}

		private void menuItemHelpContents_Click(object sender, System.EventArgs e)
		{
			new Zentevo.WindowsCE.Help("Rosebud.htm","Rosebud.lnk").Open();
		}

		private void menuItemFile_Popup(object sender, System.EventArgs e)
		{
			CheckTrialExpired();

			// The check marks are recomputed here because ChangeProfile does not rebuild the menu;
			// without a client the empty string normally matches no item.
			string current=_client!=null?_client.CurrentProfile:string.Empty;
			foreach(MenuItem item in menuItemProfile.MenuItems)
				item.Checked=current==item.Text;
		}

	}
}

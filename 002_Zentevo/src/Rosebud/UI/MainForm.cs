/*
 * Main window of the application: it lists the commands of the active profile, shows the selected
 * command's name and description, and runs that command through a RosebudClient when the execute
 * button or Enter is pressed. Startup runs through an InitializeTool that calls Initialize.
 * Initialize builds the controls, creates the client with no profile name (asking for a password
 * if needed), fills the profile menu and checks for a license, closing the form on any failure.
 * The single _client field is shared by all handlers. It is replaced on each profile change and
 * set to null when a login is cancelled, so most handlers that use it test for null first.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Zentevo.Windows.Forms;
using Zentevo.WindowsCE.Forms;
using Zentevo.WindowsMobile.Cryptography;

namespace Zentevo.Rosebud.UI
{
	public class MainForm: Form
	{
		#region Constants
		private const string ApplicationName="Rosebud";
		#endregion
		#region Private Fields
		private System.Windows.Forms.Label CommandLabel;
		private System.Windows.Forms.Label CommandInformationLabel;
		private System.Windows.Forms.ListBox CommandsListBox;
		private System.Windows.Forms.Button ExecuteButton;
		private System.Windows.Forms.MainMenu MainMenu;
		private System.Windows.Forms.MenuItem FileMenuItem;
		private System.Windows.Forms.MenuItem ExitMenuItem;
		private System.Windows.Forms.MenuItem ToolsMenuItem;
		private System.Windows.Forms.MenuItem GpsCalculatorMenuItem;
		private System.Windows.Forms.MenuItem HelpMenuItem;
		private System.Windows.Forms.MenuItem AboutMenuItem;
		private System.Windows.Forms.MenuItem Separator1MenuItem;
		private System.Windows.Forms.MenuItem HelpContentsMenuItem;
		private System.Windows.Forms.MenuItem OpenSmsLogFileMenuItem;
		private System.Windows.Forms.MenuItem SmsLogMenuItem;
		private System.Windows.Forms.MenuItem ProfileInformationMenuItem;
		private System.Windows.Forms.MenuItem ProfileMenuItem;
		private System.Windows.Forms.MenuItem EmptyProfileMenuItem;
		/// <summary>
		/// Set once InitializeComponent has created the controls; OnResize checks it because a
		/// resize can arrive before the controls exist.
		/// </summary>
		private bool _initialized=false;
		/// <summary>
		/// Holds the tool that runs Initialize; OnGotFocus reads its Completed flag so the focus
		/// moves to the list only after startup has finished.
		/// </summary>
		private readonly InitializeTool _initializeTool;
		/// <summary>
		/// Built on the first layout pass so the controls are registered with it only once.
		/// </summary>
		private OrientationHelper _orientationHelper=null;
		private Client.RosebudClient _client=null;
        /// <summary>
        /// When true, OnClosing skips the confirmation question; ExitAppliction sets it so that
        /// startup failures close without asking.
        /// </summary>
        private bool _forceExitAppliction=false;
		#endregion
		#region Construction
		public MainForm() : base()
		{
            _initializeTool=new InitializeTool(new InitializeFunction(Initialize));
		}
		#endregion
		#region Application Entry Point
		public static void Main()
		{ 
            Application.Run(new MainForm());
		}
		#endregion
		#region Event Handling
		protected override void OnClosing(CancelEventArgs e)
		{
			// Asks only when a client exists and it requests confirmation; answering No, which is
			// the default button, cancels the close.
			if (!_forceExitAppliction)
				if (_client!=null?_client.AskBeforeClose:false)
				{
					DialogResult dialogResult;
					dialogResult=MessageBox.Show(String.Format("{0} wirklich beenden?",ApplicationName),ApplicationName,MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2);
					if (dialogResult==DialogResult.No) e.Cancel=true;
				}
			base.OnClosing(e);
		}
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);
			if (_initializeTool.Completed) CommandsListBox.Focus();
		}
		protected override void OnResize(EventArgs e)
		{
			if (_initialized) ResizeAndMoveControls();
			base.OnResize(e);
		}
		#endregion
		#region Private Methods
		private void Initialize()
		{
			// The controls must exist before SetProfile runs, since it hands CommandsListBox to
			// the client and enables or disables the controls.
			InitializeComponent();
			_initialized=true;
            LicenseCe.Initialize("Rosebud1x",this);
			try
			{
				// A false result means the login was cancelled or the client could not be created;
				// the form then closes without asking.
				if (!SetProfile(null))
				{
					ExitAppliction();
					return;
				}
				SetInformationText();
				FillProfilesMenu();
				ResizeAndMoveControls();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
				ExitAppliction();
				return;
			}
			if (Cryptography.LicenseBase.Current.HasLicense)
				CommandsListBox.Focus();
			else
			{
				MessageBox.Show("Keine Lizenz vorhanden um diese Anwendung auszuführen.",ApplicationName);
				ExitAppliction();
			}
		}
		private void CheckTrialExpired()
		{
		}
		/// <summary>
		/// Passed to the client as a delegate. Returns true when the client's parameter list is
		/// empty; otherwise it shows the input dialog and returns true only if that dialog was
		/// confirmed with OK.
		/// </summary>
		private bool InputParameterValues()
		{
			if (_client.ParameterList.Length>0)
			{
				// Show parameter dialog
				var form=new InputParameterForm(_client.ParameterList);
				DialogResult dialogResult=Dialog.Show(this,form);
				return dialogResult==DialogResult.OK;
			}
			return true;
		}
		private void ExitAppliction()
		{
			_forceExitAppliction=true;
			base.Close();
		}
		/// <summary>
		/// Replaces the client with one for the given profile name and asks for a password if the
		/// profile needs one. Cancelling the login leaves _client null, clears and disables the
		/// list and returns false. An exception shows its message, closes the form and returns
		/// false.
		/// </summary>
		private bool SetProfile(string profile)
		{
			try
			{
				_client=new Client.RosebudClient(this,new Client.RosebudClient.InputParameterValuesDelegate(InputParameterValues),CommandsListBox,profile);
				if (_client.PasswordNeeded)
				{
					LoginForm form=new LoginForm(_client.PasswordLength);
					if (Dialog.Show(this,form)==DialogResult.OK)
						_client.Password=form.Password;
					else
					{
						_client=null;
						EnableProfile(false);
						return false;
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
				ExitAppliction();
				return false;
			}
			EnableProfile(true);
			return true;
		}
		private void EnableProfile(bool enable)
		{
			if (!enable)
			{
				CommandsListBox.SelectedItem=null;
				CommandsListBox.DataSource=null;
				CommandsListBox.Items.Clear();
				CommandLabel.Text="-";
				CommandInformationLabel.Text="-";
			}
			CommandsListBox.Enabled=enable;
			ExecuteButton.Enabled=enable;
			CommandLabel.Enabled=enable;
			CommandInformationLabel.Enabled=enable;
		}
		/// <summary>
		/// Greys out the command controls around a blocking call. When a button is given, its text
		/// gets a trailing ellipsis while it is disabled, for example "Ausführen" becomes
		/// "Ausführen..." and then changes back. Refresh repaints at once because the call that
		/// follows runs before normal painting resumes.
		/// </summary>
		private void EnableControls(bool enable,Control executeButton)
		{
			CommandsListBox.Enabled=enable;
			ExecuteButton.Enabled=enable;
			CommandLabel.Enabled=enable;
			CommandInformationLabel.Enabled=enable;
			if (executeButton!=null)
				if (!enable) executeButton.Text+="..."; 
				else executeButton.Text=executeButton.Text.Replace("...",String.Empty);
			CommandsListBox.Refresh();
			ExecuteButton.Refresh();
			CommandLabel.Refresh();
			CommandInformationLabel.Refresh();
		}
		/// <summary>
		/// Shows the selected command's name, and its description when a command is selected; the
		/// execute button is enabled only in that case.
		/// </summary>
		private void SetInformationText()
		{
			if (_client==null) return;
			CommandLabel.Text=_client.SelectedCommandNative;
			if (_client.IsSelectedCommand)
			{
				CommandInformationLabel.Text=_client.SelectedCommandDescription;
				ExecuteButton.Enabled=true;
			}
			else
			{
				CommandInformationLabel.Text="-";
				ExecuteButton.Enabled=false;
			}
		}
		private void InitializeComponent()
		{
			// Form
			this.MainMenu=new MainMenu();
			this.FileMenuItem=new MenuItem();
			this.ProfileMenuItem=new MenuItem();
			this.EmptyProfileMenuItem=new MenuItem();
			this.ExitMenuItem=new MenuItem();
			this.ToolsMenuItem=new MenuItem();
			this.GpsCalculatorMenuItem=new MenuItem();
			this.OpenSmsLogFileMenuItem=new MenuItem();
			this.SmsLogMenuItem=new MenuItem();
			this.ProfileInformationMenuItem=new MenuItem();
			this.HelpMenuItem=new MenuItem();
			this.HelpContentsMenuItem=new MenuItem();
			this.Separator1MenuItem=new MenuItem();
			this.AboutMenuItem=new MenuItem();
			this.CommandsListBox=new ListBox();
			this.ExecuteButton=new Button();
			this.CommandLabel=new Label();
			this.CommandInformationLabel=new Label();
			this.MainMenu.MenuItems.Add(this.FileMenuItem);
			this.MainMenu.MenuItems.Add(this.ToolsMenuItem);
			this.MainMenu.MenuItems.Add(this.HelpMenuItem);
			this.FileMenuItem.MenuItems.Add(this.ProfileMenuItem);
			this.FileMenuItem.MenuItems.Add(this.ExitMenuItem);
			this.FileMenuItem.Text="&Datei";
			this.FileMenuItem.Popup+=new EventHandler(this.FileMenuItem_Popup);
			this.ProfileMenuItem.MenuItems.Add(this.EmptyProfileMenuItem);
			this.ProfileMenuItem.Text="Profil";
			this.EmptyProfileMenuItem.Enabled=false;
			this.EmptyProfileMenuItem.Text="Leer";
			this.ExitMenuItem.Text="&Beenden";
			this.ExitMenuItem.Click+=new EventHandler(this.ExitMenuItem_Click);
			this.ToolsMenuItem.MenuItems.Add(this.GpsCalculatorMenuItem);
			this.ToolsMenuItem.MenuItems.Add(this.SmsLogMenuItem);
			this.ToolsMenuItem.MenuItems.Add(this.OpenSmsLogFileMenuItem);
			this.ToolsMenuItem.MenuItems.Add(this.ProfileInformationMenuItem);
			this.ToolsMenuItem.Text="&Extras";
			this.ToolsMenuItem.Popup+=new EventHandler(this.ToolsMenuItem_Popup);
			this.GpsCalculatorMenuItem.Text="&GPS-Rechner";
			this.GpsCalculatorMenuItem.Click+=new EventHandler(this.GpsCalculatorMenuItem_Click);
			this.OpenSmsLogFileMenuItem.Text="SMS-Log";
			this.OpenSmsLogFileMenuItem.Click+=new EventHandler(this.OpenSmsLogFileMenuItem_Click);
			this.SmsLogMenuItem.Text="&SMSLog-Info";
			this.SmsLogMenuItem.Click+=new EventHandler(this.SmsLogMenuItem_Click);
			this.ProfileInformationMenuItem.Text="Profil-Info";
			this.ProfileInformationMenuItem.Click+=new EventHandler(this.ProfileInformationMenuItem_Click);
			this.HelpMenuItem.MenuItems.Add(this.HelpContentsMenuItem);
			this.HelpMenuItem.MenuItems.Add(this.Separator1MenuItem);
			this.HelpMenuItem.MenuItems.Add(this.AboutMenuItem);
			this.HelpMenuItem.Text="&Hilfe";
			this.HelpContentsMenuItem.Text="&Inhalt";
			this.HelpContentsMenuItem.Click+=new EventHandler(this.HelpContentsMenuItem_Click);
			this.Separator1MenuItem.Text="-";
			this.AboutMenuItem.Text="Ü&ber";
			this.AboutMenuItem.Click+=new EventHandler(this.AboutMenuItem_Click);
			this.CommandsListBox.Font=new System.Drawing.Font("Tahoma",14.25F,System.Drawing.FontStyle.Bold);
			this.CommandsListBox.Location=new System.Drawing.Point(8,8);
			this.CommandsListBox.Size=new System.Drawing.Size(224,140);
			this.CommandsListBox.Visible=false;
			this.CommandsListBox.SelectedIndexChanged+=new EventHandler(this.CommandsListBox_SelectedIndexChanged);
			this.ExecuteButton.Font=new System.Drawing.Font("Tahoma",14.25F,System.Drawing.FontStyle.Bold);
			this.ExecuteButton.Location=new System.Drawing.Point(8,152);
			this.ExecuteButton.Size=new System.Drawing.Size(224,40);
			this.ExecuteButton.Text="Ausführen";
			this.ExecuteButton.Click+=new EventHandler(this.ButtonExecute_Click);
			this.CommandLabel.Location=new System.Drawing.Point(8,200);
			this.CommandLabel.Size=new System.Drawing.Size(224,30);
			this.CommandLabel.Text="-";
			this.CommandInformationLabel.Location=new System.Drawing.Point(8,236);
			this.CommandInformationLabel.Size=new System.Drawing.Size(224,30);
			this.CommandInformationLabel.Text="-";
			this.Controls.Add(this.CommandLabel);
			this.Controls.Add(this.ExecuteButton);
			this.Controls.Add(this.CommandsListBox);
			this.Controls.Add(this.CommandInformationLabel);
			this.Menu=this.MainMenu;
			this.Text=ApplicationName;
			this.KeyUp+=new KeyEventHandler(this.FormMain_KeyUp);
		}
		/// <summary>
		/// Reapplies the layout on every resize. The helper receives each control and its placement
		/// values on first use only.
		/// </summary>
		private void ResizeAndMoveControls()
		{
			if (_orientationHelper==null)
			{
				_orientationHelper=new OrientationHelper();
				_orientationHelper.Add(this.CommandsListBox,8,8,304,71);
				_orientationHelper.Add(this.ExecuteButton,8,92,304,40);
				_orientationHelper.Add(this.CommandLabel,8,140,304,20);
				_orientationHelper.Add(this.CommandInformationLabel,8,166,304,20);
			}
			_orientationHelper.ResizeAndMoveControls();
		}
		/// <summary>
		/// Replaces the placeholder item with one entry per profile of the client and checks the
		/// active one; each entry's text is the profile name that ChangeProfile passes back to
		/// SetProfile.
		/// </summary>
		private void FillProfilesMenu()
		{
			if (_client==null) return;
			ProfileMenuItem.MenuItems.Clear();
			foreach (string profile in _client.AllProfiles)
			{
				MenuItem menuItem=new MenuItem();
				menuItem.Text=profile;
				menuItem.Checked=profile==_client.CurrentProfile;
				menuItem.Click+=new EventHandler(this.ChangeProfile);
				ProfileMenuItem.MenuItems.Add(menuItem);
			}
		}
		#endregion
		#region Menu Event Handlers
		/// <summary>
		/// If the login for the new profile is cancelled, _client becomes null and
		/// SetInformationText returns without changes, which leaves the list cleared and disabled.
		/// </summary>
		private void ChangeProfile(object sender,EventArgs e)
		{
			SetProfile(((MenuItem)sender).Text);
			SetInformationText();
		}
		private void ExitMenuItem_Click(object sender,EventArgs e)
		{
			Close();
		}
		#endregion
		#region Event Handling
		/// <summary>
		/// Runs the selected command synchronously; the controls stay disabled until the client
		/// returns.
		/// </summary>
		private void ExecuteCommand()
		{
			if (_client==null) return;
			EnableControls(false,ExecuteButton);
			_client.ExecuteCommand();
			EnableControls(true,ExecuteButton);
		}
		private void ButtonExecute_Click(object sender,EventArgs e)
		{
			ExecuteCommand();
		}
		/// <summary>
		/// Enter does the same as the execute button; ExecuteCommand itself handles a missing
		/// client.
		/// </summary>
		private void FormMain_KeyUp(object sender,KeyEventArgs e)
		{
			if (e.KeyCode==Keys.Enter)
				ExecuteCommand();
		}
		private void ToolsMenuItem_Popup(object sender,EventArgs e)
		{
			CheckTrialExpired();
			// These items are re-enabled each time the menu opens because a cancelled profile
			// change may have cleared the client.
			SmsLogMenuItem.Enabled=_client!=null?_client.IsSmsLogEnabled:false;
			ProfileInformationMenuItem.Enabled=_client!=null;
		}
		private void GpsCalculatorMenuItem_Click(object sender,EventArgs e)
		{
			// GpsCalculatorForm
			Dialog.Show(this,new GpsCalculatorForm());
		}
		private void SmsLogMenuItem_Click(object sender,EventArgs e)
		{
			if (_client==null) return;
			EnableControls(false,null);
			MessageBox.Show(_client.GetSmsLogInformation(),"SMSLog");
			EnableControls(true,null);
			// EnableControls(true) enabled the execute button unconditionally; this call disables
			// it again if no command is selected.
			SetInformationText();
		}
		private void OpenSmsLogFileMenuItem_Click(object sender,EventArgs e)
		{
			if (_client==null) return;
			_client.ViewSmsLogFile();
		}
		private void ProfileInformationMenuItem_Click(object sender,EventArgs e)
		{
			if (_client==null) return;
			Dialog.Show(this,new ProfileInfoForm(_client));
		}
		private void AboutMenuItem_Click(object sender,System.EventArgs e)
		{
			// AboutForm
			Dialog.Show(this,new AboutForm());
		}
	
		private void CommandsListBox_SelectedIndexChanged(object sender,EventArgs e)
		{
			SetInformationText();
		}
		private void HelpContentsMenuItem_Click(object sender,EventArgs e)
		{
			Zentevo.WindowsCE.Help help=new Zentevo.WindowsCE.Help("Rosebud.htm","Rosebud.lnk");
			help.Open();
		}

		private void FileMenuItem_Popup(object sender,System.EventArgs e)
		{
			CheckTrialExpired();
			string currentProfile=_client!=null?_client.CurrentProfile:String.Empty;
			// Check marks are recomputed on each opening because a profile change may have failed
			// and left a different profile active, or none.
			foreach (MenuItem item in ProfileMenuItem.MenuItems)
				item.Checked=currentProfile==item.Text;
		}
		#endregion
	}
}

/*
 * Shows a Windows CE dialog in which the user fills in a command's parameters. The constructor
 * keeps the parameter array, builds the layout, lets UiCommons.GetParameterControls place the
 * parameter controls in MainPanel and then sizes the scrollbar. On a close that is not a cancel,
 * the panel's controls and the same array go to UiCommons.SetValues, and a CommandException from
 * it keeps the form open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.WindowsCE.Forms;
using Zentevo.Windows.Forms;
using Zentevo.Rosebud.Client;

namespace Zentevo.Rosebud.UI
{
	/// <summary>
	/// Form zur Abarbeitung von Parametern
	/// </summary>
	public class InputParameterForm : Form
	{
		private InputPanel MainInputPanel;
		private Panel MainPanel;
		private VScrollBar MainVerticalScrollbar;
		private MainMenu MainMenu;
		private MenuItem CancelMenuItem;
		private readonly CommandParameter[] _parameterList;

		/// <summary>
		/// Konstruktor der Eingabemaske
		/// </summary>
		/// <param name="parameterList">Parameterliste des Commands</param>
		public InputParameterForm(CommandParameter[] parameterList)
		{
			_parameterList = parameterList;

			//Eingabe-Form initialisieren
			InitializeComponent();

			//Parameter-Controls erzeugen und ins Form einhängen
			UiCommons.GetParameterControls(MainPanel, _parameterList);
			// InitControls reads MainPanel.Height, so it has to follow the step that fills the
			// panel.
			InitControls();
		}

		/// <summary>
		/// Event das bei Beendigung des Forms eintritt
		/// </summary>
		/// <param name="e">Argumentparameter</param>
		protected override void OnClosing(CancelEventArgs e)
		{
			//Abgebrochen ?
			if (DialogResult != DialogResult.Cancel)
			{
				//Falls nicht, Eingaben überprüfen
				try
				{
					UiCommons.SetValues(MainPanel.Controls, _parameterList);
					base.OnClosing(e);
				}
				catch (CommandException ex)
				{
					MessageBox.Show(ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					// Cancelling the close keeps the form open so the input can be corrected, and
					// focus moves to the control the exception names, if there is one.
					e.Cancel = true;
					if (ex.ErrorControl != null) ex.ErrorControl.Focus();
				}
			}
			//Falls nicht abgebrochen wird, aber das InputPanel noch aktiv ist, InputPanel inaktiv setzen
			if(!e.Cancel)
				if(MainInputPanel.Enabled) MainInputPanel.Enabled = false;
		}

		private void InitializeComponent()
		{
			this.MainPanel = new System.Windows.Forms.Panel();
			this.MainMenu = new System.Windows.Forms.MainMenu();
			this.CancelMenuItem = new System.Windows.Forms.MenuItem();
			this.MainInputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			this.MainVerticalScrollbar = new System.Windows.Forms.VScrollBar();
			// 
			// MainPanel
			// 
			this.MainPanel.Location = new System.Drawing.Point(8, 8);
			this.MainPanel.Size = new System.Drawing.Size(200, 248);
			// 
			// MainMenu
			// 
			this.MainMenu.MenuItems.Add(this.CancelMenuItem);
			// 
			// CancelMenuItem
			// 
			this.CancelMenuItem.Text = "Abbrechen";
			this.CancelMenuItem.Click += new System.EventHandler(this.CancelMenuItem_Click);
			// 
			// MainVerticalScrollbar
			// 
			this.MainVerticalScrollbar.Location = new System.Drawing.Point(224, 8);
			this.MainVerticalScrollbar.Maximum = 91;
			this.MainVerticalScrollbar.Size = new System.Drawing.Size(13, 248);
			this.MainVerticalScrollbar.ValueChanged += new System.EventHandler(this.MainVerticalScrollbar_ValueChanged);
			// 
			// InputParameterForm
			// 
			this.ClientSize = new System.Drawing.Size(242, 263);
			this.Controls.Add(this.MainVerticalScrollbar);
			this.Controls.Add(this.MainPanel);
			this.Menu = this.MainMenu;
			this.Text = "Rosebud Parameter";

		}

		private void CancelMenuItem_Click(object sender, EventArgs e)
		{
			// Setting DialogResult closes the modal form, and OnClosing then skips the value check
			// because the result is Cancel.
			DialogResult = DialogResult.Cancel;
		}

		#region Scrollbar einrichten
		private void MainVerticalScrollbar_ValueChanged(object sender, EventArgs e)
		{
			// Value 0 puts the panel's top at 0 rather than the designer's 8, and Value 50 moves
			// it 50 pixels above the form's top edge.
			MainPanel.Top = -MainVerticalScrollbar.Value;
		}

		private void InitControls()
		{
			MainVerticalScrollbar.Visible = MainPanel.Height > this.Height - 10;
			if (MainVerticalScrollbar.Visible)
				MainVerticalScrollbar.Maximum = MainPanel.Height - this.Height;
		}
		#endregion
	}
}

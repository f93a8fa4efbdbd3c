/*
 * Shows a store's format version and file location read-only and lets the user edit its author and
 * description, writing both back to the store when the form closes unless Cancel was chosen. The
 * constructor builds the controls, lays them out, applies the client font, sets up the input panel
 * and edit menu, then loads the fields from the store. TransferData carries data both ways: it
 * loads at construction and saves from the Closed handler. Showing or hiding the input panel only
 * resizes the description box in portrait orientation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Zentevo.PdaStore.Data;

namespace Zentevo.PdaStore.UI
{
    using _Client = Zentevo.PdaStore.Commons.Client;

    public class EditInformationForm : Form, IDisposable
    {
        private readonly bool _initialized;
        private readonly Store _store;
        private readonly Zentevo.WindowsCE.Forms.EditMenu _editMenu;

        public EditInformationForm(Store store)
        {
            this._store = store;
            InitializeComponent();
            // The flag is set only after InitializeComponent, so OnResize skips layout until every
            // control exists; layout is then run once explicitly.
            _initialized = true;
            ResizeAndMoveControls();
            InitializeFont();
            InitializeInputPanel();

            this._editMenu = new Zentevo.WindowsCE.Forms.EditMenu(this);
            this.MainMenu.MenuItems.Add(this._editMenu.MenuItem);

            TransferData(false);
            // Puts the caret at the end of the location text with nothing selected, e.g. a
            // 20-character path gives position 20, length 0.
            this.StoreLocationTextBox.Select(this.StoreLocationTextBox.Text.Length, 0);
        }

        /// <summary>
        /// base.Dispose reaches the Dispose(bool) override below, so the input panel and edit menu
        /// are released this way too.
        /// </summary>
        void IDisposable.Dispose() => base.Dispose();

        protected override void OnResize(EventArgs e)
        {
            // The null check is needed because the constructor creates the input panel after its
            // first layout.
            if (this._inputPanel != null)
                this._inputPanel.Enabled = false;
            if (this._initialized)
                ResizeAndMoveControls();
            base.OnResize(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The handler is removed before the panel is disposed, so no EnabledChanged event
            // reaches this form afterwards.
            this._inputPanel.EnabledChanged -= new EventHandler(this.InputPanel_EnabledChanged);
            this._inputPanel.Dispose();
            this._editMenu.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// With save true, only author and description go back to the store; with false, all four
        /// boxes are filled. Version and location are never written back, and their boxes are
        /// read-only.
        /// </summary>
        private void TransferData(bool save)
        {
            if (save)
            {
                // ExcapeForXmlText hands the text on unchanged, so a reopened form shows what was
                // saved.
                this._store.InformationTableHelper.Author = Store.ExcapeForXmlText(this.AuthorTextBox.Text);
                this._store.InformationTableHelper.Description = Store.ExcapeForXmlText(this.DescriptionTextBox.Text);
            }
            else
            {
                this.StoreFormatVersionTextBox.Text = this._store.InformationTableHelper.Version;
                this.StoreLocationTextBox.Text = this._store.Filename;
                this.AuthorTextBox.Text = this._store.InformationTableHelper.Author;
                this.DescriptionTextBox.Text = this._store.InformationTableHelper.Description;
            }
        }

        #region Font, Orientation, InputPanel.
        private Microsoft.WindowsCE.Forms.InputPanel _inputPanel;
        private Zentevo.WindowsMobile.Forms.InputPanelHelper _inputPanelTool;

        private void InitializeInputPanel()
        {
            this._inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
            this._inputPanel.EnabledChanged += new EventHandler(this.InputPanel_EnabledChanged);

            // Only DescriptionTextBox is registered, so it is the only control the helper changes
            // when the panel toggles.
            var workingAreaAction = Zentevo.WindowsMobile.Forms.InputPanelAction.WorkingAreaIsEnough;

            _inputPanelTool = new Zentevo.WindowsMobile.Forms.InputPanelHelper(
                new Zentevo.WindowsMobile.Forms.InputPanelInfo[] {
                    new Zentevo.WindowsMobile.Forms.InputPanelInfo(
                        this.DescriptionTextBox, workingAreaAction)
                });
        }

        private void InitializeFont()
        {
            // The designer fonts stay when no client font is set or this form's name is excluded.
            if (_Client.Font == null || _Client.FontExclude("EditInformationForm"))
                return;
            this.StoreFormatVersionTextBox.Font =
                this.StoreLocationTextBox.Font =
                this.AuthorTextBox.Font = 
                this.DescriptionTextBox.Font = _Client.Font;
        }
        #endregion

        #region Code conseillé par le designer.
        private void InitializeComponent()
        {
            this.StoreFormatVersionLabel = new System.Windows.Forms.Label();
            this.StoreFormatVersionTextBox = new System.Windows.Forms.TextBox();
            this.AuthorTextBox = new System.Windows.Forms.TextBox();
            this.AuthorLabel = new System.Windows.Forms.Label();
            this.DescriptionLabel = new System.Windows.Forms.Label();
            this.DescriptionTextBox = new System.Windows.Forms.TextBox();
            this.MainMenu = new System.Windows.Forms.MainMenu();
            this.CancelMenuItem = new System.Windows.Forms.MenuItem();
            this.StoreLocationLabel = new System.Windows.Forms.Label();
            this.StoreLocationTextBox = new System.Windows.Forms.TextBox();

            // StoreFormatVersionLabel
            this.StoreFormatVersionLabel.Location = new System.Drawing.Point(4, 7);
            this.StoreFormatVersionLabel.Size = new System.Drawing.Size(60, 18);
            this.StoreFormatVersionLabel.Text = "Format:";

            // StoreFormatVersionTextBox
            this.StoreFormatVersionTextBox.Location = new System.Drawing.Point(65, 4);
            this.StoreFormatVersionTextBox.ReadOnly = true;
            this.StoreFormatVersionTextBox.Size = new System.Drawing.Size(171, 21);
            this.StoreFormatVersionTextBox.Text = "?.?";

            // AuthorTextBox
            this.AuthorTextBox.Location = new System.Drawing.Point(65, 52);
            this.AuthorTextBox.Size = new System.Drawing.Size(171, 21);
            this.AuthorTextBox.Text = "?";

            // AuthorLabel
            this.AuthorLabel.Location = new System.Drawing.Point(4, 54);
            this.AuthorLabel.Size = new System.Drawing.Size(60, 18);
            this.AuthorLabel.Text = "Author:";

            // DescriptionLabel
            this.DescriptionLabel.Location = new System.Drawing.Point(4, 82);
            this.DescriptionLabel.Size = new System.Drawing.Size(230, 16);
            this.DescriptionLabel.Text = "Description:";

            // DescriptionTextBox
            this.DescriptionTextBox.AcceptsReturn = true;
            this.DescriptionTextBox.Location = new System.Drawing.Point(4, 100);
            this.DescriptionTextBox.Multiline = true;
            this.DescriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.DescriptionTextBox.Size = new System.Drawing.Size(232, 164);
            this.DescriptionTextBox.Text = "?";

            // MainMenu
            this.MainMenu.MenuItems.Add(this.CancelMenuItem);

            // CancelMenuItem
            this.CancelMenuItem.Text = "&Cancel";
            this.CancelMenuItem.Click += new System.EventHandler(this.CancelMenuItem_Click);

            // StoreLocationLabel
            this.StoreLocationLabel.Location = new System.Drawing.Point(4, 30);
            this.StoreLocationLabel.Size = new System.Drawing.Size(60, 18);
            this.StoreLocationLabel.Text = "Location:";

            // StoreLocationTextBox
            this.StoreLocationTextBox.Location = new System.Drawing.Point(65, 28);
            this.StoreLocationTextBox.ReadOnly = true;
            this.StoreLocationTextBox.Size = new System.Drawing.Size(171, 21);
            this.StoreLocationTextBox.Text = "?";

            // EditInformationForm
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.StoreLocationTextBox);
            this.Controls.Add(this.StoreLocationLabel);
            this.Controls.Add(this.StoreFormatVersionTextBox);
            this.Controls.Add(this.StoreFormatVersionLabel);
            this.Controls.Add(this.AuthorTextBox);
            this.Controls.Add(this.AuthorLabel);
            this.Controls.Add(this.DescriptionLabel);
            this.Controls.Add(this.DescriptionTextBox);
            this.Menu = this.MainMenu;
            this.Text = "Store Information";
            this.Closed += new System.EventHandler(this.EditInformationForm_Closed);
        }

        #endregion

        #region Redimensionnement et repositionnement.

        private Zentevo.WindowsCE.Forms.OrientationHelper _orientationHelper;

        private void ResizeAndMoveControls()
        {
            // The entries are registered once, on the first call, and applied again on every later
            // resize. Their sizes replace the designer sizes, e.g. the description box becomes 313
            // by 85 instead of 232 by 164; DescriptionLabel is not registered and keeps its
            // designer bounds.
            if (this._orientationHelper == null)
            {
                this._orientationHelper = new Zentevo.WindowsCE.Forms.OrientationHelper();
                this._orientationHelper.Add(this.StoreFormatVersionLabel, 4, 7, 60, 18);
                this._orientationHelper.Add(this.StoreFormatVersionTextBox, 65, 4, 252, 21);
                this._orientationHelper.Add(this.StoreLocationLabel, 4, 30, 60, 18);
                this._orientationHelper.Add(this.StoreLocationTextBox, 65, 28, 252, 21);
                this._orientationHelper.Add(this.AuthorLabel, 4, 54, 60, 18);
                this._orientationHelper.Add(this.AuthorTextBox, 65, 52, 252, 21);
                this._orientationHelper.Add(this.DescriptionTextBox, 4, 100, 313, 85);
            }
            this._orientationHelper.ResizeAndMoveControls();
        }
        #endregion

        #region Gestionnaires d'évènements.
        #region Form.
        /// <summary>
        /// Any close whose DialogResult is not Cancel saves, including closing by a route other
        /// than the Cancel item.
        /// </summary>
        private void EditInformationForm_Closed(object sender, EventArgs e)
        {
            Zentevo.WindowsMobile.Forms.InputPanel.Hide();
            if (this.DialogResult != DialogResult.Cancel)
                TransferData(true);
        }
        #endregion

        #region Menus.
        /// <summary>
        /// Setting DialogResult closes a modal form; the Closed handler then sees Cancel and skips
        /// the save.
        /// </summary>
        private void CancelMenuItem_Click(object sender, EventArgs e)
            => this.DialogResult = DialogResult.Cancel;
        #endregion

        #region InputPanel.
        private void InputPanel_EnabledChanged(object sender, EventArgs e)
        {
            // In any other orientation, toggling the panel leaves the layout unchanged.
            if (Zentevo.WindowsCE.Forms.FormUtility.Orientation == Zentevo.WindowsCE.DisplayFormFactor.Portrait)
                this._inputPanelTool.Apply(this._inputPanel.Enabled);
        }
        #endregion
        #endregion

        #region Controles.
        private System.Windows.Forms.Label StoreFormatVersionLabel;
        private System.Windows.Forms.TextBox StoreFormatVersionTextBox;

        private System.Windows.Forms.Label AuthorLabel;
        private System.Windows.Forms.TextBox AuthorTextBox;

        private System.Windows.Forms.Label StoreLocationLabel;
        private System.Windows.Forms.TextBox StoreLocationTextBox;

        private System.Windows.Forms.Label DescriptionLabel;
        private System.Windows.Forms.TextBox DescriptionTextBox;

        private System.Windows.Forms.MainMenu MainMenu;
        private System.Windows.Forms.MenuItem CancelMenuItem;
        #endregion
    }
}

/*
 * Builds and runs the store editor's main window. Main turns the command line into an optional
 * store path and starts the form. The constructor creates the controls, lays them out, hooks the
 * soft input panel and then passes Initialize to InitializeTool. Initialize creates the Client
 * that drives the category, entry and content controls, applies font, menu and button options,
 * loads the initial store if one was given and runs the trial check. Menu and button handlers
 * mostly forward to that Client, and the popup handlers recompute which items are enabled from the
 * store's loaded and dirty state and the content box's focus and text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.WindowsCE.Forms;

using Zentevo.Windows.Forms;
using Zentevo.WindowsCE;
using Zentevo.WindowsCE.Forms;
using Zentevo.WindowsMobile.Forms;

using Zentevo.PdaStore.Commons;
using InputPanel = Microsoft.WindowsCE.Forms.InputPanel;

namespace Zentevo.PdaStore.UI
{
  /// <summary>
  /// Provides the main user interface form of the store editor.
  /// </summary>
  public class MainForm : Form
  {
    /// <summary>
    /// Set only after InitializeComponent; OnResize checks it so that resize events raised while
    /// the designer code sets ClientSize do not run the layout code before the constructor calls it
    /// explicitly.
    /// </summary>
    private readonly bool _initialized;
    /// <summary>
    /// Null when no argument was given; Initialize loads the store only when this is non-null.
    /// </summary>
    private readonly string _initinalStore;

    /// <summary>
    /// Assigned in Initialize, not in the constructor, so it stays null until Initialize has run;
    /// OnClosing and every handler that uses it depend on that.
    /// </summary>
    private Client _client;
    private ComboBox CategoryComboBox;
    private ComboBox EntryNameComboBox;
    private InputPanel InputPanel;
    /// <summary>
    /// Holds per-control show or hide actions that InputPanel_EnabledChanged applies when the soft
    /// input panel is toggled in portrait.
    /// </summary>
    private InputPanelHelper _inputPanelTool;
    private MainMenu MainMenu;
    private MenuItem MenuItemStore;
    private MenuItem MenuItemExit;
    private MenuItem MenuItemSave;
    private MenuItem MenuItemSeperator1;
    private MenuItem MenuItemHelp;
    private MenuItem MenuItemAbout;
    private MenuItem MenuItemEdit;
    private MenuItem MenuItemEditEntry;
    private MenuItem MenuItemEditCategories;
    private MenuItem MenuItemSeparator2;
    private MenuItem MenuItemEditCut;
    private MenuItem MenuItemEditCopy;
    private MenuItem MenuItemEditPaste;
    private MenuItem MenuItemSeperator3;
    private MenuItem MenuItemEditSelectAll;
    private MenuItem MenuItemSeperator4;
    private MenuItem MenuItemHelpContents;
    private MenuItem MenuItemEditSearch;
    private MenuItem MenuItemSeperator5;
    private MenuItem MenuItemNew;
    private MenuItem MenuItemSeparator6;
    private MenuItem MenuItemStoreInformation;
    private MenuItem MenuItemView;
    private MenuItem MenuItemBackup;
    private MenuItem MenuItemTools;
    private MenuItem MenuItemWrap;
    private MenuItem MenuItemLoad;
    /// <summary>
    /// Built lazily on the first ResizeAndMoveControls call, which registers each control with a
    /// second set of bounds used by its layout.
    /// </summary>
    private OrientationHelper _orientationHelper;
    private TextBox EntryContentTextBox;
    private Button ApplyButton;
    private Button TestButton;
    private Button GenerateTestStoreButton;

    /// <summary>
    /// Initializes a new instance of the <see cref="MainForm"/> class.
    /// </summary>
    /// <param name="fileName">The full path of the optionaly initial file that should be loaded.</param>
    public MainForm(string fileName)
    {
      _initinalStore = fileName;
      Client.DebugMessageBox("MainForm('" + _initinalStore + "')");
      InitializeComponent();
      // Must follow InitializeComponent and precede the layout call so that later OnResize calls
      // are allowed to rearrange the controls.
      _initialized = true;
      ResizeAndMoveControls();
      InitializeInputPanel();
      new Windows.Forms.InitializeTool(Initialize);
    }
    
    /// <summary>
    /// Disposes all the resources of the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Detaches the handler attached in InitializeInputPanel, so the panel no longer calls back
      // into this form once it is disposed.
      InputPanel.EnabledChanged -= InputPanel_EnabledChanged;
      base.Dispose(disposing);
    }

    /// <summary>
    /// Occurs before the form is closed.
    /// </summary>
    /// <param name="e">An <see cref="CancelEventArgs"/> that contains the event data.</param>
    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
      // When Client.Cancel returns true, the close is vetoed and the window stays open.
      if (_client.Cancel()) { e.Cancel = true; }
      base.OnClosing(e);
    }

    /// <summary>
    /// Occurs when the form is resized.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnResize(EventArgs e)
    {
      if (_initialized) { ResizeAndMoveControls(); }
      base.OnResize(e);
    }

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [MTAThread]
    private static void Main(string[] args)
    {
      Client.DebugMessageBox("Main()");
      string fileName;
      // A null or empty argument list means no store is opened at startup.
      if (args == null || args.Length == 0)
        fileName = null;
      else
      {
        // Any other count than one argument shows the usage text and returns before a form is
        // created.
        if (args.Length != 1)
        {
          Client.InfoMessageBox("Usage: pdasppc [filename]");
          return;
        }
        fileName = args[0];
        // A missing file only produces a notice; the path is still passed on, so the form will
        // still try to load it.
        if (!System.IO.File.Exists(fileName)) Client.InfoMessageBox(String.Format("Store not found: '{0}'", fileName));
      }
      Application.Run(new MainForm(fileName));
    }

    #region /// Event Trial ///
    /// <summary>
    /// Compares the current clock with a fixed cutoff; on or after it, shows the expiry notice and
    /// calls Application.Exit. It runs at startup and again on each File and Edit menu popup, so it
    /// is re-checked while the program stays open.
    /// </summary>
    private static void CheckTrialExpired()
    {
      if (DateTime.Now >= new DateTime(2011, 11, 16))
      {
        MessageBox.Show(String.Format("This evaluation version of {0} has expired.", ApplicationInfo.Name));
        Application.Exit();
      }
    }

    #endregion

    #region /// Initialize ///

    private void Initialize()
    {
      // The Client receives the two combo boxes, the content box and the Apply button; it must
      // exist before the menu setup, which queries it.
      _client = new Client(this, CategoryComboBox, EntryNameComboBox, EntryContentTextBox, ApplyButton);
      InitializeFont();
      InitializeMenu();
      InitializeButtons();
      // Loads only a path given on the command line; otherwise the editor starts with no store
      // loaded.
      if (_initinalStore != null)
        _client.Load(_initinalStore);
      MessageBox.Show("Trial version.", ApplicationInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
      // Runs after the trial notice has been dismissed.
      CheckTrialExpired();
    }

    private void InitializeInputPanel()
    {
      InputPanel = new InputPanel();
      InputPanel.EnabledChanged += InputPanel_EnabledChanged;
      // Focusing the content box shows the input panel; the three buttons hide it.
      var infos = new[] 
        {
          new InputPanelInfo(EntryContentTextBox, InputPanelAction.Show), 
          new InputPanelInfo(GenerateTestStoreButton, InputPanelAction.Hide), 
          new InputPanelInfo(TestButton, InputPanelAction.Hide), 
          new InputPanelInfo(ApplyButton, InputPanelAction.Hide), 
        };
      _inputPanelTool = new InputPanelHelper(infos);
    }

    private void InitializeFont()
    {
      // Leaves the designer fonts in place when no font is configured or when this form is
      // excluded by name.
      if (Client.Font == null || Client.FontExclude("MainForm")) return;
      CategoryComboBox.Font = Client.Font;
      EntryNameComboBox.Font = Client.Font;
      EntryContentTextBox.Font = Client.Font;
    }

    private void InitializeMenu()
    {
      // The Backup item is kept only when a backup directory exists; otherwise it is removed from
      // the File menu and the field is nulled, which is why MenuItemStore_Popup checks it for
      // null.
      if (_client.HasBackupDirectory) return;
      MenuItemStore.MenuItems.Remove(MenuItemBackup);
      MenuItemBackup = null;
    }

    private void InitializeButtons()
    {
      // The debug and test store buttons are shown only when the matching Client flags are set.
      TestButton.Visible = Client.DebugMsgBox;
      GenerateTestStoreButton.Visible = Client.DebugTestStore;
    }

    #endregion

    #region /// Component Designer ///

    /// <summary>
    /// Positions and sizes set here are initial values; ResizeAndMoveControls rearranges the
    /// controls right after construction and on every later resize.
    /// </summary>
    private void InitializeComponent()
    {
      MainMenu = new MainMenu();
      MenuItemStore = new MenuItem();
      MenuItemNew = new MenuItem();
      MenuItemLoad = new MenuItem();
      MenuItemSave = new MenuItem();
      MenuItemBackup = new MenuItem();
      MenuItemSeparator6 = new MenuItem();
      MenuItemStoreInformation = new MenuItem();
      MenuItemSeperator1 = new MenuItem();
      MenuItemExit = new MenuItem();
      MenuItemEdit = new MenuItem();
      MenuItemEditCategories = new MenuItem();
      MenuItemEditEntry = new MenuItem();
      MenuItemSeperator5 = new MenuItem();
      MenuItemEditSearch = new MenuItem();
      MenuItemSeparator2 = new MenuItem();
      MenuItemEditCut = new MenuItem();
      MenuItemEditCopy = new MenuItem();
      MenuItemEditPaste = new MenuItem();
      MenuItemSeperator3 = new MenuItem();
      MenuItemEditSelectAll = new MenuItem();
      MenuItemTools = new MenuItem();
      MenuItemView = new MenuItem();
      MenuItemWrap = new MenuItem();
      MenuItemHelp = new MenuItem();
      MenuItemHelpContents = new MenuItem();
      MenuItemSeperator4 = new MenuItem();
      MenuItemAbout = new MenuItem();
      GenerateTestStoreButton = new Button();
      CategoryComboBox = new ComboBox();
      EntryContentTextBox = new TextBox();
      EntryNameComboBox = new ComboBox();
      ApplyButton = new Button();
      TestButton = new Button();
      // 
      // MainMenu
      // 
      MainMenu.MenuItems.Add(MenuItemStore);
      MainMenu.MenuItems.Add(MenuItemEdit);
      MainMenu.MenuItems.Add(MenuItemTools);
      MainMenu.MenuItems.Add(MenuItemHelp);
      // 
      // MenuItemStore
      // 
      MenuItemStore.MenuItems.Add(MenuItemNew);
      MenuItemStore.MenuItems.Add(MenuItemLoad);
      MenuItemStore.MenuItems.Add(MenuItemSave);
      MenuItemStore.MenuItems.Add(MenuItemBackup);
      MenuItemStore.MenuItems.Add(MenuItemSeparator6);
      MenuItemStore.MenuItems.Add(MenuItemStoreInformation);
      MenuItemStore.MenuItems.Add(MenuItemSeperator1);
      MenuItemStore.MenuItems.Add(MenuItemExit);
      MenuItemStore.Text = "&File";
      MenuItemStore.Popup += MenuItemStore_Popup;
      // 
      // MenuItemNew
      // 
      MenuItemNew.Text = "&New...";
      MenuItemNew.Click += MenuItemNew_Click;
      // 
      // MenuItemLoad
      // 
      MenuItemLoad.Text = "&Load...";
      MenuItemLoad.Click += MenuItemLoad_Click;
      // 
      // MenuItemSave
      // 
      MenuItemSave.Text = "&Save";
      MenuItemSave.Click += MenuItemSave_Click;
      // 
      // MenuItemBackup
      // 
      MenuItemBackup.Enabled = false;
      MenuItemBackup.Text = "&Backup...";
      MenuItemBackup.Click += MenuItemBackup_Click;
      // 
      // MenuItemSeparator6
      // 
      MenuItemSeparator6.Text = "-";
      // 
      // MenuItemStoreInformation
      // 
      MenuItemStoreInformation.Text = "Info...";
      MenuItemStoreInformation.Click += MenuItemStoreInformation_Click;
      // 
      // MenuItemSeperator1
      // 
      MenuItemSeperator1.Text = "-";
      // 
      // MenuItemExit
      // 
      MenuItemExit.Text = "&Exit";
      MenuItemExit.Click += MenuItemExit_Click;
      // 
      // MenuItemEdit
      // 
      MenuItemEdit.MenuItems.Add(MenuItemEditCategories);
      MenuItemEdit.MenuItems.Add(MenuItemEditEntry);
      MenuItemEdit.MenuItems.Add(MenuItemSeperator5);
      MenuItemEdit.MenuItems.Add(MenuItemEditSearch);
      MenuItemEdit.MenuItems.Add(MenuItemSeparator2);
      MenuItemEdit.MenuItems.Add(MenuItemEditCut);
      MenuItemEdit.MenuItems.Add(MenuItemEditCopy);
      MenuItemEdit.MenuItems.Add(MenuItemEditPaste);
      MenuItemEdit.MenuItems.Add(MenuItemSeperator3);
      MenuItemEdit.MenuItems.Add(MenuItemEditSelectAll);
      MenuItemEdit.Text = "&Edit";
      MenuItemEdit.Popup += MenuItemEdit_Popup;
      // 
      // MenuItemEditCategories
      // 
      MenuItemEditCategories.Text = "C&ategories...";
      MenuItemEditCategories.Click += MenuItemEditCategories_Click;
      // 
      // MenuItemEditEntry
      // 
      MenuItemEditEntry.Text = "&Entries...";
      MenuItemEditEntry.Click += MenuItemEditEntry_Click;
      // 
      // MenuItemSeperator5
      // 
      MenuItemSeperator5.Text = "-";
      // 
      // MenuItemEditSearch
      // 
      MenuItemEditSearch.Text = "&Search...";
      MenuItemEditSearch.Click += MenuItemEditSearch_Click;
      // 
      // MenuItemSeparator2
      // 
      MenuItemSeparator2.Text = "-";
      // 
      // MenuItemEditCut
      // 
      MenuItemEditCut.Text = "C&ut";
      MenuItemEditCut.Click += MenuItemEditCut_Click;
      // 
      // MenuItemEditCopy
      // 
      MenuItemEditCopy.Text = "&Copy";
      MenuItemEditCopy.Click += MenuItemEditCopy_Click;
      // 
      // MenuItemEditPaste
      // 
      MenuItemEditPaste.Text = "&Paste";
      MenuItemEditPaste.Click += MenuItemEditPaste_Click;
      // 
      // MenuItemSeperator3
      // 
      MenuItemSeperator3.Text = "-";
      // 
      // MenuItemEditSelectAll
      // 
      MenuItemEditSelectAll.Text = "&Select All";
      MenuItemEditSelectAll.Click += MenuItemEditSelectAll_Click;
      // 
      // MenuItemTools
      // 
      MenuItemTools.MenuItems.Add(MenuItemView);
      MenuItemTools.MenuItems.Add(MenuItemWrap);
      MenuItemTools.Text = "&Tools";
      MenuItemTools.Popup += MenuItemTools_Popup;
      // 
      // MenuItemView
      // 
      MenuItemView.Text = "&View";
      MenuItemView.Click += MenuItemView_Click;
      // 
      // MenuItemWrap
      // 
      MenuItemWrap.Text = "&Wrap";
      MenuItemWrap.Click += MenuItemWrap_Click;
      // 
      // MenuItemHelp
      // 
      MenuItemHelp.MenuItems.Add(MenuItemHelpContents);
      MenuItemHelp.MenuItems.Add(MenuItemSeperator4);
      MenuItemHelp.MenuItems.Add(MenuItemAbout);
      MenuItemHelp.Text = "&Help";
      // 
      // MenuItemHelpContents
      // 
      MenuItemHelpContents.Text = "Contents";
      MenuItemHelpContents.Click += MenuItemHelpContents_Click;
      // 
      // MenuItemSeperator4
      // 
      MenuItemSeperator4.Text = "-";
      // 
      // MenuItemAbout
      // 
      MenuItemAbout.Text = "&About";
      MenuItemAbout.Click += MenuItemAbout_Click;
      // 
      // GenerateTestStoreButton
      // 
      GenerateTestStoreButton.Location = new Point(4, 244);
      GenerateTestStoreButton.Size = new Size(76, 20);
      GenerateTestStoreButton.Text = "Test Store";
      GenerateTestStoreButton.Visible = false;
      GenerateTestStoreButton.Click += GenerateTestStoreButton_Click;
      // 
      // CategoryComboBox
      // 
      CategoryComboBox.Location = new Point(4, 4);
      CategoryComboBox.Size = new Size(232, 22);
      // 
      // EntryContentTextBox
      // 
      EntryContentTextBox.AcceptsReturn = true;
      EntryContentTextBox.AcceptsTab = true;
      EntryContentTextBox.Enabled = false;
      EntryContentTextBox.Location = new Point(4, 52);
      EntryContentTextBox.Multiline = true;
      EntryContentTextBox.ScrollBars = ScrollBars.Vertical;
      EntryContentTextBox.Size = new Size(232, 188);
      // 
      // EntryNameComboBox
      // 
      EntryNameComboBox.Location = new Point(4, 28);
      EntryNameComboBox.Size = new Size(232, 22);
      // 
      // ApplyButton
      // 
      ApplyButton.Enabled = false;
      ApplyButton.Location = new Point(162, 244);
      ApplyButton.Size = new Size(74, 20);
      ApplyButton.Text = "&Apply";
      ApplyButton.Click += ApplyButton_Click;
      // 
      // TestButton
      // 
      TestButton.Location = new Point(84, 244);
      TestButton.Size = new Size(74, 20);
      TestButton.Text = "Debug";
      TestButton.Visible = false;
      TestButton.Click += TestButton_Click;
      // 
      // Me
      // 
      ClientSize = new Size(240, 268);
      Controls.Add(CategoryComboBox);
      Controls.Add(EntryNameComboBox);
      Controls.Add(EntryContentTextBox);
      Controls.Add(GenerateTestStoreButton);
      Controls.Add(TestButton);
      Controls.Add(ApplyButton);
      Menu = MainMenu;
      Text = "PDAStore";
    }

    #endregion
    #region /// Resizing ///

    private void ResizeAndMoveControls()
    {
      // The first call registers all six controls; later calls reuse the same helper and only
      // relayout.
      if (_orientationHelper == null)
      {
        _orientationHelper = new OrientationHelper();
        _orientationHelper.Add(CategoryComboBox, 4, 4, 313, 22);
        _orientationHelper.Add(EntryNameComboBox, 4, 28, 313, 22);
        _orientationHelper.Add(EntryContentTextBox, 4, 52, 313, 112);
        _orientationHelper.Add(GenerateTestStoreButton, 4, 167, 76, 18);
        _orientationHelper.Add(TestButton, 86, 167, 74, 18);
        _orientationHelper.Add(ApplyButton, 243, 167, 74, 18);
      }
      _orientationHelper.ResizeAndMoveControls();
    }
    #endregion

    #region /// Controls Event Handler ///

    private void GenerateTestStoreButton_Click(object sender, EventArgs e)
    {
      Client.InfoMessageBox("Only available in debug builds.");
    }

    private void ApplyButton_Click(object sender, EventArgs e)
    {
      // Passes true to Client.SetEntry.
      _client.SetEntry(true);
    }
    #endregion

    #region /// Menu Event Handler ///

    private void MenuItemNew_Click(object sender, EventArgs e)
    {
      _client.New();
    }

    private void MenuItemLoad_Click(object sender, EventArgs e)
    {
      _client.Load();
    }
    
    private void MenuItemExit_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void MenuItemStoreInformation_Click(object sender, EventArgs e)
    {
      using (var form = new EditInformationForm(_client.Store))
        Dialog.Show(this, form);
    }

    private void MenuItemSave_Click(object sender, EventArgs e)
    {
      _client.Save();
    }

    private void MenuItemBackup_Click(object sender, EventArgs e)
    {
      _client.Backup();
    }
    
    private void MenuItemAbout_Click(object sender, EventArgs e)
    {
      using (var form = new AboutForm())
        Dialog.Show(this, form);
    }

    private void MenuItemHelpContents_Click(object sender, EventArgs e)
    {
      var help = new Zentevo.WindowsCE.Help("PDAStore.htm", "PDAStore.lnk");
      help.Open();
    }

    private void MenuItemEditCategories_Click(object sender, EventArgs e)
    {
      // Both selections are captured before the dialog opens; on OK the category chosen in the
      // dialog is selected with no entry, and on cancel the previous category and entry are
      // restored.
      var oldItem = (Item)CategoryComboBox.SelectedValue;
      var oldEntry = (Item)EntryNameComboBox.SelectedValue;
      using (var form = new EditCategoriesForm(_client.Store, oldItem))
        if (Dialog.Show(this, form) == DialogResult.OK)
          _client.Reset(form.SelectedCategoryItem, null);
        else
          _client.Reset(oldItem, oldEntry);
    }

    private void MenuItemEditEntry_Click(object sender, EventArgs e)
    {
      var oldItem = (Item)CategoryComboBox.SelectedValue;
      var oldEntry = (Item)EntryNameComboBox.SelectedValue;
      // On OK both the category and the entry come from the dialog; otherwise the previous pair is
      // restored.
      using (var form = new EditEntriesForm(_client.Store, oldItem, oldEntry))
        if (Dialog.Show(this, form) == DialogResult.OK)
          _client.Reset(form.SelectedCategoryItem, form.SelectedEntryItem);
        else
          _client.Reset(oldItem, oldEntry);
    }

    private void MenuItemEditSearch_Click(object sender, EventArgs e)
    {
      var oldItem = (Item)CategoryComboBox.SelectedValue;
      // Unlike the other edit dialogs, a cancelled search leaves the current selection untouched.
      using (var form = new SearchForm(_client.Store, oldItem))
        if (Dialog.Show(this, form) == DialogResult.OK)
          _client.Reset(form.SelectedCategoryItem, form.SelectedEntryItem);
    }

    private void MenuItemEditCut_Click(object sender, EventArgs e)
    {
      // Cut, copy and paste act only while the content box has focus, so they never touch the
      // combo box text.
      if (!EntryContentTextBox.Focused) return;
      TextClipboard.Put(EntryContentTextBox.SelectedText);
      // Replacing the selection with an empty string deletes the cut text.
      EntryContentTextBox.SelectedText = String.Empty;
      EntryContentTextBox.ScrollToCaret();
    }

    private void MenuItemEditCopy_Click(object sender, EventArgs e)
    {
      if (!EntryContentTextBox.Focused) return;
      TextClipboard.Put(EntryContentTextBox.SelectedText);
    }

    private void MenuItemEditPaste_Click(object sender, EventArgs e)
    {
      if (!EntryContentTextBox.Focused) return;
      EntryContentTextBox.SelectedText = TextClipboard.Get();
      EntryContentTextBox.ScrollToCaret();
    }

    private void MenuItemEditSelectAll_Click(object sender, EventArgs e)
    {
      // Select All does not check focus, unlike cut, copy and paste.
      EntryContentTextBox.SelectionStart = 0;
      EntryContentTextBox.SelectionLength = EntryContentTextBox.Text.Length;
    }

    private void MenuItemView_Click(object sender, EventArgs e)
    {
      var categoryItem = (Item)CategoryComboBox.SelectedValue;
      var entryItem = (Item)EntryNameComboBox.SelectedValue;
      // A dash stands in for a missing category or entry, e.g. "Category: -" when nothing is
      // selected.
      var s = String.Format("Category: {0}\n\nEntry Name: {1}", categoryItem == null ? "-" : categoryItem.Name, entryItem == null ? "-" : entryItem.Name);
      MessageBox.Show(s, ApplicationInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);

    }

    private void MenuItemWrap_Click(object sender, EventArgs e)
    {
      // Wrap and scroll bars are flipped together: with wrap on and a vertical bar, one click
      // turns wrap off and shows both bars, and the next click restores the pair.
      EntryContentTextBox.WordWrap = !EntryContentTextBox.WordWrap;
      EntryContentTextBox.ScrollBars = EntryContentTextBox.ScrollBars == ScrollBars.Vertical ? ScrollBars.Both : ScrollBars.Vertical;
    }
    #endregion

    #region /// Button Event Handler ///

    private void TestButton_Click(object sender, EventArgs e)
    {
      Client.DebugMessageBoxStyles();
    }
    #endregion

    #region /// Menu Popup Event Handler ///

    private void MenuItemStore_Popup(object sender, EventArgs e)
    {
      CheckTrialExpired();
      // Save is offered only for a loaded store with unsaved changes.
      MenuItemSave.Enabled = _client.Store.Loaded && _client.Dirty;
      MenuItemLoad.Enabled = true;
      MenuItemStoreInformation.Enabled = _client.Store.Loaded;
      // Null once InitializeMenu has removed the Backup item.
      if (MenuItemBackup != null)
        MenuItemBackup.Enabled = _client.CanBackup;
    }

    private void MenuItemEdit_Popup(object sender, EventArgs e)
    {
      CheckTrialExpired();
      var isLoaded = _client.Store.Loaded;
      // The structure editors and Search are blocked while the Apply button is enabled; Entries
      // also needs at least one category, and Search needs at least one category and one entry.
      MenuItemEditCategories.Enabled = isLoaded && !ApplyButton.Enabled;
      MenuItemEditEntry.Enabled = isLoaded && !ApplyButton.Enabled && _client.Store.CategoryTable.Rows.Count > 0;
      MenuItemEditSearch.Enabled = isLoaded && !ApplyButton.Enabled && _client.Store.CategoryTable.Rows.Count > 0 && _client.Store.EntryTable.Rows.Count > 0;
      MenuItemEditCut.Enabled = isLoaded && EntryContentTextBox.Focused && EntryContentTextBox.Text.Length > 0;
      // Copy and Select All share Cut's condition: a loaded store, a focused content box and
      // non-empty text.
      MenuItemEditCopy.Enabled = MenuItemEditCut.Enabled;
      MenuItemEditPaste.Enabled = isLoaded && EntryContentTextBox.Focused && TextClipboard.IsText();
      MenuItemEditSelectAll.Enabled = MenuItemEditCut.Enabled;
    }
    #endregion

    private void InputPanel_EnabledChanged(object sender, EventArgs e)
    {
      // Input panel changes are applied to the controls only in portrait orientation.
      if (FormUtility.Orientation == DisplayFormFactor.Portrait)
        _inputPanelTool.Apply(InputPanel.Enabled);
    }

    private void MenuItemTools_Popup(object sender, EventArgs e)
    {
      // View is enabled when either combo box has a selection; the handler prints a dash for
      // whichever is missing.
      MenuItemView.Enabled = CategoryComboBox.SelectedValue != null || EntryNameComboBox.SelectedValue != null;
      MenuItemWrap.Checked = EntryContentTextBox.WordWrap;
    }
  }
}

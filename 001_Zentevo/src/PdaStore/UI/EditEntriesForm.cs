/*
 * Lets the user add, rename, move and delete entries of one category, which is chosen in a combo
 * box; a second combo box picks the target category for moves. Initialize builds the controls and
 * menus, fills both combo boxes from the category table, and fills the list from the entry table
 * filtered by the selected category. It then selects the category and entry passed in. Changing
 * the category refills the entry list, and picking an entry copies its name into the text box that
 * Add and Rename read. Each action calls the matching Store method and, on success, rebinds the
 * list through FillEntryListBox.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.WindowsCE.Forms;

using Zentevo.PdaStore.Commons;
using Zentevo.PdaStore.Data;
using Zentevo.Windows.Forms;
using Zentevo.WindowsMobile.Forms;
using Zentevo.WindowsCE;
using Zentevo.WindowsCE.Forms;

namespace Zentevo.PdaStore.UI
{
	public class EditEntriesForm : System.Windows.Forms.Form, IDisposable
	{
		private readonly Store					_store;
		private readonly Zentevo.Windows.Forms.Item	_currentCategory;
		/// <summary>
		/// Entry to select in the list once it has been filled for _currentCategory.
		/// </summary>
		private readonly Zentevo.Windows.Forms.Item	_currentEntry;
		
		private Microsoft.WindowsCE.Forms.InputPanel	_inputPanel;
		private InputPanelHelper		_inputPanelTool;
		private EditMenu				_editMenu;
		private bool					_initialized;
		private OrientationHelper		_orientationHelper;
		
		private MainMenu				MainMenu;
		private MenuItem				MenuItemEntry;
		private ComboBox				CategoriesComboBox;
		private ComboBox				MoveToCategoriesComboBox;
		private TextBox					EntryNameTextBox;
		private ListBox					EntriesListBox;
		private MenuItem				MenuItemAdd;
		private MenuItem				MenuItemRename;
		private MenuItem				MenuItemMove;
		private MenuItem				MenuItemDelete;
		private MenuItem				MenuItemSeperator1;
		private MenuItem				MenuItemClose;
		
		public EditEntriesForm(Store store, Zentevo.Windows.Forms.Item currentCategory, Zentevo.Windows.Forms.Item currentEntry)
		{
			_store = store;
			_currentCategory = currentCategory;
			_currentEntry = currentEntry;
			
			// Building the controls is handed to InitializeTool through the Initialize delegate.
			new InitializeTool(new InitializeFunction(Initialize));
		}
		
		#region Properties
		/// <summary>
		/// These properties map each control's selected Item back to its DataRow through UiHelper;
		/// the menu handlers pass these rows to Store.
		/// </summary>
		public DataRow SelectedCategory
		{ get { return UiHelper.GetCategory(_store, (Zentevo.Windows.Forms.Item) this.CategoriesComboBox.SelectedValue); } }
		public DataRow SelectedMoveToCategory
		{ get { return UiHelper.GetCategory(_store, (Zentevo.Windows.Forms.Item) this.MoveToCategoriesComboBox.SelectedValue); } }
		public DataRow SelectedEntry
		{ get { return UiHelper.GetEntry(_store, (Zentevo.Windows.Forms.Item) this.EntriesListBox.SelectedValue); } }
		public Zentevo.Windows.Forms.Item SelectedCategoryItem
		{ get { return (Zentevo.Windows.Forms.Item) this.CategoriesComboBox.SelectedValue; } }
		public Zentevo.Windows.Forms.Item SelectedMoveToCategoryItem
		{ get { return (Zentevo.Windows.Forms.Item) this.MoveToCategoriesComboBox.SelectedValue; } }
		public Zentevo.Windows.Forms.Item SelectedEntryItem
		{ get { return (Zentevo.Windows.Forms.Item) this.EntriesListBox.SelectedValue; } }
		#endregion
		
		#region IDisposable implementation
		void IDisposable.Dispose()
		{
			base.Dispose();
		}
		#endregion
		
		#region Form overrides
		/// <summary>
		/// Disables the input panel if it exists and lays the controls out again only after
		/// Initialize has built them.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if (_inputPanel != null)
				_inputPanel.Enabled = false;
			
			if (_initialized)
				ResizeAndMoveControls();
			
			base.OnResize(e);
		}
		
		protected override void Dispose(bool disposing)
		{
			// The handler is unhooked before the panel is disposed.
			_inputPanel.EnabledChanged -= new EventHandler(InputPanel_EnabledChanged);
			_inputPanel.Dispose();
			_editMenu.Dispose();
			
			base.Dispose(disposing);
		}
		#endregion


		#region Message boxes
		private static void EntryAlreadyExistsMsgBox(string name)
		{
			MessageBox.Show(
				string.Format("Entry \"{0}\" already exists!", name), "Error",
				MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1
			);
		}
		#endregion
		
		#region Initialization
		/// <summary>
		/// The combo boxes and the list are filled before their SelectedIndexChanged handlers are
		/// attached. The categories combo box must be filled before FillEntryListBox, which reads
		/// its selected value.
		/// </summary>
		private void Initialize()
		{
			_editMenu = new EditMenu(this);
			
			InitializeComponent();
			
			_initialized = true;
			
			ResizeAndMoveControls();
			InitializeFont();
			
			this.MainMenu.MenuItems.Clear();
			this.MainMenu.MenuItems.Add(MenuItemEntry);
			this.MainMenu.MenuItems.Add(_editMenu.MenuItem);
			this.MainMenu.MenuItems.Add(MenuItemClose);

			InitializeInputPanel();
			FillCategoryComboBox();
			FillMoveToCategoryComboBox();
			FillEntryListBox();
			FillEntryNameTextBox();
			
			this.CategoriesComboBox.SelectedIndexChanged += new EventHandler(CategoriesComboBox_SelectedIndexChanged);
			this.EntriesListBox.SelectedIndexChanged += new EventHandler(EntriesListBox_SelectedIndexChanged);
			
			// Selecting the category after the handlers are attached lets a change refill the
			// entry list for that category before the entry is selected; the move-to combo box is
			// given null.
			Zentevo.Windows.Forms.Item.SelectItem(CategoriesComboBox,_currentCategory);
			Zentevo.Windows.Forms.Item.SelectItem(MoveToCategoriesComboBox, null);
			Zentevo.Windows.Forms.Item.SelectItem(EntriesListBox, _currentEntry);
			
			Zentevo.WindowsMobile.Forms.InputPanel.Show();
		}
		
		private void InitializeFont()
		{
			// Keeps the default fonts when no client font is set or this form is excluded by name.
			if (Client.Font == null || Client.FontExclude("EditEntriesForm"))
				return;
			
			this.CategoriesComboBox.Font = Client.Font;
			this.MoveToCategoriesComboBox.Font = Client.Font;
			this.EntryNameTextBox.Font = Client.Font;
			this.EntriesListBox.Font = Client.Font;
		}
		
		private void InitializeInputPanel()
		{
			_inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			_inputPanel.EnabledChanged += new EventHandler(InputPanel_EnabledChanged);

			InputPanelInfo[] infos = new InputPanelInfo[] {
				new InputPanelInfo(this.EntriesListBox, InputPanelAction.Show),
			};
			
			_inputPanelTool = new InputPanelHelper(infos);
		}
		#endregion
		
		private void FillCategoryComboBox()
		{
			FillCategoryComboBox(this.CategoriesComboBox, true);
		}
		
		private void FillMoveToCategoryComboBox()
		{
			FillCategoryComboBox(this.MoveToCategoriesComboBox, false);
		}
		
		/// <summary>
		/// Binds a combo box to every category row sorted by name; the mandatory flag passed to
		/// GetItems is true for the categories combo box and false for the move-to combo box.
		/// </summary>
		private void FillCategoryComboBox(ComboBox comboBox, bool mandatory)
		{
			comboBox.Visible = false;
			comboBox.DataSource = Zentevo.Windows.Forms.Item.GetItems(_store.CategoryTable.Select(string.Empty, "Name ASC"), mandatory);
			comboBox.DisplayMember = "Name";
			comboBox.Visible = true;
		}
		
		private void FillEntryListBox()
		{
			FillEntryListBox(null);
		}
		
		private void FillEntryListBox(Zentevo.Windows.Forms.Item currentEntry)
		{
			// Needs an item selected in the categories combo box. For a category with Id 7 the
			// filter reads "CategoryID=7", so only that category's entries are listed, sorted by
			// name.
			string	filter = string.Format("{0}={1}", "CategoryID", ((Zentevo.Windows.Forms.Item)this.CategoriesComboBox.SelectedValue).Id);
			
			this.EntriesListBox.Visible = false;
			this.EntriesListBox.DataSource = Zentevo.Windows.Forms.Item.GetItems(_store.EntryTable.Select(filter, "Name ASC"));
			this.EntriesListBox.DisplayMember = "Name";
			this.EntriesListBox.Visible = true;
			
			// A null item clears the selection and the name box; any other item is selected again.
			if (currentEntry != null)
				Zentevo.Windows.Forms.Item.SelectItem(EntriesListBox, currentEntry);
			else
			{
				this.EntriesListBox.SelectedIndex = -1;
				this.EntryNameTextBox.Text = string.Empty;
			}
		}
		
		private void FillEntryNameTextBox()
		{
			// With no entry selected the box is emptied; otherwise it takes the entry's name, puts
			// the caret at the end and gets focus.
			if (this.SelectedEntryItem == null)
				this.EntryNameTextBox.Text = string.Empty;
			else
			{
				this.EntryNameTextBox.Text = this.SelectedEntryItem.Name;
				this.EntryNameTextBox.Select(this.EntryNameTextBox.Text.Length, 0);
				this.EntryNameTextBox.Focus();
			}
		}

		#region Layout
		private void InitializeComponent()
		{
			this.MainMenu = new MainMenu();
			this.MenuItemEntry = new MenuItem();
			this.MenuItemAdd = new MenuItem();
			this.MenuItemRename = new MenuItem();
			this.MenuItemSeperator1 = new MenuItem();
			this.MenuItemMove = new MenuItem();
			this.MenuItemDelete = new MenuItem();
			this.MenuItemClose = new MenuItem();
			this.CategoriesComboBox = new ComboBox();
			this.EntryNameTextBox = new TextBox();
			this.EntriesListBox = new ListBox();
			this.MoveToCategoriesComboBox = new System.Windows.Forms.ComboBox();
		
			// 
			// MainMenu
			// 
			this.MainMenu.MenuItems.Add(MenuItemEntry);
			this.MainMenu.MenuItems.Add(MenuItemClose);
			// 
			// MenuItemEntry
			// 
			this.MenuItemEntry.MenuItems.Add(MenuItemAdd);
			this.MenuItemEntry.MenuItems.Add(MenuItemRename);
			this.MenuItemEntry.MenuItems.Add(MenuItemSeperator1);
			this.MenuItemEntry.MenuItems.Add(MenuItemMove);
			this.MenuItemEntry.MenuItems.Add(MenuItemDelete);
			this.MenuItemEntry.Text = "Entry";
			this.MenuItemEntry.Popup +=new EventHandler(MenuItemEntry_Popup);
			// 
			// MenuItemAdd
			// 
			this.MenuItemAdd.Text = "&Add";
			this.MenuItemAdd.Click +=new EventHandler(MenuItemAdd_Click);
			// 
			// MenuItemRename
			// 
			this.MenuItemRename.Text = "&Rename";
			this.MenuItemRename.Click +=new EventHandler(MenuItemRename_Click);
			// 
			// MenuItemSeperator1
			// 
			this.MenuItemSeperator1.Text = "-";
			// 
			// MenuItemMove
			// 
			this.MenuItemMove.Text = "&Move";
			this.MenuItemMove.Click +=new EventHandler(MenuItemMove_Click);
			// 
			// MenuItemDelete
			// 
			this.MenuItemDelete.Text = "&Delete";
			this.MenuItemDelete.Click +=new EventHandler(MenuItemDelete_Click);
			// 
			// MenuItemClose
			// 
			this.MenuItemClose.Text = "&Close";
			this.MenuItemClose.Click +=new EventHandler(MenuItemClose_Click);
			// 
			// CategoriesComboBox
			// 
			this.CategoriesComboBox.Location = new Point(4, 4);
			this.CategoriesComboBox.Size = new Size(232, 22);
			// 
			// EntryNameTextBox
			// 
			this.EntryNameTextBox.Location = new Point(4, 52);
			this.EntryNameTextBox.Size = new Size(232, 21);
			// 
			// EntriesListBox
			// 
			this.EntriesListBox.Location = new Point(4, 76);
			this.EntriesListBox.Size = new Size(232, 170);
			// 
			// MoveToCategoriesComboBox
			// 
			this.MoveToCategoriesComboBox.Location = new Point(4, 28);
			this.MoveToCategoriesComboBox.Size = new Size(232, 22);
			// 
			// EditEntriesForm
			// 
			this.ClientSize = new Size(240, 268);
			this.Controls.Add(this.MoveToCategoriesComboBox);
			this.Controls.Add(this.EntriesListBox);
			this.Controls.Add(this.EntryNameTextBox);
			this.Controls.Add(this.CategoriesComboBox);
			this.Menu = MainMenu;
			this.Text = "Edit Entries";
			this.Closed +=new EventHandler(EditEntriesForm_Closed);
		}
		
		/// <summary>
		/// Created once with each control's position and size; the move-to combo box sits between
		/// the categories combo box and the name box.
		/// </summary>
		private void ResizeAndMoveControls()
		{
			if (_orientationHelper == null)
			{
				_orientationHelper = new OrientationHelper();
				_orientationHelper.Add(this.CategoriesComboBox, 4, 4, 313, 22);
				_orientationHelper.Add(this.MoveToCategoriesComboBox, 4, 28, 313, 22);
				_orientationHelper.Add(this.EntryNameTextBox, 4, 52, 313, 21);
				_orientationHelper.Add(this.EntriesListBox, 4, 76, 313, 100);
			}
			
			_orientationHelper.ResizeAndMoveControls();
		}
		#endregion
		
		
		private void CategoriesComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The list is refilled with nothing selected first, so the name box is cleared
			// afterwards.
			FillEntryListBox();
			FillEntryNameTextBox();
		}
		
		private void EntriesListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			FillEntryNameTextBox();
		}
		
		private void EditEntriesForm_Closed(object sender, EventArgs e)
		{
			Zentevo.WindowsMobile.Forms.InputPanel.Hide();
		}
		
		private void MenuItemEntry_Popup(object sender, EventArgs e)
		{
			// Move is enabled only when an entry is selected, both categories are chosen and they
			// have different names. Add, Rename and Delete stay enabled whatever is selected.
			this.MenuItemMove.Enabled = ((this.SelectedEntryItem != null) && (this.SelectedCategoryItem != null) && (this.SelectedMoveToCategoryItem != null) && (this.SelectedCategoryItem.Name != this.SelectedMoveToCategoryItem.Name));
		}
		
		private void MenuItemAdd_Click(object sender, EventArgs e)
		{
			// AddEntry returns null when it rejects the entry; otherwise the new entry is found by
			// name within the selected category so the rebuilt list selects it.
			if (_store.AddEntry(this.EntryNameTextBox.Text, SelectedCategory) != null)
			{
				Zentevo.Windows.Forms.Item item = UiHelper.GetEntryByName(_store, this.SelectedCategoryItem, this.EntryNameTextBox.Text);
				FillEntryListBox(item);
			}
			else
				EntryAlreadyExistsMsgBox(this.EntryNameTextBox.Text);
		}
		
		private void MenuItemRename_Click(object sender, EventArgs e)
		{
			// Captured before the rename because refilling replaces the list's data source; it is
			// used to select the renamed entry again.
			Zentevo.Windows.Forms.Item item = this.SelectedEntryItem;
			
			if (_store.RenameEntry(SelectedEntry, SelectedCategory, this.EntryNameTextBox.Text))
				FillEntryListBox(item);
			else
				EntryAlreadyExistsMsgBox(this.EntryNameTextBox.Text);
		}
		
		private void MenuItemMove_Click(object sender, EventArgs e)
		{
			// After a successful move the entry no longer belongs to the listed category, so the
			// list is refilled with nothing selected.
			if (_store.MoveEntry(SelectedEntry, SelectedCategory, SelectedMoveToCategory))
				FillEntryListBox();
			else
			{
				// The error message names the entry, its source category and the target category.
				string msg = string.Format("Can't move \"{0}\" from \"{1}\" to \"{2}\"!", this.SelectedEntryItem.Name, this.SelectedCategoryItem.Name, this.SelectedMoveToCategoryItem.Name);
				
				MessageBox.Show(
					msg, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1
				);
			}
		}
		
		private void MenuItemDelete_Click(object sender, EventArgs e)
		{
			// Asks for confirmation; only Yes deletes the entry and refills the list with nothing
			// selected.
			DialogResult result = MessageBox.Show(
				"Really delete this entry?", "Delete",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1
			);
			
			if (result == DialogResult.Yes)
			{
				_store.DeleteEntry(SelectedEntry);
				FillEntryListBox();
			}
		}
		
		private void MenuItemClose_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			Close();
		}
		
		private void InputPanel_EnabledChanged(object sender, EventArgs e)
		{
			// The state is passed to the helper only when FormUtility reports the Direct form
			// factor.
			if (FormUtility.Orientation == DisplayFormFactor.Direct)
				_inputPanelTool.Apply(_inputPanel.Enabled);
		}
	}
}

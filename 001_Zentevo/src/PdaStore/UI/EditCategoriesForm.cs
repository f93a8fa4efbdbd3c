/*
 * Lets the user add, rename and delete rows of the store's category table through a list box of
 * category names and a text box above it. Initialize builds the controls and menus, binds the list
 * to the table sorted by name, and selects the category passed in. Picking a list row copies its
 * name into the text box, which the Add and Rename actions read. Each menu action calls the
 * matching Store method and, on success, rebinds the list through FillCategoryListBox; otherwise
 * it shows an error box. Resizing lays the controls out again through an OrientationHelper, and
 * the soft input panel's enabled state is passed to an InputPanelHelper.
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
	public class EditCategoriesForm : System.Windows.Forms.Form, IDisposable
	{
		/// <summary>
		/// Store whose CategoryTable feeds the list and which performs every add, rename and
		/// delete.
		/// </summary>
		private readonly Store				_store;
		/// <summary>
		/// Item to select in the list once Initialize has filled it.
		/// </summary>
		private readonly Zentevo.Windows.Forms.Item	_currentCategory;
		
		private Microsoft.WindowsCE.Forms.InputPanel	_inputPanel;
		private InputPanelHelper		_inputPanelTool;
		private EditMenu				_editMenu;
		/// <summary>
		/// Set in Initialize right after InitializeComponent; OnResize uses it to skip layout while
		/// the controls do not exist yet.
		/// </summary>
		private bool					_initialized;
		private OrientationHelper		_orientationHelper;
		
		private TextBox					CategoryNameTextBox;
		private MainMenu				MainMenu;
		private MenuItem				MenuItemEditCategory;
		private MenuItem				MenuItemAdd;
		private MenuItem				MenuItemRename;
		private MenuItem				MenuItemDelete;
		private MenuItem				MenuItemSeperator1;
		private MenuItem				MenuItemClose;
		private ListBox					CategoriesListBox;
		
		public EditCategoriesForm(Store store, Zentevo.Windows.Forms.Item currentCategory)
		{
			_store = store;
			_currentCategory = currentCategory;
		
			// Building the controls is handed to InitializeTool through the Initialize delegate;
			// no control is touched here.
			new InitializeTool(new InitializeFunction(Initialize));
		}
		
		#region Properties
		/// <summary>
		/// Maps the list's selected Item back to its DataRow through UiHelper; the Rename and
		/// Delete handlers pass this row to Store.
		/// </summary>
		public DataRow SelectedCategory
		{ get { return UiHelper.GetCategory(_store, (Zentevo.Windows.Forms.Item) this.CategoriesListBox.SelectedValue); } }
		public Zentevo.Windows.Forms.Item SelectedCategoryItem
		{ get { return (Zentevo.Windows.Forms.Item) this.CategoriesListBox.SelectedValue; } }
		#endregion
		
		#region IDisposable implementation
		void IDisposable.Dispose()
		{
			base.Dispose();
		}
		#endregion
		
		#region Form overrides
		/// <summary>
		/// Disables the input panel if it has been created, then lays the controls out again, but
		/// only once Initialize has built them.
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
			// The handler is unhooked before the panel is disposed, so the panel's event no longer
			// refers to this form.
			_inputPanel.EnabledChanged -= new EventHandler(InputPanel_EnabledChanged);
			_inputPanel.Dispose();
			_editMenu.Dispose();

			base.Dispose(disposing);
		}
		#endregion
		
		private static void CategoryAlreadyExistsMsgBox(string name)
		{
			MessageBox.Show(
				string.Format("Category \"{0}\" already exists!", name), "Error",
				MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1
			);
		}
		
		private static void CategoryAlreadyUsedMsgBox(string name)
		{
			MessageBox.Show(
				string.Format("Category \"{0}\" already used!", name), "Error",
				MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1
			);
		}

		#region Initialization
		/// <summary>
		/// Order matters: _initialized must be true before the first layout so later resizes also
		/// lay out the controls, and the list is filled before its SelectedIndexChanged handler is
		/// attached so the initial fill, which clears the selection, does not run it.
		/// </summary>
		private void Initialize()
		{
			_editMenu = new EditMenu(this);

			InitializeComponent();
			
			_initialized = true;
			
			ResizeAndMoveControls();
			InitializeFont();
			
			// The menu is rebuilt so the shared edit menu sits between Category and Close.
			this.MainMenu.MenuItems.Clear();
			this.MainMenu.MenuItems.Add(MenuItemEditCategory);
			this.MainMenu.MenuItems.Add(_editMenu.MenuItem);
			this.MainMenu.MenuItems.Add(MenuItemClose);

			InitializeInputPanel();
			FillCategoryListBox();
			
			this.CategoriesListBox.SelectedIndexChanged += new EventHandler(CategoriesListBox_SelectedIndexChanged);
			
			// This runs after the handler is attached, so a selection change made here copies the
			// category name into the text box.
			Zentevo.Windows.Forms.Item.SelectItem(CategoriesListBox, _currentCategory);
			
			Zentevo.WindowsMobile.Forms.InputPanel.Show();
			this.CategoryNameTextBox.Focus();
		}
		
		private void InitializeFont()
		{
			// Keeps the default fonts when no client font is set or this form is excluded by name.
			if (Client.Font == null || Client.FontExclude("EditCategoriesForm"))
				return;
			
			this.CategoryNameTextBox.Font = Client.Font;
			this.CategoriesListBox.Font = Client.Font;
		}

		private void InitializeInputPanel()
		{
			_inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			_inputPanel.EnabledChanged += new EventHandler(InputPanel_EnabledChanged);

			InputPanelInfo[] infos = new InputPanelInfo[] {
				new InputPanelInfo(this.CategoriesListBox, InputPanelAction.Show),
			};
			
			_inputPanelTool = new InputPanelHelper(infos);
		}
		#endregion
		
		private void FillCategoryListBox()
		{
			FillCategoryListBox(null);
		}
		
		/// <summary>
		/// Rebinds the list to every category row sorted by name, because an empty filter selects
		/// all rows. A null item clears the selection and the text box; any other item is selected
		/// again.
		/// </summary>
		private void FillCategoryListBox(Zentevo.Windows.Forms.Item currentCategory)
		{
			// The list is hidden while its data source and display member are swapped, then shown
			// again.
			this.CategoriesListBox.Visible = false;
			this.CategoriesListBox.DataSource = Zentevo.Windows.Forms.Item.GetItems(_store.CategoryTable.Select(string.Empty, "Name ASC"));
			this.CategoriesListBox.DisplayMember = "Name";
			this.CategoriesListBox.Visible = true;
			
			if (currentCategory != null)
				Zentevo.Windows.Forms.Item.SelectItem(this.CategoriesListBox, currentCategory);
			else
			{
				this.CategoriesListBox.SelectedIndex = -1;
				this.CategoryNameTextBox.Text = string.Empty;
			}
		}

		#region Layout
		private void InitializeComponent()
		{
			this.CategoriesListBox = new ListBox();
			this.CategoryNameTextBox = new TextBox();
			this.MainMenu = new MainMenu();
			this.MenuItemEditCategory = new MenuItem();
			this.MenuItemAdd = new MenuItem();
			this.MenuItemRename  = new MenuItem();
			this.MenuItemSeperator1 = new MenuItem();
			this.MenuItemDelete = new MenuItem();
			this.MenuItemClose = new MenuItem();
		
			// 
			// CategoriesListBox
			// 
			this.CategoriesListBox.Location = new Point(4, 28);
			this.CategoriesListBox.Size = new Size(232, 223);
			// 
			// CategoryNameTextBox
			// 
			this.CategoryNameTextBox.Location = new Point(4, 4);
			this.CategoryNameTextBox.Size = new Size(232, 20);
			// 
			// MainMenu
			// 
			this.MainMenu.MenuItems.Add(MenuItemEditCategory);
			this.MainMenu.MenuItems.Add(MenuItemClose);
			// 
			// MenuItemEditCategory
			// 
			this.MenuItemEditCategory.MenuItems.Add(MenuItemAdd);
			this.MenuItemEditCategory.MenuItems.Add(MenuItemRename);
			this.MenuItemEditCategory.MenuItems.Add(MenuItemSeperator1);
			this.MenuItemEditCategory.MenuItems.Add(MenuItemDelete);
			this.MenuItemEditCategory.Text = "&Category";
			this.MenuItemEditCategory.Popup +=new EventHandler(MenuItemEditCategory_Popup);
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
			// EditCategoriesForm
			// 
			this.ClientSize = new Size(238, 264);
			this.Controls.Add(this.CategoryNameTextBox);
			this.Controls.Add(this.CategoriesListBox);
			this.Menu = MainMenu;
			this.Text = "Edit Categories";
			this.Closed +=new EventHandler(EditCategoriesForm_Closed);
		}
		
		private void ResizeAndMoveControls()
		{
			// The helper is created once and given each control's position and size; every later
			// call only asks it to lay them out again.
			if (_orientationHelper == null)
			{
				_orientationHelper = new OrientationHelper();
				_orientationHelper.Add(this.CategoryNameTextBox, 4, 4, 313, 21);
				_orientationHelper.Add(this.CategoriesListBox, 4, 28, 313, 156);
			}
			
			_orientationHelper.ResizeAndMoveControls();
		}
		#endregion
		
		private void EditCategoriesForm_Closed(object sender, EventArgs e)
		{
			Zentevo.WindowsMobile.Forms.InputPanel.Hide();
		}
		
		private void CategoriesListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			DataRow category = this.SelectedCategory;
			
			if (category != null)
			{
				this.CategoryNameTextBox.Text = (string) category["Name"];
				// Puts the caret after the last character so typing extends the name.
				this.CategoryNameTextBox.Select(this.CategoryNameTextBox.Text.Length, 0);
				this.CategoryNameTextBox.Focus();
			}
		}
		
		private void MenuItemEditCategory_Popup(object sender, EventArgs e)
		{
			// Add needs a non-empty name; Rename and Delete need a selected category. Duplicate
			// names are not checked here but reported after Store rejects them.
			this.MenuItemAdd.Enabled  = (this.CategoryNameTextBox.Text != string.Empty);
			this.MenuItemRename.Enabled = (this.CategoriesListBox.SelectedValue != null);
			this.MenuItemDelete.Enabled = (this.CategoriesListBox.SelectedValue != null);
		}
		
		private void MenuItemAdd_Click(object sender, EventArgs e)
		{
			// AddCategory returns false when it rejects the name; on success the new row is looked
			// up by name so the rebuilt list can select it.
			if (_store.AddCategory(this.CategoryNameTextBox.Text))
			{
				Zentevo.Windows.Forms.Item item = UiHelper.GetCategoryByName(_store, this.CategoryNameTextBox.Text);
				FillCategoryListBox(item);
			}
			else
				CategoryAlreadyExistsMsgBox(this.CategoryNameTextBox.Text);
		}
		
		private void MenuItemRename_Click(object sender, EventArgs e)
		{
			// The Item is captured before the rename because refilling replaces the list's data
			// source; it is then used to select the renamed category again.
			Zentevo.Windows.Forms.Item item = this.SelectedCategoryItem;
			
			if (_store.RenameCategory(SelectedCategory, this.CategoryNameTextBox.Text))
				FillCategoryListBox(item);
			else
				CategoryAlreadyExistsMsgBox(this.CategoryNameTextBox.Text);
		}
		
		private void MenuItemDelete_Click(object sender, EventArgs e)
		{
			// A false result is reported as the category being in use; success rebinds the list
			// with nothing selected and an empty text box.
			if (_store.DeleteCategory(this.SelectedCategory))
				FillCategoryListBox();
			else
				CategoryAlreadyUsedMsgBox(this.SelectedCategoryItem.Name);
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

/*
 * A search dialog that lets the user pick a category, enter text, and list the store's entries
 * that match it. The category list is sorted by name, and search limits (minimum text length,
 * maximum hit count, banned characters and preview length) are read from the registry. Each hit
 * goes into a list view whose first two columns have zero width and hold the entry and category
 * IDs. Those hidden IDs are read back by the selection properties, the info labels, the View
 * command and the close handler to look rows up again in the Store. Layout is computed lazily and
 * redone on every resize once Initialize has run.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Zentevo.WindowsCE;
using Zentevo.WindowsCE.Forms;
using Zentevo.WindowsMobile.Forms;
using Zentevo.PdaStore.Commons;
using Zentevo.PdaStore.Data;
using Zentevo.WindowsCE.Win32;
using Microsoft.WindowsCE.Forms;
using Form = System.Windows.Forms.Form;
using InputPanel = Zentevo.WindowsMobile.Forms.InputPanel;
using Zentevo.Windows.Forms;

namespace Zentevo.PdaStore.UI {
    public class SearchForm : Form, IDisposable {
        #region Constructors and Destructor

        public SearchForm(Store store, Item currentCategory) {
            // _store and _currentCategory are set before the Initialize delegate is created,
            // because FillCategoryComboBox and Item.SelectItem read them.
            _store = store;
            _currentCategory = currentCategory;

            new InitializeTool(Initialize);
        }

        #endregion

        #region Properties

        public DataRow SelectedCategory {
            get { return UiHelper.GetCategory(_store, (Item) (CategoryComboBox.SelectedValue)); }
        }

        public DataRow SelectedEntry {
            get {
                // Returns null unless exactly one result is selected. Otherwise it reads the
                // hidden EntryID sub-item and fetches the row from the Store again.
                if (!HasSelectedResultItem) return null;

                int selectedEntryIndex = SearchResultListView.SelectedIndices[0];
                ListViewItem selectedListViewItem = SearchResultListView.Items[selectedEntryIndex];
                return _store.GetEntryById(Convert.ToInt32(selectedListViewItem.SubItems[0].Text));
            }
        }

        public Item SelectedCategoryItem {
            get { return (Item) (CategoryComboBox.SelectedValue); }
        }

        public Item SelectedEntryItem {
            get {
                DataRow row = SelectedEntry;
                return row != null ? new Item(row) : null;
            }
        }

        private bool HasSelectedResultItem {
            get { return SearchResultListView.SelectedIndices.Count == 1; }
        }

        private string InvalidCharacters {
            get {
                string result = string.Empty;
                // Collects each configured character that appears in the search text. For example,
                // with "\"<>*%" and the text "a*b%", the result is "*%". An empty result means the
                // text passed this check.
                foreach (char c in _invalidCharacters) if (SearchTextTextBox.Text.IndexOf(c) >= 0) result += c;

                return result;
            }
        }

        #endregion

        #region Private Functions

        void IDisposable.Dispose() {
            Dispose();
        }
        protected override void OnResize(EventArgs e) {
            // The soft input panel is turned off on each resize. Layout is skipped until
            // Initialize has set _initialized, so a resize raised while InitializeComponent sets
            // ClientSize does not touch the orientation helper before the controls exist.
            if (_inputPanel != null) _inputPanel.Enabled = false;
            if (_initialized) ResizeAndMoveControls();
            base.OnResize(e);
        }
        protected override void Dispose(bool disposing) {
            // The EnabledChanged handler is removed before the panel is disposed, so
            // InputPanel_EnabledChanged cannot run against a disposed form.
            _inputPanel.EnabledChanged -= InputPanel_EnabledChanged;
            _inputPanel.Dispose();
            _editMenu.Dispose();
            base.Dispose(disposing);
        }

        // TextBox and Label allow the '&' character, so escape it when user shows the text.
        // https://groups.google.com/forum/?fromgroups#!topic/microsoft.public.pocketpc.developer/cD7neCUR-8c%5B1-25%5D
        private static string EscapeUiText(string text) {
            // Doubling makes the ampersand show literally. For example, "Salt & Pepper" becomes
            // "Salt && Pepper".
            return text.Replace("&", "&&");
        }
        #region Initialize

        private void Initialize() {
            _editMenu = new EditMenu(this);

            InitializeComponent();
            // The flag is set before the first layout pass, so later OnResize calls also
            // reposition the controls.
            _initialized = true;

            ResizeAndMoveControls();

            InitializeFont();

            // InitializeComponent already added four menu items. The menu is rebuilt so the
            // EditMenu item sits between View and Options.
            MainMenu.MenuItems.Clear();
            MainMenu.MenuItems.Add(MenuItemSearch);
            MainMenu.MenuItems.Add(MenuItemView);
            MainMenu.MenuItems.Add(_editMenu.MenuItem);
            MainMenu.MenuItems.Add(MenuItemOptions);
            MainMenu.MenuItems.Add(MenuItemClose);

            InitializeInputPanel();
            InitializeFromRegistry();

            FillCategoryComboBox();
            // The category list must be filled before the incoming category can be selected in it.
            Item.SelectItem(CategoryComboBox, _currentCategory);

            InputPanel.Show();
        }
        private void InitializeInputPanel() {
            _inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
            _inputPanel.EnabledChanged += InputPanel_EnabledChanged;

            // In QVGA orientation, an open input panel shrinks the result list and hides both info
            // labels to make room.
            InputPanelInfo[] infoArray = {
                                             new InputPanelInfo(SearchResultListView, InputPanelAction.Resize),
                                             new InputPanelInfo(EntryInfoLabel, InputPanelAction.Hide),
                                             new InputPanelInfo(CategoryInfoLabel, InputPanelAction.Hide)
                                         };
            _inputPanelTool = new InputPanelHelper(infoArray);
        }
        private void InitializeFont() {
            if (Client.Font == null) return;
            if (Client.FontExclude("SearchForm")) return;

            CategoryComboBox.Font = Client.Font;
            SearchTextTextBox.Font = Client.Font;
            SearchResultListView.Font = Client.Font;
        }
        private void InitializeFromRegistry() {
            Registry registry = new Registry("PelviNor", "PDAStore");
            registry.Mode = RegistryMode.Read;
            registry.Section = "Init.Search";
            // The last argument of each Transfer call is the default used when the registry has no
            // value, for example 2 characters, 256 bytes or 99 hits.
            registry.Transfer("SearchTextLengthMin", ref _searchTextLengthMin, 2);
            registry.Transfer("ViewContentLengthMax", ref _viewContentLengthMax, 256);
            registry.Transfer("SearchResultMax", ref _searchResultMax, 99);
            registry.Transfer("InvalidCharacters", ref _invalidCharacters, "\"<>*%");
        }
        private void FillCategoryComboBox() {
            // The combo box is hidden while its data source and display member are replaced, then
            // shown again.
            CategoryComboBox.Visible = false;
            // All categories are listed, sorted by Name in ascending order.
            CategoryComboBox.DataSource = Item.GetItems(_store.CategoryTable.Select(string.Empty, "Name ASC"), false);
            CategoryComboBox.DisplayMember = "Name";
            CategoryComboBox.Visible = true;
        }

        #endregion

        #region InitializeComponent

        private void InitializeComponent() {
            MainMenu = new MainMenu();
            MenuItemSearch = new MenuItem();
            MenuItemView = new MenuItem();
            MenuItemOptions = new MenuItem();
            MenuItemOptionIgnoreCase = new MenuItem();
            MenuItemOptionSearchTitle = new MenuItem();
            MenuItemOptionSearchInContent = new MenuItem();
            MenuItemClose = new MenuItem();
            CategoryComboBox = new ComboBox();
            SearchTextTextBox = new TextBox();
            SearchTextLabel = new Label();
            SearchResultListView = new ListView();
            EntryIdColumnHeader = new ColumnHeader();
            CategoryIdColumnHeader = new ColumnHeader();
            EntryColumnHeader = new ColumnHeader();
            CategoryColumnHeader = new ColumnHeader();
            EntryInfoLabel = new Label();
            CategoryInfoLabel = new Label();

            // MainMenu
            MainMenu.MenuItems.Add(MenuItemSearch);
            MainMenu.MenuItems.Add(MenuItemView);
            MainMenu.MenuItems.Add(MenuItemOptions);
            MainMenu.MenuItems.Add(MenuItemClose);

            // MenuItemSearch
            MenuItemSearch.Text = "&Search";
            MenuItemSearch.Popup += MenuItemSearch_Popup;
            MenuItemSearch.Click += MenuItemSearch_Click;

            // MenuItemView
            MenuItemView.Text = "&View";
            MenuItemView.Popup += MenuItemView_Popup;
            MenuItemView.Click += MenuItemView_Click;

            // MenuItemOptions
            MenuItemOptions.MenuItems.Add(MenuItemOptionIgnoreCase);
            MenuItemOptions.MenuItems.Add(MenuItemOptionSearchTitle);
            MenuItemOptions.MenuItems.Add(MenuItemOptionSearchInContent);
            MenuItemOptions.Text = "&Options";

            // MenuItemOptionIgnoreCase
            MenuItemOptionIgnoreCase.Checked = true;
            MenuItemOptionIgnoreCase.Text = "&Ignore case";
            MenuItemOptionIgnoreCase.Click += MenuItemOptionIgnoreCase_Click;

            // MenuItemOptionSearchTitle
            MenuItemOptionSearchTitle.Checked = true;
            MenuItemOptionSearchTitle.Text = "Search in &Title";
            MenuItemOptionSearchTitle.Click += MenuItemOptionSearchTitle_Click;

            // MenuItemOptionSearchInContent
            MenuItemOptionSearchInContent.Checked = true;
            MenuItemOptionSearchInContent.Text = "Search in Content";
            MenuItemOptionSearchInContent.Click += MenuItemOptionSearchInContent_Click;

            // MenuItemClose
            MenuItemClose.Text = "&Close";
            MenuItemClose.Click += MenuItemClose_Click;

            // CategoryComboBox
            CategoryComboBox.Location = new Point(4, 4);
            CategoryComboBox.Size = new Size(232, 22);
            CategoryComboBox.SelectedIndexChanged += CategoryComboBox_SelectedIndexChanged;

            // SearchTextTextBox
            SearchTextTextBox.Location = new Point(80, 28);
            SearchTextTextBox.Size = new Size(156, 21);
            SearchTextTextBox.GotFocus += SearchTextTextBox_GotFocus;
            SearchTextTextBox.LostFocus += SearchTextTextBox_LostFocus;

            // SearchTextLabel
            SearchTextLabel.Location = new Point(4, 31);
            SearchTextLabel.Size = new Size(56, 20);
            SearchTextLabel.Text = "Search:";

            // SearchResultListView
            SearchResultListView.Columns.Add(EntryIdColumnHeader);
            SearchResultListView.Columns.Add(CategoryIdColumnHeader);
            SearchResultListView.Columns.Add(EntryColumnHeader);
            SearchResultListView.Columns.Add(CategoryColumnHeader);
            SearchResultListView.FullRowSelect = true;
            SearchResultListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            SearchResultListView.Location = new Point(4, 52);
            SearchResultListView.Size = new Size(232, 154);
            SearchResultListView.View = View.Details;
            SearchResultListView.SelectedIndexChanged += SearchResultListView_SelectedIndexChanged;

            // EntryIdColumnHeader
            EntryIdColumnHeader.Text = "EntryID";
            EntryIdColumnHeader.Width = 0;

            // CategoryIdColumnHeader
            CategoryIdColumnHeader.Text = "CategoryID";
            CategoryIdColumnHeader.Width = 0;

            // EntryColumnHeader
            EntryColumnHeader.Text = "Entry";
            EntryColumnHeader.Width = 120;

            // CategoryColumnHeader
            CategoryColumnHeader.Text = "Category";
            CategoryColumnHeader.Width = 80;

            // EntryInfoLabel
            EntryInfoLabel.Location = new Point(5, 213);
            EntryInfoLabel.Size = new Size(230, 28);
            EntryInfoLabel.Text = "-";

            // CategoryInfoLabel
            CategoryInfoLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
            CategoryInfoLabel.Location = new Point(5, 246);
            CategoryInfoLabel.Size = new Size(230, 20);
            CategoryInfoLabel.Text = "-";

            // SearchForm
            ClientSize = new Size(240, 268);
            Controls.Add(CategoryInfoLabel);
            Controls.Add(EntryInfoLabel);
            Controls.Add(SearchResultListView);
            Controls.Add(SearchTextLabel);
            Controls.Add(SearchTextTextBox);
            Controls.Add(CategoryComboBox);
            Menu = MainMenu;
            Text = "Search";
            Closed += SearchForm_Closed;
        }

        #endregion

        #region EventHandler

        #region SearchForm

        /// <summary>
        /// After the dialog closes, the combo box is switched to the selected hit's category.
        /// SelectedCategory and SelectedCategoryItem then report that entry's category instead of
        /// the one chosen for the search.
        /// </summary>
        private void SearchForm_Closed(object sender, EventArgs e) {
            InputPanel.Hide();

            if (SearchResultListView.SelectedIndices.Count == 1) {
                int selectedEntryIndex = SearchResultListView.SelectedIndices[0];
                ListViewItem selectedListViewItem = SearchResultListView.Items[selectedEntryIndex];
                // Sub-item 1 is the hidden CategoryID column filled in MenuItemSearch_Click.
                int categoryId = Convert.ToInt32(selectedListViewItem.SubItems[1].Text);

                Item.SelectItem(CategoryComboBox, new Item(_store.GetCategoryById(categoryId)));
            }
        }

        private bool CheckSearchString() {
            // Both checks return false and put focus back in the text box, so the user can correct
            // the text right away.
            if (SearchTextTextBox.Text.Length < _searchTextLengthMin) {
                MessageBox.Show(
                    string.Format("Search text length is too short. Minimum length is {0} characters!",
                                  _searchTextLengthMin), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
                SearchTextTextBox.Focus();
                return false;
            }

            if (InvalidCharacters != string.Empty) {
                MessageBox.Show(string.Format("Search text contains invalid character(s): \"{0}\"!", InvalidCharacters),
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                SearchTextTextBox.Focus();
                return false;
            }

            return true;
        }

        #endregion

        #region GUI Elements

        private void MenuItemClose_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void MenuItemSearch_Click(object sender, EventArgs e) {
            if (!CheckSearchString()) return;

            InputPanel.Hide();
            // The old hits are cleared before the search, so the list stays empty when the
            // too-many-results branch returns.
            SearchResultListView.Items.Clear();
            WaitCursor.Show();
            ArrayList rows = _store.Search(SelectedCategory, SearchTextTextBox.Text, MenuItemOptionIgnoreCase.Checked,
                                           MenuItemOptionSearchTitle.Checked, MenuItemOptionSearchInContent.Checked);
            WaitCursor.Hide();

            // For example, with the default limit of 99, a search that finds 150 rows shows an
            // error and lists nothing.
            if (rows.Count > _searchResultMax) {
                string message = string.Format("Found {0} items. Only {1} are allowed!", rows.Count, _searchResultMax);
                MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error,
                                MessageBoxDefaultButton.Button1);

                return;
            }

            foreach (DataRow row in rows) {
                // The column order must match the headers: EntryID, CategoryID, entry name,
                // category name. The first two columns are hidden and are parsed back by index
                // elsewhere.
                string[] data = {row["ID"].ToString(), row["CategoryID"].ToString(),
                            row["Name"].ToString(),
                            _store.GetCategoryById((int) row["CategoryID"])["Name"].ToString()};
                ListViewItem item = new ListViewItem(data);
                SearchResultListView.Items.Add(item);
            }

            string infoMessage;

            if (rows.Count == 0) infoMessage = "Nothing found.";
            else if (rows.Count == 1) infoMessage = "Found one entry.";
            else infoMessage = string.Format("Found {0} entries.", rows.Count);

            // The form is repainted so the new rows are visible behind the summary message box.
            Refresh();

            MessageBox.Show(infoMessage, "Search", MessageBoxButtons.OK, MessageBoxIcon.Information,
                            MessageBoxDefaultButton.Button1);
        }
        private void MenuItemSearch_Popup(object sender, EventArgs e) {
            // Searching is disabled when neither title nor content is selected as a search target.
            MenuItemSearch.Enabled = MenuItemOptionSearchTitle.Checked || MenuItemOptionSearchInContent.Checked;
        }

        private void MenuItemView_Click(object sender, EventArgs e) {
            if (!HasSelectedResultItem)
                MessageBox.Show("No item selected.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Error,
                                MessageBoxDefaultButton.Button1);
            else {
                int selectedEntryIndex = SearchResultListView.SelectedIndices[0];
                ListViewItem selectedListViewItem = SearchResultListView.Items[selectedEntryIndex];
                int entryId = Convert.ToInt32(selectedListViewItem.SubItems[0].Text);
                // The entry is looked up once for its name and again for its content.
                string entryName = (string) _store.GetEntryById(entryId)["Name"];

                byte[] bytes = (byte[]) _store.GetEntryById(entryId)["Content"];
                // The limit counts bytes, and the content is decoded as UTF-16, so the default of
                // 256 bytes shows at most 128 characters. For example, a 300-byte content shows
                // its first 128 characters followed by "...".
                int length = bytes.Length > _viewContentLengthMax ? _viewContentLengthMax : bytes.Length;
                string text = Encoding.Unicode.GetString(bytes, 0, length);
                if (bytes.Length > _viewContentLengthMax) text += "...";

                MessageBox.Show(text, entryName, MessageBoxButtons.OK, MessageBoxIcon.None,
                                MessageBoxDefaultButton.Button1);
            }
        }
        private void MenuItemView_Popup(object sender, EventArgs e) {
            MenuItemView.Enabled = HasSelectedResultItem;
        }

        private void CategoryComboBox_SelectedIndexChanged(object sender, EventArgs e) {
            // Changing the category moves the caret to the end of the search text. The focus
            // change shows the input panel through SearchTextTextBox_GotFocus.
            SearchTextTextBox.Focus();
            SearchTextTextBox.Select(SearchTextTextBox.Text.Length, 0);
        }

        private void SearchResultListView_SelectedIndexChanged(object sender, EventArgs e) {
            // When no single result is selected, both labels go back to the "-" placeholder.
            if (!HasSelectedResultItem) {
                EntryInfoLabel.Text = "-";
                CategoryInfoLabel.Text = "-";
            }
            else {
                int selectedEntryIndex = SearchResultListView.SelectedIndices[0];
                ListViewItem selectedListViewItem = SearchResultListView.Items[selectedEntryIndex];
                int entryId = Convert.ToInt32(selectedListViewItem.SubItems[0].Text);
                int categoryId = Convert.ToInt32(selectedListViewItem.SubItems[1].Text);

                // Entry and category names can contain '&', so they are escaped before being shown
                // in the labels.
                EntryInfoLabel.Text = EscapeUiText((string) _store.GetEntryById(entryId)["Name"]);
                CategoryInfoLabel.Text = EscapeUiText((string) _store.GetCategoryById(categoryId)["Name"]);
            }
        }
        private void SearchTextTextBox_GotFocus(object sender, EventArgs e) {
            InputPanel.Show();
        }
        private void SearchTextTextBox_LostFocus(object sender, EventArgs e) {
            InputPanel.Hide();
        }

        private void InputPanel_EnabledChanged(object sender, EventArgs e) {
            // The input panel changes layout only in the QVGA orientation. Other orientations
            // leave the controls where they are.
            if (FormUtility.Orientation != DisplayFormFactor.QVGA) return;

            _inputPanelTool.Apply(_inputPanel.Enabled);
        }

        private void MenuItemOptionIgnoreCase_Click(object sender, EventArgs e) {
            MenuItemOptionIgnoreCase.Checked = !MenuItemOptionIgnoreCase.Checked;
        }

        private void MenuItemOptionSearchTitle_Click(object sender, EventArgs e) {
            MenuItemOptionSearchTitle.Checked = !MenuItemOptionSearchTitle.Checked;
        }

        private void MenuItemOptionSearchInContent_Click(object sender, EventArgs e) {
            MenuItemOptionSearchInContent.Checked = !MenuItemOptionSearchInContent.Checked;
        }

        #endregion

        #endregion

        #region ResizeAndMoveControls

        private void ResizeAndMoveControls() {
            // The helper is created once, on the first call, with the VGA bounds of each control.
            // Later calls only reapply the layout for the current orientation.
            if (_orientationHelper == null) {
                _orientationHelper = new OrientationHelper();

                _orientationHelper.Add(CategoryComboBox, /*VGA*/4, /*VGA*/ 4, /*VGA*/313, /*VGA*/22);
                _orientationHelper.Add(SearchTextLabel, /*VGA*/4, /*VGA*/ 31, /*VGA*/56, /*VGA*/20);
                _orientationHelper.Add(SearchTextTextBox, /*VGA*/80, /*VGA*/ 28, /*VGA*/237, /*VGA*/21);
                _orientationHelper.Add(SearchResultListView, /*VGA*/4, /*VGA*/ 52, /*VGA*/313, /*VGA*/82);
                _orientationHelper.Add(EntryInfoLabel, /*VGA*/4, /*VGA*/ 137, /*VGA*/313, /*VGA*/28);
                _orientationHelper.Add(CategoryInfoLabel, /*VGA*/4, /*VGA*/ 165, /*VGA*/313, /*VGA*/20);
            }

            _orientationHelper.ResizeAndMoveControls();
        }

        #endregion

        #endregion

        #region Member

        /// <summary>
        /// _store supplies the category table, the search and the lookups by ID for the whole
        /// lifetime of the form.
        /// </summary>
        private readonly Store _store;
        /// <summary>
        /// _currentCategory is the category selected in the combo box when the form opens.
        /// </summary>
        private readonly Item _currentCategory;
        private EditMenu _editMenu;
        /// <summary>
        /// _invalidCharacters defaults to "\"&lt;&gt;*%" when the registry has no value.
        /// </summary>
        private string _invalidCharacters;
        /// <summary>
        /// _searchTextLengthMin is the minimum number of characters before a search runs (default
        /// 2).
        /// </summary>
        private int _searchTextLengthMin;
        /// <summary>
        /// _viewContentLengthMax is the number of content bytes shown by View (default 256).
        /// </summary>
        private int _viewContentLengthMax;
        /// <summary>
        /// _searchResultMax is the largest hit count that is still listed (default 99).
        /// </summary>
        private int _searchResultMax;
        private Microsoft.WindowsCE.Forms.InputPanel _inputPanel;
        private InputPanelHelper _inputPanelTool;
        /// <summary>
        /// _initialized stays false until InitializeComponent has created the controls, and
        /// OnResize checks it before laying them out.
        /// </summary>
        private bool _initialized;
        private OrientationHelper _orientationHelper;
        private MainMenu MainMenu;
        private MenuItem MenuItemClose;
        private ComboBox CategoryComboBox;
        private Label SearchTextLabel;
        private TextBox SearchTextTextBox;
        private MenuItem MenuItemSearch;
        private ListView SearchResultListView;
        private ColumnHeader EntryColumnHeader;
        private Label EntryInfoLabel;
        private Label CategoryInfoLabel;
        private ColumnHeader EntryIdColumnHeader;
        private ColumnHeader CategoryColumnHeader;
        private ColumnHeader CategoryIdColumnHeader;
        private MenuItem MenuItemOptions;
        private MenuItem MenuItemOptionIgnoreCase;
        private MenuItem MenuItemOptionSearchTitle;
        private MenuItem MenuItemOptionSearchInContent;
        private MenuItem MenuItemView;

        #endregion
    }
}

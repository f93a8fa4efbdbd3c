/*
 * Connects a form's category combo box, entry combo box, content text box and apply button to one
 * data store and keeps them in step with it. Settings come from the registry in the constructor,
 * and loading a file calls Reset, which fills the category list, then the entries of the selected
 * category, then the selected entry's text. Selection and text events then drive the same fill
 * helpers. The apply button's enabled state doubles as the flag for unapplied text edits, which
 * Dirty, CheckDirtyState and AskSaveEntry all read. Each longer action is wrapped in
 * SetParentWaitPoints on/off, which locks the combos and marks the title while work runs.
 */
using System;
using System.Windows.Forms;
using Zentevo.PdaStore.Data;
using Zentevo.Text;
using Zentevo.Windows.Forms;
using Zentevo.WindowsCE.Forms;
using Zentevo.WindowsCE.Win32;

namespace Zentevo.PdaStore.Commons
{
	public class Client
	{
		// Some helpers
		private readonly Data.Store _store;
		private readonly Form _parent;
		private readonly ComboBox _categoryComboBox, _entryNameComboBox;
		private readonly TextBox _contentTextBox;
		private readonly Button _contentTextBoxApplyControl;

		// Some settings (common & global)
		private static bool _debugMsgBox, _debugTestStore;
		private static System.Drawing.Font _font;
		
		// Some settings (common & local)
		private string _defaultStoreDirectory, _backupDirectory;
		/// <summary>
		/// When set, Cancel asks a yes/no close question after the unsaved-changes check has
		/// passed.
		/// </summary>
		private bool _askBeforeClose;

		// Some other useful vars...
		private bool _ignoreTextChangedHandler;

		public Client(Form parent, ComboBox categoryComboBox, ComboBox entryNameComboBox, 
			TextBox contentTextBox, Button contentTextBoxApplyControl)
		{
			_store = new Data.Store(ApplicationInfo.NameAndVersion);
			_parent = parent;
			_categoryComboBox = categoryComboBox;
			_entryNameComboBox = entryNameComboBox;
			_contentTextBox = contentTextBox;
			_contentTextBoxApplyControl = contentTextBoxApplyControl;

			// Load settings
			Init(RegistryMode.Read);
			// Settings are read first and then run through Init again in write mode with the
			// values just read. Debug flags and the font are handled only in read mode.
			Init(RegistryMode.Write);

			_categoryComboBox.Enabled = _entryNameComboBox.Enabled = _contentTextBox.Enabled = 
				_contentTextBoxApplyControl.Enabled = false;
		}

		// Properties
		public static bool DebugMsgBox { get { return _debugMsgBox; } }
		public static bool DebugTestStore { get { return _debugTestStore; } }
		public static System.Drawing.Font Font { get { return _font; } }
		public Data.Store Store { get { return _store; } }
		/// <summary>
		/// An enabled apply button means the text box holds edits not yet copied into the store, so
		/// those count as unsaved too.
		/// </summary>
		public bool Dirty { get { return _store.Dirty || _contentTextBoxApplyControl.Enabled; } }
		public bool AskBeforeClose { get { return _askBeforeClose; } }
		public bool HasBackupDirectory { get { return ! StringUtility.IsNullOrEmpty(_backupDirectory) 
			&& System.IO.Directory.Exists(_backupDirectory); } }
		public bool CanBackup { get {
			return HasBackupDirectory && _store != null && _store.Loaded && ! _store.Dirty; } }

		public int SelectedCategoryId { get {
			return _categoryComboBox.SelectedValue == null ? -1 : ((Item) _categoryComboBox.SelectedValue).Id; } }
		public int SelectedEntryId { get {
			return _entryNameComboBox.SelectedValue == null ? -1 : ((Item) _entryNameComboBox.SelectedValue).Id; } }
		/// <summary>
		/// Matches on both ids, with -1 for an empty combo. For example, entry 7 in category 3
		/// gives the filter "ID=7 AND CategoryID=3". Any result other than exactly one row gives
		/// null.
		/// </summary>
		public System.Data.DataRow SelectedEntry { get {
			string selection = "{0}={1} AND {2}={3}";
			string filter = string.Format(selection, "ID", SelectedEntryId, "CategoryID", SelectedCategoryId);
			System.Data.DataRow[] rows = _store.EntryTable.Select(filter);
			return (rows.Length == 1) ? rows[0] : null;
		} }

		// STATIC -----------

		public static bool FontExclude(string formName) {
			string exclude = string.Empty;

			Registry registry = new Registry("PelviNor", "PDAStore");
			registry.Mode = RegistryMode.Read;
			registry.Section = "Init.Settings";
			registry.Transfer("Font.Exclude", ref exclude, "AboutForm, EditInformationForm");
	
			// A plain substring test on the comma-separated list that was read.
			return exclude.IndexOf(formName) != -1;
		}

		public static void DebugMessageBox(string text) {
			if (! _debugMsgBox) return;
			MessageBox.Show(text, "DEBUG");
		}

		/// <summary>
		/// Cycles through three button styles, showing boxes whose text grows from one to five
		/// lines. Cancel ends the whole run, No skips to the next style, and the title counter is
		/// not advanced on No.
		/// </summary>
		public static void DebugMessageBoxStyles() {
			if (! _debugMsgBox) return;
			int i = 1;
			foreach(MessageBoxButtons b in new MessageBoxButtons[] { 
					MessageBoxButtons.OK, MessageBoxButtons.OKCancel, MessageBoxButtons.YesNoCancel }) {
				
				string text = string.Empty;
				for(int l = 1; l <= 5; l++) {
					text += string.Format("{0}Line {1}", l == 1 ? string.Empty : "\n", l);
					DialogResult result = MessageBox.Show(text, string.Format("DEBUG-{0}", i), 
						b, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
					if (result == DialogResult.Cancel) return;
					if (result == DialogResult.No) {
						break; // Go to next style
					}
					i++;
				}
			}
		}

		public static void InfoMessageBox(string text) { MessageBox.Show(text, "PDAStore"); }

		// ------------- END STATIC ... back to normal methods

		public bool Cancel() {
			bool result = false;

			// Unsaved changes?
			if (! CheckDirtyState()) {
				result = true;
			} else {
				// Global ask flag is set?
				if (AskBeforeClose) {

					DialogResult dr = MessageBox.Show(string.Format("Really close {0}?", 
						ApplicationInfo.Name), ApplicationInfo.Name, MessageBoxButtons.YesNo, 
						MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
					if (dr == DialogResult.No) result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Only a file name is chosen here. LoadStoreFromFile goes through Store.Load, which writes
		/// an empty dataset to a path that does not exist before reading it back.
		/// </summary>
		public void New() {
			if (! CheckDirtyState()) return;

			SaveFileDialog dlg = new SaveFileDialog();
			dlg.FileName = "Noname";
			dlg.InitialDirectory = GetStoreLocation();
			dlg.Filter = "Stores (*.pdas)|*.pdas";

			if (dlg.ShowDialog() == DialogResult.OK)
				LoadStoreFromFile(dlg.FileName);
		}

		public void Load() { Load(null); }

		public void Load(string filename) {
			if (! CheckDirtyState()) return;
			
			if (filename == null) {

				OpenFileDialog dlg = new OpenFileDialog();
				dlg.InitialDirectory = GetStoreLocation();
				dlg.Filter = "Stores (*.pdas)|*.pdas";

				if (dlg.ShowDialog() == DialogResult.OK)
					LoadStoreFromFile(dlg.FileName);

			} else {

				LoadStoreFromFile(filename);
			}
		}

		/// <summary>
		/// Store.Save returns false for a read-only file. Only the success path passes
		/// enableEntryField, which turns the text box back on when an entry is selected.
		/// </summary>
		public void Save() {
			SetParentWaitPoints(true);
			if (_store.Save()) {
				SetParentWaitPoints(false, true);
			}
			else {
				MessageBox.Show("Cannot save store! Maybe store is read-only.", ApplicationInfo.Name, MessageBoxButtons.OK, 
					MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				SetParentWaitPoints(false);
			}
		}

		/// <summary>
		/// The copy goes to the backup directory under the store's file name plus ".backup" and
		/// overwrites any earlier copy. For example, "\\My Documents\\a.pdas" becomes
		/// "&lt;backup&gt;\\a.pdas.backup". The finally block restores the UI on success and on
		/// error alike.
		/// </summary>
		public void Backup() {
			DialogResult dr =  MessageBox.Show(string.Format("Really backup '{0}' to '{1}'?", 
				_store.Filename, _backupDirectory), "Backup", MessageBoxButtons.YesNo, 
				MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			if (dr == DialogResult.No) return;

			try {
				SetParentWaitPoints(true);
				System.IO.FileInfo fi = new System.IO.FileInfo(_store.Filename);
				string backupFile = System.IO.Path.Combine(_backupDirectory, fi.Name + ".backup");
				System.IO.File.Copy(_store.Filename, backupFile, true);
				MessageBox.Show(string.Format("Backup completed: {0}", backupFile), 
					"Backup", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
			} catch (Exception e) {
				MessageBox.Show(string.Format("Error: {0}", e.Message), "Backup", MessageBoxButtons.OK, 
					MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			} finally {
				SetParentWaitPoints(false, true);
			}
		}

		/// <summary>
		/// True copies the text box into the selected entry; the apply button clears only if that
		/// succeeded, which fails when no entry is selected. False reloads the stored text and
		/// drops the edits. The caret and selection are saved first because both paths may replace
		/// or refocus the text.
		/// </summary>
		public void SetEntry(bool setEntry) {
			// Backup selection
			int selectionStart = _contentTextBox.SelectionStart;
			int selectionLength = _contentTextBox.SelectionLength;

			SetParentWaitPoints(true);

			if (setEntry) {
				if (_store.SetEntryContent(SelectedEntry, _contentTextBox.Text))
					_contentTextBoxApplyControl.Enabled = false;
			} else {
				FillContentTextBox();
				_contentTextBoxApplyControl.Enabled = false;
			}

			// Enable text edit field in any case (due to notification method shows a dlgbox)
			_contentTextBox.Enabled = true;
			_contentTextBox.Focus();

			// Restore selection
			_contentTextBox.SelectionStart = selectionStart;
			_contentTextBox.SelectionLength = selectionLength;

			SetParentWaitPoints(false);
		}

		public void Reset() { Reset(null, null); }

		/// <summary>
		/// Handlers are detached so that rebinding the combos and setting the text fire no
		/// cascading refills and do not enable the apply button. The fill order matters: entries
		/// are filtered by SelectedCategoryId, and the text is looked up through SelectedEntry. The
		/// items are selected after the handlers return, so any selection change raised there
		/// refills the dependent controls.
		/// </summary>
		public void Reset(Item category, Item entry) {
			
			// Stop event handling
			_categoryComboBox.SelectedIndexChanged -= CategoryComboBox_SelectedIndexChanged;
			_entryNameComboBox.SelectedIndexChanged -= EntryNameComboBox_SelectedIndexChanged;
			_contentTextBox.TextChanged -= ContentTextBox_TextChanged;
			_categoryComboBox.GotFocus -= CategoryComboBox_GotFocus;
			_entryNameComboBox.GotFocus -= EntryNameComboBox_GotFocus;

			// Fill combo/text - do not change order!
			FillCategoryComboBox();
			FillEntryNameComboBox();
			FillContentTextBox();

			// Start event handling
			_categoryComboBox.SelectedIndexChanged += CategoryComboBox_SelectedIndexChanged;
			_entryNameComboBox.SelectedIndexChanged += EntryNameComboBox_SelectedIndexChanged;
			_contentTextBox.TextChanged += ContentTextBox_TextChanged;
			_categoryComboBox.GotFocus += CategoryComboBox_GotFocus;
			_entryNameComboBox.GotFocus += EntryNameComboBox_GotFocus;

			// Select items
			Item.SelectItem(_categoryComboBox, category);
			Item.SelectItem(_entryNameComboBox, entry);
		}

		// PRIVATE HELPER METHODS ------------------------

		private void Init(RegistryMode mode) {
			Registry registry = new Registry("PelviNor", "PDAStore");
			registry.Mode = mode;
			
			// DEBUG ---
			if (registry.Mode == RegistryMode.Read) {
				registry.Section = "Init.Debug";
				registry.Transfer("MsgBox", ref _debugMsgBox, false);
				registry.Transfer("TestStore", ref _debugTestStore, false);
			}

			registry.Section = "Init.Common";
			registry.Transfer("DefaultStoreDirectory", ref _defaultStoreDirectory, "\\My Documents\\PDAStore");
			registry.Transfer("BackupDirectory", ref _backupDirectory, string.Empty);

			registry.Section = "Init.Settings";			
			registry.Transfer("AskBeforeClose", ref _askBeforeClose, false);

			// Setup font
			if (registry.Mode == RegistryMode.Read && _font == null) {
				string fontFace = string.Empty, fontSize = string.Empty;
				registry.Section = "Init.Settings";
				registry.Transfer("Font.Face", ref fontFace, string.Empty);
				// The default size is the text box's current font size. A size that fails to parse
				// falls back to 9 points, and no font is made unless both face and size are
				// non-empty.
				registry.Transfer("Font.Size", ref fontSize, _contentTextBox.Font.Size.ToString());
				if (fontFace != string.Empty && fontSize != string.Empty) {
					float size;
					try { size = float.Parse(fontSize); } catch { size = 9f; }
					_font = new System.Drawing.Font(fontFace, size, System.Drawing.FontStyle.Regular);
				}
			}
		}

		/// <summary>
		/// Prefers the current store's folder, then the configured default folder, then an empty
		/// string, which leaves the dialog's own default.
		/// </summary>
		private string GetStoreLocation() {
			if (_store != null && !StringUtility.IsNullOrEmpty(_store.Filename)) {
				string currentLoc = System.IO.Path.GetDirectoryName(_store.Filename);
				if (System.IO.Directory.Exists(currentLoc)) return currentLoc;
			}

			if (! StringUtility.IsNullOrEmpty(_defaultStoreDirectory) && System.IO.Directory.Exists(_defaultStoreDirectory)) 
				return _defaultStoreDirectory;

			return string.Empty;
		}

		private void LoadStoreFromFile(string filename) {
			SetParentWaitPoints(true);

			try {
				_store.Load(filename);
			} catch (StoreException e) {
				MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				Application.Exit();
				return;
			}

			Reset();
			SetParentWaitPoints(false);
		}

		private void FillCategoryComboBox() {
			_categoryComboBox.Visible = false;
			// Categories are bound sorted by name.
			_categoryComboBox.DataSource = Item.GetItems(_store.CategoryTable.Select(string.Empty, "Name ASC"), false);
			_categoryComboBox.DisplayMember = "Name";
			_categoryComboBox.Visible = true;
		}

		private void FillEntryNameComboBox() {
			// With no category selected the id is -1, so for example "CategoryID = -1" leaves the
			// entry list empty unless a row carries that id.
			string filter = string.Format("{0} = {1}", "CategoryID", SelectedCategoryId);
			_entryNameComboBox.Visible = false;
			_entryNameComboBox.DataSource = Item.GetItems(_store.EntryTable.Select(filter, "Name ASC"), false);
			_entryNameComboBox.DisplayMember = "Name";
			_entryNameComboBox.Visible = true;
		}

		private void FillContentTextBox() {
			try {
				_ignoreTextChangedHandler = true;

				if (SelectedEntry != null) {
					System.Text.Encoding enc = System.Text.Encoding.Unicode;
					// Content is stored as UTF-16 bytes (Encoding.Unicode) and decoded the same
					// way here.
					byte[] encodingBytes = (byte[]) SelectedEntry["Content"];
					_contentTextBox.Text = enc.GetString(encodingBytes, 0, encodingBytes.Length);
					_contentTextBox.Enabled = true;
				} else {
					_contentTextBox.Text = string.Empty;
					_contentTextBox.Enabled = false;
				}
			} finally {
				// Runs even if decoding throws, so later user edits still enable the apply button.
				_ignoreTextChangedHandler = false;
			}
		}

		private void SetParentWaitPoints(bool on) { SetParentWaitPoints(on, false); }

		/// <summary>
		/// On: locks both combos and the text box, shows the wait cursor and appends "..." to the
		/// title. Off: removes "..." and hides the cursor. The text box is re-enabled only when
		/// asked and an entry is selected.
		/// </summary>
		private void SetParentWaitPoints(bool on, bool enableEntryField) {
			_categoryComboBox.Enabled = _entryNameComboBox.Enabled = !on;
			if (on) {
				WaitCursor.Show();
				_parent.Text += "...";
				_contentTextBox.Enabled = false;
			} else {
				_parent.Text = _parent.Text.Replace("...", string.Empty);
				WaitCursor.Hide();
			}

			if (enableEntryField && this.SelectedEntry != null) _contentTextBox.Enabled = true;

			// To make sure we see it...
			_parent.Update();
		}

		// ON EVENTS ------------------------

		private void CategoryComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			SetParentWaitPoints(true);
			FillEntryNameComboBox();
			FillContentTextBox();
			SetParentWaitPoints(false);
		}

		private void EntryNameComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			SetParentWaitPoints(true);
			FillContentTextBox();
			SetParentWaitPoints(false);
		}

		/// <summary>
		/// Returns true when the caller may go on: nothing unsaved, or OK on the warning.
		/// </summary>
		private bool CheckDirtyState() {
			if (! Dirty) return true;

			DialogResult result = MessageBox.Show("Store not saved!", "Warning", 
				MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			return result == DialogResult.OK;
		}

		/// <summary>
		/// Runs when either combo gets focus, so pending text edits are kept or reverted before the
		/// selection can move away.
		/// </summary>
		private void AskSaveEntry() {
			if (_contentTextBoxApplyControl.Enabled) {
				DialogResult result = MessageBox.Show("Entry text has changed. Save your changes?", ApplicationInfo.Name, 
					MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				SetEntry(result == DialogResult.Yes);
			}
		}

		private void CategoryComboBox_GotFocus(object sender, EventArgs e) { AskSaveEntry(); }

		private void EntryNameComboBox_GotFocus(object sender, EventArgs e) { AskSaveEntry(); }

		private void ContentTextBox_TextChanged(object sender, EventArgs e) {
			if (! _ignoreTextChangedHandler)
				_contentTextBoxApplyControl.Enabled = true;
		}
	}
}

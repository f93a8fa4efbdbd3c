/*
 * Drives each job of the store program through its real forms, Client and Store on a UI thread, on
 * top of Fixture's fresh temporary folder and cleared registry settings. Stores are prepared with
 * MakeStore before UiThread.Run starts, and dialogs are answered by the handlers passed to a Ui
 * scope, whose Messages the assertions compare as whole ordered lists of shown texts. Values
 * needed after Run are copied into captured locals inside the lambda and checked once it returns.
 * The tests run one at a time because they share the registry key and InputPanel's static keyboard
 * state.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zentevo.PdaStore.Commons;
using Zentevo.PdaStore.Data;
using Zentevo.PdaStore.UI;
using Zentevo.WindowsCE;
using Zentevo.WindowsCE.Forms;

/// <summary>
/// One test for each job of PDAStore (P1-P17). Behind the trial check the forms, Client and Store
/// are created directly.
/// </summary>
public class JobTests : Fixture
{
	/// <summary>
	/// The last message P1 expects, shown after the store has already been created and loaded.
	/// </summary>
	private const string Expired = "This evaluation version of PDAStore has expired.";

	[Fact]
	public void P1_TwoArgumentsShowTheUsageAndEnd()
	{
		UiThread.Run(() =>
		{
			using (Ui ui = new Ui())
			{
				// The cast passes the string array as Main's single argument rather than letting
				// it spread into two separate arguments.
				Ui.Call(typeof(MainForm), "Main", (object) new[] { "a.pdas", "b.pdas" });
				// With two file names only the usage text appears; no dialog needs answering, so
				// no handler is given.
				Assert.Equal(new[] { "Usage: pdasppc [filename]" }, ui.Messages);
			}
		});
	}

	[Fact]
	public void P1_StartCreatesAndLoadsTheStoreThenTheTrialHasExpired()
	{
		// The file does not exist yet; Main reports it as not found, and the assertions below show
		// it then exists.
		string path = Path.Combine(Folder, "new.pdas");
		string loaded = null;
		UiThread.Run(() =>
		{
			// Reads the loaded file name from the main form's private _client while the notice is
			// up, because by the time Run returns no MainForm is open any more. It returns true to
			// mark the form as handled, as FileDialog does.
			Func<Form, bool> atTrialNotice = form =>
			{
				MainForm main = Application.OpenForms.OfType<MainForm>().Single();
				loaded = Ui.Field<Client>(main, "_client").Store.Filename;
				form.DialogResult = DialogResult.OK;
				return true;
			};
			// One handler answers a message box with OK, the other closes the trial notice form.
			using (Ui ui = new Ui(Ui.Answer(DialogResult.OK), atTrialNotice))
			{
				Ui.Call(typeof(MainForm), "Main", (object) new[] { path });
				Assert.Equal(new[] { string.Format("Store not found: '{0}'", path), "Trial version.", Expired }, ui.Messages);
			}
		});
		Assert.Equal(path, loaded);
		Assert.True(File.Exists(path));
		// After the expired message the main window has been closed.
		Assert.Empty(Application.OpenForms.OfType<MainForm>());
	}

	[Fact]
	public void P2_NewCreatesAnEmptyStoreAndLoadsIt()
	{
		string path = Path.Combine(Folder, "fresh.pdas");
		// Makes the file dialog start in the test folder, which exists.
		SetSetting("Init.Common", "DefaultStoreDirectory", Folder);
		UiThread.Run(() =>
		{
			Host host = new Host();
			// The FileDialog handler types the path into the dialog that New opens.
			using (new Ui(FileDialog(path)))
				host.Client.New();
			Assert.True(host.Client.Store.Loaded);
			// A new store carries format 1.01, the version that the P3 and P16 tests rewrite to
			// other values.
			Assert.Equal("1.01", host.Client.Store.InformationTableHelper.Version);
			Assert.Equal(0, host.Client.Store.CategoryTable.Rows.Count);
			Assert.True(host.Category.Enabled);
			host.Form.Close();
		});
		// Reloading from disk proves New saved the file, not only the store in memory.
		Assert.Equal("1.01", LoadStore(path).InformationTableHelper.Version);
	}

	[Fact]
	public void P3_LoadFillsCategoriesEntriesAndText()
	{
		// Entries are written as category/entry=text; two categories, with Work holding two
		// entries.
		string path = MakeStore("load.pdas", "Work/Note=hello", "Work/Todo=buy", "Home/Plan=garden");
		SetSetting("Init.Common", "DefaultStoreDirectory", Folder);
		UiThread.Run(() =>
		{
			Host host = new Host();
			using (new Ui(FileDialog(path)))
				host.Client.Load();
			// Categories come sorted by name: Home appears before Work even though Work was added
			// first.
			Assert.Equal(new[] { "Home", "Work" }, host.Category.Items.Cast<Zentevo.Windows.Forms.Item>().Select(i => i.Name));
			host.Choose("Work", "Todo");
			// Only the chosen category's entries are listed, so Home's Plan is absent.
			Assert.Equal(new[] { "Note", "Todo" }, host.Entry.Items.Cast<Zentevo.Windows.Forms.Item>().Select(i => i.Name));
			Assert.Equal("buy", host.Content.Text);
			host.Form.Close();
		});
	}

	[Fact]
	public void P3_AStoreOfAnotherFormatIsRefusedAndTheProgramEnds()
	{
		string path = MakeStore("future.pdas");
		// Only the version value changes, so the rest of the file stays a well-formed store.
		File.WriteAllText(path, File.ReadAllText(path).Replace("<Value>1.01</Value>", "<Value>2.0</Value>"));
		UiThread.Run(() =>
		{
			Host host = new Host();
			using (Ui ui = new Ui())
			{
				host.Client.Load(path);
				Assert.Equal(new[] { "Store has an invalid format!" }, ui.Messages);
			}
			// A refused format ends the program, and the host form is disposed.
			Assert.True(host.Form.IsDisposed);
		});
	}

	[Fact]
	public void P4_SaveWritesTheStoreAndAReadOnlyStoreIsReported()
	{
		string path = MakeStore("save.pdas", "Work");
		UiThread.Run(() =>
		{
			Host host = new Host();
			host.Client.Load(path);
			host.Client.Store.AddCategory("Home");
			host.Client.Save();
			// A successful save clears Dirty.
			Assert.False(host.Client.Dirty);
			Assert.Equal(new[] { "Home", "Work" }, Names(LoadStore(path).CategoryTable));

			host.Client.Store.AddCategory("Garden");
			// The read-only file makes the next save fail; Fixture's Dispose resets the attributes
			// so the folder can still be deleted.
			File.SetAttributes(path, FileAttributes.ReadOnly);
			using (Ui ui = new Ui())
			{
				host.Client.Save();
				Assert.Equal(new[] { "Cannot save store! Maybe store is read-only." }, ui.Messages);
			}
			// A failed save leaves Dirty set, so the unsaved Garden category is still reported
			// when closing.
			Assert.True(host.Client.Dirty);
			host.Form.Close();
		});
	}

	[Fact]
	public void P5_BackupCopiesTheStoreIntoTheBackupFolder()
	{
		// The backup folder must exist; the next test shows that a missing folder removes the
		// backup item.
		string backup = Directory.CreateDirectory(Path.Combine(Folder, "backup")).FullName;
		string path = MakeStore("data.pdas", "Work/Note=hello");
		SetSetting("Init.Common", "BackupDirectory", backup);
		UiThread.Run(() =>
		{
			Host host = new Host();
			host.Client.Load(path);
			Assert.True(host.Client.CanBackup);
			using (Ui ui = new Ui())
			{
				host.Client.Backup();
				// The copy keeps the store's file name with ".backup" appended, inside the backup
				// folder.
				string copy = Path.Combine(backup, "data.pdas.backup");
				// First a confirming question, then the completion message naming the copy.
				Assert.Equal(new[] { string.Format("Really backup '{0}' to '{1}'?", path, backup), "Backup completed: " + copy }, ui.Messages);
				Assert.Equal(File.ReadAllText(path), File.ReadAllText(copy));
			}
			host.Client.Store.AddCategory("Home");
			// After an unsaved change CanBackup turns false, so only a saved state can be copied.
			Assert.False(host.Client.CanBackup);
			host.Form.Close();
		});
	}

	[Fact]
	public void P5_WithoutABackupFolderTheMenuHasNoBackupItem()
	{
		// This folder is never created.
		SetSetting("Init.Common", "BackupDirectory", Path.Combine(Folder, "missing"));
		UiThread.Run(() =>
		{
			MainForm main = new MainForm(null);
			using (new Ui())
				Ui.Show(main);
			// Without the folder the menu item field stays null and the Store menu lacks its text.
			Assert.Null(Ui.Field<MenuItem>(main, "MenuItemBackup"));
			Assert.DoesNotContain("&Backup...", Ui.Field<MenuItem>(main, "MenuItemStore").MenuItems.Cast<MenuItem>().Select(m => m.Text));
		});
	}

	[Fact]
	public void P6_InfoKeepsAuthorAndDescriptionUnlessCancelled()
	{
		string path = MakeStore("info.pdas");
		Store store = LoadStore(path);
		UiThread.Run(() =>
		{
			// Captured inside the handler because the form's fields are only readable while it is
			// shown.
			string shownFormat = null, shownLocation = null;
			using (new Ui(Ui.With<EditInformationForm>(form =>
			{
				shownFormat = Ui.Field<TextBox>(form, "StoreFormatVersionTextBox").Text;
				shownLocation = Ui.Field<TextBox>(form, "StoreLocationTextBox").Text;
				Ui.Field<TextBox>(form, "AuthorTextBox").Text = "Jane";
				Ui.Field<TextBox>(form, "DescriptionTextBox").Text = "Notes";
				// Closing the form without Cancel gives DialogResult.OK, and the typed values are
				// kept.
				form.Close();
			})))
				Assert.Equal(DialogResult.OK, Dialog.Show(null, new EditInformationForm(store)));
			Assert.Equal("1.01", shownFormat);
			Assert.Equal(path, shownLocation);

			// The second round types a new author and then cancels; the assertions after Run show
			// the earlier author survives.
			using (new Ui(Ui.With<EditInformationForm>(form =>
			{
				Ui.Field<TextBox>(form, "AuthorTextBox").Text = "Somebody";
				Ui.Click(form, "CancelMenuItem");
			})))
				Assert.Equal(DialogResult.Cancel, Dialog.Show(null, new EditInformationForm(store)));
		});
		Assert.Equal("Jane", store.InformationTableHelper.Author);
		Assert.Equal("Notes", store.InformationTableHelper.Description);
		// An accepted edit marks the store dirty.
		Assert.True(store.Dirty);
	}

	[Fact]
	public void P7_ClosingAsksAboutUnsavedChangesAndAgainWhenSetToAsk()
	{
		string path = MakeStore("close.pdas", "Work");
		UiThread.Run(() =>
		{
			Host host = new Host();
			host.Client.Load(path);
			// Cancel reports whether closing should be stopped; an unchanged store never stops it.
			Assert.False(host.Client.Cancel());
			host.Client.Store.AddCategory("Home");
			// Answering the unsaved warning with Cancel keeps the window open.
			using (Ui ui = new Ui(Ui.Answer(DialogResult.Cancel)))
			{
				Assert.True(host.Client.Cancel());
				Assert.Equal(new[] { "Store not saved!" }, ui.Messages);
			}
			using (new Ui(Ui.Answer(DialogResult.OK)))
				Assert.False(host.Client.Cancel());
			host.Form.Close();

			// Set before the second Host is created, so it applies to that host only.
			SetSetting("Init.Settings", "AskBeforeClose", 1);
			Host asking = new Host();
			asking.Client.Load(path);
			asking.Client.Store.AddCategory("Home");
			// OK passes the unsaved warning; No to the extra question still keeps the window open.
			using (Ui ui = new Ui(Ui.Answer(DialogResult.OK), Ui.Answer(DialogResult.No)))
			{
				Assert.True(asking.Client.Cancel());
				Assert.Equal(new[] { "Store not saved!", "Really close PDAStore?" }, ui.Messages);
			}
			asking.Form.Close();
		});
	}

	[Fact]
	public void P8_CategoriesAreAddedRenamedAndDeleted()
	{
		string path = MakeStore("categories.pdas", "Work/Note=hello");
		Store store = LoadStore(path);
		UiThread.Run(() =>
		{
			EditCategoriesForm dialog = new EditCategoriesForm(store, ItemOf(Category(store, "Work")));
			using (Ui ui = new Ui(Ui.With<EditCategoriesForm>(form =>
			{
				TextBox name = Ui.Field<TextBox>(form, "CategoryNameTextBox");
				ListBox list = Ui.Field<ListBox>(form, "CategoriesListBox");
				Assert.Equal("Work", name.Text);
				// The name box still holds Work, so this first Add is refused as already existing.
				Ui.Click(form, "MenuItemAdd");
				// The apostrophes check that the name survives the row queries; Fixture's lookups
				// escape it with ExcapeForQuery.
				name.Text = "Rock'n'Roll";
				Ui.Click(form, "MenuItemAdd");
				Assert.Equal("Rock'n'Roll", form.SelectedCategoryItem.Name);
				name.Text = "Office";
				// Renames the category just added to Office.
				Ui.Click(form, "MenuItemRename");
				list.SelectedIndex = list.FindStringExact("Work");
				name.Text = "Home";
				// Work still holds Note, so deleting it is refused as already used.
				Ui.Click(form, "MenuItemDelete");
				list.SelectedIndex = list.FindStringExact("Office");
				// Office has no entries and is deleted.
				Ui.Click(form, "MenuItemDelete");
				// Selecting Work before closing makes it the dialog's selected category checked
				// after Show.
				list.SelectedIndex = list.FindStringExact("Work");
				form.Close();
			})))
			{
				Assert.Equal(DialogResult.OK, Dialog.Show(null, dialog));
				Assert.Equal(new[] { "Category \"Work\" already exists!", "Category \"Work\" already used!" }, ui.Messages);
			}
			Assert.Equal("Work", dialog.SelectedCategoryItem.Name);
		});
		// Only Work is left in the store.
		Assert.Equal(new[] { "Work" }, Names(store.CategoryTable));
	}

	[Fact]
	public void P9_EntriesAreAddedRenamedMovedAndDeleted()
	{
		string path = MakeStore("entries.pdas", "Work/Note=hello", "Work/Todo=buy", "Home/Note=other");
		Store store = LoadStore(path);
		UiThread.Run(() =>
		{
			EditEntriesForm dialog = new EditEntriesForm(store, ItemOf(Category(store, "Work")), ItemOf(Entry(store, "Work", "Note")));
			using (Ui ui = new Ui(Ui.With<EditEntriesForm>(form =>
			{
				TextBox name = Ui.Field<TextBox>(form, "EntryNameTextBox");
				ListBox list = Ui.Field<ListBox>(form, "EntriesListBox");
				ComboBox moveTo = Ui.Field<ComboBox>(form, "MoveToCategoriesComboBox");
				Assert.Equal("Note", name.Text);
				Assert.Null(moveTo.SelectedItem);
				name.Text = "Todo";
				Ui.Click(form, "MenuItemAdd");
				name.Text = "Plan's";
				Ui.Click(form, "MenuItemAdd");
				Assert.Equal("Plan's", form.SelectedEntryItem.Name);
				name.Text = "Idea";
				Ui.Click(form, "MenuItemRename");
				moveTo.SelectedIndex = moveTo.FindStringExact("Home");
				// The popup sets the menu's Enabled states, which are checked before the click.
				Ui.Popup(form, "MenuItemEntry");
				Assert.True(Ui.Field<MenuItem>(form, "MenuItemMove").Enabled);
				// Idea moves to Home, which has no entry of that name.
				Ui.Click(form, "MenuItemMove");
				list.SelectedIndex = list.FindStringExact("Note");
				// Home already holds a Note, so this move is refused.
				Ui.Click(form, "MenuItemMove");
				list.SelectedIndex = list.FindStringExact("Todo");
				// Deleting asks for confirmation, the third expected message.
				Ui.Click(form, "MenuItemDelete");
				form.Close();
			})))
			{
				Dialog.Show(null, dialog);
				Assert.Equal(new[] { "Entry \"Todo\" already exists!", "Can't move \"Note\" from \"Work\" to \"Home\"!", "Really delete this entry?" }, ui.Messages);
			}
		});
		Assert.NotNull(Entry(store, "Home", "Idea"));
		Assert.NotNull(Entry(store, "Work", "Note"));
		Assert.Null(Entry(store, "Work", "Todo"));
		Assert.Null(Entry(store, "Work", "Idea"));
	}

	[Fact]
	public void P10_ASearchResultIsSelectedInTheMainWindow()
	{
		string path = MakeStore("search.pdas", "Work/Note=hello world", "Work/Todo=buy milk", "Home/Shopping=milk and eggs");
		UiThread.Run(() =>
		{
			Host host = new Host();
			host.Client.Load(path);
			SearchForm dialog = new SearchForm(host.Client.Store, null);
			using (Ui ui = new Ui(Ui.With<SearchForm>(form =>
			{
				// Upper-case MILK finds lower-case texts, and the result count message shows two
				// entries.
				Ui.Field<TextBox>(form, "SearchTextTextBox").Text = "MILK";
				Ui.Click(form, "MenuItemSearch");
				ListView results = Ui.Field<ListView>(form, "SearchResultListView");
				// The third column holds the entry name.
				ListViewItem shopping = results.Items.Cast<ListViewItem>().Single(i => i.SubItems[2].Text == "Shopping");
				shopping.Selected = true;
				// View shows the entry's text as a message, the second expected text.
				Ui.Click(form, "MenuItemView");
				form.Close();
			})))
			{
				Assert.Equal(DialogResult.OK, Dialog.Show(host.Form, dialog));
				Assert.Equal(new[] { "Found 2 entries.", "milk and eggs" }, ui.Messages);
			}
			// Reset moves the main window to the entry chosen in the search.
			host.Client.Reset(dialog.SelectedCategoryItem, dialog.SelectedEntryItem);
			Assert.Equal("Home", host.Category.Text);
			Assert.Equal("Shopping", host.Entry.Text);
			Assert.Equal("milk and eggs", host.Content.Text);
			host.Form.Close();
		});
	}

	[Fact]
	public void P11_TypedTextIsAppliedOrDroppedWhenLeavingIt()
	{
		string path = MakeStore("text.pdas", "Work/Note=hello");
		UiThread.Run(() =>
		{
			Host host = new Host();
			host.Client.Load(path);
			host.Choose("Work", "Note");
			Assert.Equal("hello", host.Content.Text);
			// Apply stays disabled until the text differs from the stored one.
			Assert.False(host.Apply.Enabled);
			host.Content.Text = "hello world";
			Assert.True(host.Apply.Enabled);
			Assert.True(host.Client.Dirty);
			// SetEntry stores the typed text, and Apply is disabled again.
			host.Client.SetEntry(true);
			Assert.False(host.Apply.Enabled);

			host.Content.Text = "typed";
			using (Ui ui = new Ui(Ui.Answer(DialogResult.No)))
			{
				// Leaving the text for the category box asks about the change; No drops the typed
				// text and restores the stored one.
				Ui.Call(host.Category, "OnGotFocus", EventArgs.Empty);
				Assert.Equal(new[] { "Entry text has changed. Save your changes?" }, ui.Messages);
			}
			Assert.Equal("hello world", host.Content.Text);
			// The entry's content is stored as UTF-16 bytes.
			Assert.Equal("hello world", System.Text.Encoding.Unicode.GetString((byte[]) host.Client.SelectedEntry["Content"]));
			host.Form.Close();
		});
	}

	[Fact]
	public void P12_TheEditMenusWorkThroughTheClipboard()
	{
		Store store = LoadStore(MakeStore("edit.pdas"));
		UiThread.Run(() =>
		{
			MainForm main = new MainForm(null);
			TextBox content = Ui.Field<TextBox>(main, "EntryContentTextBox");
			content.Text = "hello world";
			// Select All on the main window's menu selects the whole content box.
			Ui.Click(main, "MenuItemEditSelectAll");
			Assert.Equal("hello world", content.SelectedText);

			string copied = null, afterCut = null, afterPaste = null;
			using (new Ui(Ui.With<EditInformationForm>(form =>
			{
				TextBox author = Ui.Field<TextBox>(form, "AuthorTextBox");
				author.Text = "Jane";
				// The edit menu works on the active control, so the author box must be active
				// first.
				form.ActiveControl = author;
				Menu.MenuItemCollection items = Ui.Field<EditMenu>(form, "_editMenu").MenuItem.MenuItems;
				items.Cast<MenuItem>().Single(i => i.Text == "&Select All").PerformClick();
				items.Cast<MenuItem>().Single(i => i.Text == "&Copy").PerformClick();
				// Copy puts the selection on the clipboard, Cut empties the box, and Paste brings
				// the text back.
				copied = TextClipboard.Get();
				items.Cast<MenuItem>().Single(i => i.Text == "C&ut").PerformClick();
				afterCut = author.Text;
				items.Cast<MenuItem>().Single(i => i.Text == "&Paste").PerformClick();
				afterPaste = author.Text;
				// Cancelling leaves the store untouched.
				Ui.Click(form, "CancelMenuItem");
			})))
				Dialog.Show(null, new EditInformationForm(store));
			Assert.Equal("Jane", copied);
			Assert.Equal(string.Empty, afterCut);
			Assert.Equal("Jane", afterPaste);
			main.Dispose();
		});
	}

	[Fact]
	public void P13_ToolsViewNamesTheChoiceAndWrapTogglesWordWrap()
	{
		string path = MakeStore("tools.pdas", "Work/Note=hello");
		UiThread.Run(() =>
		{
			MainForm main = new MainForm(null);
			Client client = new Client(main, Ui.Field<ComboBox>(main, "CategoryComboBox"), Ui.Field<ComboBox>(main, "EntryNameComboBox"),
				Ui.Field<TextBox>(main, "EntryContentTextBox"), Ui.Field<Button>(main, "ApplyButton"));
			// The form was not shown through Host, so the client is put into the field its menu
			// handlers use.
			Ui.SetField(main, "_client", client);
			client.Load(path);
			using (Ui ui = new Ui())
			{
				// Before any choice the view message shows "-" for both category and entry.
				Ui.Click(main, "MenuItemView");
				client.Reset(ItemOf(Category(client.Store, "Work")), ItemOf(Entry(client.Store, "Work", "Note")));
				Ui.Click(main, "MenuItemView");
				Assert.Equal(new[] { "Category: -\n\nEntry Name: -", "Category: Work\n\nEntry Name: Note" }, ui.Messages);
			}
			TextBox content = Ui.Field<TextBox>(main, "EntryContentTextBox");
			// Turning wrap off adds a horizontal scroll bar; a second click restores word wrap
			// with vertical scrolling only.
			Ui.Click(main, "MenuItemWrap");
			Assert.False(content.WordWrap);
			Assert.Equal(ScrollBars.Both, content.ScrollBars);
			Ui.Click(main, "MenuItemWrap");
			Assert.True(content.WordWrap);
			Assert.Equal(ScrollBars.Vertical, content.ScrollBars);
			main.Dispose();
		});
	}

	[Fact]
	public void P14_HelpOpensThePageAndAboutCopiesItsInformation()
	{
		// Returns a log path that Viewer.Viewed reads after Run to learn which page was opened.
		string viewerLog = Viewer.Install(Folder);
		UiThread.Run(() =>
		{
			MainForm main = new MainForm(null);
			using (Ui ui = new Ui())
			{
				Ui.Click(main, "MenuItemHelpContents");
				// Opening help shows no message.
				Assert.Empty(ui.Messages);
			}
			main.Dispose();

			string information = null;
			using (Ui ui = new Ui(Ui.With<AboutForm>(form =>
			{
				information = Ui.Field<TextBox>(form, "InformationTextBox").Text;
				Assert.NotNull(Ui.Field<PictureBox>(form, "IconPictureBox").Image);
				// Clicking the form copies the information text to the clipboard and reports it.
				Ui.Call(form, "AboutForm_Click", form, EventArgs.Empty);
				form.Close();
			})))
			{
				Dialog.Show(null, new AboutForm());
				Assert.StartsWith("Application information was copied to the clipboard.", ui.Messages.Single());
			}
			Assert.StartsWith("This software is provided as is.", information);
			Assert.Contains("APP: PDAStore 1.2-Beta3-Trial", information);
			Assert.Contains("Device ID: " + new DeviceId().GetId(), information);
			Assert.Contains("Libraries:\r\n  zentevo4cf.dll 1.0.7.76\r\n  " + new LibraryInfo().ProductInformation, information);
			// The clipboard holds the text with a trailing line break.
			Assert.Equal(information + "\r\n", TextClipboard.Get());
		});
		Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PDAStore.htm"), Viewer.Viewed(viewerLog));
		Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PDAStore.htm")));
	}

	[Fact]
	public void P15_SettingsAreReadAndTheirDefaultsWrittenBack()
	{
		// The size is stored as text and is read back as 12.
		SetSetting("Init.Settings", "Font.Face", "DejaVu Sans");
		SetSetting("Init.Settings", "Font.Size", "12");
		// These debug flags make the test buttons visible.
		SetSetting("Init.Debug", "MsgBox", 1);
		SetSetting("Init.Debug", "TestStore", 1);
		bool debugShown = false, testStoreShown = false;
		UiThread.Run(() =>
		{
			MainForm main = new MainForm(null);
			Func<Form, bool> atTrialNotice = form =>
			{
				// Visibility is read while the trial notice is up, when the main window is shown.
				debugShown = Ui.Field<Button>(main, "TestButton").Visible;
				testStoreShown = Ui.Field<Button>(main, "GenerateTestStoreButton").Visible;
				form.DialogResult = DialogResult.OK;
				return true;
			};
			using (new Ui(Ui.Answer(DialogResult.OK), atTrialNotice))
				Ui.Show(main);
		});
		Assert.True(debugShown);
		Assert.True(testStoreShown);
		Assert.Equal(12f, Client.Font.Size);
		Assert.True(Client.FontExclude("AboutForm"));
		Assert.False(Client.FontExclude("MainForm"));
		// Settings not set before the start are written back with their defaults.
		Assert.Equal(@"\My Documents\PDAStore", GetSetting("Init.Common", "DefaultStoreDirectory"));
		Assert.Equal(string.Empty, GetSetting("Init.Common", "BackupDirectory"));
		Assert.Equal(0, GetSetting("Init.Settings", "AskBeforeClose"));
	}

	[Fact]
	public void P16_AStoreOfFormat10IsUpgradedOnLoad()
	{
		string path = MakeStore("old.pdas", "Work");
		Store original = LoadStore(path);
		original.InformationTableHelper.Author = "Jane";
		original.Save();
		// Sets the version to 1.0 and misspells the author key, the two changes the upgrade must
		// undo.
		File.WriteAllText(path, File.ReadAllText(path).Replace("<Value>1.01</Value>", "<Value>1.0</Value>").Replace("<Key>AUTHOR</Key>", "<Key>AUHTOR</Key>"));

		Store store = LoadStore(path);
		Assert.Equal("1.01", store.InformationTableHelper.Version);
		Assert.Equal("Jane", store.InformationTableHelper.Author);
		// The upgrade marks the store dirty, so it is saved in the new format.
		Assert.True(store.Dirty);
		Assert.Empty(store.InformationTable.Select("Key='AUHTOR'"));
		// The author value moves to the correctly spelled key, leaving no misspelled row.
		Assert.Single(store.InformationTable.Select("Key='AUTHOR'"));
	}

	[Fact]
	public void P17_LayoutFollowsTheFormShapeAndTheKeyboard()
	{
		// The layout values below are measured in portrait orientation.
		Assert.Equal(DisplayFormFactor.Portrait, FormUtility.Orientation);
		Store store = LoadStore(MakeStore("layout.pdas"));
		// InputPanel keeps its state in static fields, so this new instance sees what the forms
		// set.
		var keyboard = new Microsoft.WindowsCE.Forms.InputPanel();
		Rectangle landscape = Rectangle.Empty, portrait = Rectangle.Empty;
		bool keyboardShownByTheForm = false;
		int heightWithKeyboard = 0, heightWithout = 0;
		UiThread.Run(() =>
		{
			using (new Ui(Ui.With<EditCategoriesForm>(form =>
			{
				// The keyboard is already enabled when the categories dialog appears.
				keyboardShownByTheForm = keyboard.Enabled;
				ListBox list = Ui.Field<ListBox>(form, "CategoriesListBox");
				// A list box keeps to whole rows, so its height is left out.
				form.ClientSize = new Size(320, 188);
				// Only the list's position and width are kept; both follow the form's width.
				landscape = new Rectangle(list.Location, new Size(list.Width, 0));
				form.ClientSize = new Size(238, 264);
				portrait = new Rectangle(list.Location, new Size(list.Width, 0));
				form.Close();
			})))
				Dialog.Show(null, new EditCategoriesForm(store, null));
			// Closing the dialog turns the keyboard off again.
			Assert.False(keyboard.Enabled);

			using (new Ui(Ui.With<EditInformationForm>(form =>
			{
				TextBox description = Ui.Field<TextBox>(form, "DescriptionTextBox");
				Zentevo.WindowsMobile.Forms.InputPanel.Show();
				// The description box is measured with the keyboard shown and then hidden.
				heightWithKeyboard = description.Height;
				Zentevo.WindowsMobile.Forms.InputPanel.Hide();
				heightWithout = description.Height;
				form.Close();
			})))
				Dialog.Show(null, new EditInformationForm(store));
		});
		Assert.True(keyboardShownByTheForm);
		Assert.Equal(new Rectangle(4, 28, 313, 0), landscape);
		Assert.Equal(new Rectangle(4, 28, 232, 0), portrait);
		// With the keyboard shown the box loses the keyboard's height, as the expected value
		// states.
		Assert.Equal(268 - Zentevo.WindowsMobile.Forms.InputPanelHelper.KeyboardHeight - 100, heightWithKeyboard);
		Assert.Equal(164, heightWithout);
	}
}

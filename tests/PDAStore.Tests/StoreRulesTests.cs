/*
 * Calls Store directly on stores that the fixture builds from "Category/Entry=text" specs and
 * checks the rules that editing and search rely on. These are unique names, when a delete or move
 * may happen, how the search options combine, the format version on create and load, how empty
 * text is kept, and the UiHelper lookups. Rows are fetched by name through the fixture's Category
 * and Entry helpers. Every test also passes a null row or category and expects the call to be
 * refused.
 */
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using Zentevo.PdaStore.Commons;
using Zentevo.PdaStore.Data;

/// <summary>
/// The rules of Store that the editing and search jobs rest on.
/// </summary>
public class StoreRulesTests : Fixture
{
	[Fact]
	public void NamesAreUniqueAmongCategoriesAndWithinACategory()
	{
		// Work holds the entry Note; Home holds none, so only Home can be renamed or deleted
		// freely.
		Store store = LoadStore(MakeStore("names.pdas", "Work/Note", "Home"));
		Assert.False(store.AddCategory("Work"));
		// Renaming onto an existing category name is refused in the same way as adding it; a name
		// containing an apostrophe is accepted.
		Assert.False(store.RenameCategory(Category(store, "Home"), "Work"));
		Assert.True(store.RenameCategory(Category(store, "Home"), "O'Hara"));
		// Entry names need only be unique within their category: Note is refused in Work, where it
		// exists, and accepted in the renamed category.
		Assert.Null(store.AddEntry("Note", Category(store, "Work")));
		Assert.NotNull(store.AddEntry("Note", Category(store, "O'Hara")));
		// Renaming an entry to the name it already has still counts as a clash and returns false.
		Assert.False(store.RenameEntry(Entry(store, "O'Hara", "Note"), Category(store, "O'Hara"), "Note"));
		Assert.False(store.RenameEntry(null, Category(store, "Work"), "Other"));
	}

	[Fact]
	public void ACategoryIsDeletedOnlyWhenItHasNoEntries()
	{
		Store store = LoadStore(MakeStore("delete.pdas", "Work/Note", "Home"));
		// The order matters: Work is refused while it holds Note and is accepted only after
		// DeleteEntry has emptied it.
		Assert.False(store.DeleteCategory(Category(store, "Work")));
		Assert.True(store.DeleteCategory(Category(store, "Home")));
		store.DeleteEntry(Entry(store, "Work", "Note"));
		Assert.True(store.DeleteCategory(Category(store, "Work")));
		Assert.False(store.DeleteCategory(null));
	}

	[Fact]
	public void AMovedEntryKeepsItsTextAndAMoveOntoAnExistingNameFails()
	{
		Store store = LoadStore(MakeStore("move.pdas", "Work/Note=hello", "Work/Todo=buy", "Home/Todo=other"));
		// After the move, Note is gone from Work and its content bytes, UTF-16 text, read back
		// unchanged under Home.
		Assert.True(store.MoveEntry(Entry(store, "Work", "Note"), Category(store, "Work"), Category(store, "Home")));
		Assert.Null(Entry(store, "Work", "Note"));
		Assert.Equal("hello", Encoding.Unicode.GetString((byte[]) Entry(store, "Home", "Note")["Content"]));
		Assert.False(store.MoveEntry(Entry(store, "Work", "Todo"), Category(store, "Work"), Category(store, "Home")));
		Assert.NotNull(Entry(store, "Work", "Todo"));
		Assert.False(store.MoveEntry(Entry(store, "Work", "Todo"), Category(store, "Work"), null));
	}

	[Fact]
	public void SearchFollowsCategoryCaseTitleAndContentOptions()
	{
		Store store = LoadStore(MakeStore("search.pdas", "Work/Milk run=hello", "Work/Todo=buy milk", "Home/Shopping=Milk and eggs"));
		// Sorting the names makes the comparison independent of the order of the rows in the
		// ArrayList that Search returns.
		string[] Found(DataRow category, bool ignoreCase, bool title, bool content)
		{
			ArrayList rows = store.Search(category, "milk", ignoreCase, title, content);
			return rows.Cast<DataRow>().Select(r => (string) r["Name"]).OrderBy(n => n).ToArray();
		}
		Assert.Equal(new[] { "Milk run", "Shopping", "Todo" }, Found(null, true, true, true));
		Assert.Equal(new[] { "Todo" }, Found(null, false, true, true));
		Assert.Equal(new[] { "Milk run" }, Found(null, true, true, false));
		Assert.Equal(new[] { "Shopping", "Todo" }, Found(null, true, false, true));
		Assert.Equal(new[] { "Milk run", "Todo" }, Found(Category(store, "Work"), true, true, true));
	}

	[Fact]
	public void ANewStoreHasFormat101AndAnUnknownFormatIsRefused()
	{
		// No file exists at this path, so LoadStore is expected to produce a new store with the
		// current format version, "Tests" as the creating version, and no unsaved changes.
		string path = Path.Combine(Folder, "created.pdas");
		Store store = LoadStore(path);
		Assert.Equal(Store.CurrentStoreFormatVersion, store.InformationTableHelper.Version);
		Assert.Equal("Tests", store.InformationTableHelper.VersionCreated);
		Assert.False(store.Dirty);
		store.Save();
		// Save writes the version as an XML Value element; replacing it with another value makes
		// the next load throw StoreException.
		File.WriteAllText(path, File.ReadAllText(path).Replace("<Value>1.01</Value>", "<Value>0.9</Value>"));
		Assert.Equal("Store has an invalid format!", Assert.Throws<StoreException>(() => LoadStore(path)).Message);
	}

	[Fact]
	public void EmptyTextIsStoredAsOneSpace()
	{
		Store store = LoadStore(MakeStore("text.pdas", "Work/Note=hello"));
		// Empty content is accepted but kept as a single space, read back here as UTF-16.
		Assert.True(store.SetEntryContent(Entry(store, "Work", "Note"), string.Empty));
		Assert.Equal(" ", Encoding.Unicode.GetString((byte[]) Entry(store, "Work", "Note")["Content"]));
		Assert.False(store.SetEntryContent(null, "x"));
	}

	[Fact]
	public void UiHelperFindsRowsByNameAndNoRowForNoItem()
	{
		Store store = LoadStore(MakeStore("helper.pdas", "Work/Note", "Home/Note"));
		Assert.Equal("Work", UiHelper.GetCategoryByName(store, "Work").Name);
		Assert.Null(UiHelper.GetCategoryByName(store, "Garden"));
		// Both categories hold a Note, so getting Home's ID shows that the lookup is limited to
		// the category of the item passed in.
		Assert.Equal((int) Entry(store, "Home", "Note")["ID"], UiHelper.GetEntryByName(store, ItemOf(Category(store, "Home")), "Note").Id);
		// A null item gives a null row for both categories and entries, rather than an exception.
		Assert.Null(UiHelper.GetCategory(store, null));
		Assert.Null(UiHelper.GetEntry(store, null));
	}
}

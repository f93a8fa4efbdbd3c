/*
 * Drives the search dialog on the UI thread through a scripted handler and checks only the
 * messages it shows. The first test puts the minimum length, the result limit and the invalid
 * characters into the settings before the store and dialog are created, then feeds four search
 * texts. The second test toggles the case, title and content options and the category between
 * searches. It also reads whether Search can still be chosen once both title and content are
 * switched off.
 */
using System.Windows.Forms;
using Xunit;
using Zentevo.PdaStore.Data;
using Zentevo.PdaStore.UI;
using Zentevo.WindowsCE.Forms;

/// <summary>
/// The search dialog's checks: minimum length, invalid characters, the result limit and the
/// options, all read from the settings.
/// </summary>
public class SearchRulesTests : Fixture
{
	[Fact]
	public void SearchTextAndResultsAreCheckedAgainstTheSettings()
	{
		SetSetting("Init.Search", "SearchTextLengthMin", 3);
		SetSetting("Init.Search", "SearchResultMax", 1);
		SetSetting("Init.Search", "InvalidCharacters", "#");
		Store store = LoadStore(MakeStore("limits.pdas", "Work/Note=hello world", "Work/Todo=buy milk", "Home/Shopping=milk and eggs"));
		UiThread.Run(() =>
		{
			using (Ui ui = new Ui(Ui.With<SearchForm>(form =>
			{
				TextBox text = Ui.Field<TextBox>(form, "SearchTextTextBox");
				// Traced in order: "mi" has 2 characters, below the minimum of 3; "mil#" has the
				// length but holds '#'; "*milk" passes both checks and matches nothing; "milk"
				// matches two entries, one more than allowed.
				foreach (string search in new[] { "mi", "mil#", "*milk", "milk" })
				{
					text.Text = search;
					Ui.Click(form, "MenuItemSearch");
				}
				Ui.Click(form, "MenuItemClose");
			})))
			{
				// Each search reports through a message box and leaves the dialog open, so one
				// dialog serves all four texts; leaving through the close menu item yields Cancel.
				Assert.Equal(DialogResult.Cancel, Dialog.Show(null, new SearchForm(store, null)));
				Assert.Equal(new[]
				{
					"Search text length is too short. Minimum length is 3 characters!",
					"Search text contains invalid character(s): \"#\"!",
					"Nothing found.",
					"Found 2 items. Only 1 are allowed!"
				}, ui.Messages);
			}
		});
	}

	[Fact]
	public void OptionsAndTheChosenCategoryNarrowTheSearch()
	{
		Store store = LoadStore(MakeStore("options.pdas", "Work/Note=hello world", "Work/Todo=buy Milk", "Home/Milk=eggs"));
		UiThread.Run(() =>
		{
			// Starts true, so the assertion after the dialog fails if the handler never gets as
			// far as reading the menu item.
			bool searchWithNeitherOption = true;
			using (Ui ui = new Ui(Ui.With<SearchForm>(form =>
			{
				Ui.Field<TextBox>(form, "SearchTextTextBox").Text = "milk";
				Ui.Click(form, "MenuItemOptionIgnoreCase");
				Ui.Click(form, "MenuItemSearch");
				Ui.Click(form, "MenuItemOptionIgnoreCase");
				Ui.Click(form, "MenuItemOptionSearchTitle");
				Ui.Click(form, "MenuItemSearch");
				Ui.Click(form, "MenuItemOptionSearchTitle");
				ComboBox category = Ui.Field<ComboBox>(form, "CategoryComboBox");
				// Restricting to Home with title search back on finds only the entry titled Milk,
				// which gives the second "Found one entry.".
				category.SelectedIndex = category.FindStringExact("Home");
				Ui.Click(form, "MenuItemSearch");
				Ui.Click(form, "MenuItemOptionSearchInContent");
				Ui.Click(form, "MenuItemOptionSearchTitle");
				// The popup is raised so the menu refreshes its items; with content and title
				// search both off, Search is expected to be disabled.
				Ui.Popup(form, "MenuItemSearch");
				searchWithNeitherOption = Ui.Field<MenuItem>(form, "MenuItemSearch").Enabled;
				Ui.Click(form, "MenuItemClose");
			})))
			{
				Dialog.Show(null, new SearchForm(store, null));
				Assert.Equal(new[] { "Nothing found.", "Found one entry.", "Found one entry." }, ui.Messages);
			}
			Assert.False(searchWithNeitherOption);
		});
	}
}

// Test helpers for PDAStore: a temporary folder, stores made through Store itself, the main
// window's controls hosted on a form for Client, and the settings in the registry.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Zentevo.PdaStore.Commons;
using Zentevo.PdaStore.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Fixture : IDisposable
{
	protected const string SettingsKey = @"Software\PelviNor\PDAStore";
	protected readonly string Folder = Path.Combine(Path.GetTempPath(), "pdastore-tests-" + Guid.NewGuid().ToString("N"));

	protected Fixture()
	{
		Directory.CreateDirectory(Folder);
		Registry.CurrentUser.DeleteSubKeyTree(SettingsKey, false);
	}

	public virtual void Dispose()
	{
		Registry.CurrentUser.DeleteSubKeyTree(SettingsKey, false);
		foreach (string file in Directory.GetFiles(Folder, "*", SearchOption.AllDirectories)) File.SetAttributes(file, FileAttributes.Normal);
		Directory.Delete(Folder, true);
	}

	protected static void SetSetting(string section, string name, object value)
	{
		using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey + @"\" + section))
			key.SetValue(name, value);
	}

	protected static object GetSetting(string section, string name)
	{
		using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SettingsKey + @"\" + section))
			return key == null ? null : key.GetValue(name);
	}

	/// <summary>
	/// Saves a store with the given entries, each "category/entry=text".
	/// </summary>
	protected string MakeStore(string name, params string[] entries)
	{
		string path = Path.Combine(Folder, name);
		Store store = new Store("Tests");
		store.Load(path);
		foreach (string entry in entries)
		{
			string[] parts = entry.Split('/', '=');
			store.AddCategory(parts[0]);
			if (parts.Length < 2) continue;
			System.Data.DataRow row = store.AddEntry(parts[1], Category(store, parts[0]));
			store.SetEntryContent(row, parts.Length > 2 ? parts[2] : " ");
		}
		Assert.True(store.Save());
		return path;
	}

	protected static Store LoadStore(string path)
	{
		Store store = new Store("Tests");
		store.Load(path);
		return store;
	}

	protected static System.Data.DataRow Category(Store store, string name)
	{
		return store.CategoryTable.Select("Name='" + Store.ExcapeForQuery(name) + "'").Single();
	}

	protected static System.Data.DataRow Entry(Store store, string category, string name)
	{
		return store.EntryTable.Select(string.Format("Name='{0}' AND CategoryID={1}", Store.ExcapeForQuery(name), Category(store, category)["ID"])).SingleOrDefault();
	}

	protected static string[] Names(System.Data.DataTable table)
	{
		return table.Rows.Cast<System.Data.DataRow>().Select(r => (string) r["Name"]).OrderBy(n => n).ToArray();
	}

	protected static Zentevo.Windows.Forms.Item ItemOf(System.Data.DataRow row)
	{
		return new Zentevo.Windows.Forms.Item(row);
	}

	/// <summary>
	/// Answers a file dialog with the given path. The dialog has to start in a folder that exists
	/// (DefaultStoreDirectory): Mono's own start, ~/Desktop, may be missing, and then it refuses.
	/// </summary>
	protected static Func<Form, bool> FileDialog(string path)
	{
		return form =>
		{
			if (form.GetType().Name != "DialogForm") return false;
			form.Controls.OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox)).Text = path;
			form.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
			return true;
		};
	}

	/// <summary>
	/// The main window's controls on a shown form, as Client gets them.
	/// </summary>
	protected sealed class Host
	{
		public readonly Form Form = new Form { Text = "PDAStore" };
		public readonly ComboBox Category = new ComboBox();
		public readonly ComboBox Entry = new ComboBox();
		public readonly TextBox Content = new TextBox { Multiline = true };
		public readonly Button Apply = new Button();
		public readonly Client Client;

		public Host()
		{
			Form.Controls.AddRange(new Control[] { Category, Entry, Content, Apply });
			Ui.Show(Form);
			Client = new Client(Form, Category, Entry, Content, Apply);
		}

		public void Choose(string category, string entry)
		{
			Category.SelectedIndex = Category.FindStringExact(category);
			if (entry != null) Entry.SelectedIndex = Entry.FindStringExact(entry);
		}
	}
}

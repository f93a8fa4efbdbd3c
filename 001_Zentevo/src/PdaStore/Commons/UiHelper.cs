/*
 * Holds the application name and a group of static lookups over a store's tables. The id lookups
 * accept a possibly null Item, and the name lookups escape the name before building a Select
 * filter. Each lookup returns a row or Item only when exactly one row matches, and null otherwise.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Zentevo.PdaStore.Commons
{
	public class ApplicationInfo
	{
		public static string Name { get { return "PDAStore"; } }
		public static string NameAndVersion { get { return Name + " 1.2-Beta3-Trial"; } }
	}

	public class UiHelper
	{
		/// <summary>
		/// A null item becomes id -1, so the lookup only finds a row whose ID is -1.
		/// </summary>
		public static DataRow GetCategory(Data.Store store, Zentevo.Windows.Forms.Item item) {
			int id = -1;
			if (item != null) id = item.Id;

			string filter = string.Format("{0}={1}", "ID", id);
			DataRow[] rows = store.CategoryTable.Select(filter);
			return (rows.Length == 1) ? rows[0] : null;
		}

		public static DataRow GetEntry(Data.Store store, Zentevo.Windows.Forms.Item item) {
			int id = -1;
			if (item != null) id = item.Id;

			string filter = string.Format("{0}={1}", "ID", id);
			DataRow[] rows = store.EntryTable.Select(filter);
			return (rows.Length == 1) ? rows[0] : null;
		}

		/// <summary>
		/// Quotes are doubled before the name goes into the literal; for example, it's becomes
		/// 'it''s'.
		/// </summary>
		public static Zentevo.Windows.Forms.Item GetCategoryByName(Data.Store store, string name) {
			string filter = string.Format("{0}='{1}'", "Name", ReplaceQuotes(name));
			DataRow[] rows = store.CategoryTable.Select(filter);
			return (rows.Length == 1) ? new Zentevo.Windows.Forms.Item(rows[0]) : null;
		}

		/// <summary>
		/// The category must not be null, since its Id is read directly. Both name and category
		/// must match.
		/// </summary>
		public static Zentevo.Windows.Forms.Item GetEntryByName(Data.Store store, Zentevo.Windows.Forms.Item category, string name) {
			string selection = "{0}='{1}' AND {2}='{3}'";
			string filter = string.Format(selection, "Name", ReplaceQuotes(name), "CategoryID", category.Id);
			DataRow[] rows = store.EntryTable.Select(filter);
			return (rows.Length == 1) ? new Zentevo.Windows.Forms.Item(rows[0]) : null;
		}

		/// <summary>
		/// Single quotes would end the quoted literal in the Select filter, so they are escaped as
		/// the store escapes them in its own lookups.
		/// </summary>
		private static string ReplaceQuotes(string s) {
			return Data.Store.ExcapeForQuery(s);
		}

	}
}

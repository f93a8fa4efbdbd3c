/*
 * Keeps key/value metadata about a store in its information table, mirrored in four string fields.
 * Init seeds an empty table with default rows, copies the values into the fields, rejects any
 * version other than 1.0 or the current one, and migrates 1.0 stores. Author and Description
 * setters mark the store dirty only when the value changes, and Save writes those two back into
 * their rows before the store writes its file.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Zentevo.PdaStore.Data
{
	/// <summary>
	/// Thrown for an unusable store format; Client.LoadStoreFromFile catches it and exits the
	/// application.
	/// </summary>
	public class StoreException : ApplicationException
	{
		public StoreException(string message) : base(message) {}
	}

	public class InformationTableHelper
	{
		// Constant and will never change again (in all versions)
		private const string InfoVersionKey			= "VERSION";
		private const string InfoVersionCreatedKey	= "VERSIONCREATED";
		private const string InfoAuthorKey			= "AUTHOR";
		private const string InfoDescriptionKey		= "DESCRIPTION";

		private readonly Store _store;
		private readonly DataTable _table;
		private readonly string _columnKey, _columnValue;
		/// <summary>
		/// Version and VersionCreated are never written back by Save; only the migration step
		/// changes the version row.
		/// </summary>
		private string _version, _versionCreated, _author, _description;

		public InformationTableHelper(Store store, DataTable table, string columnKey, string columnValue) {
			this._store = store;
			this._table = table;
			this._columnKey = columnKey;
			this._columnValue = columnValue;
		}

		// Properties
		public string Version { get { return _version; } }		
		public string VersionCreated { get { return _versionCreated; } }		
		public string Author { 
			get { return _author; } 
			set {
				if (_author != value) {
					_author = value;
					_store.Dirty = true;
				}
			}
		}
		public string Description { 
			get { return _description; } 
			set {
				if (_description != value) {
					_description = value;
					_store.Dirty = true;
				}
			}
		}

		// Methods
		public void Init(string applicationInformation) 
		{
			// Clear infos
			_version = _versionCreated = _author = _description = string.Empty;
			
			// An empty table, as in a store file just created by Store.Load, gets the current
			// format version and the creating application's text.
			if (_table.Rows.Count == 0) {
				AddRow(InfoVersionKey, Store.CurrentStoreFormatVersion);
				AddRow(InfoVersionCreatedKey, applicationInformation);
				AddRow(InfoAuthorKey, string.Empty);
				AddRow(InfoDescriptionKey, string.Empty);
			}
			
			// Keys with no matching row keep the empty string set above.
			Load();

			// Validate infos
			if (Version != "1.0" && Version != Store.CurrentStoreFormatVersion) 
				throw new StoreException("Store has an invalid format!");

			FixVersion0x0100Bug();
		}

		public void Save() {
			SetValue(InfoAuthorKey, ref _author);
			SetValue(InfoDescriptionKey, ref _description);
		}


		// Protected methods

		protected void Load() {
			GetValue(InfoVersionKey, ref _version);
			GetValue(InfoVersionCreatedKey, ref _versionCreated);
			GetValue(InfoAuthorKey, ref _author);
			GetValue(InfoDescriptionKey, ref _description);
		}

		// Private methods

		private void AddRow(string theKey, string theValue) {
			DataRow row = _table.NewRow();
			row[_columnKey] = theKey;
			row[_columnValue] = theValue;
			_table.Rows.Add(row);
		}

		/// <summary>
		/// Takes the first row whose key matches and leaves theValue unchanged when none does.
		/// </summary>
		private void GetValue(string theKeyCmp, ref string theValue) {
			foreach(DataRow row in _table.Rows)
				if ((string) row[_columnKey] == theKeyCmp) {
					theValue = (string) row[_columnValue];
					break;
				}
		}

		/// <summary>
		/// Updates only an existing row and never adds one, so Save relies on the rows Init
		/// guarantees.
		/// </summary>
		private void SetValue(string theKeyCmp, ref string theValue) {
			foreach(DataRow row in _table.Rows)
				if ((string) row[_columnKey] == theKeyCmp) {
					row[_columnValue] = theValue;
					break;
				}
		}

		/// <summary>
		/// In a 1.0 store, a row keyed "AUHTOR" is replaced by an AUTHOR row holding the same
		/// value, the version becomes 1.01 in both the field and its row, and the store is marked
		/// dirty so the next save keeps the change. The break right after removing the row stops
		/// the foreach from enumerating a collection it has just changed.
		/// </summary>
		private void FixVersion0x0100Bug() {
			if (Version != "1.0") return;
			foreach(DataRow row in _table.Rows)
				if ((string) row[_columnKey] == "AUHTOR") {
					string wrongAuthor = (string) row[_columnValue];
					_table.Rows.Remove(row);
					AddRow(InfoAuthorKey, wrongAuthor);
					GetValue(InfoAuthorKey, ref this._author);
					this._version = "1.01";
					SetValue(InfoVersionKey, ref this._version);
					this._store.Dirty = true;
					break;
				}
		}
	}
}

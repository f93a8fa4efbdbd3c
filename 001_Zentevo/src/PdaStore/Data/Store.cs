using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;

namespace Zentevo.PdaStore.Data
{
    /// <summary>
    /// Provide an access to a store which save information about an appication.
    /// </summary>
    public class Store
    {
        #region Constants

        public class Table
        {
            public const string Information = "Information";
            public const string Category = "Category";
            public const string Entry = "Entry";
        }

        public class Column
        {
            public const string Id = "ID";
            public const string CategoryId = "CategoryID";
            public const string Name = "Name";
            public const string Content = "Content";

            public const string Key = "Key";
            public const string Value = "Value";
        }

        #endregion

        #region Fields

        // Store format version of new stores and the current implementation.
        public static string CurrentStoreFormatVersion { get { return "1.01"; } }

        // Information about current application.
        private readonly string _applicationInformation;

        // Uses an extra helper class to work with the Id/Key/Value table
        private readonly InformationTableHelper _informationTableHelper;

        // DataSet instance which provides all the data and functionality.
        private DataSet _dataSet;

        // Path and file name of the underlying DataSet.
        private string _filename;

        // True if the Data set was loaded successfully.
        private bool _loaded;

        // True if changes have been made.
        private bool _dirty;

        // DataTable representing informationen about the Store.
        private DataTable _informationTable;

        // DataTable representing categories in the Store.
        private DataTable _categoryTable;

        // DataTable representing entries in the Store.
        private DataTable _entryTable;

        #endregion

        #region POD-Getters

        public string Filename
        {
            get { return _filename; }
        }

        public bool Loaded
        {
            get { return _loaded; }
        }

        public bool Dirty
        {
            get { return _dirty; }
            set { _dirty = value; }
        }

        public DataSet DataSet
        {
            get { return _dataSet; }
        }

        /// <summary>
        /// Id:A new unique Id/Key/Value-entry. Key: The key, Value the value.
        /// </summary>
        public DataTable InformationTable
        {
            get { return _informationTable; }
        }

        public InformationTableHelper InformationTableHelper
        {
            get { return _informationTableHelper; }
        }

        /// <summary>
        /// Id: A new unique category-entry
        /// </summary>
        public DataTable CategoryTable
        {
            get { return _categoryTable; }
        }

        /// <summary>
        /// Id: A new unique entry-entry
        /// CategoryID: The id of category of the entry
        /// Name: Name of the entry, e.g. replacment
        /// Content: The content of the entry. May be arbitrary binary data.
        /// </summary>
        public DataTable EntryTable
        {
            get { return _entryTable; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new store.
        /// </summary>
        /// <param name="applicationInformation">Information about the application which uses this store. E.g. its name and its version.</param> 
        public Store(string applicationInformation)
        {
            _applicationInformation = applicationInformation;
            _loaded = false;
            _dirty = false;
            CreateDataSet();
            _informationTableHelper = new InformationTableHelper(this, InformationTable, Column.Key, Column.Value);
        }

        #endregion

        #region Public methods

        public static string ExcapeForQuery(string s)
        {
            return s.Replace("'", "''");
        }

        public static string ExcapeForXmlText(string s)
        {
            return s;
        }

        /// <summary>
        /// Loads store information from file.
        /// </summary>
        /// <param name="filename">Path and filename of the store to load</param>
        public void Load(string filename)
        {
            _filename = filename;
            InformationTable.Rows.Clear();
            EntryTable.Rows.Clear();
            CategoryTable.Rows.Clear();
            if (!File.Exists(_filename))
                DataSet.WriteXml(_filename);
            DataSet.ReadXml(_filename);
            _loaded = true;
            _dirty = false;
            _informationTableHelper.Init(_applicationInformation);
        }

        /// <summary>
		/// Saves the content of the undelying DataSet to the corresponding dataset file.
		/// </summary>
		/// <returns>True if the file is not readonly.</returns>
		public bool Save()
		{
		    var file = new FileInfo(_filename);
		    if ((file.Attributes & FileAttributes.ReadOnly) != 0)
				return false;
		    _informationTableHelper.Save();
		    DataSet.WriteXml(_filename);
		    _dirty = false;
		    return true;
		}

		public DataRow GetEntryById(int id)
		{
            var rows = _entryTable.Select(string.Format("{0}={1}", Column.Id, id));
		    return rows.Length == 1 ? rows[0] : null;
		}

		public DataRow GetCategoryById(int id)
		{
            var rows = _categoryTable.Select(string.Format("{0}={1}", Column.Id, id));
		    return rows.Length == 1 ? rows[0] : null;
		}

		public DataRow AddEntry(string name, DataRow category)
		{
            var filterString = string.Format("{0}='{1}' AND {2}='{3}'",
                Column.Name, ExcapeForQuery(name),
                Column.CategoryId, category[Column.Id]);
            var rows = _entryTable.Select(filterString);

		    if (rows.Length > 0)
				return null;

			// Add new empty row.
			DataRow newRow = _entryTable.NewRow();
			newRow[Column.Name] = ExcapeForXmlText(name);
			newRow[Column.CategoryId] = category[Column.Id];
            
            // Append single space instead of harmful empty field.
			newRow[Column.Content] = Encoding.Unicode.GetBytes(" ");
			_entryTable.Rows.Add(newRow);
			_dirty = true;
			return newRow;
		}

		public bool RenameEntry(DataRow entry, DataRow category, string newName)
		{
		    if (entry == null)
				return false;

		    var filterString = string.Format("{0}='{1}' AND {2}='{3}'",
                Column.Name, ExcapeForQuery(newName),
                Column.CategoryId, category[Column.Id]);
            var rows = _entryTable.Select(filterString);

		    if (rows.Length > 0)
				return false;
            
		    entry[Column.Name] = ExcapeForXmlText(newName);
		    _dirty = true;
			return true;
		}

		public bool MoveEntry(DataRow entryToMove, DataRow sourceCategory, DataRow destinationCategory)
		{
		    if (entryToMove == null || sourceCategory == null || destinationCategory == null)
				return false;

		    var newRow = AddEntry((string) entryToMove[Column.Name], destinationCategory);
			if (newRow != null)
			{
				// Copy content too.
			    var originalContent = (byte[]) entryToMove[Column.Content];
			    var textContent = Encoding.Unicode.GetString(originalContent, 0, originalContent.Length);
				SetEntryContent(newRow, textContent);

				// Delete the original entry.
				DeleteEntry(entryToMove);
				_dirty = true;
				return true;
			}

			return false;
		}

		public void DeleteEntry(DataRow entry)
		{
			if (entry == null)
				return;
			_entryTable.Rows.Remove(entry);
			_dirty = true;
		}

		public bool SetEntryContent(DataRow entry, string textContent)
		{
		    if (entry == null)
				return false;

		    var encoding = Encoding.Unicode;
		    entry[Column.Content] = encoding.GetBytes(textContent != String.Empty ? textContent : " ");
			_dirty = true;
			return true;
		}

		public bool AddCategory(string name)
		{
		    var filterString = string.Format("{0}='{1}'", Column.Name, ExcapeForQuery(name));
            var rows = _categoryTable.Select(filterString);

		    if (rows.Length > 0)
				return false;
		    var newRow = _categoryTable.NewRow();
			newRow[Column.Name] = ExcapeForXmlText(name);
			_categoryTable.Rows.Add(newRow);
			_dirty = true;

			return true;
		}
		
		public bool RenameCategory(DataRow category, string newName)
		{
		    if (category == null)
				return false;

		    var filterString = string.Format("{0}='{1}'", Column.Name, ExcapeForQuery(newName));
            var rows = _categoryTable.Select(filterString);
		    
		    if (rows.Length > 0)
				return false;
            
		    category[Column.Name] = ExcapeForXmlText(newName);
			_dirty = true;

			return true;
		}
		
		public bool DeleteCategory(DataRow category)
		{
		    if (category == null)
				return false;

		    var filterString = string.Format("{0}='{1}'", Column.CategoryId, category[Column.Id]);
            var rows = _entryTable.Select(filterString);
		    
		    if (rows.Length > 0)
				return false;
			_categoryTable.Rows.Remove(category);
			_dirty = true;

			return true;
		}

		public ArrayList Search(DataRow category, string text, bool ignoreCase, bool searchTitle, bool searchContent)
		{
		    var filterString = category != null
		        ? string.Format("{0}='{1}'", Column.CategoryId, category[Column.Id])
		        : string.Empty;
            var rows = _entryTable.Select(filterString);
            var list = new ArrayList();
		    var encoding = Encoding.Unicode;

		    foreach (var entry in rows)
		    {
		        var found = false;

                if (searchTitle)
				{
				    var title = (string) entry[Column.Name];
					found = Contains(title, text, ignoreCase);
				}

				if (searchContent && !found)
				{
				    var originalContent = (byte[]) entry[Column.Content];
				    var content = encoding.GetString(originalContent, 0, originalContent.Length);
					found = Contains(content, text, ignoreCase);
				}

				if (found)
					list.Add(entry);
			}
			return list;
		}

		private static bool Contains(string text, string search, bool ignoreCase)
		{
		    if (!ignoreCase)
				return text.IndexOf(search) >= 0;

		    var textUpper = text.ToUpper();
		    var searchUpper = search.ToUpper();

		    return textUpper.IndexOf(searchUpper) >= 0;
		}

		#endregion

		#region Private methods

		private void CreateDataSet()
		{
			_dataSet = new DataSet("PdaStore");

            var informationId = new DataColumn(Column.Id, typeof(int))
            {
                Unique = true,
                AutoIncrement = true
            };
		    _informationTable = _dataSet.Tables.Add(Table.Information);
			_informationTable.Columns.Add(informationId);
			_informationTable.Columns.Add(Column.Key, typeof(string));
			_informationTable.Columns.Add(Column.Value, typeof(string));
			
            var categoryId = new DataColumn(Column.Id, typeof(int))
            {
                Unique = true,
                AutoIncrement = true
            };
		    _categoryTable = _dataSet.Tables.Add(Table.Category);
			_categoryTable.Columns.Add(categoryId);
			_categoryTable.Columns.Add(Column.Name, typeof(string));
			
            var entryId = new DataColumn(Column.Id, typeof(int))
            {
                Unique = true,
                AutoIncrement = true
            };
		    _entryTable = _dataSet.Tables.Add(Table.Entry);
			_entryTable.Columns.Add(entryId);
			_entryTable.Columns.Add(Column.CategoryId, typeof(int));
			_entryTable.Columns.Add(Column.Name, typeof(string));
            _entryTable.Columns.Add(Column.Content, typeof(byte[]));

		    var categoryTableId = _dataSet.Tables[Table.Category].Columns[Column.Id];
			var entryTableCategoryId = _dataSet.Tables[Table.Entry].Columns[Column.CategoryId];

			// Object-context: Category has many entries.
			var relationship = new DataRelation("CategoryEntries", categoryTableId, entryTableCategoryId);
			_dataSet.Relations.Add(relationship);
		}

		#endregion
	}
}

using System;
using System.IO;
using System.Text;

namespace Zentevo.Tools.Excel
{
	/// <summary>
	/// Zusammenfassende Beschreibung für TsvLog.
	/// </summary>
	public class TsvLog : IDisposable
	{
		#region fields

		private string _fileName;
		private string _header;
		private StreamWriter _writer=null;
		private StreamReader _reader=null;
		private bool _disposed=false;

		#endregion

		#region construction & destruction

		public TsvLog(string fileName,string header)
		{
			// store params
			_fileName=fileName;
			_header=header;

			// create new log if no exist
			bool createNew=false;
			// A header is written only for a file that does not exist yet, so an existing file
			// never gets a second header.
			if(header!=string.Empty)
				if(!System.IO.File.Exists(fileName))
					createNew=true;

			// create writer
			_writer=new StreamWriter(_fileName,true,Encoding.Default);

			// write header
			if(createNew)
				_writer.WriteLine(header);
		}

		public TsvLog(string filename):this(filename,string.Empty)
		{}

		/// <summary>
		/// Read-only mode; analyze must be true or it throws. A missing file leaves the reader
		/// null, and Read then returns null.
		/// </summary>
		public TsvLog(string fileName,string header,bool analyze)
		{
			// store params
			_fileName=fileName;
			_header=header;

			// check params
			if(!analyze)
				throw new Exception("Analyze mode must be enabled!");

			// create reader
			if(!System.IO.File.Exists(fileName))
				_reader=null;
			else
			{
				_reader=new StreamReader(fileName,Encoding.Default);
				// With a header set, the first line is skipped so Read returns only data rows.
				if(_header!=string.Empty)
					_reader.ReadLine();
			}
		}

		~TsvLog()
		{
			// The streams may be finalized before this object and close themselves, so only the
			// flag is set here.
			_reader=null;
			_writer=null;
			Dispose();
		}

		#endregion

		#region properties

		public bool Exist
		{
			get{return System.IO.File.Exists(_fileName);}
		}

		#endregion

		#region methods

		public void Add(string line)
		{
			if(_writer==null)
				throw new Exception("Add method cannot be called in analyze mode!");
			_writer.WriteLine(line);
		}

		public string[] Read()
		{
			if(_reader==null)
				return null;
			
			// read line
			string line=_reader.ReadLine();

			// check line
			if(line==null || line==string.Empty)
				return null;

			// split line and return it
			return line.Split('\t');
		}

		public void Dispose()
		{
			if(!_disposed)
			{
				// close reader
				if(_reader!=null)
					_reader.Close();
				
				// flush and close writer
				if(_writer!=null)
				{
					_writer.Flush();
					_writer.Close();
				}

				// set disposed
				_disposed=true;
			}
		}

		#endregion
	}
}

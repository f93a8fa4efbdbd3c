using System;
using Microsoft.Win32;

namespace Zentevo.WindowsCE.Win32
{
	public enum RegistryMode
	{
		Read,
		ReadOnly,
		Write
	}

	public enum RegistryHiveKey
	{
		CurrentUser,
		LocalMachine
	}

	/// <summary>
	/// Reads or writes the settings of one application under
	/// Software\company\application\Section. Transfer reads into the variable (the stored value,
	/// else the default) or writes the variable, as Mode says.
	/// </summary>
	public class Registry
	{
		private readonly string _company;
		private readonly string _application;

		public Registry(string company, string application)
		{
			_company = company;
			_application = application;
			Mode = RegistryMode.Read;
			Location = RegistryHiveKey.CurrentUser;
			Section = string.Empty;
		}

		public RegistryMode Mode { get; set; }
		public RegistryHiveKey Location { get; set; }
		public string Section { get; set; }

		public void Transfer(string name, ref string value, string defaultValue)
		{
			object stored = Transfer(name, value, defaultValue);
			value = Convert.ToString(stored);
		}

		public void Transfer(string name, ref int value, int defaultValue)
		{
			object stored = Transfer(name, value, defaultValue);
			int number;
			value = stored is int ? (int) stored : int.TryParse(Convert.ToString(stored), out number) ? number : defaultValue;
		}

		public void Transfer(string name, ref bool value, bool defaultValue)
		{
			int number = value ? 1 : 0;
			Transfer(name, ref number, defaultValue ? 1 : 0);
			value = number != 0;
		}

		/// <summary>
		/// Writes <paramref name="value"/> and returns it, or returns the stored value.
		/// </summary>
		private object Transfer(string name, object value, object defaultValue)
		{
			RegistryKey hive = Location == RegistryHiveKey.LocalMachine ? Microsoft.Win32.Registry.LocalMachine : Microsoft.Win32.Registry.CurrentUser;
			string path = string.Format(@"Software\{0}\{1}\{2}", _company, _application, Section);
			if (Mode == RegistryMode.Write)
			{
				using (RegistryKey key = hive.CreateSubKey(path))
					key.SetValue(name, value ?? defaultValue);
				return value;
			}
			using (RegistryKey key = hive.OpenSubKey(path, false))
				return key == null ? defaultValue : key.GetValue(name, defaultValue);
		}
	}
}

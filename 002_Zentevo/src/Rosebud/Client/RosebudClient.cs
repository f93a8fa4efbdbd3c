using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.WindowsMobile.PocketOutlook;
using Zentevo.Tools.Excel;
using Zentevo.Windows.Forms;
using Zentevo.WindowsCE.Win32;

namespace Zentevo.Rosebud.Client
{
	/// <summary>
	/// Opens one profile (a device and the commands it understands), shows its commands in the
	/// list box and sends the selected command as an SMS to the device.
	/// </summary>
	/// <remarks>
	/// A profile is the XML file &lt;name&gt;.xml in the profile folder (setting ProfileDirectory,
	/// by default the program's folder):
	/// &lt;Profile&gt;&lt;Device Name="" Number="" NumberType="0|1|2" PasswordLength="0" SmsLog="false"/&gt;
	/// &lt;Command Name="" Native="" Description=""&gt;&lt;Parameter Name="" Type="Text|Number" Min="" Max="" Default=""/&gt;&lt;/Command&gt;
	/// &lt;/Profile&gt;. In a command's native text {PASSWORD} stands for the password and
	/// {parameter name} for the parameter's value.
	/// </remarks>
	public class RosebudClient
	{
		public delegate bool InputParameterValuesDelegate();

		private const string SmsLogHeader = "Datum\tZeit\tProfil\tRufnummer\tText";

		private readonly InputParameterValuesDelegate _inputParameterValues;
		private readonly ListBox _commandsListBox;
		private readonly string _profile;
		private readonly string _fileName;
		private string _profileDirectory, _lastProfile;
		private bool _askBeforeClose;
		private string _configurationName, _deviceNumber;
		private int _deviceNumberType, _passwordLength;
		private bool _smsLog;
		private string _password = string.Empty;

		/// <param name="profile">The profile to open; null opens the one used last, else the first.</param>
		public RosebudClient(Form parent, InputParameterValuesDelegate inputParameterValues, ListBox commandsListBox, string profile)
		{
			_inputParameterValues = inputParameterValues;
			_commandsListBox = commandsListBox;

			Init(RegistryMode.Read);
			if (profile == null)
				profile = Array.IndexOf(AllProfiles, _lastProfile) >= 0 ? _lastProfile : FirstProfile();
			_profile = profile;
			_fileName = Path.Combine(ProfileDirectory, profile + ".xml");
			ArrayList commands = Load();
			_lastProfile = profile;
			Init(RegistryMode.Write);

			_commandsListBox.DataSource = commands;
			_commandsListBox.DisplayMember = "Name";
			_commandsListBox.Visible = true;
		}

		// Settings and profile
		public bool AskBeforeClose { get { return _askBeforeClose; } }
		public string CurrentProfile { get { return _profile; } }
		public string ConfigurationName { get { return _configurationName; } }
		public string DeviceNumber { get { return _deviceNumber; } }
		public Item DeviceNumberType { get { return UiCommons.DeviceNumberTypes[_deviceNumberType]; } }
		public bool PasswordNeeded { get { return _passwordLength > 0; } }
		public int PasswordLength { get { return _passwordLength; } }
		public string Password { get { return _password; } set { _password = value; } }
		public bool IsSmsLogEnabled { get { return _smsLog; } }

		/// <summary>
		/// The names of all profiles in the profile folder, sorted.
		/// </summary>
		public string[] AllProfiles
		{
			get
			{
				string[] files = Directory.Exists(ProfileDirectory) ? Directory.GetFiles(ProfileDirectory, "*.xml") : new string[0];
				string[] profiles = new string[files.Length];
				for (int i = 0; i < files.Length; i++) profiles[i] = Path.GetFileNameWithoutExtension(files[i]);
				Array.Sort(profiles, StringComparer.OrdinalIgnoreCase);
				return profiles;
			}
		}

		// The selected command
		public bool IsSelectedCommand { get { return SelectedCommand != null; } }
		public string SelectedCommandNative { get { return IsSelectedCommand ? SelectedCommand.Native : "-"; } }
		public string SelectedCommandDescription { get { return IsSelectedCommand ? SelectedCommand.Description : "-"; } }
		public CommandParameter[] ParameterList { get { return IsSelectedCommand ? SelectedCommand.Parameters : new CommandParameter[0]; } }

		private Command SelectedCommand { get { return _commandsListBox.SelectedItem as Command; } }

		private string SmsLogFileName { get { return Path.Combine(ProfileDirectory, _profile + ".log"); } }

		/// <summary>
		/// The folder of the profiles; an empty setting means the program's folder.
		/// </summary>
		private string ProfileDirectory
		{
			get { return _profileDirectory.Length == 0 ? AppDomain.CurrentDomain.BaseDirectory : _profileDirectory; }
		}

		public string GetFileName()
		{
			return _fileName;
		}

		/// <summary>
		/// Asks for the parameters where the command has some, then sends the native text with the
		/// password and the values in it to the device, and logs it where the profile says so.
		/// </summary>
		public void ExecuteCommand()
		{
			Command command = SelectedCommand;
			if (command == null) return;
			if (command.Parameters.Length > 0 && _inputParameterValues != null && !_inputParameterValues()) return;

			string text = command.Native.Replace("{PASSWORD}", _password);
			foreach (CommandParameter parameter in command.Parameters)
				text = text.Replace("{" + parameter.Name + "}", parameter.Value);
			new SmsMessage(_deviceNumber, text).Send();

			if (!_smsLog) return;
			DateTime now = DateTime.Now;
			using (TsvLog log = new TsvLog(SmsLogFileName, SmsLogHeader))
				log.Add(string.Join("\t", new string[] { now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
					now.ToString("HH:mm:ss", CultureInfo.InvariantCulture), _profile, _deviceNumber, text }));
		}

		/// <summary>
		/// The log file, how many SMS it holds and the date of the first and the last.
		/// </summary>
		public string GetSmsLogInformation()
		{
			int count = 0;
			string first = "-", last = "-";
			using (TsvLog log = new TsvLog(SmsLogFileName, SmsLogHeader, true))
			{
				string[] row;
				while ((row = log.Read()) != null)
				{
					last = row[0] + " " + row[1];
					if (count++ == 0) first = last;
				}
			}
			return string.Format("Datei: {0}\r\nAnzahl SMS: {1}\r\nErste SMS: {2}\r\nLetzte SMS: {3}", SmsLogFileName, count, first, last);
		}

		public void ViewSmsLogFile()
		{
			if (File.Exists(SmsLogFileName))
				new Zentevo.WindowsCE.Help(SmsLogFileName, null).Open();
			else
				MessageBox.Show("Das SMS-Log ist leer.", "SMS-Log");
		}

		private void Init(RegistryMode mode)
		{
			Registry registry = new Registry("ZentevoSoft", "Rosebud");
			registry.Mode = mode;
			registry.Section = "Init.Common";
			registry.Transfer("ProfileDirectory", ref _profileDirectory, string.Empty);
			registry.Section = "Init.Settings";
			registry.Transfer("AskBeforeClose", ref _askBeforeClose, false);
			registry.Transfer("LastProfile", ref _lastProfile, string.Empty);
		}

		private string FirstProfile()
		{
			string[] profiles = AllProfiles;
			if (profiles.Length == 0)
				throw new ApplicationException(string.Format("Kein Profil im Ordner '{0}' gefunden.", ProfileDirectory));
			return profiles[0];
		}

		/// <summary>
		/// Reads the profile file and returns its commands.
		/// </summary>
		private ArrayList Load()
		{
			XmlDocument document = new XmlDocument();
			try
			{
				document.Load(_fileName);
				XmlElement device = (XmlElement) document.SelectSingleNode("/Profile/Device");
				_configurationName = device.GetAttribute("Name");
				_deviceNumber = device.GetAttribute("Number");
				_deviceNumberType = Int32.Parse(device.GetAttribute("NumberType"), CultureInfo.InvariantCulture);
				_passwordLength = Int32.Parse(device.GetAttribute("PasswordLength"), CultureInfo.InvariantCulture);
				_smsLog = device.GetAttribute("SmsLog") == "true";

				ArrayList commands = new ArrayList();
				foreach (XmlElement element in document.SelectNodes("/Profile/Command"))
				{
					XmlNodeList parameterNodes = element.SelectNodes("Parameter");
					CommandParameter[] parameters = new CommandParameter[parameterNodes.Count];
					for (int i = 0; i < parameters.Length; i++)
					{
						XmlElement parameter = (XmlElement) parameterNodes[i];
						parameters[i] = new CommandParameter(parameter.GetAttribute("Name"), parameter.GetAttribute("Type") == "Number",
							Int32.Parse(parameter.GetAttribute("Min"), CultureInfo.InvariantCulture),
							Int32.Parse(parameter.GetAttribute("Max"), CultureInfo.InvariantCulture), parameter.GetAttribute("Default"));
					}
					commands.Add(new Command(element.GetAttribute("Name"), element.GetAttribute("Native"), element.GetAttribute("Description"), parameters));
				}
				return commands;
			}
			catch (Exception e)
			{
				throw new ApplicationException(string.Format("Profil '{0}' kann nicht geöffnet werden: {1}", _fileName, e.Message), e);
			}
		}

		/// <summary>
		/// One command of the profile, as the list box shows it.
		/// </summary>
		private class Command
		{
			public Command(string name, string native, string description, CommandParameter[] parameters)
			{
				Name = name;
				Native = native;
				Description = description;
				Parameters = parameters;
			}

			public string Name { get; private set; }
			public string Native { get; private set; }
			public string Description { get; private set; }
			public CommandParameter[] Parameters { get; private set; }
		}
	}
}

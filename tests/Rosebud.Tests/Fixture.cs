// Test helpers for Rosebud: a profile folder with the example profile and a second one, the
// settings in the registry, the SMS outbox and a stand-in for the desktop's viewer.
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using Zentevo.Rosebud.Client;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Fixture : IDisposable
{
	protected const string SettingsKey = @"Software\ZentevoSoft\Rosebud";
	protected readonly string Folder = Path.Combine(Path.GetTempPath(), "rosebud-tests-" + Guid.NewGuid().ToString("N"));
	protected readonly string Outbox;
	protected readonly string ViewerLog;

	protected Fixture()
	{
		Directory.CreateDirectory(Folder);
		ClearSettings();
		File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Beispiel.xml"), Path.Combine(Folder, "Beispiel.xml"));
		File.WriteAllText(Path.Combine(Folder, "Zweit.xml"),
			"<Profile><Device Name=\"Tor\" Number=\"0301234\" NumberType=\"1\" PasswordLength=\"0\" SmsLog=\"false\" />" +
			"<Command Name=\"Auf\" Native=\"OPEN\" Description=\"Öffnet das Tor.\" /></Profile>");
		SetSetting("Init.Common", "ProfileDirectory", Folder);
		Outbox = Path.Combine(Folder, "outbox.txt");
		Environment.SetEnvironmentVariable("SMS_OUTBOX", Outbox);

		ViewerLog = Viewer.Install(Folder);
	}

	public void Dispose()
	{
		ClearSettings();
		Directory.Delete(Folder, true);
	}

	private static void ClearSettings()
	{
		Registry.CurrentUser.DeleteSubKeyTree(SettingsKey, false);
		Registry.LocalMachine.DeleteSubKeyTree(SettingsKey, false);
	}

	protected static void SetSetting(string section, string name, object value)
	{
		SetSetting(Registry.CurrentUser, section, name, value);
	}

	protected static void SetSetting(RegistryKey hive, string section, string name, object value)
	{
		using (RegistryKey key = hive.CreateSubKey(SettingsKey + @"\" + section))
			key.SetValue(name, value);
	}

	/// <summary>
	/// Answers the licence dialog with Cancel.
	/// </summary>
	protected static Func<Form, bool> CancelLicence(Action atLicence = null)
	{
		return form =>
		{
			if (form.GetType().Name != "LicenseInputForm") return false;
			if (atLicence != null) atLicence();
			Ui.Click(form, "MenuItemCancel");
			return true;
		};
	}

	/// <summary>
	/// A client on a shown list box, as the main window holds it.
	/// </summary>
	protected sealed class Host
	{
		public readonly Form Form = new Form { Text = "Rosebud" };
		public readonly ListBox Commands = new ListBox { Visible = false };
		public RosebudClient Client;

		public Host(string profile, RosebudClient.InputParameterValuesDelegate inputParameterValues = null)
		{
			Form.Controls.Add(Commands);
			Ui.Show(Form);
			Client = new RosebudClient(Form, inputParameterValues, Commands, profile);
		}

		public void Choose(string command)
		{
			Commands.SelectedIndex = Commands.FindStringExact(command);
		}
	}
}

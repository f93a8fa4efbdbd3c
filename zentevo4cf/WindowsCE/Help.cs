using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Zentevo.WindowsCE
{
	/// <summary>
	/// Opens a help page that ships beside the program with the desktop's viewer (xdg-open). The
	/// link is the device's shortcut to the page, which the desktop does not use.
	/// </summary>
	public class Help
	{
		private readonly string _page;

		public Help(string page, string link)
		{
			_page = page;
		}

		public void Open()
		{
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _page);
			try
			{
				Process.Start(new ProcessStartInfo("xdg-open", "\"" + path + "\"") { UseShellExecute = false });
			}
			catch (Win32Exception e)
			{
				MessageBox.Show(string.Format("Cannot open '{0}': {1}", path, e.Message), "Help");
			}
		}
	}
}

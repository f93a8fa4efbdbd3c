using System;
using System.Windows.Forms;

using Microsoft.Win32;

using Zentevo.Tools;
using Zentevo.Tools.PDA;
using Zentevo.Cryptography;
using Zentevo.Windows.Forms;
using Zentevo.WindowsCE;



namespace Zentevo.Rosebud.Ppc {
	public partial class AboutForm : Form, IDisposable {


		public AboutForm() {
			new InitializeTool(Initalize);
		}

		// Initialize this instance. This method is to be used in the constructor by using an InitialzeTool.
		private void Initalize() {
			// The next line is required by the designer.
			InitializeComponent();
			// Must follow InitializeComponent, which creates InformationTextBox and fills it with
			// the disclaimer.
			InformationTextBox.Text += "\r\n\r\n" + LicenseBase.Current.GetSystemInformationFormatted("Rosebud 1.1-SP1-Pro", LicenseBase.Current.Id);
			AddZentevoPdaToolsInfo();
		}

		private void AddZentevoPdaToolsInfo() {
			// Appends with +=, so the library list ends up after whatever the text box already
			// holds, and a click copies it too.
			InformationTextBox.Text += "\r\n" + "\r\n"
				+ "Libraries:" + "\r\n"
				+ "  zentevo4cf.dll 1.0.7.76" + "\r\n"
				+ "  " + new LibraryInfo().ProductInformation;
		}

		void IDisposable.Dispose() {
			base.Dispose();
		}

		private void AboutForm_Click(object sender, EventArgs e) {
			// The added line break ends the pasted text with a newline.
			TextClipboard.Put(InformationTextBox.Text + "\r\n");
			MessageBox.Show("Application information was copied to the clipboard. Paste this information into an e-mail and send it to me in order to obtain a license.");
		}
	}
}

using System.Windows.Forms;

namespace Zentevo.WindowsCE.Forms
{
	public static class Dialog
	{
		/// <summary>
		/// Shows the form modally over its parent. As on the device, a close that set no result
		/// (the title bar's ok) gives OK; Cancel comes only from the form itself.
		/// </summary>
		public static DialogResult Show(Control parent, Form form)
		{
			FormClosingEventHandler keepDeviceRule = delegate(object sender, FormClosingEventArgs e)
			{
				if (!e.Cancel && form.DialogResult == DialogResult.None)
					form.DialogResult = DialogResult.OK;
			};
			form.FormClosing += keepDeviceRule;
			try
			{
				return parent != null ? form.ShowDialog(parent) : form.ShowDialog();
			}
			finally
			{
				form.FormClosing -= keepDeviceRule;
			}
		}
	}
}

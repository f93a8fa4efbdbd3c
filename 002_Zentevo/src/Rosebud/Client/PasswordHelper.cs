using System.Windows.Forms;

namespace Zentevo.Rosebud.Client
{
	/// <summary>
	/// Collects the digits of the numeric password typed on the login keypad.
	/// </summary>
	public class PasswordHelper
	{
		private readonly int _length;
		private string _password = string.Empty;

		public PasswordHelper(int length)
		{
			_length = length;
		}

		public string Password
		{
			get { return _password; }
		}

		/// <summary>
		/// Adds a digit and shows one '*' per digit; at full length the form closes with OK.
		/// </summary>
		public void AddNumber(Form form, Label label, int number)
		{
			if (_password.Length >= _length) return;
			_password += number.ToString();
			ShowPassword(label);
			if (_password.Length == _length) form.DialogResult = DialogResult.OK;
		}

		public void Back(Label label)
		{
			if (_password.Length == 0) return;
			_password = _password.Substring(0, _password.Length - 1);
			ShowPassword(label);
		}

		private void ShowPassword(Label label)
		{
			label.Text = _password.Length == 0 ? "-" : new string('*', _password.Length);
		}
	}
}

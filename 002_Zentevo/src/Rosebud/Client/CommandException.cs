using System;
using System.Windows.Forms;

namespace Zentevo.Rosebud.Client
{
	/// <summary>
	/// A parameter value that was refused, with the control that holds it.
	/// </summary>
	public class CommandException : Exception
	{
		private readonly Control _errorControl;

		public CommandException(string message, Control errorControl) : base(message)
		{
			_errorControl = errorControl;
		}

		public Control ErrorControl
		{
			get { return _errorControl; }
		}
	}
}

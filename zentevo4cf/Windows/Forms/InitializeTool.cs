using System;
using System.Windows.Forms;
using Zentevo.WindowsCE.Forms;

namespace Zentevo.Windows.Forms
{
	public delegate void InitializeFunction();

	/// <summary>
	/// Runs a form's Initialize when the form is first shown, with the wait cursor shown
	/// meanwhile, so the form's controls are built when it is shown and not in its constructor.
	/// </summary>
	public class InitializeTool
	{
		private readonly InitializeFunction _initialize;
		private bool _completed;

		public InitializeTool(InitializeFunction initialize)
		{
			_initialize = initialize;
			Form form = initialize.Target as Form;
			if (form == null)
				Run();
			else
				form.Shown += Form_Shown;
		}

		public bool Completed
		{
			get { return _completed; }
		}

		private void Form_Shown(object sender, EventArgs e)
		{
			((Form) sender).Shown -= Form_Shown;
			Run();
		}

		private void Run()
		{
			WaitCursor.Show();
			try
			{
				_initialize();
			}
			finally
			{
				WaitCursor.Hide();
			}
			_completed = true;
		}
	}
}

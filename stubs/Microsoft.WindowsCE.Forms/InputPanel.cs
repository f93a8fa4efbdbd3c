// Stand-in for Microsoft's device assembly Microsoft.WindowsCE.Forms (.NET Compact Framework):
// the desktop has no soft keyboard, so this keeps the keyboard's state in memory. Only the
// members that the program calls are here.
using System;

namespace Microsoft.WindowsCE.Forms
{
	/// <summary>
	/// The device's soft keyboard (input panel). A device has one keyboard, so the state and the
	/// change notification are shared by every instance.
	/// </summary>
	public class InputPanel : System.ComponentModel.Component
	{
		private static bool _enabled;
		private static EventHandler _enabledChanged;

		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				EventHandler handler = _enabledChanged;
				if (handler != null) handler(this, EventArgs.Empty);
			}
		}

		public event EventHandler EnabledChanged
		{
			add { _enabledChanged += value; }
			remove { _enabledChanged -= value; }
		}
	}
}

namespace Zentevo.WindowsMobile.Forms
{
	/// <summary>
	/// Shows and hides the device's soft keyboard.
	/// </summary>
	public static class InputPanel
	{
		private static readonly Microsoft.WindowsCE.Forms.InputPanel _device = new Microsoft.WindowsCE.Forms.InputPanel();

		public static void Show()
		{
			_device.Enabled = true;
		}

		public static void Hide()
		{
			_device.Enabled = false;
		}
	}
}

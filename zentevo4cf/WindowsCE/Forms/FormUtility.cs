using System.Drawing;
using System.Windows.Forms;

namespace Zentevo.WindowsCE.Forms
{
	public static class FormUtility
	{
		/// <summary>
		/// The form factor of the primary screen, told from its bounds.
		/// </summary>
		public static DisplayFormFactor Orientation
		{
			get
			{
				Rectangle bounds = Screen.PrimaryScreen.Bounds;
				if (bounds.Height > bounds.Width) return DisplayFormFactor.Portrait;
				if (bounds.Height == bounds.Width) return DisplayFormFactor.Direct;
				return bounds.Height <= 240 ? DisplayFormFactor.QVGA : DisplayFormFactor.Landscape;
			}
		}
	}
}

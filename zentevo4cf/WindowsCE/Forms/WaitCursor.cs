/*
 * Switches the current cursor between the wait cursor and the default one.
 */
using System.Windows.Forms;

namespace Zentevo.WindowsCE.Forms
{
	public static class WaitCursor
	{
		public static void Show()
		{
			Cursor.Current = Cursors.WaitCursor;
		}

		public static void Hide()
		{
			Cursor.Current = Cursors.Default;
		}
	}
}

/*
 * Puts plain text on the clipboard and reads it back, treating non-text contents as absent.
 */
using System.Windows.Forms;

namespace Zentevo.WindowsCE
{
	public static class TextClipboard
	{
		public static void Put(string text)
		{
			// Null or empty text clears the clipboard instead of storing an empty string.
			if (string.IsNullOrEmpty(text))
				Clipboard.Clear();
			else
				Clipboard.SetDataObject(text, true);
		}

		public static string Get()
		{
			IDataObject data = Clipboard.GetDataObject();
			return data != null && data.GetDataPresent(DataFormats.UnicodeText) ? (string) data.GetData(DataFormats.UnicodeText) : string.Empty;
		}

		public static bool IsText()
		{
			IDataObject data = Clipboard.GetDataObject();
			return data != null && data.GetDataPresent(DataFormats.UnicodeText);
		}
	}
}

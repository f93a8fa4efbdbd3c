/*
 * Tells whether a string is null or has no characters.
 */
namespace Zentevo.Text
{
	public static class StringUtility
	{
		public static bool IsNullOrEmpty(string value)
		{
			return value == null || value.Length == 0;
		}
	}
}

namespace Zentevo.Tools.GPS
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Zusammenfassende Beschreibung für Tools.
	/// </summary>
	class Tools
	{
		#region methods

		/// <summary>
		/// Accepts exactly length ASCII digits with a value up to max, e.g. "059" with length 3 and
		/// max 59 passes.
		/// </summary>
		public static bool IsGpsNumberOk(string n, int length, int max)
		{
			// check length
			if(n.Length!=length)
				return false;
  
			// check digits
			foreach(char c in n)
				if(c<0x30 || c>0x39)
					return false;
    
			// check value
			long value=Convert.ToInt64(n,10);

			return (value>=0 && value<=max);
		}
		
		#endregion
	}
}

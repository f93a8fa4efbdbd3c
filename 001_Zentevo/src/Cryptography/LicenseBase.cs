/*
 * Derives a license code from an application name and a device id, and appends system details to a
 * text box. The constructors check that the name is 5 to 10 characters long and store a normalized
 * device id. Generate passes both values to CalculateLicenseId, which subclasses can also call to
 * compare codes.
 */
using System;
using System.Globalization;

using System.Windows.Forms;
using Zentevo.Text;
using Zentevo.WindowsCE;

namespace Zentevo.Cryptography
{
	internal class LicenseBase
	{
		readonly string _fullApplicationName;
		readonly string _deviceId;

		/// <summary>
		/// The chained constructor runs first, so the name length is checked before the device id
		/// is normalized; a null device id fails in Trim.
		/// </summary>
		public LicenseBase(string fullApplicationName, string deviceId) : this(fullApplicationName)
		{
			_deviceId = NormalizeDeviceId(deviceId);
		}

		protected LicenseBase(string fullApplicationName)
		{
			_fullApplicationName = fullApplicationName;
			if (fullApplicationName.Length < 5)
				throw new LicensingException("Application name is too short.");
			if (fullApplicationName.Length > 10)
				throw new LicensingException("Application name is too long.");
		}

		/// <summary>
		/// Appends application, OS and device information to the given TextBox.
		/// </summary>
		/// <param name="textBox">The TextBox the info should be appended to.</param> 
		/// <param name="appinfo">Txt to put into the APP: info.</param>
		public static void AddSystemInfo(TextBox textBox, string appinfo)
		{
		    String s;
			try
			{
			    System.Version version = Environment.Version;
			    OperatingSystem OS = Environment.OSVersion;
                var deviceId = new DeviceId();
                s = "System information:" +
					"\r\n  APP: " + appinfo +
					"\r\n  CLR: " + version +
					"\r\n  OS: " + OS.ToString().Replace("Microsoft ", "") +
					"\r\n  Device ID: " + deviceId.GetId();
			}
			catch (InvalidOperationException ex)
			{
				s = "Error retrieving OS version information: " + ex.Message;
			}
			// Only InvalidOperationException becomes an error line; the result is appended after a
			// blank line, so repeated calls accumulate text.
			textBox.Text += "\r\n\r\n" + s;
		}

		public string Generate()
		{
			if (StringUtility.IsNullOrEmpty(_deviceId))
				throw new LicensingException("DeviceID not set.");
			return CalculateLicenseId(_fullApplicationName, _deviceId);
		}

		protected static string NormalizeDeviceId(string deviceId)
		{
			deviceId = deviceId.Trim();
			deviceId = deviceId.Replace("-", String.Empty);
			deviceId = deviceId.Replace(" ", String.Empty);
			deviceId = deviceId.ToUpper(CultureInfo.InvariantCulture);
			return deviceId;
		}
		
		/// <summary>
		/// Sums the character codes of the name, the normalized id and a fixed suffix in groups. At
		/// every index divisible by 7, the running sum is written in lowercase hex followed by a
		/// dash and then reset, and the character at that index is not counted. For "Store1" and
		/// "AB" the raw text is "Store1ABzentevo": indices 0-6 sum to 639 (27f), indices 8-13 sum
		/// to 668 (29c), and index 14 emits that group, so the empty final group gives
		/// "27f-29c-0-a".
		/// </summary>
		protected static string CalculateLicenseId(string fullApplicationName, string deviceId)
		{
            var raw = fullApplicationName + NormalizeDeviceId(deviceId) + "zentevo";
		    long lrc = 0;
		    var s = string.Empty;
		    
            for (var i = 0; i < raw.Length; i++)
			    if (i > 0 && (i % 7) == 0)
			    {
				    s += lrc.ToString("x", CultureInfo.InvariantCulture) + "-";
				    lrc = 0;
			    }
			    else
				    lrc += raw[i];
		    s += lrc.ToString("x", CultureInfo.InvariantCulture) + "-a";
		    return s;
		}
	}
}

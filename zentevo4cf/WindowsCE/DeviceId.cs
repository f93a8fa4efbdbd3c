// Stand-in for the device's own ID: a desktop has no device ID, so this one is derived from the
// machine's ID (/etc/machine-id where there is one, else the machine name).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Zentevo.WindowsCE
{
	public class DeviceId
	{
		/// <summary>
		/// The ID as shown to the user, in four groups of eight hex digits.
		/// </summary>
		public string GetId()
		{
			string source = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
			byte[] hash;
			using (MD5 md5 = MD5.Create())
				hash = md5.ComputeHash(Encoding.UTF8.GetBytes(source));
			string hex = BitConverter.ToString(hash).Replace("-", string.Empty);
			return string.Format("{0}-{1}-{2}-{3}", hex.Substring(0, 8), hex.Substring(8, 8), hex.Substring(16, 8), hex.Substring(24, 8));
		}

		/// <summary>
		/// The ID that licence codes are made for; it is the ID that the user is shown.
		/// </summary>
		public string GetPresetId()
		{
			return GetId();
		}
	}
}

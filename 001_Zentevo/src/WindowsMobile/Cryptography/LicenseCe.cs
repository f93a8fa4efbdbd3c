/*
 * Checks at construction whether the current user has a valid license for an application on this
 * device. The code stored in the registry under CurrentUser is compared with one computed from the
 * preset device id. If they differ or nothing is stored, a LicenseInputForm is shown, and an
 * accepted entry is written back and replaces the stored value, so HasLicense reflects what the
 * user typed.
 */
using System;
using System.Windows.Forms;
using Zentevo.Cryptography;
using Zentevo.Text;
using Zentevo.WindowsCE;
using Zentevo.WindowsCE.Forms;
using Zentevo.WindowsCE.Win32;

namespace Zentevo.WindowsMobile.Cryptography
{
	internal class LicenseCe : LicenseBase
	{
        private readonly string _storedLicenseId;
        private readonly string _currentLicenseId;

        /// <summary>
        /// Static, so it is shared by all instances and holds the last parent passed in;
        /// InputLicense reads it.
        /// </summary>
        private static Control _parent;

		public LicenseCe(string fullApplicationName, Control parent) : base(fullApplicationName, GetDeviceId())
		{
            _parent = parent;
			_storedLicenseId = GetLicenseIdFromRegistry(fullApplicationName);
			_currentLicenseId = LicenseBase.CalculateLicenseId(fullApplicationName, GetDeviceId());
			if (!this.HasLicense)
			{
				WaitCursor.Hide();
                InputLicense(fullApplicationName, ref _storedLicenseId);
				WaitCursor.Hide();
			}
		}

		public bool HasLicense
		{
			get { return (_currentLicenseId == _storedLicenseId) && (!StringUtility.IsNullOrEmpty(_storedLicenseId)); }
		}

		private static string GetDeviceId()
		{
            var deviceId = new DeviceId().GetPresetId();
			return LicenseBase.NormalizeDeviceId(deviceId);
		}

		/// <summary>
		/// licenseCode is only changed and saved when the dialog returns OK; cancelling keeps the
		/// old value.
		/// </summary>
		private static void InputLicense(string fullApplicationName, ref string licenseCode)
		{
            var licenseInput = new LicenseInputForm(licenseCode);
		    if (Dialog.Show(_parent, licenseInput) == DialogResult.OK)
			{
				licenseCode = licenseInput.License;
                var reg = new Registry("ZentevoSoft", "Licensing");
				reg.Mode = RegistryMode.Write;
				reg.Location = RegistryHiveKey.CurrentUser;
				reg.Transfer(fullApplicationName, ref licenseCode, String.Empty);
			}
		}

		private static string GetLicenseIdFromRegistry(string fullApplicationName)
		{
            var reg = new Registry("ZentevoSoft", "Licensing");
            var result = String.Empty;
			reg.Mode = RegistryMode.Read;
			reg.Location = RegistryHiveKey.CurrentUser;
            reg.Transfer(fullApplicationName, ref result, String.Empty);
		    return result;
		}
	}
}

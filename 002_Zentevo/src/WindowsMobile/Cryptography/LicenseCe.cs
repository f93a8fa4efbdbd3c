using System.Windows.Forms;
using Zentevo.Cryptography;
using Zentevo.WindowsCE;
using Zentevo.WindowsCE.Forms;
using Zentevo.WindowsCE.Win32;

namespace Zentevo.WindowsMobile.Cryptography {
    /// <summary>
    /// Handles the license management by the use of simple methods and storage in the registry.
    /// </summary>
    internal class LicenseCe : LicenseBase {
        /// <summary>
        /// The field is static, so each construction replaces the parent used by every later
        /// license prompt.
        /// </summary>
        private static Control _parent;

        private LicenseCe(string fullApplicationName, Control parent) : base(fullApplicationName) {
            _parent = parent;
        }

        /// <summary>
        /// Initializes application licensing with the required parameters.
        /// </summary>
        /// <param name="fullApplicationName">The full application name.</param>
        /// <param name="parent">The main window form.</param>
        public static void Initialize(string fullApplicationName, Control parent) {
            SetCurrent(new LicenseCe(fullApplicationName, parent));
        }

        /// <summary>
        /// Ensures that the current license manager has all necessary configurations and prompts for license key
        /// if necessary.
        /// </summary>
        protected override void EnsureLicense() {
            // The current stored key is read first so the dialog opens pre-filled with it.
            string licenseCode = GetStoredKey();
            if (!HasLicense) {
                WaitCursor.Hide();
                InputLicense(FullApplicationName, ref licenseCode);
                // The wait cursor is hidden again after the dialog closes.
                WaitCursor.Hide();
            }
        }

        /// <summary>
        /// Gets the device ID.
        /// </summary>
        /// <returns>The device ID.</returns>
        protected override string GetDeviceId() {
            var deviceId = new DeviceId();
            return deviceId.GetPresetId();
        }

        /// <summary>
        /// Gets the key which is stored in persistent storage.
        /// </summary>
        /// <returns>The license key.</returns>
        protected override string GetStoredKey() {
            return GetKeyFromRegistry(FullApplicationName);
        }

        private static void InputLicense(string fullApplicationName, ref string licenseCode) {
            var licenseInputForm = new LicenseInputForm(licenseCode);
            // The registry is written only when the dialog returns OK. Whatever text was entered
            // is stored as typed, and it is compared with the generated key at the next HasLicense
            // check.
            if (Dialog.Show(_parent, licenseInputForm) == DialogResult.OK) {
                licenseCode = licenseInputForm.License;
                var registry = new Registry("PelviNor", "Licensing");
                registry.Mode = RegistryMode.Write;
                registry.Location = RegistryHiveKey.LocalMachine;
                registry.Transfer(fullApplicationName, ref licenseCode, string.Empty);
            }
        }

        private static string GetKeyFromRegistry(string fullApplicationName) {
            // This reads the same registry location and value name that InputLicense writes to, so
            // the two methods must change together.
            var registry = new Registry("PelviNor", "Licensing");
            string licenseKey = string.Empty;
            registry.Mode = RegistryMode.ReadOnly;
            registry.Location = RegistryHiveKey.LocalMachine;
            registry.Transfer(fullApplicationName, ref licenseKey, string.Empty);
            return licenseKey;
        }
    }
}

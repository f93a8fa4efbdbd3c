using System;
using System.Globalization;
using Zentevo.Text;

namespace Zentevo.Cryptography {
    /// <summary>
    /// Provides the basic contracts for implementing a license management based on a device ID and application name.
    /// </summary>
    internal abstract class LicenseBase {
        private readonly string _fullApplicationName;
        private static LicenseBase _current;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseBase"/> class.
        /// </summary>
        /// <param name="fullApplicationName">The complete application name, including the version.</param>
        /// <exception cref="LicensingException"><paramref name="fullApplicationName"/> is shorter than 5 characters or longer than 10 characters.</exception>
        protected LicenseBase(string fullApplicationName) {
            // The name must be 5 to 10 characters long, inclusive. A null name throws
            // NullReferenceException here, not LicensingException.
            if (fullApplicationName.Length < 5) throw new LicensingException("Application name is too short");
            if (fullApplicationName.Length > 10) throw new LicensingException("Application name is too long");
            _fullApplicationName = fullApplicationName;
        }

        /// <summary>
        /// Gets the current license manager instance.
        /// </summary>
        /// <exception cref="LicensingException">The designated license manager has not been initialized.</exception>
        public static LicenseBase Current {
            get {
                if (_current == null) throw new LicensingException("Licensing engine not initialized");
                // Every access runs EnsureLicense, which in LicenseCe may open the license dialog.
                // The base version always throws, so a subclass must override it before Current
                // can return anything.
                _current.EnsureLicense();
                return _current;
            }
        }

        /// <summary>
        /// Determines whether the application has a valid license for this machine.
        /// </summary>
        public bool HasLicense {
            // Generate runs first, so an empty device ID throws LicensingException instead of
            // returning false. The stored key must also be non-empty.
            get { return Generate() == GetStoredKey() && !StringUtility.IsNullOrEmpty(GetStoredKey()); }
        }

        /// <summary>
        /// Gets the ID of this machine.
        /// </summary>
        public string Id {
            get { return GetDeviceId(); }
        }

        /// <summary>
        /// Gets the license key, belonging to this application and this device.
        /// </summary>
        public string Key {
            get { return GetStoredKey(); }
        }

        /// <summary>
        /// Gets the full application name, including the revision.
        /// </summary>
        protected string FullApplicationName {
            get { return _fullApplicationName; }
        }

        /// <summary>
        /// Creates a simple checksum for <paramref name="text"/>.
        /// </summary>
        /// <param name="text">The text to create a simple checksum for.</param>
        /// <param name="normalize"><b>true</b> to normalize the string before conversion; otherwise, <b>false</b>.</param>
        /// <returns>A simple checksum which can be used for comparision.</returns>
        /// <exception cref="LicensingException"><paramref name="text"/> contains no text.</exception>
        public static string GetCrc(string text, bool normalize) {
            // Each character adds its low 8 bits plus its 1-based position, and the decimal total
            // is returned. For example, "AB" gives (65+1)+(66+2) = 134, so the result is "134".
            if (StringUtility.IsNullOrEmpty(text)) throw new LicensingException("Tried to calculate CRC checksum for an empty or null string");
            if (normalize) text = Normalize(text);
            // The position counter is a byte, so after 255 characters it wraps back to 0.
            byte iterator = 1;
            long result = 0;
            foreach(char c in text) {
                result += ((byte) c) + iterator;
                iterator++;
            }
            return result.ToString();
        }

        /// <summary>
        /// Generates the license code which belongs to the application name and device ID.
        /// </summary>
        /// <returns>The license code.</returns>
        /// <exception cref="LicensingException">The ID of the device has not been set.</exception>
        public string Generate() {
            string deviceId = GetDeviceId();
            if (StringUtility.IsNullOrEmpty(deviceId)) throw new LicensingException("Device ID not set.");
            return CalculateKey(_fullApplicationName, deviceId);
        }

        /// <summary>
        /// Gets a formatted application information.
        /// </summary>
        /// <param name="applicationInformation">The application name, including the revision.</param>
        /// <param name="deviceId">The device id.</param>
        /// <returns>The system information.</returns>
        public string GetSystemInformationFormatted(string applicationInformation, string deviceId) {
            var result = new System.Text.StringBuilder();
            try {
                var clrVersion = Environment.Version;
                var os = Environment.OSVersion;
                result.Append("System information:");
                result.Append("\r\n");
                result.Append("  APP: " + applicationInformation);
                result.Append("\r\n");
                result.Append("  CLR: " + clrVersion);
                result.Append("\r\n");
                result.Append("  OS: " + os.ToString().Replace("Microsoft ", string.Empty));
                result.Append("\r\n");
                result.Append("  ID: " + deviceId);
                result.Append("\r\n");
                // Key reads the stored key, which can be empty when no license has been entered.
                // Every line ends with CRLF, including the last one.
                result.Append("  KEY: " + Key);
                result.Append("\r\n");
            }
            catch(InvalidOperationException exc) {
                return "Error retrieving OS version information: " + exc.Message;
            }
            return result.ToString();
        }

        /// <summary>
        /// Sets the current license manager.
        /// </summary>
        /// <param name="licenseBase">The license manager to be used.</param>
        protected static void SetCurrent(LicenseBase licenseBase) {
            _current = licenseBase;
        }

        /// <summary>
        /// Ensures that the current license manager has all necessary configurations and prompts for license key
        /// if necessary.
        /// </summary>
        /// <exception cref="LicensingException">This method has not been implemented.</exception>
        protected virtual void EnsureLicense() {
            throw new LicensingException("Not implemented");
        }

        /// <summary>
        /// Gets the device ID.
        /// </summary>
        /// <returns>The device ID.</returns>
        /// <exception cref="LicensingException">This method has not been implemented.</exception>
        protected virtual string GetDeviceId() {
            throw new LicensingException("Not implemented");
        }

        /// <summary>
        /// Gets the key which is stored in persistent storage.
        /// </summary>
        /// <returns>The license key.</returns>
        /// <exception cref="LicensingException">This method has not been implemented.</exception>
        protected virtual string GetStoredKey() {
            throw new LicensingException("Not implemented");
        }

        private static string CalculateKey(string fullApplicationName, string deviceId) {
            // Only the device ID is normalized, so dashes, spaces and letter case in the ID do not
            // change the key. The application name is used exactly as given, so its case matters.
            string secretFormula = fullApplicationName + Normalize(deviceId) + "zentevo";
            long acc = 0;
            string result = string.Empty;
            for(int i = 0; i < secretFormula.Length; i++) {
                // The character at each index that is a multiple of 7 (except 0) is never added.
                // It only closes the current group. For example, with 10 characters the result is
                // hex(sum of 0..6) + "-" + hex(sum of 8..9) + "-a", and character 7 is skipped.
                if (i > 0 && i % 7 == 0) {
                    result += acc.ToString("x", CultureInfo.InvariantCulture) + "-";
                    acc = 0;
                } else acc += secretFormula[i];
            }
            // The last group is always written, so every generated key ends with "-a" and is never
            // empty.
            result += acc.ToString("x", CultureInfo.InvariantCulture) + "-a";
            return result;
        }

        private static string Normalize(string text) {
            if (StringUtility.IsNullOrEmpty(text)) throw new LicensingException("Tried to normalize empty or null string");
            text = text.Trim();
            text = text.Replace("-", string.Empty);
            text = text.Replace(" ", string.Empty);
            text = text.ToUpper(CultureInfo.InvariantCulture);
            return text;
        }
    }
}

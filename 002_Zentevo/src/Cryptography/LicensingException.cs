using System;

namespace Zentevo.Cryptography {
    /// <summary>
    /// Represents the exception which is thrown when the licensing fails.
    /// </summary>
    internal class LicensingException : Exception {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicensingException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public LicensingException(string message) : base(message) {}

        /// <summary>
        /// Initializes a new instance of the <see cref="LicensingException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner exception.</param>
        public LicensingException(string message, Exception inner) : base(message, inner) {}
    }
}

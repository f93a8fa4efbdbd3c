/*
 * Raised for licensing errors such as a bad application name or a missing device id.
 */
using System;

namespace Zentevo.Cryptography
{
	internal class LicensingException : Exception
	{
		public LicensingException(string message) : base(message) {}
        public LicensingException(string message, Exception inner) : base(message, inner) { }
	}
}

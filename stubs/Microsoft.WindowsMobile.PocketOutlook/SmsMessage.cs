// Stand-in for Microsoft's device assembly Microsoft.WindowsMobile.PocketOutlook: the desktop has
// no phone, so Send appends the message to an outbox file instead of sending it. The file is
// named by the environment variable SMS_OUTBOX, else it is sms-outbox.txt in the temp folder.
using System;
using System.IO;

namespace Microsoft.WindowsMobile.PocketOutlook
{
	public class SmsMessage
	{
		private readonly string _recipient;
		private readonly string _body;

		public SmsMessage(string recipientAddress, string body)
		{
			_recipient = recipientAddress;
			_body = body;
		}

		private static string OutboxFileName
		{
			get
			{
				string fileName = Environment.GetEnvironmentVariable("SMS_OUTBOX");
				return string.IsNullOrEmpty(fileName) ? Path.Combine(Path.GetTempPath(), "sms-outbox.txt") : fileName;
			}
		}

		public void Send()
		{
			File.AppendAllText(OutboxFileName, _recipient + "\t" + _body + Environment.NewLine);
		}
	}
}

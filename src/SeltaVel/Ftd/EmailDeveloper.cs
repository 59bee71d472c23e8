using System;
using System.Collections.Generic;

namespace SeltaVel.Ftd
{
	/// <summary>
	/// Reports a problem to the developer by email (the "fix" of content-check errors and caught
	/// exceptions). The game has no network connection here, so a report is kept in Unsent and
	/// nothing leaves the machine.
	/// </summary>
	public static class EmailDeveloper
	{
		public struct Report
		{
			public string Subject;
			public string Body;
			public string AttachmentPath;
		}

		/// <summary>The reports asked for that could not be sent.</summary>
		public static readonly List<Report> Unsent = new List<Report>();

		public static void SendEmail(string subject, string body, string attachmentPath = null)
		{
			lock (Unsent)
			{
				Unsent.Add(new Report { Subject = subject, Body = body, AttachmentPath = attachmentPath });
			}
		}

		public static void SendEmail(string subject, Exception exception)
		{
			SendEmail(subject, exception == null ? "" : exception.ToString());
		}
	}
}

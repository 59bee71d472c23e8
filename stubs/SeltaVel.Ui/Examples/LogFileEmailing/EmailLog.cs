// Replacement for the framework's EmailLog, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Examples.LogFileEmailing
{
	/// <summary>Sends the log file to the makers. The stand-in has no network, so a send never succeeds and the log is never marked sent.</summary>
	public class EmailLog
	{
		public static bool LogAlreadySent { get; private set; }

		public string Message = "";

		public string LastError { get; private set; }

		/// <summary>Tries to send the log with the message; true when it was sent.</summary>
		public bool Send()
		{
			LastError = "No network connection";
			return false;
		}
	}
}

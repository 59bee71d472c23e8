// Replacement for the framework's WrittenLogHelper (the names of written log files), written from its callers.
using System;
using System.Globalization;

namespace SeltaVel.Core.Logger.Consumers
{
	public static class WrittenLogHelper
	{
		/// <summary>The date format used in file names (sorts by time, holds no characters that file names forbid).</summary>
		public const string Format = "yyyy-MM-dd_HH-mm-ss";

		/// <summary>The file name of a log written by the given version of the game at the given time.</summary>
		public static string GetLocFileName(Version version, DateTime time)
		{
			return string.Format(CultureInfo.InvariantCulture, "log_{0}_{1}.txt", version, time.ToString(Format, CultureInfo.InvariantCulture));
		}
	}
}

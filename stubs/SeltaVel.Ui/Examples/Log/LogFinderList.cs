// Replacement for the framework's LogFinderList, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Examples.Log
{
	/// <summary>The log files to show.</summary>
	public class LogFinderList
	{
		public readonly List<System.IO.FileInfo> Files;

		public LogFinderList(List<System.IO.FileInfo> files)
		{
			Files = files ?? new List<System.IO.FileInfo>();
		}

		/// <summary>The text of a log file, or nothing if it cannot be read.</summary>
		public string Read(System.IO.FileInfo file)
		{
			try
			{
				return System.IO.File.ReadAllText(file.FullName);
			}
			catch (System.IO.IOException)
			{
				return "";
			}
		}
	}
}

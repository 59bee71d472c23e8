// Replacement for the framework's FileModelVersion, written from its callers.
using System;

namespace SeltaVel.Core.FilesAndFolders
{
	/// <summary>The version of the layout of a saved file model; saved with the model.</summary>
	public class FileModelVersion
	{
		/// <summary>The layout version this build writes.</summary>
		public const int CurrentVersion = 1;

		public int Version { get; set; }

		/// <summary>The version of the layout that this build writes.</summary>
		public static FileModelVersion Current => new FileModelVersion { Version = CurrentVersion };
	}
}

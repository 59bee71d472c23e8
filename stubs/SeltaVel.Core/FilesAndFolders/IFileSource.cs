// Replacement for the framework's IFileSource (a file that can be read and written, on disk or elsewhere), written from its callers and implementers.
using System;
using Newtonsoft.Json;

namespace SeltaVel.Core.FilesAndFolders
{
	public interface IFileSource
	{
		bool Exists { get; }

		string FileName { get; }

		/// <summary>The path on disk, or null for a file that is not on disk.</summary>
		string FilePath { get; }

		DateTime ModifiedTime { get; }

		bool Fake { get; }

		int GetAlternativeSourceId();

		bool Delete();

		void Refresh();

		T LoadData<T>(PreserveReferencesHandling referencesHandling = PreserveReferencesHandling.None) where T : class;

		bool SaveData<T>(T model, Formatting eFormatting = Formatting.None, PreserveReferencesHandling referencesHandling = PreserveReferencesHandling.None);

		bool EnsureExists();
	}
}

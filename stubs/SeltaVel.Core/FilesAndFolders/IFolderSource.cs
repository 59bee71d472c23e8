// Replacement for the framework's IFolderSource (a folder of file sources, on disk or elsewhere), written from its callers and implementers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.FilesAndFolders
{
	public interface IFolderSource
	{
		/// <summary>The name the folder is shown under.</summary>
		string Name { get; set; }

		bool Exists { get; }

		/// <summary>Names the folder for caches: the same folder gives the same key.</summary>
		string CacheKey { get; }

		DateTime LastModified { get; }

		bool IsReadOnly { get; }

		string FullName { get; }

		IEnumerable<IFileSource> GetFiles(string pattern);

		IEnumerable<IFolderSource> GetFolders();

		IFolderSource GetFolder(string name);

		IFileSource CreateFile(string name, string extension);

		IFolderSource CreateFolder(string name);

		bool EnsureExists();
	}
}

// Replacement for the framework's FilesystemFolderSource (a folder on disk), written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SeltaVel.Core.FilesAndFolders
{
	public class FilesystemFolderSource : IFolderSource
	{
		readonly DirectoryInfo _directory;
		readonly bool _readOnly;

		public FilesystemFolderSource(string path, bool readOnly = false)
		{
			_directory = new DirectoryInfo(path);
			_readOnly = readOnly;
		}

		string _name;

		/// <summary>The folder's name on disk unless another label has been given.</summary>
		public string Name
		{
			get { return _name ?? _directory.Name; }
			set { _name = value; }
		}

		public bool Exists
		{
			get
			{
				_directory.Refresh();
				return _directory.Exists;
			}
		}

		public string CacheKey => _directory.FullName;

		public DateTime LastModified => Exists ? _directory.LastWriteTime : DateTime.MinValue;

		public bool IsReadOnly => _readOnly;

		public string FullName => _directory.FullName;

		public IEnumerable<IFileSource> GetFiles(string pattern)
		{
			if (!Exists)
			{
				return Enumerable.Empty<IFileSource>();
			}
			return _directory.GetFiles(string.IsNullOrEmpty(pattern) ? "*" : pattern).Select(f => (IFileSource)new FilesystemFileSource(f.FullName, false, _readOnly)).ToList();
		}

		public IEnumerable<IFolderSource> GetFolders()
		{
			if (!Exists)
			{
				return Enumerable.Empty<IFolderSource>();
			}
			return _directory.GetDirectories().Select(d => (IFolderSource)new FilesystemFolderSource(d.FullName, _readOnly)).ToList();
		}

		public IFolderSource GetFolder(string name)
		{
			return new FilesystemFolderSource(Path.Combine(_directory.FullName, name), _readOnly);
		}

		/// <summary>A file in this folder (not yet written) with the given name and extension (with or without its dot).</summary>
		public IFileSource CreateFile(string name, string extension)
		{
			string ext = string.IsNullOrEmpty(extension) || extension.StartsWith(".") ? extension : "." + extension;
			string fileName = name.EndsWith(ext ?? "", StringComparison.OrdinalIgnoreCase) ? name : name + ext;
			return new FilesystemFileSource(Path.Combine(_directory.FullName, fileName), false, _readOnly);
		}

		public IFolderSource CreateFolder(string name)
		{
			FilesystemFolderSource folder = new FilesystemFolderSource(Path.Combine(_directory.FullName, name), _readOnly);
			folder.EnsureExists();
			return folder;
		}

		public bool EnsureExists()
		{
			if (Exists)
			{
				return true;
			}
			if (_readOnly)
			{
				return false;
			}
			_directory.Create();
			return true;
		}
	}
}

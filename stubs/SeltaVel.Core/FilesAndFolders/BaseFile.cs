// Replacement for the framework's BaseFile (a game file kept in a file source), written from its callers and subclasses.
using System;
using System.IO;
using System.Security.Cryptography;

namespace SeltaVel.Core.FilesAndFolders
{
	public abstract class BaseFile : IHasFileSource
	{
		protected readonly IFileSource _fileSource;

		protected BaseFile(IFileSource source)
		{
			_fileSource = source;
		}

		public IFileSource FileSource => _fileSource;

		/// <summary>The file's name as shown to the player (usually the file name without its extension).</summary>
		public string Name { get; set; }

		/// <summary>True when the file could not be read.</summary>
		public bool Corrupt { get; set; }

		/// <summary>The file's path without its extension, for finding the files kept beside it.</summary>
		public string PathWithoutExtension
		{
			get
			{
				string path = _fileSource.FilePath;
				return path == null ? null : Path.Combine(Path.GetDirectoryName(path) ?? "", Path.GetFileNameWithoutExtension(path));
			}
		}

		public bool Exists => _fileSource.Exists;

		public string FileName => _fileSource.FileName;

		/// <summary>A picture of the file's content, kept beside it with the same name.</summary>
		public string PreviewFilePath => _fileSource.FilePath == null ? null : Path.ChangeExtension(_fileSource.FilePath, ".jpg");

		public string TempGetFilePath()
		{
			return _fileSource.FilePath;
		}

		public string TempGetFileFolder()
		{
			return _fileSource.FilePath == null ? null : Path.GetDirectoryName(_fileSource.FilePath);
		}

		/// <summary>The file's path in the named folder of the player's profile, without its extension (e.g. "ship" for "Constructables/ship.blueprint"), or its full path when it is not under such a folder.</summary>
		public string GetFilePathRelativeToPlayerFolder(string folderName)
		{
			string path = _fileSource.FilePath;
			if (path == null)
			{
				return FileName;
			}
			string marker = Path.DirectorySeparatorChar + folderName + Path.DirectorySeparatorChar;
			int index = path.LastIndexOf(marker, StringComparison.OrdinalIgnoreCase);
			return index < 0 ? path : Path.ChangeExtension(path.Substring(index + marker.Length), null);
		}

		public bool IsInThisFolderOrOneOfItsSubFolders(DirectoryInfo folder)
		{
			string path = _fileSource.FilePath;
			if (path == null || folder == null)
			{
				return false;
			}
			string root = Path.GetFullPath(folder.FullName).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>As the DirectoryInfo one, for a folder given by its path.</summary>
		public bool IsInThisFolderOrOneOfItsSubFolders(string folderPath)
		{
			return folderPath != null && IsInThisFolderOrOneOfItsSubFolders(new DirectoryInfo(folderPath));
		}

		/// <summary>When the file was last changed.</summary>
		public DateTime ModifiedTime => _fileSource.ModifiedTime;

		public virtual void Delete()
		{
			_fileSource.Delete();
		}

		public int GetAlternativeSourceId()
		{
			return _fileSource.GetAlternativeSourceId();
		}

		/// <summary>The MD5 checksum of the file's bytes as hex, or "" when it is not on disk.</summary>
		public string Md5Checksum()
		{
			string path = _fileSource.FilePath;
			if (path == null || !File.Exists(path))
			{
				return "";
			}
			using (MD5 md5 = MD5.Create())
			using (FileStream stream = File.OpenRead(path))
			{
				return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
			}
		}
	}
}

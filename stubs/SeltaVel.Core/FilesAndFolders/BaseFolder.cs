// Replacement for the framework's BaseFolder (a folder of one kind of game file, with its subfolders), written from its callers and subclasses.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SeltaVel.Core.FilesAndFolders
{
	public abstract class BaseFolder<TFile> where TFile : BaseFile
	{
		protected readonly IFolderSource _source;
		readonly bool _forceReadOnly;

		protected BaseFolder(IFolderSource source, bool forceReadOnly = false)
		{
			_source = source;
			_forceReadOnly = forceReadOnly;
		}

		/// <summary>The extension of this kind of file, with its dot.</summary>
		protected abstract string FileExtension { get; }

		protected abstract TFile MakeFile(IFileSource path);

		protected abstract BaseFolder<TFile> MakeAnotherOfUs(IFolderSource folder);

		public IFolderSource Source => _source;

		public string Name => _source.Name;

		public string CacheKey => _source.CacheKey;

		public bool IsReadOnly => _forceReadOnly || _source.IsReadOnly;

		public IEnumerable<TFile> GetFiles()
		{
			return _source.GetFiles("*" + FileExtension).Select(MakeFile).ToList();
		}

		public IEnumerable<BaseFolder<TFile>> GetFolders()
		{
			return _source.GetFolders().Select(MakeAnotherOfUs).ToList();
		}

		public BaseFolder<TFile> GetFolder(string name)
		{
			IFolderSource folder = _source.GetFolder(name);
			return folder == null ? null : MakeAnotherOfUs(folder);
		}

		public BaseFolder<TFile> CreateFolder(string name)
		{
			IFolderSource folder = _source.CreateFolder(name);
			return folder == null ? null : MakeAnotherOfUs(folder);
		}

		/// <summary>The file of the given name here (with this kind's extension added when missing); with searchSubFolders, the first such file found here or below.</summary>
		public TFile GetFile(string name, bool searchSubFolders = false)
		{
			IFileSource file = _source.CreateFile(name, FileExtension);
			if (file != null && file.Exists)
			{
				return MakeFile(file);
			}
			if (searchSubFolders)
			{
				foreach (BaseFolder<TFile> folder in GetFolders())
				{
					TFile found = folder.GetFile(name, true);
					if (found != null && found.Exists)
					{
						return found;
					}
				}
			}
			return file == null ? null : MakeFile(file);
		}

		/// <summary>A new file of the given name here, named as its file (without this kind's extension); it is written when saved.</summary>
		public TFile CreateFile(string name)
		{
			if (IsReadOnly)
			{
				return null;
			}
			_source.EnsureExists();
			IFileSource file = _source.CreateFile(name, FileExtension);
			if (file == null)
			{
				return null;
			}
			TFile made = MakeFile(file);
			made.Name = Path.GetFileNameWithoutExtension(file.FileName);
			return made;
		}

		/// <summary>Copies a file (kept on disk) into this folder under its own name. False when that cannot be done.</summary>
		public bool AddCopy(TFile file)
		{
			string from = file.TempGetFilePath();
			if (IsReadOnly || from == null || !File.Exists(from))
			{
				return false;
			}
			_source.EnsureExists();
			IFileSource target = _source.CreateFile(file.FileName, "");
			if (target == null || target.FilePath == null)
			{
				return false;
			}
			File.Copy(from, target.FilePath, true);
			return true;
		}
	}
}

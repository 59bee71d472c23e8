// Replacement for the framework's ModFile, written from its callers.
using System.IO;
using SeltaVel.Core.FilesAndFolders;

namespace SeltaVel.Modding.FilesAndFolders
{
	/// <summary>
	/// A mod, known by its header file: the header is read through Newtonsoft.Json when first asked
	/// for, and the whole folder that holds it can be copied elsewhere.
	/// </summary>
	public class ModFile : BaseFile
	{
		private ModHeader _header;

		public ModFile(IFileSource source)
			: base(source)
		{
			Name = Path.GetFileNameWithoutExtension(source.FileName ?? "");
		}

		public ModHeader Header
		{
			get
			{
				if (_header == null)
				{
					_header = _fileSource.LoadData<ModHeader>();
					if (_header == null)
					{
						Corrupt = true;
						_header = new ModHeader();
					}
				}
				return _header;
			}
		}

		public void CopyTo(string destinationFolder)
		{
			string from = TempGetFileFolder();
			if (from == null || !Directory.Exists(from))
			{
				return;
			}
			CopyFolder(new DirectoryInfo(from), new DirectoryInfo(destinationFolder));
		}

		/// <summary>
		/// Copies this mod's folder over the folder of the other mod (an older copy of it).
		/// </summary>
		public void CopyTo(ModFile destination)
		{
			string to = destination.TempGetFileFolder();
			if (to != null)
			{
				CopyTo(to);
			}
		}

		private static void CopyFolder(DirectoryInfo from, DirectoryInfo to)
		{
			to.Create();
			foreach (FileInfo file in from.GetFiles())
			{
				file.CopyTo(Path.Combine(to.FullName, file.Name), true);
			}
			foreach (DirectoryInfo folder in from.GetDirectories())
			{
				CopyFolder(folder, new DirectoryInfo(Path.Combine(to.FullName, folder.Name)));
			}
		}
	}
}

// Replacement for the framework's ModFolder, written from its callers.
using SeltaVel.Core.FilesAndFolders;

namespace SeltaVel.Modding.FilesAndFolders
{
	/// <summary>
	/// A folder of mods: each mod is found by its ".header" file, here or in the subfolders.
	/// </summary>
	public class ModFolder : BaseFolder<ModFile>
	{
		private readonly bool _forceReadOnly;

		public ModFolder(IFolderSource source, bool forceReadOnly = false)
			: base(source, forceReadOnly)
		{
			_forceReadOnly = forceReadOnly;
		}

		protected override string FileExtension
		{
			get { return ".header"; }
		}

		protected override ModFile MakeFile(IFileSource path)
		{
			return new ModFile(path);
		}

		protected override BaseFolder<ModFile> MakeAnotherOfUs(IFolderSource folder)
		{
			return new ModFolder(folder, _forceReadOnly);
		}
	}
}

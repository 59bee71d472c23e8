/*
 * Supplies the ".planet" extension and the factories that turn file sources into PlanetFile
 * objects and subfolder sources into nested PlanetFolder objects for the base folder type.
 */
using SeltaVel.Core.FilesAndFolders;

namespace Assets.Scripts.Persistence
{
	public sealed class PlanetFolder : BaseFolder<PlanetFile>
	{
	    protected override string FileExtension
	    {
	        get { return ".planet"; }
	    }
        protected override PlanetFile MakeFile(IFileSource path)
		{
			return new PlanetFile(path);
		}
		protected override BaseFolder<PlanetFile> MakeAnotherOfUs(IFolderSource folder)
		{
			return new PlanetFolder(folder);
		}

	    public PlanetFolder(IFolderSource source, bool forceReadOnly = false) : base(source, forceReadOnly)
	    {
	    }
	}
}

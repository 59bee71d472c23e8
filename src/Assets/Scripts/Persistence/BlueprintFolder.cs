/*
 * Lists and manages blueprint files in one folder, handing each file found to BlueprintFile with
 * the fast summary read enabled.
 */
using System.IO;
using SeltaVel.Core.FilesAndFolders;

namespace Assets.Scripts.Persistence
{
    public sealed class BlueprintFolder : BaseFolder<BlueprintFile>
    {
        protected override string FileExtension
        {
            get
            {
                return ".blueprint";
            }
        }

        public BlueprintFolder(IFolderSource source, bool forceReadOnly = false)
            : base(source, forceReadOnly)
        {
        }

        protected override BlueprintFile MakeFile(IFileSource path)
        {
            // Passing false lets files with a path read their summary by text scan instead of full
            // deserialization.
            return new BlueprintFile(path, false);
        }

        protected override BaseFolder<BlueprintFile> MakeAnotherOfUs(IFolderSource folder)
        {
            // The child folder does not inherit this folder's forceReadOnly setting.
            return new BlueprintFolder(folder);
        }

        public void Delete()
        {
            // Removes the folder and all its contents recursively.
            Directory.Delete(_source.FullName, true);
        }
    }
}

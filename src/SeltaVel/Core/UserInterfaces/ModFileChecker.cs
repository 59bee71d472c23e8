/*
 * Locates a mod's files for workshop uploads. A folder path is turned into the first mod file
 * found there, or a mod file supplies its own folder. The preview image path comes from that file,
 * and Install copies the held file onto another.
 */
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Modding.FilesAndFolders;

namespace SeltaVel.Core.UserInterfaces
{
    public class ModFileChecker : BaseFileChecker
    {
        /// <summary>
        /// Takes the first file the mod folder lists; an empty folder leaves ModFile null, so
        /// ImagePath falls back to "NA".
        /// </summary>
        public override void SetFolderPath(string folderPath)
        {
            FolderPath = folderPath;

            var temp = new ModFolder(new FilesystemFolderSource(FolderPath, false), false).GetFiles().FirstOrDefault();

            if (temp != null)
            {
                ModFile = temp;
            }
            else
            {
                ModFile = null;
            }
        }

        public ModFile ModFile { get; private set; }
        
        public ModFile MatchingFile;
        public ModFile OutOfDateFile;

        public void SetFolderPath(ModFile file)
        {
            FolderPath = file?.TempGetFileFolder();
            if (file != null)
            {
                ModFile = file;
            }
            else
            {
                ModFile = null;
                UnityEngine.Debug.Log("The mod should not be null");
            }
        }

        public override string ImagePath => ModFile != null ? ModFile.PreviewFilePath : "NA";
        public bool HeaderFileExists => ModFile?.Exists ?? false;
        /// <summary>
        /// ModFile must first be set by one of the SetFolderPath overloads.
        /// </summary>
        public void Install(ModFile file)
        {
            ModFile.CopyTo(file);
        }
    }
}

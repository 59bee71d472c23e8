/*
 * Finds immediate subfolders of one directory that contain a data.txt, and backs up the whole
 * directory into a timestamped folder under the player backup directory. Each legacy file is then
 * loaded, deleted and saved as a new blueprint in the player blueprint folder. GetLegacyFiles can
 * also be called alone to list candidates without converting. DirectoryCopy recurses through
 * subfolders and only copies files that are absent at the target.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Persistence.Legacy;
using SeltaVel.Core.Logger;

namespace Assets.Scripts.Persistence.Sources
{
    /// <summary>
    /// Converts the old .txt blueprint format to the new .blueprint json format.
    /// This only handles the initial conversion between saving a blueprint to a file, it does not handle changes to the BlueprintSpecification class.
    /// </summary>
    public class LegacyFileConvert
    {
        private readonly DirectoryInfo _directory;

        public LegacyFileConvert(DirectoryInfo directory)
        {
            _directory = directory;
        }

        public List<LegacyBlueprintFile> GetLegacyFiles()
        {
            // Only direct subfolders are checked. The blueprint name is the subfolder name, and
            // the path is built as "<directory>/<name>/data.txt".
            var legacyFiles = _directory.GetDirectories().Where(d => d.GetFiles("data.txt").Any())
                .Select(d => d.Name)
                .Select(n => new LegacyBlueprintFile(n, _directory.FullName + "/" + n + "/data.txt"))
                .ToList();
            return legacyFiles;
        }

        public void ConvertLegacyFiles()
        {
            var legacyFiles = GetLegacyFiles();

            // With nothing to convert, no backup folder is created.
            if (!legacyFiles.Any())
                return;

            // The backup folder name is the current local time in the given format, a space, then
            // the source directory's name.
            string backupFolder = GameFolders.GetPlayerBackupDirectory().FullName + "/" +
                                  DateTime.Now.ToString("yyyyMMddTHHmmss ") + _directory.Name;
            // The backup is made before any file is deleted, so it holds the only copy if a later
            // load or save fails.
            DirectoryCopy(_directory.FullName, backupFolder);

            BlueprintFolder bFolder = GameFolders.GetPlayerBlueprintFolder();

            foreach (LegacyBlueprintFile file in legacyFiles)
            {
                AdvLogger.LogInfo("Converting " + file.Name + " to new format...");
                // Load throws if the file has vanished since listing. Delete runs before the new
                // blueprint is saved.
                Blueprint blueprint = file.Load();
                file.Delete();

                // A blueprint with no stored name takes its folder name, which is also the new
                // file's name.
                if (string.IsNullOrEmpty(blueprint.blueprintName))
                    blueprint.blueprintName = file.Name;

                bFolder.CreateFile(file.Name)
                    .Save(blueprint);
            }
        }


        /// <remarks>
        /// https://msdn.microsoft.com/en-us/library/system.io.directoryinfo(v=vs.110).aspx
        /// </remarks>
        private static void DirectoryCopy(string sourceDirName, string targetDirName)
        {
            var dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!Directory.Exists(targetDirName))
            {
                Directory.CreateDirectory(targetDirName);
            }

            // Files already present at the target are left untouched, and copying never
            // overwrites.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string tempPath = Path.Combine(targetDirName, file.Name);
                if (!File.Exists(tempPath))
                    file.CopyTo(tempPath, false);
            }

            // Each subdirectory is copied recursively to a same-named folder under the target.
            foreach (DirectoryInfo subdir in dirs)
            {
                string temppath = Path.Combine(targetDirName, subdir.Name);
                DirectoryCopy(subdir.FullName, temppath);
            }
        }
    }
}

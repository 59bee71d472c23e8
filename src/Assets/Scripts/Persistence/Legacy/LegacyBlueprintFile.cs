/*
 * Wraps one legacy blueprint data file by display name and path. Load reads it through
 * Es2LoadCode, and Delete removes either the whole containing folder or just this file and its
 * backup, depending on whether that folder also holds .blueprint files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Assets.Scripts.Persistence.Legacy
{
    public class LegacyBlueprintFile
    {
        public LegacyBlueprintFile(string name, string location)
        {
            Name = name;
            FilePath = location;
        }

        public string Name { get; private set; }

        public string FilePath { get; private set; }

        public bool Exists
        {
            get { return File.Exists(FilePath); }
        }

        /// <exception cref="InvalidOperationException" />
        public Blueprint Load()
        {
            // Load refuses a missing file and throws rather than handing a bad path to the loader.
            if (!Exists)
                throw new InvalidOperationException("Can't load a nonexistent file!");

            return Es2LoadCode.LoadConstructableToBlueprintObject(FilePath, 0);
        }

        public void Delete()
        {
            if (!Exists)
                return;
            // Since Deep Space, we need to delete the whole folder, as they also contain a thumbnail image and possibly a mouseover txt file
            string parentFolder = Path.GetDirectoryName(FilePath);
            Debug.Assert(parentFolder != null);
            var directoryInfo = new DirectoryInfo(parentFolder);
            // With no .blueprint file beside it, the folder and everything in it (such as a
            // thumbnail) is deleted. Otherwise only this file and a sibling with "backup" appended
            // to its full path are removed, so for data.txt that is data.txtbackup.
            if (!directoryInfo.GetFiles("*.blueprint").Any())
            {
                Directory.Delete(parentFolder, true);
            }
            else
            {
                File.Delete(FilePath);
                string backup = FilePath + "backup";
                if (File.Exists(backup))
                {
                    File.Delete(backup);
                }
            }
        }
    }
}

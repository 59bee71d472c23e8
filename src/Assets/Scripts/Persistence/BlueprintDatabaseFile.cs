/*
 * Presents an in-memory Blueprint as a read-only IFileSource, so file-based code can list and load
 * it without a file on disk. It exists only while the wrapped blueprint is non-null, reports a
 * null path and the current time as its modification time, and refuses every delete, save or
 * create call by returning false.
 */
using SeltaVel.Core.FilesAndFolders;
using Newtonsoft.Json;
using System;

namespace Assets.Scripts.Persistence
{
    public class BlueprintDatabaseFile : IFileSource
    {
        private Blueprint _blueprint;
        /// <summary>
        /// Set by the constructor; only read back through GetAlternativeSourceId.
        /// </summary>
        private int _alternativeSourceId = -1;

        public BlueprintDatabaseFile(Blueprint blueprint, int id)
        {
            _blueprint = blueprint;
            _alternativeSourceId = id;
        }


        public bool Exists
        {
            get
            {
                return _blueprint != null;
            }
        }

        public string FileName
        {
            get
            {
                return _blueprint.blueprintName;
            }
        }

        public string FilePath
        {
            get
            {
                // A null path makes BlueprintFile take its full-load branch instead of scanning
                // text on disk.
                return null;
            }
        }

        public DateTime ModifiedTime
        {
            get
            {
                return DateTime.Now;
            }
        }

        public bool Fake => false;

        public int GetAlternativeSourceId()
        {
            return _alternativeSourceId;
        }

        public bool Delete()
        {
            return false;
        }

        public void Refresh()
        {

        }

        public T LoadData<T>(PreserveReferencesHandling referencesHandling = PreserveReferencesHandling.None) where T : class
        {
            // Builds a new model on every call, with no item dictionary, so BlueprintFile.Load
            // skips id translation for it; any T that the model is not yields null.
            var fileModel = BlueprintFileModelHelp.MakeFakeBlueprintFileModelFromBlueprint(_blueprint);
            return fileModel as T;
        }

        public bool SaveData<T>(T model, Formatting eFormatting = Formatting.None, PreserveReferencesHandling referencesHandling = PreserveReferencesHandling.None)
        {
            return false;
        }

        public bool EnsureExists()
        {
            return false;
        }
    }
}

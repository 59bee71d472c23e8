/*
 * Wraps a stored custom battle settings file, deriving its display name from the file name and
 * reading or writing the whole settings object as JSON without reference tracking. Missing sources
 * get no name.
 */
using SeltaVel.Core.CSharp;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Ui.CustomBattleMode;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Persistence
{
    public sealed class CustomBattleSettingsFile: BaseFile
    {
        public CustomBattleSettingsFile(IFileSource source)
            : base(source)
        {
            if (!this._fileSource.Exists)
                return;
            // A name with more than one dot-separated part passes through NotLast before the parts
            // are rejoined with dots.
            string[] strArray = ((IEnumerable<string>) this._fileSource.FileName.Split('.')).ToArray<string>();
            if (strArray.Length != 1)
                strArray = ((IEnumerable<string>) ((IEnumerable<string>) strArray).NotLast<string>()).ToArray<string>();
            this.Name = string.Join(".", strArray);
        }

        public void Save(CustomBattleSettings settings)
        {
            // The result of SaveData is discarded, so callers get no signal when the write fails.
            this._fileSource.SaveData<CustomBattleSettings>(settings, Formatting.None, PreserveReferencesHandling.None);
        }

        public CustomBattleSettings Load()
        {
            return this._fileSource.LoadData<CustomBattleSettings>(PreserveReferencesHandling.None);
        }

        public int Version { get; private set; }
    }
}

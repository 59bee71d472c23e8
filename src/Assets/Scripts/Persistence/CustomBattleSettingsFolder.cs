/*
 * Lists custom battle settings files in one folder by their extension and wraps each one found in
 * a CustomBattleSettingsFile.
 */
using SeltaVel.Core.FilesAndFolders;

namespace Assets.Scripts.Persistence
{
    public sealed class CustomBattleSettingsFolder : BaseFolder<CustomBattleSettingsFile>
    {
        protected override string FileExtension
        {
            get
            {
                return ".customBattle";
            }
        }

        public CustomBattleSettingsFolder(IFolderSource source, bool forceReadOnly = false)
            : base(source, forceReadOnly) { }
        protected override CustomBattleSettingsFile MakeFile(IFileSource path) { return new CustomBattleSettingsFile(path); }

        protected override BaseFolder<CustomBattleSettingsFile> MakeAnotherOfUs(IFolderSource folder)
        {
            // Sub-folders are created with the default forceReadOnly of false.
            return new CustomBattleSettingsFolder(folder);
        }
    }
}

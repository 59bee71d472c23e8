/*
 * Holds the mod's info sign definitions, which are stored as ".infosign" files in an "Info Signs"
 * directory. The static constructor loads the localisation file once. Each instance queues its UI
 * content to be built on the main thread. AddNew creates a definition in this mod's directory and
 * registers it through AddComponent. No FlushingRun is overridden, so the base container's default
 * applies.
 */
using SeltaVel.Modding.Editors.WindowContent;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using Content = SeltaVel.Ui.Consoles.Content;

namespace SeltaVel.Modding.Containers
{
    public class ModificationComponentContainerInfoSign : AbstractContainer<InfoSignDefinition>
    {
        public static Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        static ModificationComponentContainerInfoSign()
        {
            _locFile = Localisation.Loc.GetFile("Modding_Containers_InfoSign");
        }

        public ModificationComponentContainerInfoSign(string directoryWithTrailingSlash) : base(
            directoryWithTrailingSlash)
        {
            // UiContent is filled in later on the main thread by UiCallback.Do, not during
            // construction.
            Core.Timing.GameEvents.Callbacks.DispatchToMainThread(new UiCallback {_this = this});
        }

        protected override string DirName => "Info Signs";
        protected override string FileExtension => ".infosign";

        public override IModComponent AddNew()
        {
            // The new sign takes this container's mod directory.
            var n = new InfoSignDefinition {ModDirectoryWithSlash = ModDirectoryWithSlash};
            AddComponent(n);
            return n;
        }

        private class UiCallback : Core.Threading.Callbacks.ICallback
        {
            public ModificationComponentContainerInfoSign _this;

            public void Do()
            {
                // The localisation key comes first, and the English text is the fallback; the
                // tooltip uses width 200.
                _this.UiContent = new Content(_locFile.Get("Content_InfoSigns", "Info signs"),
                    new ToolTip(
                        _locFile.Get("Content_InfoSigns_Tip", "Define signs to display on the inventory"), 200));
            }
        }
    }
}

/*
 * Holds the mod's character item definitions, which are stored as ".charitem" files in a
 * "Character Items" directory. The localisation file is fetched once in the static constructor.
 * Each instance queues a callback that builds its UI content on the main thread. AddNew creates a
 * definition tied to this mod's directory and registers it. The Tertiary FlushingRun puts this
 * container in a separate flushing pass.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Modding.Editors.WindowContent;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Content = SeltaVel.Ui.Consoles.Content;
using Modification = SeltaVel.Modding.Modification;

namespace SeltaVel.Modding.Containers
{
    public class ModificationComponentContainerCharItem : AbstractContainer<CharacterItemDefinition>
    {
        public static Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        static ModificationComponentContainerCharItem()
        {
            _locFile = Localisation.Loc.GetFile("Modding_Containers_CharItem");
        }

        public ModificationComponentContainerCharItem(string directoryWithTrailingSlash) : base(
            directoryWithTrailingSlash)
        {
            // UiContent is set from the main thread, so it is not ready the moment the constructor
            // returns.
            Core.Timing.GameEvents.Callbacks.DispatchToMainThread(new UiCallback {_this = this});
        }

        public override FlushingRun FlushingRun => FlushingRun.Tertiary;

        protected override string DirName => "Character Items";
        protected override string FileExtension => ".charitem";

        public override IModComponent AddNew()
        {
            // The new definition inherits this container's mod directory, so it is stored with
            // this mod.
            var n = new CharacterItemDefinition {ModDirectoryWithSlash = ModDirectoryWithSlash};
            AddComponent(n);
            return n;
        }

        /// <summary>
        /// Holds a reference back to its container so that Do can fill in UiContent once the main
        /// thread runs it.
        /// </summary>
        private class UiCallback : Core.Threading.Callbacks.ICallback
        {
            public ModificationComponentContainerCharItem _this;

            public void Do()
            {
                // The third argument, "charItems", is an extra identifier that the other
                // containers here do not pass.
                _this.UiContent = new Content(
                    _locFile.Get("Content_CharacterItems", "Character Items"),
                    new ToolTip(
                        _locFile.Get("Content_CharacterItems_Tip",
                            "View all of the weapons and skills that this mod specifies"), 200),
                    "charItems");
            }
        }
    }
}

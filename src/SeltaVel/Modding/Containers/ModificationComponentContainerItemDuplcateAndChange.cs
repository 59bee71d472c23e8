/*
 * Holds "item duplicate and modify" definitions, stored as ".itemduplicateandmodify" files in an
 * "ItemDup" directory, with AltDirName "Item Duplicate and Modify". During replacements each
 * definition is passed to the item container's DuplicateAndChange, and each one that succeeds is
 * removed. Repeated passes let a definition whose source is itself a duplicate succeed once that
 * source has been created. In debug builds OnGuiExtra adds a button that generates structural
 * duplicates for the selected mod.
 */
using System.Collections.Generic;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Modding.StructuralGeneration;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using Content = SeltaVel.Ui.Consoles.Content;

namespace SeltaVel.Modding.Containers
{
    public class ModificationComponentContainerItemDuplcateAndChange : AbstractContainer<ItemDuplicateAndChangeDefinition>
    {
        public static Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        static ModificationComponentContainerItemDuplcateAndChange()
        {
            _locFile = Localisation.Loc.GetFile("Modding_Containers_ItemDuplicateAndChange");
        }

        protected override string AltDirName { get; } = "Item Duplicate and Modify";

        public ModificationComponentContainerItemDuplcateAndChange(string directoryWithTrailingSlash) : base(
            directoryWithTrailingSlash)
        {
            // Unlike the sibling containers, this one builds its UI content directly in the
            // constructor through CreateUiContent instead of dispatching to the main thread.
            CreateUiContent(_locFile.Get("Content_ItemDuplicate&Modify", "Item Duplicate & Modify"),
                _locFile.Get("Content_ItemDuplicate&Modify_Tip", "View all of the item duplications and modifications. These allow you to specify a base block, duplicate it and change it in as many ways as you like. A practical use case would be duplicating a wood block to make a wood beam."));
        }

        protected override string DirName => "ItemDup";
        protected override string FileExtension => ".itemduplicateandmodify";

        /// <summary>
        /// A snapshot of the definitions taken before RunReplacements removes the ones that
        /// succeed; it is replaced only when there are components, so an empty run keeps the
        /// earlier snapshot.
        /// </summary>
        public List<ItemDuplicateAndChangeDefinition> CachedComponents;

        public override IModComponent AddNew()
        {
            var n = new ItemDuplicateAndChangeDefinition {ModDirectoryWithSlash = ModDirectoryWithSlash};
            AddComponent(n);
            return n;
        }

        public override void RunReplacements(IDictionaryOfTypedTypes<IComponentContainer> types,
            ConfigurationManagerComponentLinker linker)
        {
            // The item container is where duplicates are created.
            var items = types.Get<ModificationComponentContainerItem>();
            int i = 0;
            int size = 0;

            if (Components.Count > 0)
            {
                CachedComponents = new List<ItemDuplicateAndChangeDefinition>(Components);
            }

            // At most 10 passes; for example, if B copies A and A copies a base block, but B is
            // listed first, pass 0 creates A and pass 1 creates B.
            for (var tries = 0; tries < 10; tries++)
            {
                size = Components.Count;
                for (i = 0; i < size; i++)
                {
                    var t = Components[i];
                    if (items.DuplicateAndChange(t, linker))
                    {
                        // After a removal, i and size are each lowered by one, so the element that
                        // moved into slot i is examined next and the loop stays inside the
                        // shortened list.
                        Components.RemoveAt(i);
                        i--;
                        size--;
                    }
                }

                // Stops early once every definition has produced its item.
                if (Components.Count == 0)
                    break;
                AdvLogger.LogInfo(
                    $"{Components.Count} item duplicate and modify components remain after iteration {tries}");
            }

            // Any definition still left after all passes never found its source; the log lists
            // their names.
            if (Components.Count > 0)
                AdvLogger.LogError(
                    $"{Components.Count} item duplicate and modify components remain after all iterations completed. This means some items have not been created. These components are:\n {Strings.CommaSeparate(Components, t => t.ComponentId.Name + "\n")}",
                    LogOptions.DoNotLozReconrdErrorCount | LogOptions.LimitRepetitions);
        }

        public override void OnGuiExtra(IModification selectedMod)
        {
            // The button appears only in debug builds.
            if (UnityEngine.Debug.isDebugBuild)
                if (MapEditorGuiCommon.StandardButton("Generate a full set of structural duplicates",
                    new ToolTip("Developer use only- will generate a full list of item duplicate and modifies for structural components by running GenerateStructuralDuplicates.cs", 200)))
                {
                    // The selected mod is cast with as, so a non-Modification argument reaches
                    // GenerateStructuralDuplicates as null.
                    new GenerateStructuralDuplicates(selectedMod as Modification).GenerateEverything(true);
                }
        }

    }
}

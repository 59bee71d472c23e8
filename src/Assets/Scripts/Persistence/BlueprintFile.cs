/*
 * Wraps one stored blueprint, keeping a cheap summary (version, block count and costs) alongside
 * methods to load, save and copy the full construct. The constructor fills the summary either by
 * deserializing a reduced model or, for files on disk, by scanning raw text for a few JSON keys.
 * Saving turns the blueprint into a BlueprintFileModel that carries a runtime-id-to-GUID
 * dictionary. Loading uses that dictionary to map stored block ids back to the current runtime ids
 * and then applies version upgrades. BlueprintFileModelHelp builds these models and dictionaries,
 * walking sub-constructs recursively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Assets.Scripts.Persistence
{
    public sealed class BlueprintFile : BaseFile
    {
        public static ILocFile _locFile = Loc.GetFile("Persistence_BlueprintFile");

        public BlueprintFile(IFileSource source, bool IsLoadAllData = true)
            : base(source)
        {
            if (!_fileSource.Exists)
                return;
            if (_fileSource.FileName == "con.blueprint")
                return; // Windows doesn't like console.blueprint apparently and will cause an unhandled exception.
            // The name is split on dots; with more than one part the parts go through NotLast
            // before being rejoined with dots, while a name with no dot is kept unchanged.
            var nameParts = _fileSource.FileName.Split('.').ToArray();
            if (nameParts.Length != 1)
                nameParts = nameParts.NotLast().ToArray();
            Name = string.Join(".", nameParts);
            try
            {
                // Set before reading so that any exception leaves the file flagged; it is cleared
                // only after the summary has been read.
                Corrupt = true;
                
                // Sources with no path cannot be scanned as text, so they always take the full
                // deserialize branch.
                if (IsLoadAllData || _fileSource.FilePath == null)
                {
                    // Load the whole model into memory to populate the file version without using refs (old and new inaccurate) files)
                    var simplified = _fileSource.LoadData<BlueprintFileModelSimplified>(PreserveReferencesHandling.None);
                    if (simplified != null)
                    {
                        Version = simplified.Version;
                        BlockCount = simplified.SavedTotalBlockCount;
                        MaterialCost = simplified.SavedMaterialCost;
                        ContainedMaterialCost = simplified.ContainedMaterialCost;
                    }
                }
                else // Otherwise read just this top portion to save on time
                {
                    // Reads raw file text and looks for the tag strings rather than parsing JSON.
                    QuickFinder theFinder = new QuickFinder(_fileSource.FilePath);

                    int v = 0;
                    if (theFinder.FindInt(TAG_VERSION, ref v))
                        Version = v;
                    else
                        Version = 0;

                    // These stay 0 if the item dictionary tag or any of the keys below are not
                    // found.
                    BlockCount = 0;
                    MaterialCost = 0f;
                    ContainedMaterialCost = 0f;

                    int dicPos = 0;
                    // The count and cost keys are searched from the item dictionary's position
                    // onward, not from the file start.
                    if (theFinder.FindStart(TAG_ITEM_DICTIONARY, ref dicPos))
                    {
                        int numBlocks = 0;
                        if (theFinder.FindInt(TAG_BLOCKS_COUNT, ref numBlocks, dicPos))
                        {
                            BlockCount = numBlocks;
                        }

                        float matCost = 0f;
                        if (theFinder.FindFloat(TAG_MATERIAL_COST, ref matCost, dicPos))
                        {
                            MaterialCost = matCost;
                        }

                        float containedMatCost = 0f;
                        if (theFinder.FindFloat(TAG_CONTAINED_MATERIAL_COST, ref containedMatCost, dicPos))
                        {
                            ContainedMaterialCost = containedMatCost;
                        }
                    }

                    theFinder.Dispose();
                }

                Corrupt = false;
            }
            catch (Exception ex)
            {
                // Any failure while reading is logged to the screen and leaves the file marked
                // Corrupt rather than throwing out of the constructor.
                AdvLogger.LogException(_locFile.Format("Popup_FileCorrupted_Tip", "A file ({0}) is corrupted. You can manually replace this file with the backup (which will have the extension .blueprint_backup) to try and fix this", _fileSource.FilePath), ex, LogOptions.ScreenMessageAndToScreenPanel);
                Corrupt = true;
            }
        }

        /// <summary>
        /// Each tag includes the quotes and colon so it matches a JSON key exactly as it appears in
        /// the text.
        /// </summary>
        private const string TAG_VERSION = "\"Version\":";

        private const string TAG_BLOCKS_COUNT = "\"SavedTotalBlockCount\":";

        private const string TAG_MATERIAL_COST = "\"SavedMaterialCost\":";

        private const string TAG_CONTAINED_MATERIAL_COST = "\"ContainedMaterialCost\":";

        private const string TAG_ITEM_DICTIONARY = "\"ItemDictionary\":";

        public int Version { get; private set; }

        public int BlockCount { get; private set; }

        public double MaterialCost { get; private set; }

        public double ContainedMaterialCost { get; private set; }

        public bool Save(Blueprint blueprint)
        {
            AdvLogger.LogEvent("Saving " + blueprint.blueprintName + "...", LogOptions.ToScreenPanel);
            var fileModel = BlueprintFileModelHelp.GenerateBlueprintFileModel(blueprint, Name);
            // The cached summary is updated only when the write succeeds, so a failed save keeps
            // the old values.
            if (_fileSource.SaveData(fileModel, Formatting.None, PreserveReferencesHandling.None))
            {
                BlockCount = fileModel.SavedTotalBlockCount;
                MaterialCost = fileModel.SavedMaterialCost;
                ContainedMaterialCost = fileModel.ContainedMaterialCost;
                Version = fileModel.Version;
                return true;
            }
            return false;
        }

        [UsedImplicitly]
        public Blueprint Load(bool imposeName  = true)
        {
            var fileModel = _fileSource.LoadData<BlueprintFileModel>();
            // Without Configured.i no item container exists, so ids are left untranslated and
            // version updates are skipped.
            if (Configured.i != null)
            {
                var itemTypes = Configured.i.Get<ModificationComponentContainerItem>();
                if(fileModel.ItemDictionary != null)
                {
                    if (fileModel.ItemDictionary.Count > 0)
                    {
                        // The translator is built from the saved id-to-GUID dictionary, a
                        // GUID-to-current-runtime-id lookup, and a fallback id; the fallback is
                        // clamped with Math.Max, so a not-found lookup of -1 becomes 0.
                        var translator = new Translator().GetTranslator(fileModel.ItemDictionary, Math.Max(0, itemTypes.FindTheRuntimeIdOrMinus1(new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"))), g => itemTypes.FindTheRuntimeIdOrMinus1(g));
                        // Translation runs before the version updates below because those compare
                        // blocks against current runtime ids.
                        UpdateConstructAndChildren(fileModel.Blueprint, translator);
                    }
                }
            }
            
            if(imposeName)
            {
                // The file's name overrides whatever name was stored inside the blueprint.
                fileModel.Blueprint.blueprintName = Name;
            }


            if (Configured.i != null)
            {
                PerformVersionUpdatesOnBlueprint(fileModel.Blueprint);
            }


            return fileModel.Blueprint;
        }

        private void PerformVersionUpdatesOnBlueprint(Blueprint blueprint)
        {
            // Blueprints whose game version cannot be converted get no upgrades.
            var blueprintFileVersion = VersionConversion.ConvertToVersion(blueprint.GameVersion);
            if (blueprintFileVersion != null)
            {
                var itemContainer = Configured.i.Get<ModificationComponentContainerItem>();

                if (blueprintFileVersion < new Version(2, 8, 5, 0))
                {
                    //small ammo locker
                    int smallAmmoLockerCore = itemContainer.FindTheRuntimeId(new Guid("B665E908-9DB0-4C06-A209-1A7E9F41F283"), out bool foundSmallAmmoLockerCore);
                    int smallAmmoLocker = itemContainer.FindTheRuntimeId(new Guid("52E52D0C-02D7-4965-A46E-93462E083659"), out bool foundSmallAmmoLocker);
                    if (foundSmallAmmoLockerCore && foundSmallAmmoLocker)
                    {
                        var result = blueprint.ChangeBlockId(smallAmmoLockerCore, smallAmmoLocker);
                        if (result > 0)
                            AdvLogger.LogInfo($"Replaced  {result} defunct ammo processors with small storage lockers");
                    }

                    //material tank
                    int materialTankCore = itemContainer.FindTheRuntimeId(new Guid("EDB1B2EB-DAC7-4C4F-8967-35F61C75FD93"), out bool foundMaterialTankCore);
                    int materialTank = itemContainer.FindTheRuntimeId(new Guid("A7AC32E0-C6AD-4663-A543-C9D3A9F2D0EC"), out bool foundMaterialTank);
                    if (foundMaterialTankCore && foundMaterialTank)
                    {
                        var result = blueprint.ChangeBlockId(materialTankCore, materialTank);
                        if (result > 0)
                            AdvLogger.LogInfo($"Replaced  {result} defunct oil processors with material storage tanks");
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the construct's own item number and all its block ids through the translator,
        /// then recurses into every sub-construct in SCs.
        /// </summary>
        private void UpdateConstructAndChildren(Blueprint theConstruct, Func<int, int> theTranslator)
        {
            theConstruct.ItemNumber = theTranslator(theConstruct.ItemNumber);
            if (theConstruct.BlockIds != null)
            {
                theConstruct.BlockIds = theConstruct.BlockIds.Select(theTranslator).ToArray();
            }
            foreach (var blueprint in theConstruct.SCs)
            {
                UpdateConstructAndChildren(blueprint, theTranslator);
            }
        }

        /// <summary>
        /// Loads the full blueprint and saves it under this file's name in the other folder; the
        /// save also renames the blueprint to that name.
        /// </summary>
        public void CopyTo(BlueprintFolder folder)
        {
            BlueprintFile file = folder.CreateFile(Name);
            file.Save(Load());
        }

        public byte[] GetBlueprintAsBytes()
        {
            var filePath = TempGetFilePath();
            // Reads the raw file bytes without parsing them.
            var bytes = ES2.LoadRaw(filePath);
            return bytes;
        }

    }

    /// <summary>
    /// Full on-disk form of a blueprint: the construct plus summary fields and the id dictionary
    /// needed to remap block ids when loading.
    /// </summary>
    public class BlueprintFileModel
    {
        public string Name { get; set; }

        public int Version { get; set; }

        public int SavedTotalBlockCount { get; set; }

        public float SavedMaterialCost { get; set; }

        public float ContainedMaterialCost { get; set; }

        /// <summary>
        /// Maps each runtime block id used at save time to its item GUID, so the ids can be
        /// translated if runtime numbering changes.
        /// </summary>
        public Dictionary<int, Guid> ItemDictionary { get; set; }

        public Blueprint Blueprint { get; set; }

        public FileModelVersion FileModelVersion { get; set; } = FileModelVersion.Current;

    }

    public static class BlueprintFileModelHelp
    {
        public static BlueprintFileModel GenerateBlueprintFileModel(Blueprint BP, string fileNameBeingSavedTo)
        {
            // Mutates the passed blueprint so its stored name matches the target file.
            BP.blueprintName = fileNameBeingSavedTo;
            float containedMatCost = 0;
            // The accumulator starts at 0 and the lambda adds each visited blueprint's
            // ContainedMaterialCost to it.
            BP.AddAll((bp, i) => i + bp.ContainedMaterialCost, ref containedMatCost);
            var fileModel = new BlueprintFileModel
            {
                ItemDictionary = MakeFtdItemDictionary(BP),
                Name = fileNameBeingSavedTo,
                Version = BP.blueprintVersion,
                Blueprint = BP,
                SavedTotalBlockCount = BP.CalculateTotalBlockCount(),
                SavedMaterialCost = BP.CalculateResourceCost(ValueQueryType.SubsAndDrones).Material,
                ContainedMaterialCost = containedMatCost,
            };
            return fileModel;
        }

        /// <summary>
        /// Like GenerateBlueprintFileModel but keeps the blueprint's own name and leaves
        /// ItemDictionary null.
        /// </summary>
        public static BlueprintFileModel MakeFakeBlueprintFileModelFromBlueprint(Blueprint BP)
        {
            float containedMatCost = 0;
            BP.AddAll((bp, i) => i + bp.ContainedMaterialCost, ref containedMatCost);
            var fileModel = new BlueprintFileModel
            {
                Name = BP.blueprintName,
                Version = BP.blueprintVersion,
                Blueprint = BP,
                SavedTotalBlockCount = BP.CalculateTotalBlockCount(),
                SavedMaterialCost = BP.CalculateResourceCost(ValueQueryType.SubsAndDrones).Material,
                ContainedMaterialCost = containedMatCost,
            };
            return fileModel;
        }

        [CanBeNull]
        public static Dictionary<int, Guid> MakeFtdItemDictionary(Blueprint bp)
        {
            // Without Configured.i there is no item container to look ids up in, so no dictionary
            // is produced.
            if(Configured.i == null)
                return null;
            var theDictionary = new Dictionary<int, Guid>();
            FillItemDictionary(theDictionary, bp);
            return theDictionary;
        }

        /// <summary>
        /// Fills one shared dictionary across the whole construct tree, so each runtime id is
        /// looked up once; ids not found in the item container are left out. For block ids [5, 5,
        /// 9] where only 5 is known, the result is {5: its GUID}.
        /// </summary>
        public static void FillItemDictionary(Dictionary<int, Guid> dict, Blueprint bp)
        {
            var itemTypes = Configured.i.Get<ModificationComponentContainerItem>();
            if (bp.BlockIds != null)
            {
                foreach (var blockId in bp.BlockIds)
                {
                    if (dict.ContainsKey(blockId)) continue;
                    var item = itemTypes.FindUsingTheRuntimeId(blockId, out var fi);
                    if (fi)
                    {
                        dict[blockId] = item.ComponentId.Guid;
                    }
                }
            }
            // The construct's own item number is recorded as well, since Load translates it along
            // with the block ids.
            if (!dict.ContainsKey(bp.ItemNumber))
            {
                var item = itemTypes.FindUsingTheRuntimeId(bp.ItemNumber, out var fi);
                if (fi)
                {
                    dict[bp.ItemNumber] = item.ComponentId.Guid;
                }
            }

            foreach (var scBlueprint in bp.SCs)
            {
                FillItemDictionary(dict, scBlueprint);
            }
        }
    }

    /// <summary>
    /// Do not change. This model is used to quickly browse all blueprint summaries without slowing down the load time too much.
    /// <para>This is why we use this class to read blueprint data instead of using <see cref="BlueprintFileModel"/>. </para>
    /// </summary>
    public class BlueprintFileModelSimplified
    {
        /// <summary>
        /// Property names match BlueprintFileModel, so the same JSON keys populate these fields
        /// while the rest of the file is ignored.
        /// </summary>
        public string Name { get; set; }

        public int Version { get; set; }

        public int SavedTotalBlockCount { get; set; }

        public float SavedMaterialCost { get; set; }

        public float ContainedMaterialCost { get; set; }

        public FileModelVersion FileModelVersion { get; set; } = FileModelVersion.Current;

    }
}

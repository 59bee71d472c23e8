/*
 * Finds blueprint files and rebuilds live constructs from Blueprint data. The existence checks
 * look up a file in the player or built-in blueprint folder and also require the on-disk path to
 * match exactly. LoadConstructableBlueprintToWorld creates the construct from its item definition
 * and restores its indices, colours, queued blocks, per-block data and text. It then recurses into
 * child blueprints. For a main construct it finishes by running stage 2 initialisation, loading
 * vehicle data for itself and every spawned child, and linking everything. GetItemIdTranslator
 * turns a saved file's legacy integer block ids into current runtime ids.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.Platforms;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Unity;
using SeltaVel.Ftd.Constructs.Modules.All.Text;
using SeltaVel.Ftd.Persistence.Legacy;
using SeltaVel.GridCasts;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.Modding.Managing;
using SeltaVel.Modding.Containers;
using SeltaVel.Ui;
using SeltaVel.Environments;
using SeltaVel.FromTheDepths.Game;
using UnityEngine;
using Newtonsoft.Json;


public class CLoad
{
    /// <summary>
    /// Appends ".blueprint" to the name. The file must exist and its path must also pass the
    /// exact-name case check.
    /// </summary>
    public static bool DoesConstructableExist_Name(string name)
    {
        Assets.Scripts.Persistence.BlueprintFile fileInBlueprintFolder = GameFolders.GetPlayerBlueprintFolderOnly().GetFile(name + ".blueprint", false);
        CaseCheckReturn CCR;

        return fileInBlueprintFolder.Exists && PathCaseSensitivity.HasExactPathName(fileInBlueprintFolder.TempGetFilePath(), out CCR);
    }

    /// <summary>
    /// Unlike the other two checks, this uses the name exactly as given, with no extension
    /// appended.
    /// </summary>
    public static bool DoesConstructableExist_NameAndPath(string name)
    {
        Assets.Scripts.Persistence.BlueprintFile fileInBlueprintFolder = GameFolders.GetPlayerBlueprintFolder().GetFile(name, false);
        CaseCheckReturn CCR;

        return fileInBlueprintFolder.Exists && PathCaseSensitivity.HasExactPathName(fileInBlueprintFolder.TempGetFilePath(), out CCR);
    }

    public static bool DoesBuiltInConstructableExist_Name(string name)
    {
        Assets.Scripts.Persistence.BlueprintFile fileInBlueprintFolder = GameFolders.GetBuiltInBlueprintFolder().GetFile(name + ".blueprint", false);
        CaseCheckReturn CCR;

        return fileInBlueprintFolder.Exists && PathCaseSensitivity.HasExactPathName(fileInBlueprintFolder.TempGetFilePath(), out CCR);
    }

    /// <summary>
    /// Calls itself for each child blueprint, with the construct it just created as Cparent.
    /// Cparent is dereferenced whenever the loaded item is not a MainConstruct, so a child must
    /// always have a parent. A MainConstruct must be loaded with a Cparent that is not a
    /// MainConstruct.
    /// </summary>
    public static AllConstruct LoadConstructableBlueprintToWorld(Force force, ConfigurationManagerComponentLinker linker, Blueprint BP, AllConstruct Cparent, bool isPlacingAsASubObject, Assets.Scripts.SpawnInstructions instructions)
    {
        Version version;
        MainConstruct mainConstruct = Cparent as MainConstruct;
        ModificationComponentContainerItem assetBundle = Configured.i.Get<ModificationComponentContainerItem>();
        bool found;
        ItemDefinition itemDefinition = assetBundle.FindUsingTheRuntimeId(BP.ItemNumber, out found);
        AllConstruct itemEntity = itemDefinition.LoadAllConstruct(force, Vector3.zero, Quaternion.identity, BP.AuthorDetails);
        SubConstruct subConstruct = itemEntity as SubConstruct;
        MainConstruct loadedMainConstruct = itemEntity as MainConstruct;
        // Both casts run before this check. When the definition yields no construct, nothing else
        // is loaded from the blueprint.
        if (itemEntity == null)
        {
            AdvLogger.LogInfo(string.Format("Item {0} is not a construct. Loading into vehicle {1}", itemDefinition.ComponentId.ToString(), force.Name), LogOptions.OnlyInDeveloperLog);
            return null;
        }
        // Storing this back-reference lets the top-level load later find each child's construct
        // through CallAllSubConstructs and load its VehicleData.
        BP.ConstructSpawnedFrom = itemEntity;
        // The version is parsed once here and later decides both the colour handling and how block
        // data is read.
        version = VersionConversion.ConvertToVersion(BP.GameVersion);
        if (loadedMainConstruct != null)
        {
            loadedMainConstruct.SpawnInstructions = instructions;
            if (mainConstruct != null)
            {
                throw new Exception("Should not be here as we do not initialise MainConstructs under other MainConstructs any more.");
            }
            else
            {
                // Saved indices that are zero or negative are stored as 0. CSave writes -1 for a
                // construct that is neither main nor a subconstruct, so that case becomes 0 here.
                if (BP.PersistentSubObjectIndex > 0)
                {
                    loadedMainConstruct.PersistentSubConstructIndexToHandOut = BP.PersistentSubObjectIndex;
                }
                else
                {
                    loadedMainConstruct.PersistentSubConstructIndexToHandOut = 0;
                }
                if (BP.PersistentBlockIndex > 0)
                {
                    loadedMainConstruct.PersistentBlockIndex = BP.PersistentBlockIndex;
                }
                else
                {
                    loadedMainConstruct.PersistentBlockIndex = 0;
                }
            }
        }
        else
        {
            // The construct is parented at the saved local pose before Preinitialise receives that
            // same pose.
            itemEntity.GameObject.ParentUp(Cparent.GameObject, BP.LocalPosition, BP.LocalRotation);
            if (subConstruct == null)
            {
                AdvLogger.LogError("Impossible to load a constructable of type 'enumConstructableTypes.subconstructable' because it is not a 'SubConstruct' class", LogOptions.MethodName | LogOptions.Format);
            }
            else
            {
                // When placing as a sub-object, the main construct hands out a new index instead
                // of reusing the one saved in the blueprint.
                if (isPlacingAsASubObject)
                {
                    subConstruct.PersistentSubConstructIndex = Cparent.Main.GetNewSubConstructIndex();
                }
                else
                {
                    if (BP.PersistentSubObjectIndex > 0)
                    {
                        subConstruct.PersistentSubConstructIndex = BP.PersistentSubObjectIndex;
                    }
                    else
                    {
                        subConstruct.PersistentSubConstructIndex = 0;
                    }
                }
                subConstruct.Preinitialise(Cparent.Main, Cparent, BP.LocalPosition, BP.LocalRotation);
            }
            subConstruct.SerialisedDataCache = BP.SerialisedInfo;
        }
        if (loadedMainConstruct != null)
        {
            // Only a main construct runs stage 1 here. Stage 2 waits until all blocks and children
            // have been queued.
            itemEntity.InitialiseStage1(BP.SerialisedInfo, linker);
            // Blueprints older than 2.2.1 pass true to SetColors, which the log message describes
            // as wiping shininess data.
            if (version < new Version(2, 2, 1))
            {
                AdvLogger.LogInfo(string.Format("Wiping shininess data from blueprint in {0} as it is only version {1}", "CLoad", version), LogOptions.None);
                loadedMainConstruct.Colors.SetColors(BP.COL, true);
            }
            else
            {
                loadedMainConstruct.Colors.SetColors(BP.COL, false);
            }
            loadedMainConstruct.ForceIdWeWereSavedWith = new ObjectId(BP.ForceId);
            loadedMainConstruct.SetBlueprintName(BP.blueprintName);
            loadedMainConstruct.SetBlueprintVersion(BP.blueprintVersion);
            loadedMainConstruct.designChanged = BP.designChanged;
        }
        else
        {
            if (subConstruct != null)
            {
                subConstruct.SubConstructName = BP.blueprintName;
            }
        }
        // These are parallel arrays indexed by block position i. BP1 and BP2 are optional and are
        // applied only when both are present.
        int[] blockIds = BP.BlockIds;
        int length = blockIds.Length;
        Vector3[] blp = BP.BLP;
        Quaternion[] quaternions = BP.GetBLRAsQuaternions();
        int[] bci = BP.BCI;
        Vector4[] bP = BP.BP1;
        Vector4[] vector4s = BP.BP2;
        double[] bei = BP.BEI;
        byte[] blockData = BP.BlockData;
        int i = 0;
        // The evaluator receives the ForceDamage and IgnoreDamage spawn flags and the saved
        // per-block dead states, and decides each block's state from them.
        DeadAndRzCostEvaluator deadAndRzCostEvaluator = new DeadAndRzCostEvaluator(instructions.HasAFlagNoGarbage(Assets.Scripts.SpawnInstructions.ForceDamage), instructions.HasAFlagNoGarbage(Assets.Scripts.SpawnInstructions.IgnoreDamage), BP.BlockState);
        for (i = 0; i < length; i++)
        {
            // Negative ids are skipped, but i still advances, so every parallel array stays
            // aligned with blockIds.
            if (blockIds[i] >= 0)
            {
                bool ce;
                deadAndRzCostEvaluator.CheckDeadAndResouceCost(i, out ce);
                // The alive argument is the inverse of the evaluator's out flag. Blocks are only
                // queued in UninitialisedBlocks here, not built.
                UninitialisedBlock uninitialisedBlock = new UninitialisedBlock( assetBundle.FindUsingTheRuntimeId(blockIds[i], out found).SpawnBlock(), blp[i], quaternions[i], (ce ? false : true), instructions);
                if (bP != null && vector4s != null)
                {
                    uninitialisedBlock.B.SetP1P2(bP[i], vector4s[i]);
                }
                uninitialisedBlock.B.color = bci[i];
                itemEntity.UninitialisedBlocks.Add(uninitialisedBlock);
            }
        }
        // Extra info and block data are passed on only when non-empty. Block data also receives
        // the version, so older layouts can be read.
        if (bei != null && bei.Length != 0)
        {
            itemEntity.ExtraInfo.OnLoadOfExtraInfo(bei);
        }
        if (blockData != null && blockData.Length != 0)
        {
            itemEntity.ExtraInfo.OnLoadOfBlockData(blockData, version);
        }
        string[] blockStringData = BP.BlockStringData;
        int[] blockStringDataIds = BP.BlockStringDataIds;
        TextAndIdentifiers textAndIdentifiers = new TextAndIdentifiers(blockStringData, blockStringDataIds);
        itemEntity.BlocksWithText.OnLoadOfTextAndIdentifiers(textAndIdentifiers);
        if (isPlacingAsASubObject)
        {
            subConstruct.PlacedAsSubObject();
        }
        // Children are loaded only after this construct's own blocks are queued. Past
        // MAX_STACKING_LEVEL they are skipped with a warning whose message shows a literal 25.
        int numberOfSubConstructablesDirectlyOnThisBlueprint = BP.GetNumberOfSubConstructablesDirectlyOnThisBlueprint();
        i = 0;
        while (i < numberOfSubConstructablesDirectlyOnThisBlueprint)
        {
            Blueprint subConstructableDirectlyOnThisBlueprint = BP.GetSubConstructableDirectlyOnThisBlueprint(i);
            if (subConstructableDirectlyOnThisBlueprint.IsSubConstructable())
            {
                if (itemEntity.StackingLevel < SubConstruct.MAX_STACKING_LEVEL)
                {
                    AllConstruct construct = CLoad.LoadConstructableBlueprintToWorld(force, linker, subConstructableDirectlyOnThisBlueprint, itemEntity, isPlacingAsASubObject, instructions);
                }
                else
                {
                    AdvLogger.LogWarning("Trying to load a SubConstruct over the max stacking level (" + 25 + ")", LogOptions.MethodName | LogOptions.Format | LogOptions.LogToServer);
                }
            }
            i++;
        }
        // Only a main construct does this, so stage 2, vehicle data and linking happen once, after
        // the whole recursive tree has been created.
        if (itemEntity.IsMain)
        {
            itemEntity.InitialiseStage2(BP.SerialisedInfo, linker);
            if (BP.VehicleData != null)
            {
                itemEntity.Load(BP.VehicleData, version);
            }
            // Skips any child that has no VehicleData or that never produced a construct, for
            // example one skipped at the stacking limit.
            BP.CallAllSubConstructs(delegate (Blueprint subBp)
            {
                if (subBp.VehicleData != null && subBp.ConstructSpawnedFrom != null)
                {
                    subBp.ConstructSpawnedFrom.Load(subBp.VehicleData, version);
                }
            });
            linker.CreateNewGuidsAndLinkAll(ConfigurationManager.Instance.Linker);
            loadedMainConstruct.EverythingLinkedUp();
            itemEntity.GameObject.SetName(BP.blueprintName);
        }
        return itemEntity;
    }

    public static Func<int, int> GetItemIdTranslator(string file)
    {
        // ES2 addresses a named entry inside the file through the "?tag=" suffix.
        string tag = file + "?tag=DICTIONARY";
        Dictionary<int, Guid> legacyIdMapping;
        if (ES2.Exists(tag))
        {
            // The saved dictionary maps legacy ints to GUID strings. Each string is parsed into a
            // Guid, and a malformed string throws.
            legacyIdMapping = ES2.LoadDictionary<int, string>(tag)
                .ToDictionary(e => e.Key, e => new Guid(e.Value));
        }
        else
        {
            AdvLogger.LogWarning("Missing DICTIONARY tag in \"" + file + "\", using legacy dictionary.", LogOptions.All);
            // Without the tag, the mapping comes from a legacy dictionary bundled as a Unity
            // resource.
            string json = Resources.Load<TextAsset>("R_Blocks/Legacy/LegacyDictionary").text;
            legacyIdMapping = JsonConvert.DeserializeObject<Dictionary<int, Guid>>(json);
        }
        AdvLogger.LogInfo($"Dictionary contains |{legacyIdMapping.Count} entries!", LogOptions.OnlyInDeveloperLog);
        var lookup = new Dictionary<int, int>();
        var container = Configured.i.Get<ModificationComponentContainerItem>();
        // Fallback runtime id for GUIDs that cannot be resolved, the block the log message calls
        // wood. If the fixed GUID itself is not found, the -1 is clamped to 0.
        int woodRuntimeId = Mathf.Max(0, container.FindTheRuntimeIdOrMinus1(new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73")));
        foreach (KeyValuePair<int, Guid> entry in legacyIdMapping)
        {
            bool found;
            var def = container.Find(entry.Value, out found);
            // An unknown GUID does not fail the load; it maps to the fallback block.
            if (def == null)
            {
                AdvLogger.LogWarning("Cannot find item |\"" + entry.Value + "\" while loading, used wood block!", LogOptions.MethodName | LogOptions.Format);
                lookup.Add(entry.Key, woodRuntimeId);
            }
            else
            {
                lookup.Add(entry.Key, def.ComponentId.RuntimeId);
            }
        }
        // The returned function closes over lookup. For an id missing from the mapping, the
        // Dictionary indexer throws KeyNotFoundException.
        return i => lookup[i];
    }
}

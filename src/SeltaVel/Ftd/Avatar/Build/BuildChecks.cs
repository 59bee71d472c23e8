/*
 * Static helpers that decide whether an item or subconstruct can go at a local position on a
 * construct, and that place a subconstruct from a blueprint. The long-block checker expands an
 * item's footprint through its size info and tests every cell with _Check, which looks for
 * existing blocks, existing subconstructables and, for structures, cells below terrain.
 * AddSubConstruct checks its target cell, loads the blueprint into the world under the construct,
 * initialises it, and sends change notifications from the construct up to the main construct. It
 * then loads the stored vehicle data, including that of nested subconstructs. The resource checks
 * all reuse one static ResourceStoreGroup that is recalculated on every call.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Constructs.Modules.All.Damage;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build
{
    public static class BuildChecks
    {
        #region Check For Long Blocks

        public static bool LongBlockInterferenceChecker(AllConstruct C, Vector3i LP, Quaternion LR, ItemDefinition item, bool checkStructuresForHeight = true)
        {
            return LongBlockInterferenceChecker(C, LP, LR, item.SizeInfo, checkStructuresForHeight);
        }

        public static bool LongBlockInterferenceChecker(AllConstruct C, Vector3i LP, Quaternion LR, ItemDefinitionSize sizeInterface, bool checkStructuresForHeight)
        {
            // Null size info reports no interference without testing any cell.
            if (sizeInterface == null) return true;

            // Run a test on each part.
            int ArrayCounter = sizeInterface.ArrayPositionsUsed;
            // GetPosition maps footprint index i to a local cell using the anchor LP and rotation
            // LR. The first blocked cell stops the scan.
            for (int i = 0; i < ArrayCounter; i++)
            {
                // Get the test position.
                Vector3i AP = sizeInterface.GetPosition(i, LP, LR);

                // Run a check at that position
                if (_Check(C, AP, checkStructuresForHeight))
                {
                    // The result is inverted relative to _Check: false means some footprint cell
                    // is blocked, true means every cell is clear.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true when the cell cannot be built in, which is the opposite sense to
        /// LongBlockInterferenceChecker's result.
        /// </summary>
        static bool _Check(AllConstruct C, Vector3i LP, bool checkStructuresForHeight)
        {
	            // Check for Attached Blocks
            if (C.AllBasicsRestricted.GetBlockViaLocalPosition(LP) != null)
            {
                return true;
            }

            // Check for any attached SubConstructable
            if (C.AllBasicsRestricted.GetSubConstructableViaLocalPosition(LP) != null)
            {
                return true;
            }

            // Check for structures having blocks below sea level
            if (checkStructuresForHeight)
            {
                // The local cell is converted to a global position before the terrain height
                // query, and a negative height counts as blocked. Non-structure constructs skip
                // this test even when checkStructuresForHeight is true.
                if 
				(
					C.Main.GetConstructableType() == enumConstructableTypes.structure 
					&& 
					StaticTerrainAltitude.HeightAboveTerrain(C.AllBasicsRestricted.LocalToGlobal(LP)) < 0
				)
                {
                    return true; 
                }
            }

            // If none of these test passed, then we can build here.
            return false;
        }
        #endregion

        #region Check Block place
        public static bool CanIPlaceHere(AllConstruct C, Vector3i AP, Quaternion localRotation, ItemDefinition item)
        {
            // Only CanIPlaceResult.Yes counts as placeable; every other result gives false.
            return C.AllBasics.CanIPlaceHere(AP, localRotation, item, true, true) == CanIPlaceResult.Yes;
        }
        #endregion

        #region SubObject Placement
        /// <summary>
        /// Returns null when the cell already holds a block or subconstructable, when placement is
        /// refused, or when loading fails. Only the loading failure plays a failure sound.
        /// </summary>
        public static SubConstruct AddSubConstruct(AllConstruct C, Vector3i LP, Quaternion localRotation, Blueprint blueprint, bool allowSlowBuild = false)
        {
            // Check your ability to add the object first.
            if (C.AllBasicsRestricted.GetBlockViaLocalPosition(LP) == null)
            {
                if (C.AllBasicsRestricted.GetSubConstructableViaLocalPosition(LP) == null)
                {
                    // The item is resolved from the blueprint's ItemNumber as a runtime id, so the
                    // placement check uses the blueprint's own item definition.
                    ItemDefinition item = AssetHolder.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(blueprint.ItemNumber);

                    if (C.AllBasics.CanIPlaceHere(LP, localRotation, item, true, true) == CanIPlaceResult.Yes)
                    {
                        // The caller's blueprint is modified: its position and rotation are
                        // overwritten before loading.
                        blueprint.LocalPosition = (Vector3) LP;
                        blueprint.LocalRotation = localRotation;

                        // The same linker is passed to both the load and
                        // InitialiseSubConstructable, so both steps work against one shared
                        // linking context.
                        ConfigurationManagerComponentLinker linker = new ConfigurationManagerComponentLinker();

                        // Now that everything is cleared, add the subconstructable.
                        SubConstruct subConstruct = (SubConstruct) CLoad.LoadConstructableBlueprintToWorld
                        (
                            C.Main.GetForce(),
                            linker,
                            blueprint,
                            C,
                            true,
                            Assets.Scripts.SpawnInstructions.IgnoreDamage | Assets.Scripts.SpawnInstructions.WipeState
                        );

                        // AllConstruct.DemoMode is a static flag. It is only set here when slow
                        // build is requested, the session is a single-player designer, and the
                        // profile enables slow build. It is cleared again before the successful
                        // return.
                        if (subConstruct != null)
                        {
                            // SLOW BUILDING: Takes all the material blocks and places them back onto the map at the same time
                            if (allowSlowBuild
                                && InstanceSpecification.i.Header.IsSinglePlayerDesigner
                                && ProfileManager.Instance.GetModule<MGameplay_Ftd>().SlowBuild)
                                AllConstruct.DemoMode = true;

                            // Get the SubConstructName and store it.
                            subConstruct.SubConstructName = blueprint.blueprintName;

                            // Initialize all blocks and so on. 
                            C.AllBasics.InitialiseSubConstructable(subConstruct, LP, localRotation, blueprint.SerialisedInfo, linker, false, 0);

                            // Register with main
                            C.Main.ChangeWhenSubConstructableAddedOrRepaired(subConstruct);

                            // Main Change for subconstructable place.
                            C.Main.DesignChanged(DesignChangeType.SubConstructChange);

                            // This fixes an oops error.
                            subConstruct.AllBasics.FinalInitalisationOfBlocks();

                            // Fixes another oops error.

                            List<SubConstruct> SubConstructAboveList = new List<SubConstruct>();
                            // The list is filled with the subconstructs reported below the new
                            // one, and each of them gets the same final block initialisation as
                            // the new subconstruct.
                            subConstruct.AllBasicsRestricted.GetSubConstructsBelowUs(SubConstructAboveList);
                            SubConstructAboveList.ForEach((t => t.AllBasics.FinalInitalisationOfBlocks()));

                            // Make changes everywhere.
                            AllConstruct R = C;
                            // Walks from C up through its parents and stops at the main construct.
                            // Main is notified separately below, so a C that is already main gets
                            // exactly one notification.
                            while (!R.IsMain)
                            {
                                R.UpdatesRestricted.ChangeMadeToAll(SeltaVel.Core.ChangeControl.ChangeType.leavesUnchanged);
                                R = R.Parent;
                            }

                            C.Main.UpdatesRestricted.ChangeMadeToAll(SeltaVel.Core.ChangeControl.ChangeType.leavesUnchanged);
                            subConstruct.UpdatesRestricted.ChangeMadeToAll(SeltaVel.Core.ChangeControl.ChangeType.leavesUnchanged);

                            // The blueprint's game version is parsed once and reused for the
                            // nested blueprints' data as well.
                            Version gameVersion = VersionConversion.ConvertToVersion(blueprint.GameVersion);

                            // First check is for the Sub-sub-sub-sub-constructables
                            if (blueprint.VehicleData != null)
                            {
                                subConstruct.ModuleDictionary.LoadByteData(blueprint.VehicleData, gameVersion);
                            }

                            // Nested blueprints only get their data loaded when they have both a
                            // spawned construct and vehicle data.
                            blueprint.CallAllSubConstructs(
                                (bp =>
                                    {
                                        if (bp.ConstructSpawnedFrom != null)
                                        {
                                            if (bp.VehicleData != null)
                                            {
                                                bp.ConstructSpawnedFrom.ModuleDictionary.LoadByteData(bp.VehicleData, gameVersion);
                                            }
                                        }

                                    })
                            );

                            // Change the bool IgnoreFaces to false so you don't lose the armour
                            foreach (Block Blocks in ((subConstruct.AllBasics as IAllBasicsRestricted).AliveAndDead.Blocks))
                            {
                                (Blocks.IdSet.IgnoreFacesRestriction as Var<bool>).Us = false;
                            }

                            // Resets the static slow-build flag so that later placements are not
                            // affected.
                            AllConstruct.DemoMode = false;

                            return subConstruct;

                        }
                        
                        // Reached only when the cell and placement checks passed but the load
                        // returned null.
                        GUISoundManager.GetSingleton().PlayFailure();
                    }
                }
            }

            return null;
        }
        #endregion

        #region Check Spawner

        public static bool CheckWithBlockWhetherItCanBePlaced(ItemDefinition item, AllConstruct C)
        {
            // A null one-off block means the item sets no per-construct rule, so placement is
            // allowed.
            Block oneOff = item.GetOneOffSemiConstructedClass();

            if (oneOff != null)
                return oneOff.CanWePlaceOnThisConstructable(C);
            else
                return true;
        }

        #endregion

        #region Get Resources
        /// <summary>
        /// Shared scratch group. Every CheckResourceCost overload ends in the float overload, which
        /// recalculates it before reading.
        /// </summary>
        static ResourceStoreGroup _resourceStoreGroup = new ResourceStoreGroup();

        public static bool CheckResourceCost(ObjectId team, Vector3 position, ResourcePacket CRC)
        {
            // Only the packet's Material amount is compared; other parts of the packet are not
            // checked.
            return CheckResourceCost(team, position, CRC.Material);
        }

        public static bool CheckResourceCost(ObjectId team, Vector3 position, ItemDefinition item)
        {
            // A null item always fails the check.
            return (item != null && CheckResourceCost(team, position, item.GetInventoryMaterialCostWithResources()));
        }

        public static bool CheckResourceCost(ObjectId team, Vector3 position, float natural)
        {
            // Recomputes the team's reachable stores for the given world position, replacing
            // whatever the previous call left in the group.
            _resourceStoreGroup.CalculateForGameWorldPosition(team, position, false);

            // The comparison is inclusive: a cost of 50 with exactly 50 material available passes,
            // while 50.5 fails.
            return natural <= _resourceStoreGroup.iMaterial.Quantity;
        }
        #endregion
    }
}

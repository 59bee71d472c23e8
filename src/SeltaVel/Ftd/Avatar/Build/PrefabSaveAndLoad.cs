/*
 * Saves a selection of blocks as a prefab Blueprint and places such a prefab back onto a
 * construct, optionally mirrored. Saving stores each block's position, its rotation relative to
 * the selection rotation, its item id and its colour. Saved block bytes go into
 * ByteStore.MegaBytes keyed by block index, and decorations in the selected cells are serialised
 * into VehicleData in local coordinates. PlacePrefab either sends the blueprint as a network spawn
 * request or calls PlacePrefabLocal. That method walks the block arrays in index order, reads the
 * block-data and extra-info streams in step, and then rebuilds decorations (never on a client).
 * SavedSubObject wraps a Blueprint whose name and dimensions fall back to local fields while no
 * blueprint is set.
 */
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Bytes;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar.Build.UndoRedo;
using SeltaVel.Ftd.Constructs.Modules.All.Decorations;
using SeltaVel.Ftd.Multiplayer.Requests;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using SeltaVel.Core.Constants;
using SeltaVel.Core;
using SeltaVel.Ftd.Multiplayer.Transfers;
using System.Linq;
using Assets.Scripts;

namespace SeltaVel.Ftd.Avatar.Build
{
    public static class PrefabSaveAndLoad
    {
        /// <summary>
        /// Bs and APs are read in parallel by index, so APs needs at least Bs.Count entries;
        /// positions are stored exactly as given, while only the rotations are made relative to
        /// localRotation.
        /// </summary>
        public static Blueprint SavePrefabAsBlueprint(CreatorDetails details, List<Block> Bs, List<Vector3> APs, Vector3i localPosition, Quaternion localRotation, string name, Vector3 dimensions, bool saveBlockState = false)
        {
            int count = Bs.Count;
            Vector3[] lp = new Vector3[count];
            Quaternion[] lr = new Quaternion[count];
            int[] id = new int[count];
            int[] marker = new int[count];
            // Shared write cursor into ByteStore.MegaBytes; after the loop it equals the number of
            // bytes written, which Truncate uses to cut BlockData to size.
            uint byteCursor = 0u;
            for (int j = 0; j < count; j++)
            {
                Block block = Bs[j];
                lp[j] = APs[j];
                // Removes the selection rotation, so placement can apply a new one as LR * stored
                // rotation.
                lr[j] = QuaternionSafe.Inverse(localRotation) * block.LocalRotation;
                id[j] = block.itemNumber;
                marker[j] = block.color;
                SuperSaverBytesWithId superSaverBytesWithId = new SuperSaverBytesWithId();
                block.SaveLoad(superSaverBytesWithId);
                // Only blocks that wrote something get a record, tagged with their index j; if
                // only blocks 0 and 3 have data, the stream holds two records, in ascending index
                // order, which is the order PlacePrefabLocal reads them back.
                if (superSaverBytesWithId.AnythingWritten)
                {
                    superSaverBytesWithId.Serialise(ByteStore.MegaBytes, ref byteCursor, (ulong)j);
                }
            }
            Blueprint blueprint = new Blueprint(details)
            {
                blueprintName = name,
                MaxCords = dimensions,
                BLP = lp,
                BCI = marker,
                BlockIds = id,
                BlockData = ByteStore.Truncate(byteCursor),
                GameVersion = Constants.Get.Game.VersionStringWithBuild
            };
            // SetBLR receives quaternions, but placement reads BLR back as rotation indices
            // through Quats.IndexToQuaternion.
            blueprint.SetBLR(lr);
            blueprint.CalculateResourceCost(ValueQueryType.None);
            // AliveCount starts at the full count and drops by one for each dead block below; 10
            // blocks with 2 dead gives 8.
            blueprint.AliveCount = count;

            if (saveBlockState == true)
            {
                blueprint.BlockState = new DeadState[count];
                for (int i = 0; i < count; ++i)
                {
                    if (Bs[i].IsAlive == false)
                    {
                        blueprint.BlockState[i] = DeadState.Debris;
                        blueprint.AliveCount -= 1;
                    }
                }
            }

            blueprint.VehicleData = GetByteDataOfDecorationsForBlocks(Bs, localPosition, localRotation);
            return blueprint;
        }

        public static byte[] GetByteDataOfDecorationsForBlocks(List<Block> bs, Vector3i localPosition, Quaternion localRotation)
        {
            SuperSaverBytesWithId superSaverBytesWithId = new SuperSaverBytesWithId();
            uint num = 0u;

            foreach (var block in bs)
            {
                // max starts at 1 and GetPosition can raise it through the ref parameter, so a
                // block covering several cells is visited once per cell it reports.
                for (int i = 0, max = 1; i < max; i++)
                {
                    var blockPos = block.GetPosition(i, ref max);
                    List<Decoration> decorationsInCell;
                    if (block.GetConstructableOrSubConstructable().DecorationsRestricted.GetDecorations(blockPos, out decorationsInCell))
                    {
                        foreach (var decoration in decorationsInCell)
                        {
                            var uid = decoration.UniqueId;
                            // Decorations are renumbered from 0 in save order so the saved data
                            // carries no live ids; the original id is restored after saving.
                            decoration.UniqueId = num++;

                            var originalTether = decoration.TetherPoint.Us;
                            var originalOrientation = decoration.Orientation.Us;
                            var originalPosition = decoration.Positioning.Us;

                            // The tether point is moved into the frame of localPosition and
                            // localRotation; Positioning at 110 uses Vector3.zero as origin, so it
                            // is only rotated, not translated.
                            decoration.TetherPoint.Us = (Vector3i)(Transforms.GlobalToLocal((Vector3)originalTether, (Vector3)localPosition, localRotation));
                            decoration.Orientation.Us = (Transforms.GlobalRotationToLocalRotation(Quaternion.Euler(originalOrientation), localRotation)).eulerAngles;
                            decoration.Positioning.Us = (Transforms.GlobalToLocal(originalPosition, Vector3.zero, localRotation));

                            // Save is called while the decoration temporarily holds the local
                            // values set just above.
                            decoration.Save(superSaverBytesWithId);

                            // Putting the originals back leaves the live decoration unchanged;
                            // without this step, saving would move decorations on the construct.
                            decoration.UniqueId = uid;
                            decoration.TetherPoint.Us = originalTether;
                            decoration.Orientation.Us = originalOrientation;
                            decoration.Positioning.Us = originalPosition;
                        }
                    }
                }
            }

            // num is reset from the decoration counter to a byte cursor; 7654321 is the record id
            // that PlaceDecorations checks as its start token.
            num = 0;
            superSaverBytesWithId.Serialise(ByteStore.MegaBytes, ref num, 7654321ul);

            return ByteStore.Truncate(num);
        }

        /// <summary>
        /// Rebuilds saved decorations on allConstruct by rotating the stored local values by lr
        /// about lp; it returns only the decorations actually created, and an empty list for null
        /// or empty data or a wrong start token.
        /// </summary>
        private static List<Decoration> PlaceDecorations(AllConstruct allConstruct, byte[] data, Version version, Vector3i lp, Quaternion lr)
        {
            var placed = new List<Decoration>();

            if (data == null || data.Length == 0)
            {
                return placed;
            }

            var superSaverBytesWithId = new SuperSaverBytesWithId(false);
            uint byteCursor = 0u;

            // Deserialise returns the record id and loads the reader that the Decoration.Load
            // calls below consume.
            var startTokenTest = superSaverBytesWithId.Deserialise(data, ref byteCursor);

            if (startTokenTest != 7654321)
            {
                return placed;
            }

            // Reads at most 10000 decorations and stops at the first failed Load, which marks the
            // end of the data.
            for (uint i = 0u; i < (uint)10000; i++)
            {
                var decoration = new Decoration(i);

                if (!decoration.Load(superSaverBytesWithId, version))
                {
                    break;
                }

                // Example: lp (10,0,0), identity lr and stored tether (1,2,0) give (11,2,0).
                var tetherPoint = lp + lr * decoration.TetherPoint.Us;

                var newDecoration = allConstruct.Decorations.NewDecoration(tetherPoint, false);

                // When NewDecoration returns null, that decoration is skipped and left out of the
                // returned list.
                if (newDecoration != null)
                {
                    placed.Add(newDecoration);
                    newDecoration.TetherPoint.Us = tetherPoint;
                    newDecoration.Orientation.Us = (lr * decoration.OrientationQuaternion).eulerAngles;
                    newDecoration.Positioning.Us = lr * decoration.Positioning.Us;

                    newDecoration.MeshGuid.Us = decoration.MeshGuid.Us;
                    newDecoration.Color.Us = decoration.Color.Us;
                    newDecoration.Scaling.Us = decoration.Scaling.Us;
                }
            }

            return placed;
        }

        /// <summary>
        /// Copies each file in the streaming DefaultPrefabs folder into the profile prefab folder,
        /// creating that folder if needed; a file already present under the same name is left as it
        /// is.
        /// </summary>
        public static void CopyAcrossDefaultPrefabs()
        {
            var defaultPrefabDirectory = Constants.Get.PermanentPaths.StreamingDir().Append("DefaultPrefabs").ToString();
            var defaultPrefabFiles = Directory.GetFiles(defaultPrefabDirectory);
            if (!Directory.Exists(Constants.Get.ProfilePaths.PrefabDir().ToString()))
            {
                Directory.CreateDirectory(Constants.Get.ProfilePaths.PrefabDir().ToString());
            }

            foreach (var defaultPrefabFile in defaultPrefabFiles)
            {
                var path = defaultPrefabFile;
                string nodirectoryPath = Constants.Get.ProfilePaths.PrefabDir().Append(Path.GetFileName(path)).ToString();

                if (!File.Exists(nodirectoryPath))
                {
                    File.Copy(path, nodirectoryPath);
                }
            }
        }

        /// <summary>
        /// Builds the prefab's box in construct space, centred on x, mirrors its two corners and
        /// tests whether the two boxes overlap, using the -0.1 margin passed to Intersection.
        /// </summary>
        public static bool CheckMirroredIntersectWithOriginal(Blueprint prefab, Vector3i lp, Quaternion lr, MirrorInfo mirror)
        {
            const float diff = -0.1f;

            var prefabMaxCoordsLessOne = prefab.MaxCords - Vector3.one;
            // Example: MaxCords.x = 5 gives 4 / 2 + 0.1 = 2.1, floored to 2, so the offset is -2
            // and the box spans x from -2 to +2 around lp.
            var offset = new Vector3(-Mathf.Floor(prefabMaxCoordsLessOne.x / 2f + 0.1f), 0f, 0f);
            prefabMaxCoordsLessOne = prefabMaxCoordsLessOne + offset;

            var minLocalLeft = (Vector3)(lp) + lr * offset;
            var maxLocalLeft = (Vector3)(lp) + lr * prefabMaxCoordsLessOne;

            var maxLocalRight = mirror.MirrorPos(maxLocalLeft);
            var minLocalRight = mirror.MirrorPos(minLocalLeft);

            var leftAABB = AABB.BuildFromVector3List(new[] { minLocalLeft, maxLocalLeft });
            var rightAABB = AABB.BuildFromVector3List(new[] { minLocalRight, maxLocalRight });

            return leftAABB.Intersection(rightAABB, diff);
        }

        /// <summary>
        /// When connected, the blueprint is transferred and a spawn request is queued, and source
        /// gets no block list here; offline, blocks are placed at once and their positions are
        /// handed to source.
        /// </summary>
        public static void PlacePrefab(Blueprint PREFAB, AllConstruct C, Quaternion LR, Vector3i LP, ObjectId team, MirrorInfo mirror, bool silent = false, PrefabCommand source = null)
        {
            if (Net.IsConnected)
            {
                var byteDataId = BlueprintTransfer.Instance.SendBlueprint(PREFAB, Network.player, TransferUsage.Prefab);

                var spawnRequest = SpawnRequest.CreatePrefabRequest(byteDataId, new Vector3d((Vector3)LP), LR, team, C.NetworkViewId, mirror, source);
                spawnRequest.SetSilent(silent);
                SpawnRequestManager.Instance.NewSpawnRequest(spawnRequest);
            } else
            {
                var blocks = PlacePrefabLocal(PREFAB, C, LR, LP, team, mirror);

                source?.SetPlacedBlocks(blocks);
            }
        }

        /// <summary>
        /// Returns the local positions of every block placed, counting both the original and the
        /// mirrored copies.
        /// </summary>
        public static IList<Vector3i> PlacePrefabLocal(Blueprint PREFAB, AllConstruct C, Quaternion LR, Vector3i LP, ObjectId team, MirrorInfo mirror = default(MirrorInfo), bool checkAlive = false)
        {
            var origLP = LP;

            // Rotated axes, rounded to Vector3i; each stored position maps to LP + x*right + y*up
            // + z*forward. With LR 90° about y, right becomes (0,0,-1), so BLP (2,0,0) lands at LP
            // + (0,0,-2).
            var adjustedLL = (Vector3i)(LR * Vector3.forward);
            var adjustedLR = (Vector3i)(LR * Vector3.right);
            var adjustedLU = (Vector3i)(LR * Vector3.up);

            // Taking the smallest length keeps every index within all four parallel arrays.
            var blocksCount = Math.Min(PREFAB.BlockIds.Length, Math.Min(PREFAB.BLP.Length, Math.Min(PREFAB.BLR.Length, PREFAB.BCI.Length)));
            var isPrefabForeign = PrefabCommand.IsPrefabForeign(PREFAB, C);
            var version = PREFAB.GameVersion.ConvertToVersion();

            // When GameVersion cannot be converted, 2.8.7 is assumed for the block and decoration
            // loaders.
            if (version == null)
            {
                version = new Version(2, 8, 7);
            }

            var placeOriginal = true;

            var placeMirror = mirror.mode != Marker.MirrorMode.off;

            if (placeMirror)
            {
                // If the mirrored box would overlap the original, only the mirrored copy is
                // placed.
                placeOriginal = !PrefabSaveAndLoad.CheckMirroredIntersectWithOriginal(PREFAB, LP, LR, mirror);
            }

            var placedBlocks = new List<Vector3i>(placeOriginal && placeMirror ? 2 * blocksCount : blocksCount);

            var byteData = PREFAB.BlockData ?? new byte[0];

            uint iDataArray = 0;
            int iDataArrayLength = byteData.Length;

            var ss = new SuperSaverBytesWithId(false);

            int extraInfoDataBegin = 0;

            for (int i = 0; i < blocksCount; i++)
            {
                bool blockData = false;

                // Peeks the record's leading unsigned int, but only while at least 4 bytes remain;
                // a record is consumed only when it matches i. This happens before the item
                // lookup, so a skipped block still consumes its record and the cursor stays
                // aligned.
                if (iDataArrayLength - iDataArray >= sizeof(uint))
                {
                    int blockWithData = (int)ByteConversion.ConvertOutAnUnsignedInt(byteData, iDataArray);

                    if (i == blockWithData)
                    {
                        ss.Deserialise(byteData, ref iDataArray);

                        blockData = true;
                    }
                }

                int extraInfoLength = 0;

                // BEI holds groups of [block index, length, values...]. For BEI {3, 2, a, b, ...}
                // at i = 3, a and b are copied and the read position moves past them. The +1 check
                // makes sure the length entry exists.
                if (PREFAB.BEI != null && extraInfoDataBegin + 1 < PREFAB.BEI.Length && i == PREFAB.BEI[extraInfoDataBegin])
                {
                    ++extraInfoDataBegin;

                    extraInfoLength = (int)PREFAB.BEI[extraInfoDataBegin++];

                    // A length that is negative, longer than what remains in BEI, or longer than
                    // the buffer disables extra info for all remaining blocks, because the read
                    // position jumps to the end.
                    if (extraInfoLength < 0 || extraInfoLength > PREFAB.BEI.Length - extraInfoDataBegin || extraInfoLength > ExtraInfoArrayReadPackage.DataArray.Length)
                    {
                        extraInfoLength = 0;
                        extraInfoDataBegin = PREFAB.BEI.Length;
                    }
                    else
                    {
                        for (int j = 0; j < extraInfoLength; j++)
                        {
                            // DataArray is a static buffer filled here and read by the
                            // ExtraInfoArrayReadPackage built inside CyFunc, so both the original
                            // and the mirrored copy see the same values.
                            ExtraInfoArrayReadPackage.DataArray[j] = PREFAB.BEI[extraInfoDataBegin + j];
                        }

                        extraInfoDataBegin += extraInfoLength;
                    }
                }

                Vector3i changedLp = (Vector3i)PREFAB.BLP[i];
                changedLp = origLP + changedLp.x * adjustedLR + changedLp.y * adjustedLU + changedLp.z * adjustedLL;

                // Unknown runtime ids are skipped, but their data and extra info have already been
                // consumed above.
                var item = Configured.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(PREFAB.BlockIds[i], out var itemExists);

                if (!itemExists)
                {
                    continue;
                }

                var _LR = LR * SeltaVel.Core.Widgets.Quats.IndexToQuaternion(PREFAB.BLR[i]);

                // Places one copy (original or mirrored) at BLP with rotation BLR. It uses i,
                // blockData and extraInfoLength from the enclosing loop iteration. Data is applied
                // only after confirming the block at BLP is the expected item.
                void CyFunc(ItemDefinition item, Vector3i BLP, Quaternion BLR)
                {
                    // The resource check is given the prefab origin LP converted to global space,
                    // not BLP.
                    if (BuildChecks.CheckResourceCost(team, C.SafeLocalToGlobal((Vector3)LP), item) && BuildChecks.CheckWithBlockWhetherItCanBePlaced(item, C) && BuildChecks.LongBlockInterferenceChecker(C, BLP, BLR, item))
                    {
                        if (item.ItemType != enumItemType.block)
                            return;

                        if (item.ExtraSettings.CanYouPlaceOnThis(C) == false)
                        {
                            return;
                        }

                        if (!mBuild.Instance.PlaceBlockOnConstructable(C, item.ComponentId.Guid, (Vector3)BLP, BLR, PREFAB.BCI[i], team, isPlacedAsAPrefab: true))
                        {
                            return;
                        }

                        var block = C.AllBasics.GetBlockViaLocalPosition(BLP);

                        // Stops if nothing was placed at BLP or a different item is there, so
                        // parameters and data are never written to the wrong block.
                        if (block == null || block.item != item)
                        {
                            return;
                        }

                        if (isPrefabForeign)
                        {
                            ++C.CreatorDetails.ForeignBlocks;
                        }

                        placedBlocks.Add(block.LocalPosition);

                        // BP1 and BP2 are optional and are applied only when both exist and are
                        // long enough for index i.
                        if (PREFAB.BP1 != null && PREFAB.BP2 != null && i < PREFAB.BP1.Length && i < PREFAB.BP2.Length)
                        {
                            block.SetP1P2(PREFAB.BP1[i], PREFAB.BP2[i]);
                            block.SetParameters1(PREFAB.BP1[i]);
                            block.SetParameters2(PREFAB.BP2[i]);
                        }

                        if (blockData)
                        {
                            block.SaveLoad(ss, version);

                            // After the saved block data is loaded, IgnoreFacesRestriction is
                            // forced back to false.
                            block.IdSet.IgnoreFacesRestriction.Us = false;
                        }

                        if (extraInfoLength != 0)
                        {
                            block.SetExtraInfo(new ExtraInfoArrayReadPackage(extraInfoLength));
                        }

                        block.PlacedAsPrefab();

                        // Runs after parameters, saved data and extra info have all been applied
                        // to the block.
                        block.LoadWithoutState(true, SpawnInstructions.WipeState);
                        block.FinalOptionalInitialisationStage();

                        // With checkAlive set, blocks saved in a non-Alive state are separated
                        // right after placement.
                        if (checkAlive && PREFAB.BlockState != null && i < PREFAB.BlockState.Length && PREFAB.BlockState[i] != DeadState.Alive)
                        {
                            block.SeparateBlock(C.GetGunnerReward(), true, true);
                        }
                    }
                }

                if (placeOriginal)
                {
                    CyFunc(item, changedLp, _LR);
                }

                if (placeMirror)
                {
                    // Swaps in the mirror variant of the item and mirrors the position and
                    // rotation; these values are recomputed on each loop pass, so reassigning them
                    // here has no effect on the next block.
                    item = MirrorExtensions.MirrorItem(mirror.plane, item);
                    changedLp = mirror.MirrorPos(changedLp);
                    _LR = MirrorExtensions.MirrorRotation(mirror.plane, _LR);

                    CyFunc(item, changedLp, _LR);
                }
            }

            // Decorations are only rebuilt when this is not a client.
            if (!Net.IsClient)
            {
                if (placeOriginal)
                {
                    PlaceDecorations(C, PREFAB.VehicleData, version, LP, LR);
                }

                if (placeMirror)
                {
                    // The mirrored set is placed unmirrored first, then each decoration is flipped
                    // and its tether point moved to the mirrored position.
                    var decorations = PlaceDecorations(C, PREFAB.VehicleData, version, LP, LR);

                    foreach (var decoration in decorations)
                    {
                        var localPos = mirror.MirrorPos(decoration.TetherPoint.Us);

                        decoration.Flip();

                        decoration.TetherPoint.Us = localPos;
                    }
                }
            }

            return placedBlocks;
        }
    }

    /// <summary>
    /// Holds a Blueprint and writes Name and Dimensions through to it when it is present, otherwise
    /// to local fields. SubObjectRuntimeId and ActiveBlockRuntimeId require a non-null Blueprint,
    /// which IsValid reports; ActiveBlockRuntimeId reads the first block id.
    /// </summary>
    public class SavedSubObject
    {
        public Blueprint Blueprint;

        private string _name = "";

        public int Index { get; set; }

        public string Name
        {
            get
            {
                return Blueprint != null ? Blueprint.blueprintName : _name;
            }
            set
            {
                if (Blueprint != null)
                {
                    Blueprint.blueprintName = value;
                }
                else
                {
                    _name = value;
                }
            }
        }

        private Vector3i _dimensions = new Vector3i(1, 1, 1);

        public string AnalyticsName { get; set; } = "";

        /// <summary>
        /// Recalculated, sub-objects included, on every read; it is null when there is no
        /// blueprint.
        /// </summary>
        public ResourcePacket ResourceCost => Blueprint?.CalculateResourceCost(ValueQueryType.IncludeSubObjects);

        public bool IsValid => Blueprint != null;

        public int SubObjectRuntimeId => Blueprint.ItemNumber;

        public int ActiveBlockRuntimeId => Blueprint.BlockIds[0];

        /// <summary>
        /// With a blueprint, the cost is calculated and Dimensions is taken from MaxCords; with
        /// null, Dimensions stays (1,1,1).
        /// </summary>
        public SavedSubObject(Blueprint blueprint)
        {
            Blueprint = blueprint;

            if (Blueprint != null)
            {
                Blueprint.CalculateResourceCost(ValueQueryType.IncludeSubObjects);
                _dimensions = (Vector3i)Blueprint.MaxCords;
            }
        }

        public Vector3i Dimensions
        {
            get
            {
                return _dimensions;
            }
            set
            {
                _dimensions = value;
                if (Blueprint != null)
                {
                    Blueprint.MaxCords = (Vector3)_dimensions;
                }
            }
        }
    }
}

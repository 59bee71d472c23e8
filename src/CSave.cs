/*
 * Serialises a live construct into a Blueprint, recursing into subconstructs and, optionally,
 * drones. Non-deleted blocks are flattened into parallel arrays of position, rotation, id, colour
 * and dead state. Per-block save data is appended to ByteStore.MegaBytes at a running offset and
 * copied out into BlockData. Pose, indices, names, colours and force data are chosen by whether
 * the construct is main, a subconstruct, or a drone saved with its mothership. Vehicle data is
 * then written with a fresh offset and truncated into VehicleData, so BlockData must be taken
 * first. Each child gets its own Blueprint from AddSubConstructable and is filled by a recursive
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules.All;
using SeltaVel.Ftd.Constructs.Modules.All.Text;
using SeltaVel.Ftd.Persistence.Legacy;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Managing;
using UnityEngine;
using SeltaVel.Core.ConstructSpecialInfo;
using SeltaVel.Blocks.SubvehicleSpawning;

public class CSave
{
    /// <summary>
    /// Static, so it applies to every save, including the recursive child saves. When true, dead
    /// blocks are recorded with the default state and aliveCount is not reduced.
    /// </summary>
    public static bool saveWithoutDamage = false;
    public static void SaveConstructablePieceByPieceToBlueprint(AllConstruct C, Blueprint BP, bool saveDronesInWithBlueprint = false)
    {
        // Uses AliveAndDead so damaged blocks are still saved along with their dead state.
        List<Block> blocks = new List<Block>((from t in C.AllBasics.AliveAndDead.Blocks
                                              where t != null && t.IsNotDeleted
                                              select t).ToList<Block>());
        if (SeltaVel.Core.Net.IsConnected || Helper.ReadableJson)
        {
            // Sorting happens only when networked or when writing readable JSON; otherwise the
            // collection's own order is kept.
            blocks.Sort();
        }
        // Arrays are sized by the filtered list, which drops null and deleted
        // entries.
        int count = blocks.Count;

        Vector3[] blp = new Vector3[count];
        Quaternion[] blr = new Quaternion[count];
        int[] bid = new int[count];
        int[] bci = new int[count];
        SeltaVel.Core.JsonPlus.Converters.DeadState[] bd = new SeltaVel.Core.JsonPlus.Converters.DeadState[count];
        // Starts at the full count and drops by one for each dead block recorded.
        int aliveCount = count;
        uint offset = 0u;

        for (int j = 0; j < count; j++)
        {
            Block block = blocks[j];

            blp[j] = (Vector3)block.LocalPosition;
            blr[j] = block.LocalRotation;
            bid[j] = block.itemNumber;
            bci[j] = block.color;
            // Each block writes into a fresh saver. The saver is appended only if the block wrote
            // something, and it is keyed by the index j so the data lines up with the arrays.
            SuperSaverBytesWithId superSaverBytesWithId = new SuperSaverBytesWithId(true);
            block.SaveLoad(superSaverBytesWithId);

            // Adds to whatever cost BP already holds, rather than resetting it first.
            BP.ContainedMaterialCost += block.GetContentMaterialCostForBlueprint();

            if (superSaverBytesWithId.AnythingWritten)
            {
                superSaverBytesWithId.Serialise(ByteStore.MegaBytes, ref offset, (ulong)j, 3);
            }
            if (!saveWithoutDamage && !block.IsAlive)
            {
                bd[j] = SeltaVel.Core.JsonPlus.Converters.DeadState.PermanentlyDead;
                aliveCount--;
            }
        }
        SubConstruct subConstruct = C as SubConstruct;
        // Everything that is not a subconstruct takes this branch. A drone saved with its
        // mothership stores its latch pose; otherwise the world rotation and universal position
        // are stored as the local pose.
        if (C.GetConstructableType() != enumConstructableTypes.subconstructable)
        {
            if (saveDronesInWithBlueprint && C.Main.GetForce().MothershipAndDrone.IsDrone)
            {
                DronePositioning mothershipLatch = C.Main.GetForce().MothershipAndDrone.MothershipLatch.Them;

                BP.LocalPosition = mothershipLatch.GetLocalPosition();
                BP.LocalRotation = mothershipLatch.GetLocalRotation();
            }
            else
            {
                BP.LocalRotation = new Quaternion(C.GameObject.SafeLocalRotation.x, C.GameObject.SafeLocalRotation.y, C.GameObject.SafeLocalRotation.z, C.GameObject.SafeLocalRotation.w);
                BP.LocalPosition = C.GameObject.GlobalPosition.GetCoord().UniversalPosition.ToSingle();
            }
        }
        else
        {
            // A subconstruct stores the pose it was spawned with, not where it is now.
            BP.LocalPosition = (Vector3)subConstruct.SpawnedLocalPosition;
            BP.LocalRotation = subConstruct.SpawnedLocalRotation;
        }
        if (C.IsMain)
        {
            BP.TotalBlockCount = C.Main.AllBasics.GetNumberBlocksIncludingSubConstructables();
            // These counters are restored by CLoad, so later indices continue from the saved
            // values.
            BP.PersistentSubObjectIndex = (C as MainConstruct).PersistentSubConstructIndexToHandOut;
            BP.PersistentBlockIndex = (C as MainConstruct).PersistentBlockIndex;
        }
        else
        {
            BP.TotalBlockCount = C.AllBasicsRestricted.GetNumberBlocks();
            if (subConstruct != null)
            {
                BP.PersistentSubObjectIndex = subConstruct.PersistentSubConstructIndex;
            }
            else
            {
                // Marks a construct that is neither main nor a subconstruct; CLoad turns
                // non-positive values into 0.
                BP.PersistentSubObjectIndex = -1;
            }
        }
        BP.ItemNumber = C.ItemNumber;
        if (C.IsMain)
        {
            BP.COL = C.Main.Colors.Colors;
            BP.ForceId = C.Main.GetForceID().Id;
            BP.ZENLELIX = new ConstructableSpecialInfo(C.Main.GetForce().ZENLELIX.ZENLELIX);
            BP.blueprintName = C.Main.GetBlueprintName();
            BP.blueprintVersion = C.Main.GetBlueprintVersion();
            BP.designChanged = C.Main.designChanged;
        }
        else
        {
            if (subConstruct != null)
            {
                BP.blueprintName = subConstruct.SubConstructName;
            }
        }
        BP.BLP = blp;
        BP.SetBLR(blr);
        BP.BlockIds = bid;
        BP.AliveCount = aliveCount;
        BP.BlockState = bd;
        // Copies the bytes written so far, before the vehicle data save reuses the store from
        // offset 0.
        BP.BlockData = ByteStore.Truncate(offset);
        BP.BCI = bci;
        TextAndIdentifiers textAndIdentifiersToSave = C.BlocksWithText.GetTextAndIdentifiersToSave();
        BP.BlockStringData = textAndIdentifiersToSave.GetStrings();
        BP.BlockStringDataIds = textAndIdentifiersToSave.GetIDs();
        BP.MaxCords = (Vector3)C.AllBasicsRestricted.GetMax();
        BP.MinCords = (Vector3)C.AllBasicsRestricted.GetMin();
        BP.GameVersion = Get.Game.VersionStringWithBuild;
        uint vehicleDataOffset = 0u;
        C.Save(BP.SerialisedInfo, ref vehicleDataOffset);
        BP.VehicleData = ByteStore.Truncate(vehicleDataOffset);
        int subConstructCount = C.AllBasicsRestricted.SubConstructList.Count;
        for (int i = 0; i < subConstructCount; i++)
        {
            SubConstruct childSubConstruct = C.AllBasicsRestricted.SubConstructList[i];
            if (childSubConstruct != null)
            {
                Blueprint bp = BP.AddSubConstructable(childSubConstruct.CreatorDetails);
                // Subconstructs are saved without the drone flag, so drones are gathered only
                // through main constructs.
                CSave.SaveConstructablePieceByPieceToBlueprint(childSubConstruct, bp);
            }
        }
        // Each drone's main construct is added as a child blueprint and saved with the flag still
        // set, so that drone's own drones are included too.
        if (saveDronesInWithBlueprint)
        {
            foreach (Force force in C.Main.GetForce().MothershipAndDrone.AllDrones())
            {

                MainConstruct mc = force.C;

                if (mc != null)
                {
                    Blueprint bp = BP.AddSubConstructable(mc.CreatorDetails);
                    CSave.SaveConstructablePieceByPieceToBlueprint(mc, bp, saveDronesInWithBlueprint);
                }
            }
        }
    }

}

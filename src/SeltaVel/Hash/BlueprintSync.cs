/*
 * Brings a client's copy of a blueprint in line with the remote one for a force. One
 * whole-blueprint hash is compared first. On a mismatch, each component array is diffed and
 * repaired concurrently through ArrayDiff and a RemoteArray, and the blueprint's fields are
 * replaced with the repaired arrays. The result tells whether any array changed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using SeltaVel.Core;
using SeltaVel.Core.Serialisation.BinaryFormatting;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Profiling;

namespace SeltaVel.Hash
{
    public static class BlueprintSync
    {
        public static async Task<bool> FixBlueprintAsync(int forceId, Blueprint bp, int delayMilliseconds = 0)
        {
            // Only a client syncs; any other caller gets false without contacting the remote.
            if (!Net.IsClient)
                return false;
            if(delayMilliseconds!= 0)
                await Task.Delay(delayMilliseconds);
            var sw = Stopwatch.StartNew();
            if (P.Active)
                BlueprintSyncProfile.Instance.Run.Start();

            // The EntireBlueprint array with range 0,0 is hashed remotely and compared with
            // bp.ComputeHash(); equal hashes end the check with no changes.
            var bpHashTask = new RemoteArray(forceId, BpArray.EntireBlueprint).HashAsync(0, 0);
            if (bp.ComputeHash() == await bpHashTask)
            {
                sw.Stop();
                Console.WriteLine($"Checked blueprint {bp.blueprintName} in {sw.ElapsedMilliseconds} ms. Synced.");
                return false;
            }

            // All array tasks are started in this loop before any is awaited, so their remote
            // requests run concurrently. The loop includes EntireBlueprint, which
            // ProcessArrayAsync skips.
            var tasks = new List<ConfiguredTaskAwaitable<bool>>();
            for (var id = BpArray.EntireBlueprint; id < BpArray.Count; id++)
            {
                tasks.Add(ProcessArrayAsync(forceId, bp, id).ConfigureAwait(false));
            }

            var modified = false;
            foreach (var task in tasks)
            {
                // Every task is awaited even after one reports a change, and a timeout or other
                // exception from any of them propagates out of this method.
                modified |= await task;
            }

            if (P.Active)
                BlueprintSyncProfile.Instance.Run.Finish(-1f);
            sw.Stop();
            Console.WriteLine($"Checked blueprint {bp} in {sw.ElapsedMilliseconds} ms. Desynced. Modified: {modified}.");
            return modified;
        }

        /// <summary>
        /// Diffs one component array against its remote counterpart and repairs it if they differ,
        /// returning true only when a repair was made.
        /// </summary>
        private static async Task<bool> ProcessArrayAsync(int forceId, Blueprint bp, BpArray id)
        {
            if (id == BpArray.EntireBlueprint)
                return false;
            var remote = new RemoteArray(forceId, id);
            var items = Configured.i.Get<ModificationComponentContainerItem>();
            int length;
            Task<Vector2i> diffTask;
            switch (id)
            {
                case BpArray.Subconstructs:
                    // Subconstructs are compared by each blueprint's ComputeHash with tolerance 0,
                    // so the prefix and suffix are found exactly rather than to within 128 items.
                    diffTask = ArrayDiff.GetFirstDifferenceFromLeftAndRightAsync(new BlueprintArrayWrapper(bp.SCs), remote, out length, 0);
                    break;
                case BpArray.BlockIds:
                    // Block ids are compared through their component Guid hashes rather than raw
                    // runtime ids, which matches the Guid form in which RepairBlockIdsAsync
                    // receives the patch.
                    diffTask = ArrayDiff.GetFirstDifferenceFromLeftAndRightAsync(new BlockIdsWrapper(bp.BlockIds), remote, out length);
                    break;
                case BpArray.BlockState:
                    diffTask = ArrayDiff.GetFirstDifferenceFromLeftAndRightAsync(bp.BlockState, remote, out length);
                    break;
                case BpArray.BLP:
                    diffTask = ArrayDiff.GetFirstDifferenceFromLeftAndRightAsync(bp.BLP, remote, out length);
                    break;
                case BpArray.BLR:
                    diffTask = ArrayDiff.GetFirstDifferenceFromLeftAndRightAsync(bp.BLR, remote, out length);
                    break;
                case BpArray.BCI:
                    diffTask = ArrayDiff.GetFirstDifferenceFromLeftAndRightAsync(bp.BCI, remote, out length);
                    break;
                case BpArray.BlockData:
                    diffTask = ArrayDiff.GetFirstDifferenceFromLeftAndRightAsync(bp.BlockData, remote, out length);
                    break;
                case BpArray.VehicleData:
                    diffTask = ArrayDiff.GetFirstDifferenceFromLeftAndRightAsync(bp.VehicleData, remote, out length);
                    break;
                default:
                    // Only the listed arrays are handled; any other BpArray value throws.
                    throw new IndexOutOfRangeException();
            }

            var vec = await diffTask.ConfigureAwait(false);
            var l = vec.x;
            var r = vec.y;

            Console.WriteLine($"Finished diff for blueprint: {bp}, array: {id}, length: {length}, l: {l}, r: {r}");
            // ArrayDiff reports Count from both sides only when the full range hashes matched, so
            // the array is already in sync.
            if (l == length && r == length)
            {
                return false;
            }

            Console.WriteLine($"Repairing blueprint: {bp}, array: {id}, length: {length}, l: {l}, r: {r}");

            switch (id)
            {
                case BpArray.Subconstructs:
                    // RepairSCsAsync edits bp.SCs in place. The other arrays are reassigned
                    // because their repair may return a new, resized array.
                    await ArrayDiff.RepairSCsAsync(bp.SCs, remote, l, r).ConfigureAwait(false);
                    break;
                case BpArray.BlockIds:
                    bp.BlockIds = await ArrayDiff.RepairBlockIdsAsync(bp.BlockIds, remote, l, r).ConfigureAwait(false);
                    break;
                case BpArray.BlockState:
                    bp.BlockState = await ArrayDiff.RepairArrayAsync(bp.BlockState, remote, l, r).ConfigureAwait(false);
                    break;
                case BpArray.BLP:
                    bp.BLP = await ArrayDiff.RepairArrayAsync(bp.BLP, remote, l, r).ConfigureAwait(false);
                    break;
                case BpArray.BLR:
                    bp.BLR = await ArrayDiff.RepairArrayAsync(bp.BLR, remote, l, r).ConfigureAwait(false);
                    break;
                case BpArray.BCI:
                    bp.BCI = await ArrayDiff.RepairArrayAsync(bp.BCI, remote, l, r).ConfigureAwait(false);
                    break;
                case BpArray.BlockData:
                    bp.BlockData = await ArrayDiff.RepairArrayAsync(bp.BlockData, remote, l, r).ConfigureAwait(false);
                    break;
                case BpArray.VehicleData:
                    bp.VehicleData = await ArrayDiff.RepairArrayAsync(bp.VehicleData, remote, l, r).ConfigureAwait(false);
                    break;
                default:
                    throw new IndexOutOfRangeException();
            }
            Console.WriteLine($"Repaired blueprint: {bp}, array: {id}, length: {length}, l: {l}, r: {r}");
            return true;
        }
    }
}

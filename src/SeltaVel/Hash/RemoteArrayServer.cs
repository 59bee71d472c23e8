/*
 * Serves a force's blueprint to remote players one array at a time, either as a hash over a range
 * or as a byte slice, and queues the result as an RPC to the requesting player. The BpArray
 * switches choose the array. Calls with no type argument let C# overload resolution pick the
 * Blueprint or int overloads when the element types match. An explicit <int>, as for BLR and BCI,
 * forces the generic path, so those values are used raw. The async entry points run the work on a
 * task, queue the reply through Coms, and bracket the work with profiling when P.Active is set.
 */
using System;
using System.Threading.Tasks;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Serialisation.BinaryFormatting;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Profiling;
using Assets.Scripts.Persistence;
using UnityEngine;

namespace SeltaVel.Hash
{
    public static class RemoteArrayServer
    {
        /// <summary>
        /// Hash ranges wider than this go to a background task. For example, start 0 and end 1000
        /// hash inline, while end 1001 runs async.
        /// </summary>
        public static int asyncThreshold = 1000;

        public static int GetHash(Blueprint bp, BpArray arrayId, int start, int end, bool reverse)
        {
            switch (arrayId)
            {
                case BpArray.EntireBlueprint:
                    // Hashes the whole blueprint and ignores start, end and reverse.
                    return bp.ComputeHash();
                case BpArray.Subconstructs:
                    return Hash(bp.SCs, start, end, reverse);
                case BpArray.BlockIds:
                    return Hash(bp.BlockIds, start, end, reverse);
                case BpArray.BlockState:
                    return Hash<DeadState>(bp.BlockState, start, end, reverse);
                case BpArray.BLP:
                    return Hash<Vector3>(bp.BLP, start, end, reverse);
                case BpArray.BLR:
                    return Hash<int>(bp.BLR, start, end, reverse);
                case BpArray.BCI:
                    return Hash<int>(bp.BCI, start, end, reverse);
                case BpArray.BlockData:
                    return Hash<byte>(bp.BlockData, start, end, reverse);
                case BpArray.VehicleData:
                    return Hash<byte>(bp.VehicleData, start, end, reverse);
                default:
                    throw new ArgumentOutOfRangeException(nameof(arrayId), arrayId, null);
            }
        }

        public static int GetHash(int forceId, BpArray arrayId, int start, int end, bool reverse)
        {
            // A missing force throws. In the async callers the exception comes out of the await,
            // so no reply RPC is queued and the profiler Finish call is not reached.
            Force force = ForceManager.Instance.GetForceByID(new ObjectId(forceId));
            if (force == null)
            {
                throw new ArgumentException("force not found", nameof(forceId));
            }

            Blueprint bp = force.Source.GetBlueprint();
            return GetHash(bp, arrayId, start, end, reverse);
        }

        /// <summary>
        /// fromLeft and fromRight are counts of elements trimmed from each end, not indices.
        /// EntireBlueprint ignores them and sends the whole prepared blueprint.
        /// </summary>
        public static byte[] GetData(int forceId, BpArray arrayId, int fromLeft, int fromRight)
        {
            Force force = ForceManager.Instance.GetForceByID(new ObjectId(forceId));
            if (force == null)
            {
                throw new ArgumentException("force not found", nameof(forceId));
            }

            Blueprint bp = force.Source.GetBlueprint();
            switch (arrayId)
            {
                case BpArray.EntireBlueprint:
                    return BlueprintAsBytes(bp);
                case BpArray.Subconstructs:
                    return DataAsByte(bp.SCs, fromLeft, fromRight);
                case BpArray.BlockIds:
                    return DataAsByte(bp.BlockIds, fromLeft, fromRight);
                case BpArray.BlockState:
                    return DataAsByte<DeadState>(bp.BlockState, fromLeft, fromRight);
                case BpArray.BLP:
                    return DataAsByte<Vector3>(bp.BLP, fromLeft, fromRight);
                case BpArray.BLR:
                    return DataAsByte<int>(bp.BLR, fromLeft, fromRight);
                case BpArray.BCI:
                    return DataAsByte<int>(bp.BCI, fromLeft, fromRight);
                case BpArray.BlockData:
                    return DataAsByte<byte>(bp.BlockData, fromLeft, fromRight);
                case BpArray.VehicleData:
                    return DataAsByte<byte>(bp.VehicleData, fromLeft, fromRight);
                default:
                    throw new ArgumentOutOfRangeException(nameof(arrayId), arrayId, null);
            }
        }
        
        static int Hash<T>(System.Collections.Generic.IList<T> array, int start, int end, bool reverse)
        {
            return Hashing.Hash(array, start, end, reverse);
        }

        static int Hash(System.Collections.Generic.IList<Blueprint> array, int start, int end, bool reverse)
        {
            // Each subconstruct contributes its own ComputeHash.
            return Hashing.Hash(array, start, end, x => x.ComputeHash(), reverse);
        }

        static int Hash(System.Collections.Generic.IList<int> array, int start, int end, bool reverse)
        {
            // Each runtime id is replaced by the hash of its component's Guid, so the result
            // depends on component identity rather than on the runtime number.
            ModificationComponentContainerItem componentItems = Configured.i.Get<ModificationComponentContainerItem>();
            return Hashing.Hash(array, start, end, x => componentItems.FindUsingTheRuntimeId(x).ComponentId.Guid.GetHashCode(), reverse);
        }
        
        /// <summary>
        /// For length 10 and fromLeft 3, fromRight may be 0 to 7. fromLeft 3 with fromRight 7
        /// leaves a valid empty slice, for which count is 0.
        /// </summary>
        static void CheckSlice(int length, int fromLeft, int fromRight)
        {
            if (fromLeft < 0 || fromLeft > length)
                throw new ArgumentOutOfRangeException(nameof(fromLeft), fromLeft, null);
            if (fromRight < 0 || fromRight > length - fromLeft)
                throw new ArgumentOutOfRangeException(nameof(fromRight), fromRight, null);
        }

        static byte[] DataAsByte<T>(System.Collections.Generic.IList<T> array, int fromLeft, int fromRight)
        {
            CheckSlice(array.Count, fromLeft, fromRight);
            // Copies the kept range into a new array so that only the slice is serialised.
            int count = array.Count - fromLeft - fromRight;
            T[] result = new T[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = array[fromLeft + i];
            }

            return BinaryFormatHelper.ToBytes(result);
        }
        
        
        /// <summary>
        /// Gathers one id-to-Guid table across all selected subconstructs and clears each one's
        /// BytesTransferBlockIdsGuids. The combined table is then compressed onto element 0 only,
        /// so it is sent once rather than with every subconstruct.
        /// </summary>
        static byte[] DataAsByte(System.Collections.Generic.IList<Blueprint> array, int fromLeft, int fromRight)
        {
            System.Collections.Generic.Dictionary<int, Guid> allInThisData = new System.Collections.Generic.Dictionary<int, Guid>();
            CheckSlice(array.Count, fromLeft, fromRight);
            int count = array.Count - fromLeft - fromRight;
            Blueprint[] result = new Blueprint[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = array[fromLeft + i];
                BlueprintFileModelHelp.FillItemDictionary(allInThisData, result[i]);
                result[i].BytesTransferBlockIdsGuids = null;
            }

            // An empty slice has no element to carry the table.
            if (count > 0)
                result[0].BytesTransferBlockIdsGuids = BlueprintSerialiser.CompressDictionaryIntGuid(allInThisData);
            return BinaryFormatHelper.ToBytes(result);
        }


        static byte[] DataAsByte(System.Collections.Generic.IList<int> array, int fromLeft, int fromRight)
        {
            ModificationComponentContainerItem componentItems = Configured.i.Get<ModificationComponentContainerItem>();
            CheckSlice(array.Count, fromLeft, fromRight);
            int count = array.Count - fromLeft - fromRight;
            // Each id becomes the four ints of its component Guid, written at offset i * 4. For
            // example, 3 ids give a 12-int array, with the third id at indices 8 to 11.
            int[] result = new int[count * 4];
            for (int i = 0; i < count; i++)
            {
                int[] ints = Conversions.GuidToInts(componentItems.FindUsingTheRuntimeId(array[fromLeft + i]).ComponentId.Guid);
                ints.CopyTo(result, i * 4);
            }

            return BinaryFormatHelper.ToBytes(result);
        }
        
        internal static byte[] BlueprintAsBytes(Blueprint blueprint)
        {
            // The return value of PrepareForSending is not used, and the blueprint itself is what
            // gets converted to bytes. Any preparation must therefore act on the blueprint before
            // ToBytes runs.
            BlueprintSerialiser serialiser = new BlueprintSerialiser();
            serialiser.PrepareForSending(blueprint);
            return BinaryFormatHelper.ToBytes(blueprint);
        }
        
        public static async Task HashAndSendCallback(int forceId, BpArray arrayId, int start, int end, bool reverse, NetworkPlayer sender, int id)
        {
            if (P.Active)
                BlueprintSyncProfile.Instance.Run.Start();
            int result;
            // EntireBlueprint and Subconstructs always hash whole blueprints, so they go to a task
            // whatever the range. Small ranges of other arrays are hashed on the calling thread.
            if (end - start > asyncThreshold || arrayId == BpArray.EntireBlueprint || arrayId == BpArray.Subconstructs)
            {
                result = await Task.Factory.StartNew(() => GetHash(forceId, arrayId, start, end, reverse));
            }
            else
            {
                result = GetHash(forceId, arrayId, start, end, reverse);
            }
            
            // The caller's id is sent back with the result so the requester can match the reply to
            // its request.
            Coms.AddRpc(new RpcRequest( n => ServerOutgoingRpcs.RemoteArray_HashCallback(n, sender, id, result)));
            if (P.Active)
                BlueprintSyncProfile.Instance.Run.Finish();
        }
        
        public static async Task QueryAndSendCallback(int forceId, BpArray arrayId, int fromLeft, int fromRight, NetworkPlayer sender, int id)
        {
            if (P.Active)
                BlueprintSyncProfile.Instance.Run.Start();
            // Slices are always built on a task, whatever their size, and the reply goes through
            // the transfer queue rather than AddRpc.
            byte[] result = await Task.Factory.StartNew(() => GetData(forceId, arrayId, fromLeft, fromRight));
            Coms.AddTransferRpc(new RpcRequest( n => ServerOutgoingRpcs.RemoteArray_SubarrayCallback(n, sender, id, result)));
            if (P.Active)
                BlueprintSyncProfile.Instance.Run.Finish();
        }
    }
}

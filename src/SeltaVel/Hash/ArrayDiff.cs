/*
 * Finds where a local array stops matching a remote copy by comparing range hashes, then rebuilds
 * the local array from the differing middle fetched remotely.
 * GetFirstDifferenceFromLeftAndRightAsync runs the binary search from both ends, giving the
 * lengths of the matching prefix and suffix. The Repair methods take those two lengths, request
 * the middle from the IRemoteArray and splice it between the kept ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SeltaVel.Core.Help;
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Core.Serialisation.BinaryFormatting;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using UnityEngine;

namespace SeltaVel.Hash
{
    public static class ArrayDiff
    {
        public const int defaultTolerance = 128;

        public static Task<Vector2i> GetFirstDifferenceFromLeftAndRightAsync<T>(IList<T> array, IRemoteArray remoteArray, out int length, int tolerance = defaultTolerance)
        {
            // Count is captured here because async methods cannot have out parameters; the async
            // overload does the work.
            length = array.Count;
            return GetFirstDifferenceFromLeftAndRightAsync(array, remoteArray, tolerance);
        }

        public static async Task<Vector2i> GetFirstDifferenceFromLeftAndRightAsync<T>(IList<T> array, IRemoteArray remoteArray, int tolerance = defaultTolerance)
        {
            var l = GetFirstDifferenceAsync(array, remoteArray, tolerance: tolerance);
            var r = GetFirstDifferenceAsync(array, remoteArray, true, tolerance);
            // Both searches start before either is awaited, so their remote hash requests overlap.
            // x is the matching length from the left and y the matching length from the right.
            return new Vector2i(await l, await r);
        }

        public static async Task<int> GetFirstDifferenceAsync<T>(IList<T> array, IRemoteArray remoteArray, bool reverse = false, int tolerance = defaultTolerance)
        {
            var start = 0;
            var end = array.Count;

            //IMPLEMENTATION: binary search
            //LOGIC: [start, end) segment is where the first difference is. Shorten it until tolerance achieved. 
            //complexity: O(lnN), N - length of the array
            //algorithm: 1) h = hash[start, end); r = hash(remote)[start, end); if(h == r) the arrays match, exit. 
            //                   2) mid = (start + end) / 2
            //                   3) m = hash(array)[start,mid); mr = hash(remote)[start,mid);
            //                   4) if(m == mr) start = mid else end = mid. Repeat from 2 while the segment is wider than the tolerance

            var remoteHashTask = HashRemoteAsync(remoteArray, start, end, reverse).ConfigureAwait(false);
            // A full-range match returns Count as the matching length, which callers read as no
            // difference.
            if(Hash(array, start, end, reverse) == await remoteHashTask)
                return array.Count;

            // Worked example with Count 1000, tolerance 128 and the first difference at 700:
            // [0,500) matches, so start becomes 500; [500,750) differs, so end becomes 750;
            // [500,625) matches, so start becomes 625. 625+129 is not below 750, so 625 is
            // returned. With tolerance 0 the range narrows to one element.
            while (start + tolerance + 1 < end)
            {
                var mid = (start + end) / 2;
                remoteHashTask = HashRemoteAsync(remoteArray, start, mid, reverse).ConfigureAwait(false);
                if (Hash(array, start, mid, reverse) == await remoteHashTask)
                    start = mid;
                else
                    end = mid;
            }

            return start;
        }

        public static async Task<T[]> RepairArrayAsync<T>(T[] array, IRemoteArray remoteArray, int fromLeft, int fromRight)
        {
            var bytes = await remoteArray.GetSubarray(fromLeft, fromRight).ConfigureAwait(false);
            var patch = BinaryFormatHelper.FromBytes<T[]>(bytes);

            // Kept prefix plus kept suffix plus fetched middle gives the new length: fromLeft 4,
            // fromRight 3 and a 5-item patch give 12. If that equals the old length the patch is
            // copied in place and the same array is returned.
            var newLength = fromLeft + fromRight + patch.Length;

            if (newLength == array.Length)
            {
                patch.CopyTo(array, fromLeft);
                return array;
            }
            else
            {
                var result = new T[newLength];
                patch.CopyTo(result, fromLeft);
                for (var i = 0; i < fromLeft; i++)
                    result[i] = array[i];
                for (var i = 0; i < fromRight; i++)
                    result[newLength - i - 1] = array[array.Length - i - 1];
                return result;
            }
        }
        
        public static async Task<int[]> RepairBlockIdsAsync(int[] array, IRemoteArray remoteArray, int fromLeft, int fromRight)
        {
            var bytes = await remoteArray.GetSubarray(fromLeft, fromRight).ConfigureAwait(false);
            var patch = BinaryFormatHelper.FromBytes<int[]>(bytes);
            // The remote middle arrives as component Guids of four ints each, so the number of
            // block ids is a quarter of the int count.
            var patchLength = patch.Length / 4;
            var newLength = fromLeft + fromRight + patchLength;

            if (newLength == array.Length)
            {
                Inflate(array);
                return array;
            }
            else
            {
                var result = new int[newLength];
                Inflate(result);
                for (var i = 0; i < fromLeft; i++)
                    result[i] = array[i];
                for (var i = 0; i < fromRight; i++)
                    result[newLength - i - 1] = array[array.Length - i - 1];
                return result;
            }

            void Inflate(int[] dst)
            {
                var arrayItems = Configured.i.Get<ModificationComponentContainerItem>();
                for (var index = 0; index < patchLength; index++)
                {
                    var guid = Conversions.IntsToGuid(
                        patch[index * 4],
                        patch[index * 4 + 1],
                        patch[index * 4 + 2],
                        patch[index * 4 + 3]
                    );
                    // Each Guid is mapped back to this machine's runtime id through
                    // FindTheRuntimeIdOrMinus1.
                    dst[fromLeft + index] = arrayItems.FindTheRuntimeIdOrMinus1(guid);
                }
            }
        }

        public static async Task RepairSCsAsync(List<Blueprint> array, IRemoteArray remoteArray, int fromLeft, int fromRight)
        {
            var bytes = await remoteArray.GetSubarray(fromLeft, fromRight).ConfigureAwait(false);
            var patch = BinaryFormatHelper.FromBytes<Blueprint[]>(bytes);

            var serialiser = new BlueprintSerialiser();
            foreach (var bp in patch)
            {
                // Every received blueprint is given the first patch entry's
                // BytesTransferBlockIdsGuids before AfterReceiving processes it.
                bp.BytesTransferBlockIdsGuids = patch[0].BytesTransferBlockIdsGuids;
                serialiser.AfterReceiving(bp);
            }


            // Unlike the other repairs, this edits the list in place: it drops the Count -
            // fromLeft - fromRight middle items and inserts the received blueprints at fromLeft.
            array.RemoveRange(fromLeft, array.Count - fromLeft - fromRight);
            array.InsertRange(fromLeft, patch);
        }

        private static int Hash<T>(IList<T> array, int start, int end, bool reverse)
        {
            return Hashing.Hash(array, start, end, reverse);
        }

        private static Task<int> HashRemoteAsync(IRemoteArray array, int start, int end, bool reverse)
        {
            return array.HashAsync(start, end, reverse);
        }
    }
}

/*
 * Keeps block identities intact when a blueprint crosses the network. Before sending,
 * PrepareForSending packs a table mapping the sender's integer item numbers to block GUIDs into
 * the blueprint. After receiving, AfterReceiving unpacks that table and rewrites the blueprint's
 * item number and block ids, and those of every sub-blueprint, to the receiver's runtime ids found
 * by GUID. Each side must run its matching call around serialisation.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using Assets.Scripts.Persistence;

namespace SeltaVel.Ftd.Multiplayer.Transfers
{
    public class BlueprintSerialiser
    {
        private readonly ModificationComponentContainerItem _blocks;

        public BlueprintSerialiser()
        {
            _blocks = Configured.i.Get<ModificationComponentContainerItem>();
        }

        /// <summary>
        /// Each entry takes five ints: the key followed by the four ints of its GUID. For example,
        /// two entries give a ten-int array with the keys at index 0 and index 5.
        /// </summary>
        public static int[] CompressDictionaryIntGuid(Dictionary<int, Guid> dict)
        {
            var packed = new int[dict.Count * 5];
            var writeIndex = 0;
            foreach (var keyValuePair in dict)
            {
                var guidInts = Conversions.GuidToInts(keyValuePair.Value);
                packed[writeIndex] = keyValuePair.Key;
                guidInts.CopyTo(packed, writeIndex + 1);
                writeIndex += 5;
            }

            return packed;
        }

        /// <summary>
        /// The array length must be a multiple of five, as produced by CompressDictionaryIntGuid;
        /// if a key repeats, its last GUID wins.
        /// </summary>
        public static Dictionary<int, Guid> DecompressDictionaryIntGuid(int[] array)
        {
            var length = array.Length;
            var idToGuid = new Dictionary<int, Guid>(length / 5);
            for (var i = 0; i < length; i += 5)
                idToGuid[array[i]] = Conversions.IntsToGuid(array[i + 1], array[i + 2], array[i + 3], array[i + 4]);
            return idToGuid;
        }

        public void PrepareForSending(Blueprint blueprint)
        {
            var dict = BlueprintFileModelHelp.MakeFtdItemDictionary(blueprint);
            blueprint.BytesTransferBlockIdsGuids = CompressDictionaryIntGuid(dict);
        }

        public void AfterReceiving(Blueprint blueprint)
        {
            var packed = blueprint.BytesTransferBlockIdsGuids;
            var idToGuid = DecompressDictionaryIntGuid(packed);
            AfterReceiving(blueprint, idToGuid);
        }

        private void AfterReceiving(Blueprint blueprint, Dictionary<int, Guid> dict)
        {
            blueprint.ItemNumber = ConvertID(blueprint.ItemNumber, dict);
            var blockCount = blueprint.BlockIds.Length;
            for (var i = 0; i < blockCount; i++) blueprint.BlockIds[i] = ConvertID(blueprint.BlockIds[i], dict);
            // Sub-blueprints reuse the same table, so the one packed table on the top blueprint
            // covers the whole tree.
            foreach (var subBlueprint in blueprint.SCs) AfterReceiving(subBlueprint, dict);
        }

        /// <summary>
        /// An id with no GUID in the table, or whose GUID has no local block, is logged and
        /// returned unchanged, so that block keeps the sender's id.
        /// </summary>
        private int ConvertID(int itemNumber, Dictionary<int, Guid> dict)
        {
            if (dict.TryGetValue(itemNumber, out var guid))
            {
                var result = _blocks.FindTheRuntimeId(guid, out var found);
                if (found)
                    return result;
                AdvLogger.LogError(
                    $"Did not find the block for GUID {guid}. Will maintain the runtime ID of {itemNumber}.");
            }
            else
            {
                AdvLogger.LogError($"Did not find guid for item number {itemNumber}.");
            }

            return itemNumber;
        }
    }
}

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

        public static int[] CompressDictionaryIntGuid(Dictionary<int, Guid> dict)
        {
            var array = new int[dict.Count * 5];
            var num = 0;
            foreach (var keyValuePair in dict)
            {
                var array2 = Conversions.GuidToInts(keyValuePair.Value);
                array[num] = keyValuePair.Key;
                array2.CopyTo(array, num + 1);
                num += 5;
            }

            return array;
        }

        public static Dictionary<int, Guid> DecompressDictionaryIntGuid(int[] array)
        {
            var num = array.Length;
            var dictionary = new Dictionary<int, Guid>(num / 5);
            for (var i = 0; i < num; i += 5)
                dictionary[array[i]] = Conversions.IntsToGuid(array[i + 1], array[i + 2], array[i + 3], array[i + 4]);
            return dictionary;
        }

        public void PrepareForSending(Blueprint blueprint)
        {
            var dict = BlueprintFileModelHelp.MakeFtdItemDictionary(blueprint);
            blueprint.BytesTransferBlockIdsGuids = CompressDictionaryIntGuid(dict);
        }

        public void AfterReceiving(Blueprint blueprint)
        {
            var array = blueprint.BytesTransferBlockIdsGuids;
            var dictionary = DecompressDictionaryIntGuid(array);
            AfterReceiving(blueprint, dictionary);
        }

        private void AfterReceiving(Blueprint blueprint, Dictionary<int, Guid> dict)
        {
            blueprint.ItemNumber = ConvertID(blueprint.ItemNumber, dict);
            var num = blueprint.BlockIds.Length;
            for (var i = 0; i < num; i++) blueprint.BlockIds[i] = ConvertID(blueprint.BlockIds[i], dict);
            foreach (var blueprint2 in blueprint.SCs) AfterReceiving(blueprint2, dict);
        }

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

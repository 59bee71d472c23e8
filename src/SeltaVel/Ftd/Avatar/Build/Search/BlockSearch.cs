/*
 * Ranks inventory items against a typed query for the build search box. UpdateItems caches the
 * displayable items along with lowercase name, description and word-split name arrays that share
 * their indexes. GetResults gives each item at most one of six grades and returns the matches best
 * grade first. SelectItem sets the block to place and records it, so a blank query lists recent
 * picks newest first. The cache is built lazily on the first search and rebuilt on every language
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build.Search
{
    public static class BlockSearch
    {
        private static List<ItemDefinition> items;

        /// <summary>
        /// Parallel to items: name[i] and desc[i] are the lowercase display name and description of
        /// items[i].
        /// </summary>
        private static string[] name, desc;

        /// <summary>
        /// splitName[i] holds the non-blank words of name[i], split on any of the separator
        /// characters.
        /// </summary>
        private static string[][] splitName;

        /// <summary>
        /// Every selection in pick order, repeats included; a blank query shows it reversed.
        /// </summary>
        private static readonly List<ItemDefinition> history = new List<ItemDefinition>();

        static BlockSearch()
        {
            GameEvents.LanguageChanged.RegWithEvent(UpdateItems, false);
        }

        public static void UpdateItems()
        {
            // Items hidden from the inventory and subconstructable active blocks are never
            // searchable.
            items = Configured.i.Get<ModificationComponentContainerItem>()
                .Components.Where(t => t.DisplayOnInventory &&
                                       t.ItemType != enumItemType.subconstructableActiveBlock)
                .ToList();
            name = items.Select(x => x.DisplayName.ToString().ToLowerInvariant()).ToArray();
            desc = items.Select(x => x.Description.ToString().ToLowerInvariant()).ToArray();
            splitName = name.Select(x => x.Split(separators).Where(s => !string.IsNullOrWhiteSpace(s))
                .ToArray()).ToArray();
        }

        /// <summary>
        /// The list includes full-width punctuation, so names written with it still split into
        /// words.
        /// </summary>
        private static readonly char[] separators =
        {
            ' ', '-', ',', '.', '\t', '\n', '，', '。', '、', '!', '?', '！', '？', '\"'
        };

        public static List<ItemDefinition> GetResults(string query)
        {
            // Builds the cache if no language change has triggered UpdateItems yet.
            if (items == null) UpdateItems();
            List<ItemDefinition> result;
            if (string.IsNullOrWhiteSpace(query))
            {
                result = new List<ItemDefinition>(history.Count);
                for (var i = history.Count - 1; i >= 0; i--)
                {
                    result.Add(history[i]);
                }
            }
            else
            {
                // Key is the grade (1 best, 6 worst) and Value is the index into items.
                var grade = new List<KeyValuePair<int, int>>();
                query = query.ToLowerInvariant();
                // The query is split only on spaces, so "ss iv" gives the words "ss" and "iv" for
                // the grade 5 test.
                var words = query.Split(' ');
                for (var i = 0; i < items.Count; i++)
                {
                    // The first test that matches wins. For example, the query "ta" matches "tank"
                    // at grade 2, and a name with a later word "tank" at grade 3.
                    if (name[i] == query) grade.Add(new KeyValuePair<int, int>(1, i)); // name is identical to query   NU
                    else if (name[i].StartsWith(query))
                        grade.Add(new KeyValuePair<int, int>(2, i)); // name begins with query     "t" CaG
                    else if (words.Length == 1 && splitName[i].Any(x => x.StartsWith(query)))
                        grade.Add(new KeyValuePair<int, int>(3, i)); // multiple words, starts with     "ta" New
                    else if (name[i].Contains(query)) // name contains query
                        grade.Add(new KeyValuePair<int, int>(4, i));
                    else if (words.All(x => name[i].Contains(x)))
                        grade.Add(new KeyValuePair<int, int>(5, i)); // multiple words, not sequential "ss iv"
                    else if (desc[i].Contains(query))
                        grade.Add(new KeyValuePair<int, int>(6, i)); // description contains query
                }

                grade.Sort((a, b) => a.Key.CompareTo(b.Key));
                result = grade.Select(x => items[x.Value]).ToList();
            }

            return result;
        }

        public static void SelectItem(ItemDefinition item)
        {
            cBuild.GetSingleton().SetBlockToPlace(item);
            history.Add(item);
        }
    }
}

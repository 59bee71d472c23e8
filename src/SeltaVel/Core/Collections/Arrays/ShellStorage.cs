/*
 * Picks random blocks out of nested dictionary storage and tests the local position of the block
 * at a cell against a threshold on one axis. The position tests all treat an empty cell as
 * passing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Ftd.Constructs.Modules.All.Shell;

namespace SeltaVel.Core.Collections.Arrays
{
    public class ShellStorage : TwoDDictionaryTwoD<BlockInShell> 
    {
        /// <summary>
        /// Copies the values into a list and indexes it with Random.Next(Count), which returns 0 to
        /// Count - 1. The dictionary must not be empty, because Next(0) returns 0 and indexing an
        /// empty list throws.
        /// </summary>
        private TValue RandomValue<TKey,TValue>(IDictionary<TKey,TValue> dict)
        {
            Random r = new Random();
            List<TValue> values = dict.Values.ToList();
            int size = dict.Count;
            return values[r.Next(size)];
        }

        /// <summary>
        /// Picks a random outer entry and then a random block inside it, returning null when either
        /// level is empty. Every inner dictionary is equally likely to be picked, so a block in a
        /// small inner dictionary is more likely to be returned than one in a large inner
        /// dictionary.
        /// </summary>
        public BlockInShell RandomBlock()
        {
            if (myDictionary.Count > 0)
            {
                Dictionary<int, BlockInShell> y = RandomValue(myDictionary);
                if (y.Count > 0)
                {
                    BlockInShell x = RandomValue(y);
                    return x;
                }
            }

            return null;
        }

        public bool RightMoreThan(int x, int y, int threshold)
        {
            // For each of these tests, a null result from Read counts as true. For example, a
            // block at local x = 5 with threshold 3 passes RightMoreThan and fails RightLessThan.
            BlockInShell z = Read(x, y);
            return z == null || z.LocalPosition.x > threshold;
        }

        public bool RightLessThan(int x, int y, int threshold)
        {
            BlockInShell z = Read(x, y);
            return z == null || z.LocalPosition.x < threshold;
        }

        public bool UpMoreThan(int x, int y, int threshold)
        {
            BlockInShell z = Read(x, y);
            return z == null || z.LocalPosition.y > threshold;
        }

        public bool ForwardMoreThan(int x, int y, int threshold)
        {
            BlockInShell z = Read(x, y);
            return z == null || z.LocalPosition.z > threshold;
        }

        public bool ForwardLessThan(int x, int y, int threshold)
        {
            BlockInShell z = Read(x, y);
            return z == null || z.LocalPosition.z < threshold;
        }
    }
}

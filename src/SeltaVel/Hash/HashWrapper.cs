/*
 * Presents a list as a read-only list of per-element integer hashes, so ArrayDiff can hash and
 * compare it like any IList<int>. Subclasses supply GetHash: block ids hash through their
 * component Guid, and blueprints through ComputeHash.
 */
using System.Collections;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using UnityEngine;

namespace SeltaVel.Hash
{
    public abstract class HashWrapper<T>: IList<int>
    {
        public abstract int GetHash(T x);
        /// <summary>
        /// The wrapped list is held by reference, so the hashes and Count always reflect its
        /// current contents.
        /// </summary>
        private IList<T> _array;

        protected HashWrapper(IList<T> blockArray)
        {
            _array = blockArray;
        }

        /// <summary>
        /// Only Count and the indexer are usable; enumeration, search, copying and element edits
        /// throw NotSupportedException.
        /// </summary>
        public IEnumerator<int> GetEnumerator()
        {
            throw new System.NotSupportedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            throw new System.NotSupportedException();
        }

        public void Add(int item)
        {
            throw new System.NotSupportedException();
        }

        public void Clear()
        {
            _array.Clear();
        }

        public bool Contains(int item)
        {
            throw new System.NotSupportedException();
        }

        public void CopyTo(int[] array, int arrayIndex)
        {
            throw new System.NotSupportedException();
        }

        public bool Remove(int item)
        {
            throw new System.NotSupportedException();
        }

        public int Count => _array.Count;
        public bool IsReadOnly => true;

        public int IndexOf(int item)
        {
            throw new System.NotSupportedException();
        }

        public void Insert(int index, int item)
        {
            throw new System.NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new System.NotSupportedException();
        }

        public int this[int index] {
            // Each read computes GetHash for the element on demand; no hash is cached.
            get => GetHash(_array[index]); 
            set => throw new System.NotSupportedException();
        }
    }
    
    public class BlockIdsWrapper : HashWrapper<int>
    {
        private readonly ModificationComponentContainerItem _items;

        public BlockIdsWrapper(IList<int> blockIds) : base(blockIds)
        {
            // The component container is looked up once per wrapper and reused for every element.
            _items = Configured.i.Get<ModificationComponentContainerItem>();
        }

        public override int GetHash(int x)
        {
            // Resolves the runtime id to its component and returns the hash of that component's
            // Guid.
            return _items.FindUsingTheRuntimeId(x).ComponentId.Guid.GetHashCode();
        }
    }

    public class BlueprintArrayWrapper : HashWrapper<Blueprint>
    {
        public BlueprintArrayWrapper(IList<Blueprint> blockArray): base(blockArray){}

        public override int GetHash(Blueprint x)
        {
            return x.ComputeHash();
        }
    }
}

/*
 * Keeps a growable, unordered array of fog-of-war viewer units. Add appends at the end and returns
 * the slot index, growing the array by the page size when it is full. Removing a unit moves the
 * last unit into the freed slot, so order is not kept and the last unit's index changes after any
 * earlier slot is removed.
 */
using System;

namespace SeltaVel.Ftd.Planets.Instances.Fow
{
	/// <summary>
	/// Class used for tracking objects that are producing FoW
	/// </summary>
    public class GameObjectBag
    {
        private readonly int _newPageSize;
        private I_FoWPlayerUnit[] _objects;
        private short _numObjects;

        public GameObjectBag(int initialSize = 256, int newPageSize = 256)
        {
            _newPageSize = newPageSize;
            _objects = new I_FoWPlayerUnit[initialSize];
            _numObjects = 0;
        }

        public void Resize(int newSize)
        {
            if (_objects.Length == newSize)
                return;
            // The array never shrinks below the live count, so Resize cannot drop units; for
            // example, with 10 units in 256 slots, Resize(4) resizes to 10.
            if (newSize < _numObjects)
            {
                newSize = _numObjects;
            }
           
            Array.Resize(ref _objects, newSize);
        }

        public short Add(I_FoWPlayerUnit gobj)
        {
            if (_numObjects == _objects.Length)
            {
                Resize(_objects.Length + _newPageSize);
            }
            // The returned index stays valid only until a removal moves the last unit into a freed
            // slot.
            var ndx = _numObjects;
            _numObjects++;
            
            _objects[ndx] = gobj;
            return ndx;
        }

        public void RemoveAt(int index)
        {
            // The index must be below Count, and only slots below Count are read by Remove.
            int lastIndex = _numObjects - 1;
            if (index == lastIndex)
            {
                _objects[index] = null;
            }
            else
            {
                _objects[index] = _objects[lastIndex];
            }
            _numObjects--;

        }

        public I_FoWPlayerUnit GetAt(int index)
        {
            return _objects[index];
        }

        public int Count
        {
            get { return _numObjects; }
        }

        public void Remove(I_FoWPlayerUnit viewer)
        {
            // A linear search by reference equality removes only the first match and ignores a
            // viewer that is absent.
            for (int i = 0; i < _numObjects; i++)
            {
                if (_objects[i]!=viewer)
                {
                    continue;
                }
                RemoveAt(i);
                return;
            }
        }
    }
}

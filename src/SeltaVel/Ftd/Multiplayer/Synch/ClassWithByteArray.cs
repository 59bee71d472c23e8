/*
 * Provides a fixed-size byte buffer that subclasses fill and then read back, along with change
 * detection for what they send. A subclass calls ResetArray, appends bytes with WriteIn, then
 * takes the written prefix with GetData, usually to send it as one packet. GetHash folds several
 * ints into one value. NeedsToSend compares that value with the last hash stored for an id, so
 * unchanged entries can be left out of the packet.
 */
using System;
using System.Collections.Generic;

namespace SeltaVel.Ftd.Multiplayer.Synch
{
    public abstract class ClassWithByteArray
    {
		private readonly int _sizeOfData;

		/// <summary>
		/// Count of bytes written since the last ResetArray; it is also the position of the next
		/// write.
		/// </summary>
		private int _nextIndex = 0;
		private readonly byte[] _bytes;

		/// <summary>
		/// Last hash seen for each id; it lasts as long as the object, and ResetArray does not
		/// clear it.
		/// </summary>
		private Dictionary<int, int> _lastValuesSent = new Dictionary<int, int>();

		protected ClassWithByteArray(int sizeOfData)
		{
			_sizeOfData = sizeOfData;
			_bytes = new byte[sizeOfData];
		}

		protected void WriteIn(byte[] bytes)
	    {
		    // A chunk whose start lies at or past the capacity is dropped without an error.
		    if (_nextIndex < _sizeOfData)
		    {
			    for (int i = 0; i < bytes.Length; i++)
			    {
				    _bytes[_nextIndex++] = bytes[i];
			    }
		    }
	    }

	    protected void ResetArray()
	    {
		    // Old bytes stay in the array; only the index moves back, and GetData never reads past
		    // it.
		    _nextIndex = 0;
	    }

	    protected bool GetData(out byte[] data)
	    {
		    if (_nextIndex > 0)
		    {
				// Copies just the written prefix; for example, after three 4-byte writes, data is
				// 12 bytes long.
				data = new byte[_nextIndex];

			    Array.Copy(_bytes, data, _nextIndex);

			    return true;
			}
		    else
		    {
			    // If nothing was written, the result is an empty array and false, which callers
			    // use to skip sending.
			    data = new byte[0];

			    return false;
		    }
	    }

		/// <summary>
		/// Each step computes hash*397 xor the next value, so GetHash(2, 3) gives 794 ^ 3 = 793;
		/// int multiplication wraps in the default unchecked context.
		/// </summary>
		protected int GetHash(int i, int i1, int i2, int i3, int i4, int i5)
	    {
		    var hash = i;

		    hash = (hash*397) ^ i1;
		    hash = (hash*397) ^ i2;
		    hash = (hash*397) ^ i3;
		    hash = (hash*397) ^ i4;
		    hash = (hash*397) ^ i5;

			return hash;
	    }
	    protected int GetHash(int i, int i1, int i2, int i3)
	    {
		    var hash = i;

		    hash = (hash*397) ^ i1;
		    hash = (hash*397) ^ i2;
		    hash = (hash*397) ^ i3;

		    return hash;
	    }
		protected int GetHash(int i, int i1)
	    {
		    var hash = i;

		    hash = (hash*397) ^ i1;

		    return hash;
		}


		/// <summary>
		/// Returns true the first time an id is seen or when its hash differs from the stored one,
		/// and stores the new hash in both cases; returns false only for an unchanged hash. Once it
		/// has returned true, the hash counts as sent, whatever the caller then writes.
		/// </summary>
		protected bool NeedsToSend(int id, int hash)
	    {
		    int value;
		    if (_lastValuesSent.TryGetValue(id, out value))
		    {
			    if (value != hash)
			    {
					_lastValuesSent[id] = hash;

					return true;
			    }

			    return false;
		    }
		    else
		    {
			    _lastValuesSent[id] = hash;
			    return true;
		    }
	    }

		

    }
}

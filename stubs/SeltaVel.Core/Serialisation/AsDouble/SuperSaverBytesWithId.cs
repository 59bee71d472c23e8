// Replacement for the framework's SuperSaverBytesWithId (an object's saved values as numbered byte entries, stored under the object's id), written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Serialisation.AsDouble
{
	/// <summary>
	/// Values are written as entries: a key and some bytes. In a buffer the saver is stored as
	/// [id: 8 bytes][entry count: 4 bytes] then for each entry [key: 4 bytes][length: 4 bytes][bytes].
	/// </summary>
	public class SuperSaverBytesWithId
	{
		readonly SortedDictionary<uint, byte[]> _entries = new SortedDictionary<uint, byte[]>();

		public SuperSaverBytesWithId()
			: this(true)
		{
		}

		/// <summary>True for a saver that is being written, false for one being read from.</summary>
		public SuperSaverBytesWithId(bool writing)
		{
			Writing = writing;
		}

		public bool Writing { get; }

		/// <summary>The id read by the last Deserialise.</summary>
		public ulong Id { get; private set; }

		public bool AnythingWritten => _entries.Count > 0;

		public void Write(uint key, byte[] value)
		{
			_entries[key] = value;
		}

		public bool TryRead(uint key, out byte[] value)
		{
			return _entries.TryGetValue(key, out value);
		}

		/// <summary>
		/// Writes the entries under the given id into the buffer at the position, moving the position on.
		/// Every format version is written in the one layout that Deserialise reads.
		/// </summary>
		public void Serialise(byte[] buffer, ref uint position, ulong id, byte version = 2)
		{
			WriteBytes(buffer, ref position, BitConverter.GetBytes(id));
			WriteBytes(buffer, ref position, BitConverter.GetBytes(_entries.Count));
			foreach (KeyValuePair<uint, byte[]> entry in _entries)
			{
				WriteBytes(buffer, ref position, BitConverter.GetBytes(entry.Key));
				WriteBytes(buffer, ref position, BitConverter.GetBytes(entry.Value.Length));
				WriteBytes(buffer, ref position, entry.Value);
			}
		}

		/// <summary>The saver as a new array exactly as long as Serialise needs, for Deserialise to read back.</summary>
		public byte[] ToBytes(ulong id = 0)
		{
			int length = 12;
			foreach (KeyValuePair<uint, byte[]> entry in _entries)
			{
				length += 8 + entry.Value.Length;
			}
			byte[] bytes = new byte[length];
			uint position = 0;
			Serialise(bytes, ref position, id);
			return bytes;
		}

		/// <summary>Reads a saver written by Serialise from the position, moving the position on, and gives its id.</summary>
		public ulong Deserialise(byte[] data, ref uint position, byte version = 2)
		{
			_entries.Clear();
			Id = BitConverter.ToUInt64(data, (int)position);
			position += 8;
			int count = BitConverter.ToInt32(data, (int)position);
			position += 4;
			for (int i = 0; i < count; i++)
			{
				uint key = BitConverter.ToUInt32(data, (int)position);
				position += 4;
				int length = BitConverter.ToInt32(data, (int)position);
				position += 4;
				byte[] value = new byte[length];
				Array.Copy(data, position, value, 0, length);
				position += (uint)length;
				_entries[key] = value;
			}
			return Id;
		}

		static void WriteBytes(byte[] buffer, ref uint position, byte[] bytes)
		{
			Array.Copy(bytes, 0, buffer, position, bytes.Length);
			position += (uint)bytes.Length;
		}
	}
}

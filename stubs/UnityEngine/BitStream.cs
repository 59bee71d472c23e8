// Stand-in for the engine's BitStream, written from its callers: the values a NetworkView writes, in order, for reading back.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class BitStream
	{
		private readonly List<object> m_Values = new List<object>();
		private int m_ReadAt;

		public BitStream()
		{
			isWriting = true;
		}

		internal BitStream(bool writing)
		{
			isWriting = writing;
		}

		public bool isWriting { get; internal set; }

		public bool isReading
		{
			get { return !isWriting; }
		}

		// Turns a written stream into one to read from the start.
		internal void BeginReading()
		{
			isWriting = false;
			m_ReadAt = 0;
		}

		private void Serialize<T>(ref T value)
		{
			if (isWriting)
			{
				m_Values.Add(value);
			}
			else if (m_ReadAt < m_Values.Count && m_Values[m_ReadAt] is T)
			{
				value = (T)m_Values[m_ReadAt++];
			}
		}

		public void Serialize(ref bool value) { Serialize<bool>(ref value); }
		public void Serialize(ref char value) { Serialize<char>(ref value); }
		public void Serialize(ref short value) { Serialize<short>(ref value); }
		public void Serialize(ref int value) { Serialize<int>(ref value); }
		public void Serialize(ref float value) { Serialize<float>(ref value); }
		public void Serialize(ref float value, float maxDelta) { Serialize<float>(ref value); }
		public void Serialize(ref Quaternion value) { Serialize<Quaternion>(ref value); }
		public void Serialize(ref Quaternion value, float maxDelta) { Serialize<Quaternion>(ref value); }
		public void Serialize(ref Vector3 value) { Serialize<Vector3>(ref value); }
		public void Serialize(ref Vector3 value, float maxDelta) { Serialize<Vector3>(ref value); }
		public void Serialize(ref NetworkPlayer value) { Serialize<NetworkPlayer>(ref value); }
		public void Serialize(ref NetworkViewID value) { Serialize<NetworkViewID>(ref value); }
	}
}

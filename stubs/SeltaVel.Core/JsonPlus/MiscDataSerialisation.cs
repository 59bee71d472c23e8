// Replacement for the framework's MiscDataSerialisation (named pieces of data kept as JSON inside a save), written from its callers.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SeltaVel.Core.JsonPlus
{
	[JsonObject(MemberSerialization.OptIn)]
	public class MiscDataSerialisation
	{
		[JsonProperty]
		public Dictionary<string, string> Data { get; set; } = new Dictionary<string, string>();

		public bool IsEmpty => Data.Count == 0;

		/// <summary>Stores a value under a key, as JSON.</summary>
		public void DumpInfo(string key, object value)
		{
			Data[key] = JsonConvert.SerializeObject(value);
		}

		/// <summary>Reads back a value stored under a key. False when there is none.</summary>
		public bool GetInfo<T>(string key, out T value)
		{
			if (Data.TryGetValue(key, out string json))
			{
				value = JsonConvert.DeserializeObject<T>(json);
				return true;
			}
			value = default(T);
			return false;
		}

		public MiscDataSerialisation DeepCopy()
		{
			return new MiscDataSerialisation { Data = new Dictionary<string, string>(Data) };
		}
	}
}

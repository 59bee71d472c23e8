// Replacement for the framework's Packet (named values saved together, each stored as JSON through Newtonsoft.Json), written from its callers.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SeltaVel.Core.Serialisation
{
	public class Packet
	{
		static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

		/// <summary>The stored values, by name, as JSON.</summary>
		public Dictionary<string, string> Values { get; set; } = new Dictionary<string, string>();

		public void Set<T>(string key, T value)
		{
			Values[key] = JsonConvert.SerializeObject(value, typeof(T), Settings);
		}

		/// <summary>The stored value, or the default when it is missing or cannot be read.</summary>
		public T Get<T>(string key, T defaultValue)
		{
			return Get<T>(key, cause => defaultValue);
		}

		/// <summary>The stored value; when it is missing or cannot be read, what onFailure gives for the cause.</summary>
		public T Get<T>(string key, Func<string, T> onFailure)
		{
			string json;
			if (!Values.TryGetValue(key, out json))
			{
				return onFailure("no value named " + key);
			}
			try
			{
				return JsonConvert.DeserializeObject<T>(json, Settings);
			}
			catch (JsonException e)
			{
				return onFailure(e.Message);
			}
		}
	}
}

// Replacement for the framework's BinaryFormatHelper (objects to bytes and back, for sending and copying), written from its callers. The bytes are UTF-8 JSON written by Newtonsoft.Json with type names and the project's converters (JsonConverters), so any object round-trips.
using System.Text;
using Newtonsoft.Json;
using SeltaVel.Core.JsonPlus.Converters;

namespace SeltaVel.Core.Serialisation.BinaryFormatting
{
	public static class BinaryFormatHelper
	{
		static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			TypeNameHandling = TypeNameHandling.Auto,
			PreserveReferencesHandling = PreserveReferencesHandling.Objects,
			ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
			Converters = JsonConverters.Converters
		};

		public static byte[] ToBytes(object value)
		{
			return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, typeof(object), Settings));
		}

		public static T FromBytes<T>(byte[] bytes)
		{
			return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(bytes), Settings);
		}
	}
}

// Replacement for the framework's base of its JSON converters for small float structs (written as an object of named floats), written from its callers.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SeltaVel.Core.JsonPlus.Converters
{
	public abstract class FloatComponentsConverter<T> : JsonConverter<T>
	{
		/// <summary>The names of the floats, in order.</summary>
		protected abstract string[] Names { get; }

		protected abstract float[] ToComponents(T value);

		protected abstract T FromComponents(float[] components);

		public override void WriteJson(JsonWriter writer, T value, JsonSerializer serializer)
		{
			float[] components = ToComponents(value);
			writer.WriteStartObject();
			for (int i = 0; i < Names.Length; i++)
			{
				writer.WritePropertyName(Names[i]);
				writer.WriteValue(components[i]);
			}
			writer.WriteEndObject();
		}

		public override T ReadJson(JsonReader reader, Type objectType, T existingValue, bool hasExistingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
			{
				return existingValue;
			}
			JObject obj = JObject.Load(reader);
			float[] components = hasExistingValue ? ToComponents(existingValue) : new float[Names.Length];
			for (int i = 0; i < Names.Length; i++)
			{
				JToken token;
				if (obj.TryGetValue(Names[i], StringComparison.OrdinalIgnoreCase, out token))
				{
					components[i] = token.Value<float>();
				}
			}
			return FromComponents(components);
		}
	}
}

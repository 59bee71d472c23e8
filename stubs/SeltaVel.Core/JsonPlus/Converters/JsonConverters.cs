// Replacement for the framework's JsonConverters (the converters every JSON read and write of the game uses), written from its callers.
using Newtonsoft.Json;

namespace SeltaVel.Core.JsonPlus.Converters
{
	public static class JsonConverters
	{
		/// <summary>Converters for the engine's value types, whose computed properties (such as normalized) must not be written.</summary>
		public static readonly JsonConverter[] Converters = { new Vector2Converter(), new Vector3Converter(), new QuaternionConverter(), new ColorConverter() };
	}
}

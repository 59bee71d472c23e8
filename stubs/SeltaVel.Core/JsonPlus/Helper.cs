// Replacement for the framework's JSON Helper (reads and writes objects as JSON text or files through Newtonsoft.Json), written from its callers.
using System.IO;
using Newtonsoft.Json;
using SeltaVel.Core.JsonPlus.Converters;

namespace SeltaVel.Core.JsonPlus
{
	public static class Helper
	{
		/// <summary>Whether saves are to be written for people to read (in a stable order).</summary>
		public static bool ReadableJson { get; set; }

		static JsonSerializerSettings Settings(TypeNameHandling typeNameHandling, PreserveReferencesHandling preserveReferences, DefaultValueHandling defaultValues, ReferenceLoopHandling referenceLoops, JsonConverter[] converters)
		{
			JsonSerializerSettings settings = new JsonSerializerSettings
			{
				TypeNameHandling = typeNameHandling,
				PreserveReferencesHandling = preserveReferences,
				DefaultValueHandling = defaultValues,
				ReferenceLoopHandling = referenceLoops
			};
			foreach (JsonConverter converter in JsonConverters.Converters)
			{
				settings.Converters.Add(converter);
			}
			if (converters != null)
			{
				foreach (JsonConverter converter in converters)
				{
					settings.Converters.Add(converter);
				}
			}
			return settings;
		}

		/// <summary>The object read from the JSON file at the path.</summary>
		public static T Convert<T>(string path, TypeNameHandling typeNameHandling, PreserveReferencesHandling preserveReferences = PreserveReferencesHandling.None, JsonConverter[] converters = null)
		{
			return ConvertJsonText<T>(File.ReadAllText(path), typeNameHandling, preserveReferences, converters);
		}

		/// <summary>The object read from the JSON text.</summary>
		public static T ConvertJsonText<T>(string json, TypeNameHandling typeNameHandling, PreserveReferencesHandling preserveReferences = PreserveReferencesHandling.None, JsonConverter[] converters = null)
		{
			return JsonConvert.DeserializeObject<T>(json, Settings(typeNameHandling, preserveReferences, DefaultValueHandling.Include, ReferenceLoopHandling.Error, converters));
		}

		/// <summary>The object as JSON text.</summary>
		public static string Write(object obj, TypeNameHandling typeNameHandling, Formatting formatting, PreserveReferencesHandling preserveReferences = PreserveReferencesHandling.None, DefaultValueHandling defaultValues = DefaultValueHandling.Include, ReferenceLoopHandling referenceLoops = ReferenceLoopHandling.Error)
		{
			return JsonConvert.SerializeObject(obj, formatting, Settings(typeNameHandling, preserveReferences, defaultValues, referenceLoops, null));
		}

		/// <summary>Writes the object as JSON to the file at the path (its folder is made when missing).</summary>
		public static void Write(string path, object obj, TypeNameHandling typeNameHandling, Formatting formatting, PreserveReferencesHandling preserveReferences = PreserveReferencesHandling.None, DefaultValueHandling defaultValues = DefaultValueHandling.Include)
		{
			string folder = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(folder))
			{
				Directory.CreateDirectory(folder);
			}
			File.WriteAllText(path, Write(obj, typeNameHandling, formatting, preserveReferences, defaultValues));
		}
	}
}

// Replacement for the framework's FakeFileSource (a file that is not on disk: its data is kept in memory), written from its callers.
using System;
using Newtonsoft.Json;
using SeltaVel.Core.JsonPlus.Converters;

namespace SeltaVel.Core.FilesAndFolders
{
	/// <summary>A file source with no file behind it: what is saved is kept as JSON text in memory and loaded back from there.</summary>
	public class FakeFileSource : IFileSource
	{
		string _json;
		DateTime _modifiedTime = DateTime.MinValue;

		public bool Exists => _json != null;

		public string FileName => "";

		public string FilePath => null;

		public DateTime ModifiedTime => _modifiedTime;

		public bool Fake => true;

		public int GetAlternativeSourceId()
		{
			return -1;
		}

		public bool Delete()
		{
			if (_json == null)
			{
				return false;
			}
			_json = null;
			return true;
		}

		public void Refresh()
		{
		}

		public T LoadData<T>(PreserveReferencesHandling referencesHandling = PreserveReferencesHandling.None) where T : class
		{
			if (_json == null)
			{
				return null;
			}
			JsonSerializerSettings settings = new JsonSerializerSettings
			{
				PreserveReferencesHandling = referencesHandling,
				TypeNameHandling = TypeNameHandling.Auto,
				Converters = JsonConverters.Converters
			};
			return JsonConvert.DeserializeObject<T>(_json, settings);
		}

		public bool SaveData<T>(T model, Formatting eFormatting = Formatting.None, PreserveReferencesHandling referencesHandling = PreserveReferencesHandling.None)
		{
			JsonSerializerSettings settings = new JsonSerializerSettings
			{
				PreserveReferencesHandling = referencesHandling,
				TypeNameHandling = TypeNameHandling.Auto,
				Converters = JsonConverters.Converters
			};
			_json = JsonConvert.SerializeObject(model, eFormatting, settings);
			_modifiedTime = DateTime.Now;
			return true;
		}

		public bool EnsureExists()
		{
			return true;
		}
	}
}

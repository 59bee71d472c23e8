// Replacement for the framework's UsageCheckerJson, written from its callers.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace SeltaVel.Localisation.Runtime.Usage
{
	/// <summary>
	/// Once registered, records every localisation key looked up (file, key and English text) and
	/// writes them to LocalisationUsage.json in the working folder whenever a new one appears.
	/// </summary>
	public class UsageCheckerJson
	{
		private readonly object _lock = new object();
		private readonly SortedDictionary<string, SortedDictionary<string, string>> _used = new SortedDictionary<string, SortedDictionary<string, string>>();

		public string OutputPath { get; set; } = "LocalisationUsage.json";

		public void Register()
		{
			Loc.KeyUsed += Record;
		}

		private void Record(string fileName, string key, string english)
		{
			if (fileName == null || key == null)
			{
				return;
			}
			lock (_lock)
			{
				SortedDictionary<string, string> keys;
				if (!_used.TryGetValue(fileName, out keys))
				{
					keys = new SortedDictionary<string, string>();
					_used.Add(fileName, keys);
				}
				if (keys.ContainsKey(key))
				{
					return;
				}
				keys.Add(key, english);
				File.WriteAllText(OutputPath, JsonConvert.SerializeObject(_used, Formatting.Indented));
			}
		}
	}
}

// Replacement for the framework's BuildVersion (a JSON log of the builds made of each version, giving a version's build number), written from its callers.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace SeltaVel.Core.ChangeControl
{
	public class BuildVersion<TVersion> where TVersion : V
	{
		/// <summary>One build: the version it was of and its number.</summary>
		public class Entry
		{
			public TVersion Version { get; set; }

			public int Build { get; set; }
		}

		readonly string _path;

		public BuildVersion(string path)
		{
			_path = path;
		}

		/// <summary>The builds in the log (none when the file is missing).</summary>
		List<Entry> Read()
		{
			if (!File.Exists(_path))
			{
				return new List<Entry>();
			}
			return JsonConvert.DeserializeObject<List<Entry>>(File.ReadAllText(_path)) ?? new List<Entry>();
		}

		/// <summary>The latest build number logged for the version (its build number ignored); 0 when there is none.</summary>
		public int GetBuildForVersion(TVersion version)
		{
			List<Entry> builds = Read().Where(entry => entry.Version != null && SameRelease(entry.Version, version)).ToList();
			return builds.Count == 0 ? 0 : builds.Max(entry => entry.Build);
		}

		/// <summary>Logs a new build of the version, numbered one above every build logged so far, and gives its number.</summary>
		public int NewBuildMade(TVersion version)
		{
			List<Entry> builds = Read();
			int build = builds.Count == 0 ? 1 : builds.Max(entry => entry.Build) + 1;
			builds.Add(new Entry { Version = version, Build = build });
			File.WriteAllText(_path, JsonConvert.SerializeObject(builds, Formatting.Indented));
			return build;
		}

		static bool SameRelease(V a, V b)
		{
			return a.Major == b.Major && a.Minor == b.Minor && a.Sub == b.Sub;
		}
	}
}

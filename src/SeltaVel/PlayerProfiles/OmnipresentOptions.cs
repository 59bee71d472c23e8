using System;
using System.Collections.Generic;
using SeltaVel.Core.ChangeControl;
using SeltaVel.Localisation;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Options kept for the whole installation rather than for one player profile: the language, the
	/// profile to start with, the user's id, the version whose update notices were last shown and the
	/// maps already generated.
	/// </summary>
	public class OmnipresentOptions
	{
		public Language Language = Language.English;

		public string DefaultProfile = "";

		public string UniqueUserId = "";

		/// <summary>
		/// Major, minor, sub and build number of the version whose notices were last shown; empty
		/// until notices were shown once.
		/// </summary>
		public int[] NoticesVersion = new int[0];

		/// <summary>
		/// Planet guid to the planet version whose map has been generated.
		/// </summary>
		public Dictionary<string, string> GeneratedMaps = new Dictionary<string, string>();

		/// <summary>
		/// True when no update notices were ever noted, i.e. the game never started to the end before.
		/// </summary>
		public bool IsPlayerBrandNew()
		{
			return NoticesVersion == null || NoticesVersion.Length < 4;
		}

		/// <summary>
		/// True when the version whose notices were last noted is older than the one given.
		/// </summary>
		public bool IsThisVersionNew(V version)
		{
			if (IsPlayerBrandNew())
			{
				return true;
			}
			V noted = new V(NoticesVersion[0], NoticesVersion[1], NoticesVersion[2], NoticesVersion[3]);
			return noted.CompareTo(version) < 0;
		}

		public void NoteNoticesVersion(V version)
		{
			NoticesVersion = new int[] { version.Major, version.Minor, version.Sub, version.Build };
		}

		public bool IsThisMapDefinitelyLoaded(string planetGuid, string planetVersion)
		{
			string version;
			return planetGuid != null && GeneratedMaps.TryGetValue(planetGuid, out version) && version == planetVersion;
		}

		public void NoteMapGenerated(string planetGuid, string planetVersion)
		{
			if (planetGuid != null)
			{
				GeneratedMaps[planetGuid] = planetVersion;
			}
		}
	}
}

/*
 * Describes a planet file: identity, display texts, options and default position. Identity is a
 * pair of GUID strings, with one for the planet and one for its version. Both are freshly
 * generated on construction and compared together to decide equality and whether this header
 * belongs to the loaded planet.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using Newtonsoft.Json;

namespace SeltaVel.FromTheDepths.Planets
{
	public class PlanetHeader
	{
		public static ILocFile _locFile;

		static PlanetHeader()
		{
			PlanetHeader._locFile = Loc.GetFile("Persistence_PlanetHeader");
		}

		/// <summary>
		/// Both identifiers must match. A new version identifier therefore makes the same planet
		/// unequal.
		/// </summary>
		public bool IsEqual(PlanetHeader header)
		{
			return this.PlanetIdentifier == header.PlanetIdentifier && this.VersionIdentifier == header.VersionIdentifier;
		}

		public string PlanetIdentifier { get; set; }

		public string VersionIdentifier { get; set; }

		public FileModelVersion FileModelVersion { get; set; }

		public LocalStringScraped Name { get; set; } = new LocalStringScraped("");

		public LocalStringScraped Summary { get; set; } = new LocalStringScraped("");

		public LocalStringScraped CampaignMainMenuPanelText { get; set; } = new LocalStringScraped("Campaign menu panel text");

		public LocalStringScraped StoryMissionMainMenuPanelText { get; set; } = new LocalStringScraped("Story mission panel text");

		public LocalStringScraped DesignerMainMenuPanelText { get; set; } = new LocalStringScraped("Designer menu panel text");

		public bool AllowAdventures { get; set; } = true;

		public bool AllowStories { get; set; } = true;

		/// <summary>
		/// Empty string by default.
		/// </summary>
		public string SavesMustBeAtOrAboveThisVersion { get; set; } = "";

		public Vector3d DefaultWorldPosition { get; set; }

		public string SongHashTags { get; set; } = "";

		public string MainMenuSongHashTags { get; set; } = "#menu[100]";

		public PlanetHeader()
		{
			this.FileModelVersion = FileModelVersion.Current;
			this.PlanetIdentifier = Guid.NewGuid().ToString();
			this.VersionIdentifier = Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Keeps the stored x and z but sets y to the current world water level. If reading the
		/// water level throws, for example with no world specification loaded, y becomes 0.
		/// </summary>
		public Vector3d GetDefaultWorldPosition()
		{
			Vector3d defaultWorldPosition = this.DefaultWorldPosition;
			try
			{
				defaultWorldPosition.y = (double)WorldSpecification.i.Physics.WaterLevel;
			}
			catch
			{
				defaultWorldPosition.y = 0.0;
			}
			return defaultWorldPosition;
		}

		public void GenerateNewPlanetIdentifier()
		{
			this.PlanetIdentifier = Guid.NewGuid().ToString();
		}

		public void GenerateNewVersionIdentifier()
		{
			this.VersionIdentifier = Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Excluded from JSON, because it depends on the planet currently loaded.
		/// </summary>
		[JsonIgnore]
		public bool IsInUse
		{
			get
			{
				// False when no planet or planet file is loaded.
				if (Planet.i == null || Planet.i.File == null)
				{
					return false;
				}
				PlanetHeader header = Planet.i.File.Header;
				return header.PlanetIdentifier == this.PlanetIdentifier && header.VersionIdentifier == this.VersionIdentifier;
			}
		}
	}
}

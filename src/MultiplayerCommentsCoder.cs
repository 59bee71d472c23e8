/*
 * Packs a session's descriptive values (comment, names, planet and map identifiers, water type and
 * proxy endpoint) into one delimited string, and splits such a string back into pieces. The
 * constructor captures every value. UpdateInstance and UpdateProxy can replace the map and proxy
 * values before CreateComments is called. CreateComments emits all eleven values in a fixed order
 * through MergeStrings.
 */
using System;
using System.Xml.Serialization;
using SeltaVel.Core.Types;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Modding;
using Newtonsoft.Json;

	public class MultiplayerCommentsCoder
	{
		[NonSerialized] public static string STRING_SEPARATOR = "@|$|@";
		[NonSerialized] public static string STRING_SEPARATOR_REGEX = "@\\|\\$\\|@";

		private string _proxyIp;
		private int _proxyPort;
		private string _proxyGuid;
		
		public string Comment { get;}
		public string DisplayName { get;}
		public string PlanetName { get; }
		public string PlanetGuid { get; }
		public string PlanetVersionGuid { get; }
		public string MapName { get; set; }
		public int MapId { get; set; }
		public int WaterType { get; }

		public MultiplayerCommentsCoder(string comment, string displayName, string planetName, string planetGuid, string planetVersionGuid, string mapName, int mapId, int waterType,
			string proxyIp, int proxyPort, string proxyGuid)
		{
			_proxyIp = proxyIp;
			_proxyPort = proxyPort;
			_proxyGuid = proxyGuid;
			
			Comment = comment;
			DisplayName = displayName;
			PlanetName = planetName;
			PlanetGuid = planetGuid;
			PlanetVersionGuid = planetVersionGuid;
			MapName = mapName;
			MapId = mapId;
			WaterType = waterType;
		}

		/// <summary>
		/// Overwrites only the map name and id from the header; the planet values set in the
		/// constructor are kept.
		/// </summary>
		public void UpdateInstance(InstanceHeader header)
		{
			MapName = header.Name.ToString();
			MapId = header.Id.Id;
		}

		/// <summary>
		/// Position is the only thing that identifies a value in the merged string. After
		/// UnmergeStrings, index 5 is MapName, 6 is MapId and 10 is the proxy GUID, so reordering
		/// this array changes what every reader gets.
		/// </summary>
		public string CreateComments()
		{
			return MergeStrings(new string[] {
				Comment,
				DisplayName,
				PlanetName,
				PlanetGuid,
				PlanetVersionGuid,
				MapName,
				MapId.ToString(),
				WaterType.ToString(),
				_proxyIp,
				_proxyPort.ToString(),
				_proxyGuid
			});
		}

		/// <summary>
		/// Each element is written back into the caller's array as it goes. The separator is
		/// appended after every element, including the last: a, b, c become aSbScS, where S is
		/// STRING_SEPARATOR. A null element throws on Replace.
		/// </summary>
		public static string MergeStrings(string[] ss)
		{
			var merged = string.Empty;
			var l = ss.Length;
			for (var i = 0; i < l; i++)
			{
				ss[i] = ss[i].Replace(STRING_SEPARATOR_REGEX, " ");
				merged += ss[i];
				merged += STRING_SEPARATOR;
			}
			return merged;
		}

		public static string[] UnmergeStrings(string s)
		{
			// MergeStrings leaves a trailing separator, and StringSplitOptions.None keeps empty
			// pieces. Splitting its eleven-value output therefore yields twelve entries with an
			// empty last one, and empty values in between keep their positions.
			return s.Split(new string[] {STRING_SEPARATOR}, StringSplitOptions.None);
		}

		public void UpdateProxy(string proxyIp, int proxyPort, string proxyGuid)
		{
			_proxyIp = proxyIp;
			_proxyPort = proxyPort;
			_proxyGuid = proxyGuid;
		}
	}

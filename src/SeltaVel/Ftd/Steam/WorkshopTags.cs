/*
 * Holds the allowed Workshop tag lists for blueprints, planets and mods, and the type tag that
 * marks each kind. IdentifyWorkshopType reads an item's comma-separated tags to decide its kind.
 * The Sanitise methods rewrite a tag list in place so that its first entry is the type tag and the
 * rest come from the matching allowed list.
 */
using System.Collections.Generic;
using System.Linq;
using Steamworks;

namespace SeltaVel.Ftd.Steam;

public class WorkshopTags
{
	public static readonly List<string> AvailableBlueprintTags = new List<string> { "Advanced Cannon", "AI", "Airplane", "Airship", "Anti-Air", "Anti-Space", "Anti-Surface", "Bomber", "Cargo", "Cheaty", "CRAM", "End-game", "Faction", "Fighter", "Fortress", "Helicopter", "Historical", "Land", "Large", "Laser", "Long-range", "Lua", "Medium", "Melee", "Missile", "Nuclear", "Production", "Propeller", "Refining", "Replica", "Requires Mods", "Ship", "Short-range", "Simple Weapons", "Small", "Spaceship", "Starter", "Submarine", "Structure", "Torpedo", "Transport", "Thrustercraft" };

	public static readonly List<string> AvailablePlanetTags = new List<string> { "Small", "Medium", "Large", "Campaign", "Missions", "Requires Mods", "Earth", "Historical" };

	public static readonly List<string> AvailableModTags = new List<string> { "Audio", "Blocks", "Character Items", "Materials", "Meshes", "Objects", "Plugin", "Prefabs", "Textures", "Utility", "Weapons" };

	public static readonly string BlueprintTag = "#blueprint";

	public static readonly string PlanetTag = "#planet";

	public static readonly string ModTag = "#mod";

	public static enumWorkshopType IdentifyWorkshopType(SteamUGCRequestUGCDetailsResult_t pCallback)
	{
		// Split does no trimming, so " #mod" with a leading space would not match. Planet wins
		// over mod, and mod wins over blueprint; an item with none of the three counts as a
		// blueprint.
		List<string> list = pCallback.m_details.m_rgchTags.Split(',').ToList();
		if (list.Contains(PlanetTag))
		{
			return enumWorkshopType.PLANET;
		}
		if (list.Contains(ModTag))
		{
			return enumWorkshopType.MOD;
		}
		if (list.Contains(BlueprintTag))
		{
			return enumWorkshopType.BLUEPRINT;
		}
		return enumWorkshopType.BLUEPRINT;
	}

	public static void SanitiseTagsListForBlueprints(ref List<string> list)
	{
		InternalSanitise(ref list, BlueprintTag, AvailableBlueprintTags);
	}

	public static void SanitiseTagsListForPlanets(ref List<string> list)
	{
		InternalSanitise(ref list, PlanetTag, AvailablePlanetTags);
	}

	public static void SanitiseTagsListForMods(ref List<string> list)
	{
		InternalSanitise(ref list, ModTag, AvailableModTags);
	}

	/// <summary>
	/// Example for blueprints: ["Ship", "Bogus", "#blueprint"] gets "#blueprint" inserted at index
	/// 0. Then "Bogus" and the later "#blueprint" are removed because neither is in the allowed
	/// list, leaving ["#blueprint", "Ship"].
	/// </summary>
	private static void InternalSanitise(ref List<string> list, string keyword, List<string> acceptableTags)
	{
		if (list == null)
		{
			list = new List<string>();
		}
		if (list.Count == 0)
		{
			list.Add(keyword);
		}
		if (list[0] != keyword)
		{
			list.Insert(0, keyword);
		}
		if (list.Count <= 1)
		{
			return;
		}
		int count = list.Count;
		for (int i = 1; i < count; i++)
		{
			if (!acceptableTags.Contains(list[i]))
			{
				// Stepping i and count back after RemoveAt makes the loop re-check the item that
				// slid into slot i.
				list.RemoveAt(i);
				i--;
				count--;
			}
		}
	}
}

/*
 * Static helpers that turn an index into display text and a runtime item id into a construct type.
 * The localisation file is loaded once in the static constructor and is read by both text helpers.
 */
using System;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using UnityEngine;

public static class StaticConstruct
{
    public static ILocFile _locFile;

    static StaticConstruct() {
        StaticConstruct._locFile = Loc.GetFile("Constructs_StaticConstruct");
    }
	
	/// <summary>
	/// Indices below 28, and any above 31, come back as their number text. Indices 28 to 31 map to
	/// localised fleet names, so 30 gives the Fleet secondary text.
	/// </summary>
	public static string CItoS(int i)
	{
		string str = i.ToString();
		if (i < 28)
		{
			return str;
		}
		if (i == 31)
		{
			str = StaticConstruct._locFile.Get("String_FleetMain", "Fleet main", true);
		}
		else if (i == 30)
		{
			str = StaticConstruct._locFile.Get("String_FleetSecondary", "Fleet secondary", true);
		}
		else if (i == 29)
		{
			str = StaticConstruct._locFile.Get("String_FleetTrim", "Fleet trim", true);
		}
		else if (i == 28)
		{
			str = StaticConstruct._locFile.Get("String_FleetDetail", "Fleet detail", true);
		}
		return str;
	}

	/// <summary>
	/// Uses the same mapping as CItoS with shorter labels, so 29 gives the Trim text and 5 gives
	/// "5".
	/// </summary>
	public static string CItoSShort(int i)
	{
		string str = i.ToString();
		if (i < 28)
		{
			return str;
		}
		if (i == 31)
		{
			str = StaticConstruct._locFile.Get("String_Main", "Main", true);
		}
		else if (i == 30)
		{
			str = StaticConstruct._locFile.Get("String_Secondary", "Secondary", true);
		}
		else if (i == 29)
		{
			str = StaticConstruct._locFile.Get("String_Trim", "Trim", true);
		}
		else if (i == 28)
		{
			str = StaticConstruct._locFile.Get("String_Detail", "Detail", true);
		}
		return str;
	}

	/// <summary>
	/// Only constructable and subconstructable items count. Their code class name is compared,
	/// ignoring case, against vehicle, structure and fortress, and any other class name yields
	/// subconstructable. Missing ids and other item types yield unknown.
	/// </summary>
	public static enumConstructableTypes ItemNumberToConstructableType(int I)
	{
		bool found;
		// When the id is not found, found is false and the result is unknown, so itemDefinition is
		// never read.
		ItemDefinition itemDefinition = Configured.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(I, out found);
		if (found && (itemDefinition.ItemType == enumItemType.constructable || itemDefinition.ItemType == enumItemType.subconstructable))
		{
			if (itemDefinition.Code.ClassName.Equals("vehicle", StringComparison.InvariantCultureIgnoreCase))
			{
				return enumConstructableTypes.vehicle;
			}
			if (itemDefinition.Code.ClassName.Equals("structure", StringComparison.InvariantCultureIgnoreCase))
			{
				return enumConstructableTypes.structure;
			}
			if (itemDefinition.Code.ClassName.Equals("fortress", StringComparison.InvariantCultureIgnoreCase))
			{
				return enumConstructableTypes.fortress;
			}
			return enumConstructableTypes.subconstructable;
		}
		return enumConstructableTypes.unknown;
	}
}

/*
 * Holds game-wide tuning numbers for resources, detection ranges, energy conversion and marker
 * drawing, and two text helpers that turn them into readable strings. Every writable static field
 * gets its value once in the static constructor, and other code can still change it afterwards.
 * The values exposed as properties are fixed. DescribeResourceRelationships writes the conversion
 * numbers into a fixed English explanation. ParseResourceLevelsForDisplay builds coloured,
 * localised material and energy lines through the localisation file loaded at the end of the
 * static constructor.
 */
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public static class GameConstants
{
	public static ILocFile _locFile;

	public static float MaterialNeededToRunRefinery;

	public static float MaterialToFuelRatio
	{
		get
		{
			return 10f;
		}
	}

	public static float MaterialToAmmoRatio
	{
		get
		{
			return 10f;
		}
	}

	public static float BaseHeDamagePerAmmo
	{
		get
		{
			return 1f;
		}
	}

	public const float MaxArmorStackingBonus = 0.2f;

	public static float VisualDetectionRangePerCrossSectionUnit;

	public static float SonarDetectionRangePerCrossSectionUnit;

	public static float WirelessTransmitRangeToSnoopRange;

	public static float RadarDetectionRangePerCrossSectionUnit;

	public static float SubconstructDetectionFactor;

	public static float BuildMaterialShareRadius;

	public static float MaterialAsFuelAccessibilityPerUnit;

	public static float MaterialAsAmmoAccessibilityPerUnit;

	public const float MaterialGathererMaterialsPerSec = 6f;

	public static float PowerToEnergyRatio
	{
		get
		{
			return 1f;
		}
	}

	/// <summary>
	/// Derived from PowerToEnergyRatio, so with the current ratio of 1 this is 1 * 40 = 40 power
	/// per unit of energy.
	/// </summary>
	public static float EnergyToPowerConversion
	{
		get
		{
			return GameConstants.PowerToEnergyRatio * 40f;
		}
	}

	public const float BackwardConversionMultiplier = 0.5f;

	public static float MaterialToSteamConversion;

	public static float IRDetectionRangePerKelvinBodyTemperature
	{
		get
		{
			return 100f;
		}
	}

	/// <summary>
	/// Holds a squared distance (2.5E+07 is 5000 squared), so it must be compared with squared
	/// distances rather than plain ones.
	/// </summary>
	public static float InGameDrawDistanceForMarkers_Squared;

	static GameConstants()
	{
		GameConstants.MaterialNeededToRunRefinery = 1000000f;
		GameConstants.VisualDetectionRangePerCrossSectionUnit = 2f;
		GameConstants.SonarDetectionRangePerCrossSectionUnit = 75f;
		GameConstants.WirelessTransmitRangeToSnoopRange = 3f;
		GameConstants.RadarDetectionRangePerCrossSectionUnit = 75f;
		GameConstants.SubconstructDetectionFactor = 0.3f;
		GameConstants.BuildMaterialShareRadius = 500f;
		GameConstants.MaterialAsFuelAccessibilityPerUnit = 50f;
		GameConstants.MaterialAsAmmoAccessibilityPerUnit = 50f;
		// Computed once at type initialisation from MaterialToFuelRatio and
		// FuelConstants.BaseFuelToPower, so it relies on FuelConstants already having its value at
		// that point.
		GameConstants.MaterialToSteamConversion = GameConstants.MaterialToFuelRatio * FuelConstants.BaseFuelToPower;
		GameConstants.InGameDrawDistanceForMarkers_Squared = 2.5E+07f;
		// Loaded last; ParseResourceLevelsForDisplay depends on this file, and nothing else in the
		// type touches it.
		GameConstants._locFile = Loc.GetFile("Game_Constants");
	}

	public static string DescribeResourceRelationships()
	{
		// The placeholders are filled in array order: {0} fuel per material, {1} power per fuel,
		// {2} power per energy, {3} steam per material.
		return string.Format("The key quantities are material, fuel, power, energy and steam. One unit of material can be processed into roughly {0} units of fuel. One unit of fuel when burned over a period of one second will produce {1} power for that period (roughly speaking). A unit of energy is {2} power with the intention that at 40 ticks per second one energy is used per second to produce 40 power for the duration of that second. 1 material makes an average of {3} steam volume (depending on the burn rate of the steam boiler controller, the lower the more efficient). A steam volume creates a unit of force in a crank shaft.A unit of energy in the crank shaft will create a unit of power for a period of 1 second. A unit of steam volume also creates one energy in a steam turbine.", new object[]
		{
			GameConstants.MaterialToFuelRatio,
			FuelConstants.BaseFuelToPower,
			GameConstants.EnergyToPowerConversion,
			GameConstants.MaterialToSteamConversion
		});
	}

	public static string ParseResourceLevelsForDisplay(float n, float en = 0f)
	{
		// Both lines are built up front even if only one is returned. Energy text is coloured
		// before its number is inserted, while materials text is formatted first and coloured
		// afterwards.
		string energyText = string.Format(GameConstants._locFile.Get("String_Energy", "Energy: <i>{0}</i>", true).ColorThisString(enumResourceType.energy.GetColor()), en.ToLargeReadable());
		string materialsText = GameConstants._locFile.Format("String_Materials", "Materials: <b>{0}</b>", new object[]
		{
			n.ToLargeReadable()
		}).ColorThisString(enumResourceType.material.GetColor());
		// Only strictly positive amounts count as present, so zero or negative values are hidden.
		// For example, n = 1500 and en = 0 returns just a newline followed by the materials line,
		// and both zero returns an empty string.
		bool hasMaterials = n > 0f;
		bool hasEnergy = en > 0f;
		if (hasMaterials && hasEnergy)
		{
			// With both present, materials come first and energy follows on its own line, indented
			// with a tab.
			return string.Format("\n{0}\n\t{1}", (n <= 0f) ? string.Empty : materialsText, (en <= 0f) ? string.Empty : energyText);
		}
		if (hasMaterials)
		{
			return string.Format("\n{0}", (n <= 0f) ? string.Empty : materialsText);
		}
		if (hasEnergy)
		{
			return string.Format("\n\t{0}", (en <= 0f) ? string.Empty : energyText);
		}
		return string.Empty;
	}
}

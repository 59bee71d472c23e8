/*
 * Loads terrain textures and materials from Unity Resources on first use and caches them in static
 * fields. Each biome getter loads its whole set when its cliff texture is missing. It returns six
 * textures in the order cliff, sea bed, low, medium, high, peak, which matches the six layers
 * TerrainTexturer fills: layer 0 takes the cliff weight, and layers 1 to 5 take the height bands
 * from lowest to highest.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Terrain;

public static class WorldTextureManager
{
	/// <summary>
	/// Shared by all four biomes; each Load method reloads it from the same asset.
	/// </summary>
	private static Texture2D seaBedTexture;

	private static Texture2D grassCliff;

	private static Texture2D grassLow;

	private static Texture2D grassMedium;

	private static Texture2D grassHigh;

	private static Texture2D grassPeak;

	private static Texture2D lavaCliff;

	private static Texture2D lavaLow;

	private static Texture2D lavaMedium;

	private static Texture2D lavaHigh;

	private static Texture2D lavaPeak;

	private static Texture2D desertCliff;

	private static Texture2D desertLow;

	private static Texture2D desertMedium;

	private static Texture2D desertHigh;

	private static Texture2D desertPeak;

	private static Texture2D snowCliff;

	private static Texture2D snowLow;

	private static Texture2D snowMedium;

	private static Texture2D snowHigh;

	private static Texture2D snowPeak;

	private static Texture2D roadTexture;

	private static Texture2D buildingTexture;

	private static Material pathMaterial;

	private static Material biomeMaterial;

	public static Texture2D GetRoadTexture()
	{
		// Unity's bool conversion is false for null and for destroyed objects, so a destroyed
		// texture is loaded again.
		if (!roadTexture)
		{
			roadTexture = LD("BrickRoad");
		}
		return roadTexture;
	}

	public static Texture2D GetBuildingTexture()
	{
		if (!buildingTexture)
		{
			buildingTexture = LD("RockyPath");
		}
		return buildingTexture;
	}

	public static Material GetPathMaterial()
	{
		if (!pathMaterial)
		{
			pathMaterial = LDm("path mat");
		}
		return pathMaterial;
	}

	public static Material GetBiomeMaterial()
	{
		if (!biomeMaterial)
		{
			biomeMaterial = LDm("Terrain Ultra");
		}
		return biomeMaterial;
	}

	public static Texture2D[] GetGrassBiomeTextures()
	{
		// Only the cliff field is checked; any asset that failed to load appears as a null entry
		// in the returned array.
		if (!grassCliff)
		{
			LoadGrass();
		}
		return new Texture2D[6] { grassCliff, seaBedTexture, grassLow, grassMedium, grassHigh, grassPeak };
	}

	public static Texture2D[] GetDesertBiomeTextures()
	{
		if (!desertCliff)
		{
			LoadDesert();
		}
		return new Texture2D[6] { desertCliff, seaBedTexture, desertLow, desertMedium, desertHigh, desertPeak };
	}

	public static Texture2D[] GetSnowBiomeTextures()
	{
		if (!snowCliff)
		{
			LoadSnow();
		}
		return new Texture2D[6] { snowCliff, seaBedTexture, snowLow, snowMedium, snowHigh, snowPeak };
	}

	public static Texture2D[] GetVolcanoBiomeTextures()
	{
		if (!lavaCliff)
		{
			LoadLava();
		}
		return new Texture2D[6] { lavaCliff, seaBedTexture, lavaLow, lavaMedium, lavaHigh, lavaPeak };
	}

	public static void LoadGrass()
	{
		seaBedTexture = LD("Water");
		grassCliff = LD("HPTP_NS_StonesDarkBlue1_Cliff2a");
		grassLow = LD("HPTP_NS_SandDesert3");
		grassMedium = LD("HPTP_NS_GrassLong2a");
		grassHigh = LD("HPTP_NS_GrassLong2");
		grassPeak = LD("HPTP_NS_StonesWhite1_Cliff1a");
	}

	public static void LoadLava()
	{
		seaBedTexture = LD("Water");
		lavaCliff = LD("HPTP_NS_Lava2a");
		lavaLow = LD("HPTP_NS_GroundVulcanic3c_cracked");
		lavaMedium = LD("HPTP_NS_GroundVulcanic3b_Slits2");
		lavaHigh = LD("HPTP_NS_Lava1a");
		// The lava set uses the same asset for its cliff and peak textures.
		lavaPeak = LD("HPTP_NS_Lava2a");
	}

	public static void LoadSnow()
	{
		seaBedTexture = LD("Water");
		snowCliff = LD("HPTP_NS_StonesWhite1_Cliff1");
		snowLow = LD("HPTP_NS_StonesWhite1_Flat");
		snowMedium = LD("HPTP_NS_SnowPatches1");
		snowHigh = LD("HPTP_NS_Snow1a");
		snowPeak = LD("HPTP_NS_Snow1_Flat");
	}

	public static void LoadDesert()
	{
		seaBedTexture = LD("Water");
		desertCliff = LD("HPTP_NS_StonesWhite1_Cliff1b");
		desertLow = LD("HPTP_NS_StonesWhite1_Flat");
		desertMedium = LD("HPTP_NS_SandBrown1");
		desertHigh = LD("HPTP_NS_SandFlat_Pebbles1");
		desertPeak = LD("HPTP_NS_SandFlat_Pebbles2");
	}

	public static Texture2D LD(string str)
	{
		// Returns null when no asset has this name or when it is not a Texture2D; LDm does the
		// same for Material.
		return Resources.Load(str) as Texture2D;
	}

	public static Material LDm(string str)
	{
		return Resources.Load(str) as Material;
	}
}

/*
 * Holds shared static loaders for a few prefabs, materials and per-team flag textures, and turns a
 * team number into its flag texture. Each team has a full-size flag loader and a small one whose
 * name ends in "s". The two lookup methods map the numbers 0 to 11 onto those loaders. Any other
 * number is logged as an error and gives null.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.ResourceAccess;
using UnityEngine;

public class StaticInstantiables
{
	public static GameObjectLoader shellRender = new GameObjectLoader("shell renderer");

	public static MaterialLoader DrillCable = new MaterialLoader("DrillCable", true);

	public static MaterialLoader TracerAdd = new MaterialLoader("tracer add", true);

	public static GameObjectLoader prefabVisual = new GameObjectLoader("prefab visual");

	public static GameObjectLoader trajectoryViewer = new GameObjectLoader("trajectory viewer");

	/// <summary>
	/// Teams 0 to 8 use the loaders named "F0" to "F8". Teams 9 to 11 use "gf1" to "gf3", so a
	/// flag's field index and its resource name differ by 8 from team 9 on.
	/// </summary>
	public static TexLoader flag0 = new TexLoader("F0");

	public static TexLoader flag1 = new TexLoader("F1");

	public static TexLoader flag2 = new TexLoader("F2");

	public static TexLoader flag3 = new TexLoader("F3");

	public static TexLoader flag4 = new TexLoader("F4");

	public static TexLoader flag5 = new TexLoader("F5");

	public static TexLoader flag6 = new TexLoader("F6");

	public static TexLoader flag7 = new TexLoader("F7");

	public static TexLoader flag8 = new TexLoader("F8");

	public static TexLoader flag9 = new TexLoader("gf1");

	public static TexLoader flag10 = new TexLoader("gf2");

	public static TexLoader flag11 = new TexLoader("gf3");

	public static TexLoader flag0s = new TexLoader("F0s");

	public static TexLoader flag1s = new TexLoader("F1s");

	public static TexLoader flag2s = new TexLoader("F2s");

	public static TexLoader flag3s = new TexLoader("F3s");

	public static TexLoader flag4s = new TexLoader("F4s");

	public static TexLoader flag5s = new TexLoader("F5s");

	public static TexLoader flag6s = new TexLoader("F6s");

	public static TexLoader flag7s = new TexLoader("F7s");

	public static TexLoader flag8s = new TexLoader("F8s");

	public static TexLoader flag9s = new TexLoader("gf1s");

	public static TexLoader flag10s = new TexLoader("gf2s");

	public static TexLoader flag11s = new TexLoader("gf3s");

	/// <summary>
	/// Gets the full-size flag for a team. For example, team 10 picks flag10, which is loaded as
	/// "gf2". Team 12 or -1 falls to the discard arm, which logs an error and returns null, so
	/// callers must handle a null texture.
	/// </summary>
	public static Texture2D GetTeamTexture(int team)
	{
		return team switch
		{
			0 => flag0.Get(), 
			1 => flag1.Get(), 
			2 => flag2.Get(), 
			3 => flag3.Get(), 
			4 => flag4.Get(), 
			5 => flag5.Get(), 
			6 => flag6.Get(), 
			7 => flag7.Get(), 
			8 => flag8.Get(), 
			9 => flag9.Get(), 
			10 => flag10.Get(), 
			11 => flag11.Get(), 
			_ => LogInvalidTeam(team), 
		};
	}

	/// <summary>
	/// Gets the small-flag version of the same table. A team number added here must also be added
	/// to GetTeamTexture, or the two lookups will disagree.
	/// </summary>
	public static Texture2D GetTeamTextureSmall(int team)
	{
		return team switch
		{
			0 => flag0s.Get(), 
			1 => flag1s.Get(), 
			2 => flag2s.Get(), 
			3 => flag3s.Get(), 
			4 => flag4s.Get(), 
			5 => flag5s.Get(), 
			6 => flag6s.Get(), 
			7 => flag7s.Get(), 
			8 => flag8s.Get(), 
			9 => flag9s.Get(), 
			10 => flag10s.Get(), 
			11 => flag11s.Get(), 
			_ => LogInvalidTeam(team), 
		};
	}

	/// <summary>
	/// Returns Texture2D rather than void so it can serve as an arm of the switch expressions
	/// above. The null it returns is what those lookups give back for an unknown team.
	/// </summary>
	private static Texture2D LogInvalidTeam(int team)
	{
		AdvLogger.LogError($"Team |{team} is not a team!", LogOptions._AlertDevInGame);
		return null;
	}
}

using SeltaVel.Core.ResourceAccess;

/// <summary>
/// References to the particle prefabs prepared in the engine that refinery blocks use. Each path
/// must match a prefab under a Resources folder.
/// </summary>
public class R_Particles
{
	public static GameObjectLoader FlareStackFlame = new GameObjectLoader("R_Particles/FlareStackFlame");

	public static GameObjectLoader GenSmoke = new GameObjectLoader("R_Particles/GenSmoke");
}

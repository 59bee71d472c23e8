using UnityEngine;

/// <summary>
/// Numbers shared by the projectile weapons (shells, missiles, fragments). Values given by the
/// release notes in the game's change logs say so; the others are placeholders chosen here.
/// </summary>
public static class SharedWeaponConstants
{
	// Change log: "All projectiles have 20 armor, instead of 1".
	public const float ProjectileArmor = 20f;

	// Change log: "Frag AP up from 3 to 4".
	public const float FragAP = 4f;

	// Change log: "HEAT angle stays 30°".
	public const float HeatFragAngle = 30f;

	// Change log: "HESH angle stays 60°".
	public const float SquashFragAngle = 60f;

	// Change log: "APS - Squash head thump effective AP is now 10".
	public const float BaseSquashAp = 10f;

	// Change log: "Weapons now hold fire for 2 seconds when they are put into play".
	public const float HoldFireSecsAfterInit = 2f;

	// Placeholder chosen here: armour piercing of a HEAT fragment.
	public const float HeatAP = 30f;

	// Placeholder chosen here: share of a shaped charge's frag equivalent that becomes HEAT fragments.
	public const float HeatFragFraction = 1f;

	// Placeholder chosen here: direct HEAT/HESH damage is divided by this and block health
	// multiplied by it, so 1 leaves both unchanged.
	public const float HeatHeshDirectDamagePenaltyFactor = 1f;

	// Placeholder chosen here: the change log only says "A 500mm gunpowder casing is 2000 recoil"
	// and that recoil uses one scale for all weapons.
	public const float RecoilForce = 1f;

	public const string HeatPenetrationDescription = "How far the HEAT jet gets through armour: higher values go through more armour before the fragments are spawned";

	public const string HeatParticleDescription = "The fragments the HEAT jet spawns after penetrating; each does the shown damage at the shown armour piercing";

	// Placeholder chosen here: the plain yellowish colour of a shell trail.
	public static readonly Color ShellTrailColor = new Color(1f, 0.85f, 0.5f, 1f);

	/// <summary>
	/// Trail time in seconds for a shell moving at the given speed: faster shells get shorter
	/// trails so the trail length stays about the same. Placeholder formula chosen here.
	/// </summary>
	public static float GetShellTrailTime(float speed)
	{
		return Mathf.Clamp(100f / Mathf.Max(speed, 1f), 0.02f, 0.5f);
	}

	/// <summary>
	/// Trail width for a fragment of the given kinetic damage: bigger fragments get wider trails.
	/// Placeholder formula chosen here.
	/// </summary>
	public static float GetFragTrailWidth(float kineticDamage)
	{
		return Mathf.Clamp(0.02f * Mathf.Sqrt(kineticDamage), 0.02f, 0.3f);
	}
}

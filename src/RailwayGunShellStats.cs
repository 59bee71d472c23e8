/*
 * Result record for one packed shell. Material cost is derived by dividing ammo cost by the game's
 * ratio.
 */
using UnityEngine;

public class RailwayGunShellStats
{
	public float TotalPayload { get; set; }

	public float AmmoCost { get; set; }

	public float Health { get; set; }

	public float KineticDamage { get; set; }

	public float ArmourPiercing { get; set; }

	public float ExplosiveDamage { get; set; }

	public float ExplosiveRadius { get; set; }

	public int FragCount { get; set; }

	public float FragDamage { get; set; }

	public float FragAngle { get; set; }

	public float EmpDamage { get; set; }

	public float MaterialCost => AmmoCost / GameConstants.MaterialToAmmoRatio;

	public float GetTrailTime(float speed)
	{
		// Trail time scales with payload to the 0.4 power, divided by 12. A payload of 32 gives
		// 4/12, a third of the base time.
		return SharedWeaponConstants.GetShellTrailTime(speed) * Mathf.Pow(TotalPayload, 0.4f) / 12f;
	}
}

/// <summary>
/// Six float factors, covering fire period, inaccuracy, damage, AP, initial firings and velocity,
/// plus an I_WeaponSystem_TestUnit reference.
/// </summary>
public interface I_SubWeaponSystem_WeaponSystems
{
	float FirePeriodFactor { get; }

	float InaccuracyFactor { get; }

	float DamageFactor { get; }

	float APFactor { get; }

	float InitialFiringsFactor { get; }

	float VelocityFactor { get; }

	I_WeaponSystem_TestUnit iTestUnit { get; }
}

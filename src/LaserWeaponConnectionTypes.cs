/// <summary>
/// Two laser weapon connection kinds: Optics as 0 and Addons as 1.
/// </summary>
public enum LaserWeaponConnectionTypes
{
	Optics,
	Addons
}

/// <summary>
/// Projectile kinds, with NA as the default 0.
/// </summary>
public enum enumProjectileType
{
	NA,
	cannonball,
	missile,
	bullet,
	harpoon,
	cram
}

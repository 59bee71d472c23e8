/// <summary>
/// Six laser connection kinds, from Connector at 0 to LaserUser at 5, in declaration order.
/// </summary>
public enum LaserConnectionTypes
{
	Connector,
	Coupler,
	Cavity,
	CouplerModification,
	CavityModification,
	LaserUser
}

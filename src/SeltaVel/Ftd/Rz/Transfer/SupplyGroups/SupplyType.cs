/*
 * Four supply types valued 0 to 3; Off is default.
 */
namespace SeltaVel.Ftd.Rz.Transfer.SupplyGroups
{
	public enum SupplyType
	{
		Off,
		Creator,
		Cargo,
		User
	}
}

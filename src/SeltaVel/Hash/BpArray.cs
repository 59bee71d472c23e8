/*
 * Array kinds 0 to 8; Count is 9, the number of members before it.
 */
namespace SeltaVel.Hash
{
	public enum BpArray
	{
		EntireBlueprint,
		Subconstructs,
		BlockIds,
		BlockState,
		BLP,
		BLR,
		BCI,
		BlockData,
		VehicleData,
		Count
	}
}

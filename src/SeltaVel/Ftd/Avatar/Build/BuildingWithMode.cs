/*
 * Four building modes; a default or zeroed value reads as Item (value 0).
 */
namespace SeltaVel.Ftd.Avatar.Build
{
	public enum BuildingWithMode
	{
		Item,
		Prefab,
		SubObject,
		Paint
	}
}

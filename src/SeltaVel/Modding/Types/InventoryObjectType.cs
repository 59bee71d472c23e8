/*
 * Three inventory object types valued 0 to 2; Item is default.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public enum InventoryObjectType
	{
		Item,
		Prefab,
		SubObject
	}
}

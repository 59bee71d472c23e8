/*
 * Usage kinds 0 to 5; NumberOfEnums is 6, counting those before it.
 */
using UnityEngine;

namespace SeltaVel.PlayerProfiles.BuildingBarStuff
{
	public enum enumBlueprintUsage
	{
		None,
		Attack,
		Defend,
		Supply,
		Support,
		Gathering,
		NumberOfEnums
	}
}

/*
 * Gives a faction's AI its territorial assets and fleet list, both exposed through getters only.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets
{
	public interface IFactionAi
	{
		FactionTerritorialAssets TerritorialAssets { get; }

		FactionFleetList FleetList { get; }
	}
}

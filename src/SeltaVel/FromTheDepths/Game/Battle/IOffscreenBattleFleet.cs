/*
 * Exposes a fleet's offscreen forces as an IEnumerable on top of the common fleet contract.
 * Listing IBlockadeFleet and IBlockadingFleet again, though ICommonFleet already brings them in,
 * does not change the type.
 */
using System.Collections.Generic;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Id;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Planets.Instances;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.Battle
{
	public interface IOffscreenBattleFleet : ICommonFleet, IBlockadeFleet, IBlockadingFleet
	{
		IEnumerable<IOffscreenBattleForce> OffscreenBattleForces { get; }
	}
}

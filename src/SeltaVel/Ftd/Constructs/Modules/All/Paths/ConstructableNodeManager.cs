using System;
using SeltaVel.Core.Engines;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Serialisation.Parameters.UnitySystem;
using SeltaVel.Ftd.Game;
using SeltaVel.Pathfinding;
using SeltaVel.Pathfinding.Agents.Types;
using SeltaVel.Pathfinding.NodeTypes.Responses.MovementTypes;
using SeltaVel.Pathfinding.NodeTypes.Responses.MovementTypes.Base;
using SeltaVel.Pathfinding.NodeTypes.Types;
using SeltaVel.Pathfinding.NodeTypes.Types.Base;
using SeltaVel.Pathfinding.Requests.NodeManagers;
using SeltaVel.Pathfinding.Statistics;
using SeltaVel.PhysicsDistribution;
using SeltaVel.Profiling;
namespace SeltaVel.Ftd.Constructs.Modules.All.Paths
{
	/// <summary>
	/// Node manager specialised for construct node data and registered interests; it adds nothing
	/// of its own.
	/// </summary>
	[Serializable]
	public class ConstructableNodeManager : NodeManager<ConstructableNodeExternal, RegisteredInterest>
	{
	}
}

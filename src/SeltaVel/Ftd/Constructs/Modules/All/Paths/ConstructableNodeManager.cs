/*
 * Declares a serializable node manager for ConstructableNodeExternal nodes and RegisteredInterest
 * entries that adds nothing to its NodeManager base.
 */
using System;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Game;
using SeltaVel.Pathfinding;
using SeltaVel.Pathfinding.Requests.NodeManagers;
using SeltaVel.Profiling;
namespace SeltaVel.Ftd.Constructs.Modules.All.Paths
{
	[Serializable]
	public class ConstructableNodeManager : NodeManager<ConstructableNodeExternal, RegisteredInterest>
	{
	}
}

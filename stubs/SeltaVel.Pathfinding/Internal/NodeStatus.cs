// Replacement for the framework's NodeStatus, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Pathfinding.Internal
{
	public enum NodeStatus
	{
		Open,
		Closed
	}
}

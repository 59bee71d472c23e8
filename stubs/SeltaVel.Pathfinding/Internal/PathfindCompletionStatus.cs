// Replacement for the framework's PathfindCompletionStatus, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Pathfinding.Internal
{
	public enum PathfindCompletionStatus
	{
		Running,
		Finished,
		SuccessPartialPath
	}
}

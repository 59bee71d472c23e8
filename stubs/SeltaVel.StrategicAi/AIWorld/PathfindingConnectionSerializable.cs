// Replacement for the framework's PathfindingConnectionSerializable, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.StrategicAi.AIWorld
{
	public class PathfindingConnectionSerializable
	{
	}
}

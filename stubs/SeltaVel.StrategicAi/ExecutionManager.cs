// Replacement for the framework's ExecutionManager, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.StrategicAi
{
	public class ExecutionManager
	{
	}
}

// Replacement for the framework's TargetPositionInfo, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Ai.Targetting
{
	public class TargetPositionInfo
	{
	}
}

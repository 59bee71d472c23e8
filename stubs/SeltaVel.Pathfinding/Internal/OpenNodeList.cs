// Replacement for the framework's OpenNodeList, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Pathfinding.Internal
{
	public class OpenNodeList<T1, T2>
	{
	}
}

// Replacement for the framework's Limits, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Constructs.Modules.Main.ChunkControls
{
	public class Limits
	{
	}
}

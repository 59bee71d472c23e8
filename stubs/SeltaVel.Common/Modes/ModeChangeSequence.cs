// Replacement for the framework's ModeChangeSequence, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Modes
{
	public class ModeChangeSequence
	{
	}
}

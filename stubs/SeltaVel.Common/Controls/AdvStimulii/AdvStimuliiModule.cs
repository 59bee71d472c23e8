// Replacement for the framework's AdvStimuliiModule, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Controls.AdvStimulii
{
	public class AdvStimuliiModule
	{
	}
}

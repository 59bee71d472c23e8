// Replacement for the framework's ControlUiTab, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Controls.AdvStimulii
{
	public class ControlUiTab
	{
	}
}

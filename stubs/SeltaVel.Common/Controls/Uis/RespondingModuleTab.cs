// Replacement for the framework's RespondingModuleTab, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Controls.Uis
{
	public class RespondingModuleTab
	{
	}
}

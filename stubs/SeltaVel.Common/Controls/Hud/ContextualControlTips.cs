// Replacement for the framework's ContextualControlTips, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Controls.Hud
{
	public class ContextualControlTips
	{
	}
}

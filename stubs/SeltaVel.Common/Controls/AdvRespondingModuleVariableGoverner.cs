// Replacement for the framework's AdvRespondingModuleVariableGoverner, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Controls
{
	public class AdvRespondingModuleVariableGoverner
	{
	}
}

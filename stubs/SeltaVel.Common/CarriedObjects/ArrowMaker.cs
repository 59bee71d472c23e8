// Replacement for the framework's ArrowMaker, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.CarriedObjects
{
	public class ArrowMaker
	{
	}
}

// Replacement for the framework's IMovingPartsRestricted, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.MovingParts
{
	public interface IMovingPartsRestricted
	{
	}
}

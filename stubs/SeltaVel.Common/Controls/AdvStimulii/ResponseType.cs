// Replacement for the framework's ResponseType, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Controls.AdvStimulii
{
	public enum ResponseType
	{
		PartAuthority,
		Percentage,
		MatchAngularVelocity,
		ExacltyFollow,
		Vertical
	}
}

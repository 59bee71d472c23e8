// Replacement for the framework's ResponseType, written from its callers.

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

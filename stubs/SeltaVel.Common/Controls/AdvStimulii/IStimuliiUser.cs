// Replacement for the framework's IStimuliiUser, written from its callers.

namespace SeltaVel.Common.Controls.AdvStimulii
{
	public interface IStimuliiUser
	{
	}
}

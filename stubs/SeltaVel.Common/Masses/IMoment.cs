// Replacement for the framework's IMoment, written from its callers.

namespace SeltaVel.Common.Masses
{
	public interface IMoment
	{
	}
}

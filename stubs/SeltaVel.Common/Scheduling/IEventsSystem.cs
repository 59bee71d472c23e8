// Replacement for the framework's IEventsSystem, written from its callers.

namespace SeltaVel.Common.Scheduling
{
	/// <summary>
	/// A construct module that runs its own timed events through the construct's scheduler; such modules name it among their interfaces and nothing more is asked of them here.
	/// </summary>
	public interface IEventsSystem
	{
	}
}

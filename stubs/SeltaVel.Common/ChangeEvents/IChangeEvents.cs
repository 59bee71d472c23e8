// Replacement for the framework's IChangeEvents, written from its callers.

namespace SeltaVel.Common.ChangeEvents
{
	/// <summary>
	/// A construct's change events.
	/// </summary>
	public interface IChangeEvents : IChangeEventsRestricted
	{
	}
}

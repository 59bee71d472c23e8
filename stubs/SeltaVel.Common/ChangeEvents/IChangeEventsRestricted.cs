// Replacement for the framework's IChangeEventsRestricted, written from its callers.
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Common.ChangeEvents
{
	/// <summary>
	/// What blocks may do with a construct's change events: listen for changes and report them.
	/// </summary>
	public interface IChangeEventsRestricted
	{
		void AddListener(IChangeListener listener, bool callNow = true);
		void RemoveListener(object owner, int blockGroup = -1);
		void ChangeMade(ChangeType type, int blockGroup);
		void ChangeMadeToAll(ChangeType type);
	}
}

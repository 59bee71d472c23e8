// Replacement for the framework's listener to a construct's change events, written from the callers of IChangeEventsRestricted.AddListener.
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Common.ChangeEvents
{
	/// <summary>
	/// Something told of the changes made to the blocks of one group (or of every group) of a construct.
	/// </summary>
	public interface IChangeListener
	{
		object Owner { get; }
		int BlockGroup { get; }
		void ChangeMade(ChangeType type);
		void RunIfDue(float time);
	}
}

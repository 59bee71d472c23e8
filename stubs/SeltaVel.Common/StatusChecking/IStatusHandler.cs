// Replacement for the framework's IStatusHandler, written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Common.StatusChecking
{
	/// <summary>
	/// Where a construct's blocks are registered to have their state checked, and the player's
	/// selection is passed to.
	/// </summary>
	public interface IStatusHandler
	{
		void NodeSelected(object node, IFlagState optionalGoverner, IEnumerable<IFlagState> components, int count);
		void PartSelected(IFlagState part, bool mustHighlightBlock = true);
		void RegisterCheckableBlock(ICheckState toAdd);
		void UnregisterCheckableBlock(ICheckState toRemove);
	}
}

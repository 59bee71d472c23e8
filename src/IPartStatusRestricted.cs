/*
 * A status handler that reacts when a node is selected, with an optional governor and its
 * components and a count, or when a single part is selected. mustHighlightBlock is true when the
 * argument is left out.
 */
using System.Collections.Generic;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Modding;

public interface IPartStatusRestricted : IStatusHandler, IRestrictedModuleInterface
{
	void NodeSelected(object node, IFlagState optionalGoverner, IEnumerable<IFlagState> components, int count);

	void PartSelected(IFlagState part, bool mustHighlightBlock = true);
}

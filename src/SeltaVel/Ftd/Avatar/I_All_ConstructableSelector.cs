/*
 * Several construct lookups that return AllConstruct or MainConstruct. Only Get_LookSC_LookC takes
 * a forceRecalc flag.
 */
using SeltaVel.Core.Help;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_All_ConstructableSelector
	{
		AllConstruct Get_LookSC_LookC(bool forceRecalc);

		MainConstruct Get_CloseCRay();

		AllConstruct Get_LookSC_LookC_CloseC();

		AllConstruct Get_LookSC_LookC_CloseCRay_CloseC();

		MainConstruct Get_CloseC();

		MainConstruct Get_LookC_CloseC();

		MainConstruct Get_CloseC_in();
	}
}

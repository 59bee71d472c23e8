/*
 * Exposes a subscription array and a busy flag, plus Refresh.
 */
using SeltaVel.Core.UserInterfaces;

namespace SeltaVel.Ftd.Steam.UIs.Routines.PlanetsAndMods
{
	public interface IRetriever
	{
		ISubscription[] Subscriptions { get; }
		bool StillBusy { get; }
		void Refresh();
	}
}

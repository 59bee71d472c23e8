/*
 * Adds a settable terms-of-service flag to the publishing lock check.
 */
using SeltaVel.Ftd.Steam.UIs.ModsAndPlanets;

namespace SeltaVel.Ftd.Steam.UIs
{
	public interface ITermsOfService : ILocked
	{
		bool TermsOfService { get; set; }
	}
}

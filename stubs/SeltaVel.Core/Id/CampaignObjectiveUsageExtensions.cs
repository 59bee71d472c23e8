// Replacement for the framework's CampaignObjectiveUsageExtensions (flag test without boxing), written from its callers.
namespace SeltaVel.Core.Id
{
	public static class CampaignObjectiveUsageExtensions
	{
		/// <summary>True if any of the given bits is set, not all of them.</summary>
		public static bool HasAFlagNoGarbage(this CampaignObjectiveUsage value, CampaignObjectiveUsage flags)
		{
			return (value & flags) != 0;
		}
	}
}

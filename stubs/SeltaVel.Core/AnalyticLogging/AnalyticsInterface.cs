// Replacement for the framework's AnalyticsInterface (the player's analytics opt-in state), written from its callers.
using SeltaVel.Core.Enumerations;

namespace SeltaVel.Core.AnalyticLogging
{
	/// <summary>The analytics opt-in state. There is no analytics service, so a check finds the player not taking part.</summary>
	public static class AnalyticsInterface
	{
		/// <summary>Yes or No once a check has run; NotSet before.</summary>
		public static YesNo UsingAnalytics { get; private set; } = YesNo.NotSet;

		/// <summary>Checks whether the player takes part in analytics (a check already made is kept unless forced).</summary>
		public static void CheckOptOutStatus(bool force)
		{
			if (force || UsingAnalytics == YesNo.NotSet)
			{
				UsingAnalytics = YesNo.No;
			}
		}

		/// <summary>Opens the analytics service's privacy page; with no service there is no page to open.</summary>
		public static void OpenPrivacyPage()
		{
		}
	}
}

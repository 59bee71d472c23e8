// Replacement for the framework's EventName (the names of analytics events), written from its callers.
namespace SeltaVel.Core.AnalyticLogging
{
	public enum EventName
	{
		UsedPrefabWhereAllComponentsUnloaded,
		PlacedSubobject,
		OpenedSocialMediaPage,
		_manual_page_time,
		_manual_changed_page,
		EndGame,
		GameLaunched,
		MissionStart,
		CampaignLaunched,
		AdventureLaunched,
		STARTED_NEW_ADVENTURE,
		STARTED_NEW_PLANET_INSTANCE,
		NEW_INSTANCE_DETAILS,
		VersionUpdate,
		AudioPercent
	}
}

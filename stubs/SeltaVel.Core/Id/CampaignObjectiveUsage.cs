// Replacement for the framework's CampaignObjectiveUsage (what campaign objectives a design may be used for), written from its callers.
using System;

namespace SeltaVel.Core.Id
{
	[Flags]
	public enum CampaignObjectiveUsage
	{
		CombatRoles = 1,
		GeneralAction = 2,
		NEW_DEFAULT = 4,
		DesireAnnexEscort = 8,
		AidAnnexEscort = 16,
		AttackAnnexEscort = 32,
		DefendHq = 64,
		DefendRefinery = 128,
		Explore = 256,
		GatherResources = 512,
		Ruin = 1024,
		BuyOffenceAssist = 2048
	}
}

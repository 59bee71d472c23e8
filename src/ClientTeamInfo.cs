/*
 * Stores three team indices for a client: the team it has, the team it prefers and the team the
 * host assigned. Each index is resolved to a faction id through MultiplayerManager's team list and
 * to a name through FactionSpecifications. Both string methods show the actual team, followed by a
 * tag that depends on the team selection mode and the preference.
 */
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.FromTheDepths.Multiplayer;

public class ClientTeamInfo
{
	public int TeamIndexInPlayableInstanceSpecification { get; set; }

	public int ClientPreferedTeamIndexInPlayableInstanceSpecification { get; set; }

	public int HostAssignedTeamIndexInPlayableInstanceSpecification { get; set; }

	public ObjectId FactionId => MultiplayerManager.Instance.Teams.GetTeamByIndex(TeamIndexInPlayableInstanceSpecification);

	public ObjectId ClientPreferedFactionId =>
		MultiplayerManager.Instance.Teams.GetTeamByIndex(ClientPreferedTeamIndexInPlayableInstanceSpecification);

	public ObjectId HostAssignedFactionId =>
		MultiplayerManager.Instance.Teams.GetTeamByIndex(HostAssignedTeamIndexInPlayableInstanceSpecification);

	public string FactionAbbreviation => FactionSpecifications.i.GetName(FactionId);

	public string ClientPreferedFactionAbbreviation =>
		FactionSpecifications.i.GetName(ClientPreferedFactionId);

	public string HostAssignedFactionAbbreviation =>
		FactionSpecifications.i.GetName(HostAssignedFactionId);

	public ClientTeamInfo()
	{
		this.TeamIndexInPlayableInstanceSpecification = 0;
		// -2 marks a preference not yet received and is shown as "no data". -1, shown as "no
		// pref", means the client chose none.
		this.ClientPreferedTeamIndexInPlayableInstanceSpecification = -2;
		this.HostAssignedTeamIndexInPlayableInstanceSpecification = -2;
	}

	public string GetTeamString()
	{
		string result;
		// In auto mode the preference is ignored and only the actual team is shown.
		switch (MultiplayerManager.Instance.GameDetails.TeamSelectionMode)
		{
		case SeltaVel.PlayerProfiles.enumTeamSelectionMode.auto:
			result = string.Format("{0}\t[auto]",
				TeamIndexInPlayableInstanceSpecification);
			break;
		default:
			if (ClientPreferedTeamIndexInPlayableInstanceSpecification == -1)
			{
				result = string.Format("{0}\t[no pref]", TeamIndexInPlayableInstanceSpecification);
			}
			else if (ClientPreferedTeamIndexInPlayableInstanceSpecification == -2)
			{
				result = string.Format("{0}\t[no data]", TeamIndexInPlayableInstanceSpecification);
			}
			else
			{
				// Example: team 2 with preference 3 gives "2\t[3 pref]".
				result = string.Format("{0}\t[{1} pref]", TeamIndexInPlayableInstanceSpecification,
					ClientPreferedTeamIndexInPlayableInstanceSpecification);
			}

			break;
		}

		return result;
	}

	public string GetFactionString()
	{
		string result;
		// Same branching as GetTeamString, but with faction names in place of indices.
		switch (MultiplayerManager.Instance.GameDetails.TeamSelectionMode)
		{
		case SeltaVel.PlayerProfiles.enumTeamSelectionMode.auto:
			result = string.Format("{0}\t[auto]", FactionAbbreviation);
			break;
		default:
			if (ClientPreferedTeamIndexInPlayableInstanceSpecification == -1)
			{
				result = string.Format("{0}\t[no pref]", FactionAbbreviation);
			}
			else if (ClientPreferedTeamIndexInPlayableInstanceSpecification == -2)
			{
				result = string.Format("{0}\t[no data]", FactionAbbreviation);
			}
			else
			{
				// Shows the preferred faction's name, not its index.
				result = string.Format("{0}\t[{1} pref]", FactionAbbreviation,
					ClientPreferedFactionAbbreviation);
			}

			break;
		}

		return result;
	}
}

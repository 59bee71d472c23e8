namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// How players joining a multiplayer game end up on a team.
	/// </summary>
	public enum enumTeamSelectionMode
	{
		auto,
		Host,
		Client,
		Hierarchical,
		Takeover,
		ClientsCanSelectTheirOwnTeam,
		ClientSelectsWitheHostConfirmation,
		ServerSelectsAllTeams,
		ServerSelectsTeamsBasedOnPreference,
		NoPreference_Adhered,
		JoinOrHostAssigned
	}
}

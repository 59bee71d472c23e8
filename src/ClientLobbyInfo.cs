/// <summary>
/// Tracks whether a lobby client has picked a team; TeamPicked only moves on from incomplete, and
/// TeamNotPicked always resets.
/// </summary>
public class ClientLobbyInfo
{
	public enum enumClientStatus
	{
		incomplete,
		teamPicked
	}
	
	public ClientLobbyInfo.enumClientStatus Status;

	public void TeamNotPicked()
	{
		this.Status = ClientLobbyInfo.enumClientStatus.incomplete;
	}

	public void TeamPicked()
	{
		if (this.Status == ClientLobbyInfo.enumClientStatus.incomplete)
		{
			this.Status = ClientLobbyInfo.enumClientStatus.teamPicked;
		}
	}
}

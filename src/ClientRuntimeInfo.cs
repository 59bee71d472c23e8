/*
 * Holds a client's death count and player setup, starting at zero and null.
 */
using SeltaVel.Ftd.Avatar;

public class ClientRuntimeInfo
{
	public int Deaths { get; set; } = 0;

	public ClientRuntimeInfo()
	{
		this.PS = null;
	}

	public PlayerSetupBase PS = null;
}

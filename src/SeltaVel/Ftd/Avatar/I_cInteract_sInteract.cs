namespace SeltaVel.Ftd.Avatar
{
	/// <summary>
	/// What the client side of interaction holds of a local server side of interaction; while it is set no look-at message is sent.
	/// </summary>
	public interface I_cInteract_sInteract
	{
	}
}

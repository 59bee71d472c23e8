namespace SeltaVel.Ftd.Avatar
{
	/// <summary>
	/// What the server-to-client synchroniser holds of the client side of movement.
	/// </summary>
	public interface I_scSync_cMovement
	{
	}
}

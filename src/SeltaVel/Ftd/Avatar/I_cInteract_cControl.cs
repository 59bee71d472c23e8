namespace SeltaVel.Ftd.Avatar
{
	/// <summary>
	/// What the client side of interaction holds of the client side of control.
	/// </summary>
	public interface I_cInteract_cControl
	{
	}
}

namespace SeltaVel.Ftd.Avatar
{
	/// <summary>
	/// What the server side of building holds of the client side of building.
	/// </summary>
	public interface I_sBuild_cBuild
	{
	}
}

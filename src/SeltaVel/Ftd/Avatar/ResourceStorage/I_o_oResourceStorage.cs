namespace SeltaVel.Ftd.Avatar.ResourceStorage
{
	/// <summary>
	/// The observer's resource storage part, as the avatar setup holds it; the part only
	/// receives the owner's mode messages, so the view has no members.
	/// </summary>
	public interface I_o_oResourceStorage
	{
	}
}

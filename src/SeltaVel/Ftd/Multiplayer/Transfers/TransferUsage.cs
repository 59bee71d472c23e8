/*
 * Transfer usages valued 0 to 5; OneTeam aliases OurTeam, both 0.
 */
namespace SeltaVel.Ftd.Multiplayer.Transfers
{
	public enum TransferUsage
	{
		OurTeam,
		Everyone,
		ExternalSave,
		SubObject,
		Prefab,
		Retrofit,
		OneTeam = OurTeam
	}
}

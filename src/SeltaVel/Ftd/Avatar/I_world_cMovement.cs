/*
 * Enters and exits chairs and forces, requests a teleport, enters a MainConstruct, and reports the
 * current chair or force.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_world_cMovement
	{
		void EnterChair(Chair c);

		void ExitChair(Chair c);

		void EnterForce(Force f);

		void ExitForce(Force f);

		void RequestTeleport(TeleportPad TP);

		void EnterConstructable(MainConstruct C);

		bool IsInChair();

		Chair TheChair();

		bool IsInForce();

		Force GetForce();
	}
}

/*
 * Unnetworked requests to leave a force, enter a chair or construct, or teleport to a Block. All
 * four match methods of I_cMovement_sMovement.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_force_sMovement
	{
		void unnetworked_Server_RequestToLeaveForce();

		void unnetworked_Server_RequestToEnterChair(Chair c);

		void unnetworked_Server_RequestTeleport(Block B);

		void unnetworked_Server_RequestToEnterConstructable(MainConstruct C);
	}
}

/*
 * Entering and leaving chairs and forces and entering a constructable; only Client_EnterChair
 * takes a NetworkViewID and a Vector3, while the unnetworked_ variants take the objects directly.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_sMovement_cMovement
	{
		void Client_EnterChair(NetworkViewID NVID, Vector3 LP);

		void unnetworked_Client_EnterChair(Chair c);

		void unnetworked_Client_LeaveChair();

		void unnetworked_Client_LeaveForce();

		void unnetworked_Client_EnterForce(Force f);

		void unnetworked_Client_EnterConstructable(MainConstruct C);
	}
}

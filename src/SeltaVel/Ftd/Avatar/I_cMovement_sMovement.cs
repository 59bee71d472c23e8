/*
 * Movement requests for the server side: move and look commands, foot latch, entering and leaving
 * chairs, forces and constructs, teleporting, and jump double taps. Networked Server_ calls
 * identify targets by NetworkViewID, int id or position, while unnetworked_ forms take Chair,
 * Force, Block or MainConstruct objects. Teleport and leaving a force have only an unnetworked_
 * form.
 */
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_cMovement_sMovement
	{
		void SetMoveCommand(Vector3 dir);

		void SetLookCommands(Quaternion headRotation, Quaternion cameraRotation);

		void Server_ToggleFootLatch(bool b);

		void unnetworked_Server_ToggleFootLatch(bool b);

		void Server_RequestToEnterChair(NetworkViewID NVID, Vector3 LP);

		void unnetworked_Server_RequestToEnterChair(Chair c);

		void Server_RequestToLeaveChair();

		void unnetworked_Server_RequestToLeaveChair();

		void unnetworked_Server_RequestTeleport(Block B);

		void unnetworked_Server_RequestToEnterForce(Force f);

		void Server_RequestToEnterForce(int forceId);

		void unnetworked_Server_RequestToLeaveForce();

		void unnetworked_Server_RequestToEnterConstructable(MainConstruct C);

		void Server_RequestToEnterConstructable(NetworkViewID NVID);

		void unnetworked_Server_JumpDoubleTapped();

		void Server_JumpDoubleTapped();
	}
}

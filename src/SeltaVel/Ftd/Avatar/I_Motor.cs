/*
 * Character motor: setters for direction, jump, down, gravity, swimming and latching, a Run call,
 * latching to and reading constructs, moving platform removal, and a capsule reference point.
 */
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_Motor
	{
		void SetWorldMovementDirection(Vector3 dir);

		void SetJump(bool b);

		void SetDown(bool b);

		void SetGravity(float f);

		void SetSwimming(bool b);

		void SetLatchToConstruct(bool b);

		bool GetLatchToConstruct();

		void Run();

		void RemoveMovingPlatform();

		bool IsLatchedCurrently();

		void SetRootAndHeadRotation(Transform root, Transform head);

		MainConstruct GetConstructLatchedTo();

		MainConstruct GetConstructAssociatedWith();

		void LatchToThisConstruct(MainConstruct C);

		/// <summary>
		/// The 0f default applies only to calls made through this interface.
		/// </summary>
		Vector3 GetCapsuleReference(float upFromBottom = 0f);
	}
}

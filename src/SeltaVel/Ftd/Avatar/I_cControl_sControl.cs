/*
 * Control calls on the server side: firing, weapon slot, key presses, taking over a controller,
 * weapon control status and aim points.
 */
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_cControl_sControl
	{
		void Server_Fire();

		void Server_SetWeaponSlot(int weaponSlot);

		void SetKeyPresses(int[] keyPresses);

		void unnetworked_Server_TryToTakeOverThisController(ConstructableController CC);

		void Server_TryToTakeOverThisController(NetworkViewID NVID, Vector3 LP);

		void Server_SetControlOfWeaponsStatus(bool b);

		/// <summary>
		/// Both SetControlOfWeaponsStatus forms take the same bool; only the naming separates the
		/// networked and the unnetworked path.
		/// </summary>
		void unnetworked_Server_SetControlOfWeaponsStatus(bool b);

		/// <summary>
		/// GiveAimPoint takes a construct block with a local position, while GiveAimPointPoint
		/// takes only the local position.
		/// </summary>
		void unnetworked_Server_GiveAimPoint(IAllConstructBlock construct, Vector3 localPosition);

		void unnetworked_Server_GiveAimPointPoint(Vector3 localPosition);
	}
}

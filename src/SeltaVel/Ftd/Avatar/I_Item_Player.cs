/*
 * What items need from the player: transforms, velocity, a construct lookup, a camera shake from a
 * Quaternion, and effects for clients.
 */
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Avatar.Items;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_Item_Player
	{
		Transform GetHeadTransform();

		Transform GetCamTransform();

		Transform GetRootTransform();

		Vector3 GetVelocityVector();

		MainConstruct Get_LookC_CloseC();

		void Shake(Quaternion Q);

		void EffectsForClients(enumItemEffects effect);
	}
}

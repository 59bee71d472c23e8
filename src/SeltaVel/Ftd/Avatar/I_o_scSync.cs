/*
 * Exposes a ViewId and takes an oMovement link for scSync.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_o_scSync
	{
		NetworkViewID ViewId { get; }

		void Set_I_scSync_oMovement(I_scSync_oMovement i_scSync_oMovement);
	}
}

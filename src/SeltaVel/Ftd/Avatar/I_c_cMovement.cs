/*
 * SimulateMovement runs movement, setters link the server, HUD and build parts, and
 * NameInvisibleParts takes part names. GetCameraControlInterface returns whatever interface the
 * caller names as T.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_c_cMovement
	{
		void SimulateMovement();

		void unnetworked_Set_I_cMovement_sMovement(I_cMovement_sMovement i_cMovement_sMovement);

		void Set_I_cMovement_HUD(I_cMovement_HUD instance);

		void Set_I_All_cBuild(I_All_cBuild instance);

		T GetCameraControlInterface<T>();

		void NameInvisibleParts(List<string> invisible);
	}
}

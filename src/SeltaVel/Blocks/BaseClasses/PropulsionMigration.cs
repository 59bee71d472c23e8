/*
 * Converts a saved propulsion setting into presets, using w as the old mode number and z as the
 * power scale. An Up or Down module becomes a main thruster whatever mode was saved. Modes 1 and 3
 * pick the normal or reversed thruster preset, and 4 and 5 the normal or reversed roll preset. Any
 * other mode keeps the current preset, but the power scale is still restored.
 */
using SeltaVel.Common.Controls;
using UnityEngine;

namespace SeltaVel.Blocks.BaseClasses
{
	public static class PropulsionMigration
	{
		public static void Migrate(Vector4 loadedData, AdvRespondingModuleVariableGoverner responder)
		{
			int savedMode = (int)loadedData.w;
			if (savedMode == 2 || responder.OrientationWithRespectToConstruct == Orientations.Up || responder.OrientationWithRespectToConstruct == Orientations.Down)
			{
				Preset.AdvSetAsMainThruster(responder);
			}
			else if (savedMode == 1)
			{
				Preset.AdvSetAsThrusterOrThrusterReverse(responder, false);
			}
			else if (savedMode == 3)
			{
				Preset.AdvSetAsThrusterOrThrusterReverse(responder, true);
			}
			else if (savedMode == 4)
			{
				Preset.AdvSetAsRollOrRollReverse(responder, false);
			}
			else if (savedMode == 5)
			{
				Preset.AdvSetAsRollOrRollReverse(responder, true);
			}
			responder.PowerScale.Us = loadedData.z;
		}
	}
}

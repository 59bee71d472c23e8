/*
 * A block that receives laser damage and missile laser calls at a Vector3i position.
 */
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Constructs.Modules.Main.CounterMeasures
{
	public interface IWarnableBlock
	{
		void LaserDamageReceivedHere(Vector3i arrayPosition);

		void MissileLaserReceivedHere(Vector3i arrayPosition);
	}
}

/*
 * The same two laser calls as IWarnableBlock plus Add and Remove, so IWarnableBlock instances can
 * be registered with it.
 */
using SeltaVel.Core.Types;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.CounterMeasures
{
	public interface IWarningsRestricted : IRestrictedModuleInterface
	{
		void LaserDamageReceivedHere(Vector3i AP);

		void MissileLaserReceivedHere(Vector3i AP);

		void Add(IWarnableBlock block);

		void Remove(IWarnableBlock block);
	}
}

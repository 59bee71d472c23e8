/*
 * Keeps 200 debris objects and hands them out with ActivateHere, which takes the first inactive
 * slot found and activates it with an item. All active debris is cleared on Reset and whenever the
 * ClearBattleEffects event fires. The handler is unregistered in OnDestroy so the event stops
 * calling this pool once it is destroyed.
 */
using SeltaVel.Core;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Timing;
using SeltaVel.Modding.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
	public class SingleBlockDamagePool : GenericPool<SingleBlockDamage>
	{
		public override void Awake()
		{
			base.Awake();
			GameEvents.ClearBattleEffects.RegWithEvent(DeactivateAll);
			GameObject prefab = R_Pools.SingleBlockDamage.Get();
			base.Spawn(200, prefab);
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			GameEvents.ClearBattleEffects.UnregWithEvent(DeactivateAll);
		}

		public override void Reset()
		{
			for (int i = 0; i < base.PoolSize; i++)
			{
				SingleBlockDamage singleBlockDamage = base.PoolArray[i];
				if (singleBlockDamage.IsActive)
				{
					singleBlockDamage.Deactivate();
				}
			}
		}

		public SingleBlockDamage ActivateHere(Vector3 p, Quaternion r, ItemDefinition I, Color col)
		{
			int idx = 0;
			int j = 0;
			while (Indexor.CycleInactiveIndex(ref idx, ref j))
			{
				if (!base.PoolArray[j].IsActive)
				{
					break;
				}
			}
			SingleBlockDamage singleBlockDamage = base.PoolArray[j];
			// If the search ends on a slot still in use, that debris is recycled.
			if (singleBlockDamage.IsActive)
			{
				singleBlockDamage.Deactivate();
			}
			singleBlockDamage.ActivateHere(p, r, I);
			return singleBlockDamage;
		}

		private void DeactivateAll()
		{
			for (int i = 0; i < base.PoolSize; i++)
			{
				SingleBlockDamage singleBlockDamage = base.PoolArray[i];
				if (singleBlockDamage.IsActive)
				{
					singleBlockDamage.Deactivate();
				}
			}
		}
	}
}

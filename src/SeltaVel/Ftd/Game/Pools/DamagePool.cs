/*
 * Spawns 1000 debris damage pieces and hands them out, refusing once a Debris already holds more
 * than 500. Reset leaves active pieces alone.
 */
using SeltaVel.Core.Pooling;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
	public class DamagePool : GenericPool<Damage>
	{
		public override void Reset()
		{
		}

		public override void Awake()
		{
			base.Awake();
			GameObject tInput = R_Pools.Damage.Get();
			base.Spawn(1000, tInput, false);
		}

		public static int MaxNumberOfDamagePiecesPerDebris
		{
			get
			{
				return 500;
			}
		}

		public DamagePoolReturnCode ActivateHere(Vector3 position, Quaternion rotation, Block B, Debris debris, out Damage damage)
		{
			damage = null;
			// The check is strictly greater-than, so a debris holding exactly 500 pieces still
			// gets one more, reaching 501. On refusal, damage stays null.
			if (debris.DamageObjects.Them.Count > DamagePool.MaxNumberOfDamagePiecesPerDebris)
			{
				return DamagePoolReturnCode.TooManyOnDebris;
			}
			int tries = 0;
			int index = 0;
			while (Indexor.CycleInactiveIndex(ref tries, ref index) && PoolArray[index].IsActive)
			{
			}
			damage = PoolArray[index];
			damage.ActivateHere(position, rotation, B, debris);
			return DamagePoolReturnCode.Done;
		}
	}
}

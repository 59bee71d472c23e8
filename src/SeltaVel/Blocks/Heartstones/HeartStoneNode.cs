/*
 * Node that governs a heart stone block, keeps a collection of extensions and turns unused charge
 * into damage. The extensions collection is cleared before feelers are sent out and marked Done
 * after them. DamageHeartStone reads that collection to choose where the damage lands.
 */
using System;
using SeltaVel.Core.Types;
using UnityEngine;
using SeltaVel.Core.Collections;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.Heartstones
{
	public class HeartStoneNode : GovernedNode<HeartStone>
	{
		public HeartStoneNode(AllConstruct C, HeartStone B) : base(C, 100, B)
		{
		}

        public ISimpleSafeCollection<HeartStoneExtension> extensions = new SimpleSafeCollection<HeartStoneExtension>(32, true);

		public override void PriorToSendingOutFeelers()
		{
			extensions.Clear();
		}

		public override void AfterSendingOutFeelers()
		{
			extensions.Done();
		}

		protected override void OnNodeDestroy()
		{
		}

		/// <summary>
		/// Damage is 10 per unit of unused charge, so 2.5 unused charge gives 25. One extension,
		/// picked at random, takes it; with no extensions the governing block takes it instead.
		/// </summary>
		public void DamageHeartStone(float unusedCharge)
		{
			float damage = unusedCharge * HeartStoneNode.damagePerExcessCharge;
			MiscSimpleDamageDescription miscSimpleDamageDescription = new MiscSimpleDamageDescription(C.Main.GunnerReward, damage, 15f);
			if (extensions.Count > 0)
			{
				var ext_size = extensions.Count;
				// Unity's int Range excludes its upper bound, so the index is always between 0 and
				// Count-1.
				var random_ext_index = Mathf.RoundToInt(UnityEngine.Random.Range(0, ext_size));
				extensions[random_ext_index].ApplyDamage(miscSimpleDamageDescription);
			}
			else
			{
				GoverningBlock.ApplyDamage(miscSimpleDamageDescription);
			}
		}

		private static float damagePerExcessCharge = 10f;
	}
}

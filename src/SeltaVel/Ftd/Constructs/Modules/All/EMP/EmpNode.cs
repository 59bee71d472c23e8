/*
 * One step of an EMP search path. Each node copies its parent's running energy totals and adds its
 * own block's cost, so the totals at any node cover the whole path from the hit block.
 */
using UnityEngine;
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Constructs.Modules.All.EMP
{
	public class EmpNode
	{
		public int Iteration { get; set; }
		public float TotalEnergy { get; private set; }

		public float EnergyDealtAsDamageSoFar { get; private set; }
		public float EnergyLostToResistivitySoFar { get; private set; }

		public EmpNode Parent { get; private set; }

		public bool IsOpen { get; set; }

		public Vector3i AP { get; private set; }
		public Block Block { get; private set; }

		public EmpNode(Block B, Vector3i AP, float energy, int iteration)
		{
			IsOpen = true;
			this.AP = AP;
			Iteration = iteration;
			TotalEnergy = energy;

			Block = B;

			AssessEnergyUse();
		}

		public EmpNode(Block B, Vector3i AP, EmpNode parent, int iteration)
		{
			Iteration = iteration;

			IsOpen = true;
			Parent = parent;
			Block = B;
			this.AP = AP;

			TotalEnergy = Parent.TotalEnergy;

			EnergyDealtAsDamageSoFar = Parent.EnergyDealtAsDamageSoFar;
			EnergyLostToResistivitySoFar = Parent.EnergyLostToResistivitySoFar;

			AssessEnergyUse();
		}

		void AssessEnergyUse()
		{
			// Damage is charged only for susceptible blocks, and not when the path stays inside
			// the same block as its parent. The amount is the smaller of health divided by
			// EmpDamageFactor and remaining energy times susceptibility. For example, with total
			// 100, dealt 20, lost 10, susceptibility 0.5, health 300 and factor 10, this adds
			// min(30, 35) = 30.
			if (Block.item.ExtraSettings.EmpSusceptibility > 0f && (Parent == null || !Block.Equals(Parent.Block)))
			{
			EnergyDealtAsDamageSoFar += Mathf.Min(Block.GetCurrentHealth() / Block.item.ExtraSettings.EmpDamageFactor, (TotalEnergy - EnergyDealtAsDamageSoFar - EnergyLostToResistivitySoFar) * Block.item.ExtraSettings.EmpSusceptibility);
			}

			// Resistivity is added at every step, even within a single block.
			EnergyLostToResistivitySoFar += Block.item.ExtraSettings.EmpResistivity;
		}

		public float FigureOfMerit
		{
			get
			{
				return EnergyDealtAsDamageSoFar - EnergyLostToResistivitySoFar;
			}
		}

		public void CleanUp()
		{
			Block = null;

			Parent = null;
		}
	}
}

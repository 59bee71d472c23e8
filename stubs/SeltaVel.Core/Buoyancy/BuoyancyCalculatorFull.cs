// Replacement for the framework's BuoyancyCalculatorFull (buoyancy worked out for every living block), written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Returns;
using UnityEngine;

namespace SeltaVel.Core.Buoyancy
{
	public class BuoyancyCalculatorFull : BuoyancyCalculatorBase
	{
		public BuoyancyCalculatorFull(List<BuoyancyObject> objects, IPositionAndRotationReturn pose) : base(objects, pose)
		{
		}

		public override BuoyancyCalculationType CalculationType => BuoyancyCalculationType.Full;

		protected override IEnumerable<KeyValuePair<Vector3, float>> Points(List<BuoyancyObject> objects)
		{
			foreach (BuoyancyObject buoyancyObject in objects.ToArray())
			{
				if (buoyancyObject.IsAlive)
				{
					yield return new KeyValuePair<Vector3, float>(buoyancyObject.LocalCentre, buoyancyObject.Volume);
				}
			}
		}
	}
}

// Replacement for the framework's BuoyancyCalculatorSparse (buoyancy worked out for groups of nearby blocks, for large constructs), written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Buoyancy
{
	public class BuoyancyCalculatorSparse : BuoyancyCalculatorBase
	{
		/// <summary>The side of the cubes of space whose blocks are worked out together.</summary>
		public const int GroupSize = 4;

		public BuoyancyCalculatorSparse(List<BuoyancyObject> objects, IPositionAndRotationReturn pose) : base(objects, pose)
		{
		}

		public override BuoyancyCalculationType CalculationType => BuoyancyCalculationType.Sparse;

		/// <summary>One point for each group: at the volume-weighted centre of its living blocks, with their total volume.</summary>
		protected override IEnumerable<KeyValuePair<Vector3, float>> Points(List<BuoyancyObject> objects)
		{
			Dictionary<Vector3i, KeyValuePair<Vector3, float>> groups = new Dictionary<Vector3i, KeyValuePair<Vector3, float>>();
			foreach (BuoyancyObject buoyancyObject in objects.ToArray())
			{
				if (!buoyancyObject.IsAlive)
				{
					continue;
				}
				Vector3 centre = buoyancyObject.LocalCentre;
				Vector3i key = new Vector3i(Mathf.FloorToInt(centre.x / GroupSize), Mathf.FloorToInt(centre.y / GroupSize), Mathf.FloorToInt(centre.z / GroupSize));
				KeyValuePair<Vector3, float> sum;
				groups.TryGetValue(key, out sum);
				groups[key] = new KeyValuePair<Vector3, float>(sum.Key + centre * buoyancyObject.Volume, sum.Value + buoyancyObject.Volume);
			}
			foreach (KeyValuePair<Vector3, float> group in groups.Values)
			{
				if (group.Value > 0f)
				{
					yield return new KeyValuePair<Vector3, float>(group.Key / group.Value, group.Value);
				}
			}
		}
	}
}

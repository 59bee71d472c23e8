// Replacement for the framework's common base of its buoyancy calculators (each point's under-water share of its volume), written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Returns;
using SeltaVel.Core.SeaSurface;
using SeltaVel.Core.Units;
using UnityEngine;

namespace SeltaVel.Core.Buoyancy
{
	/// <summary>
	/// A point's volume is taken as a cube centred on it; the share under water is how far the water surface is up that cube,
	/// from none (surface below its bottom) to all (surface above its top).
	/// </summary>
	public abstract class BuoyancyCalculatorBase : IBuoyancyCalculator
	{
		readonly List<BuoyancyObject> _objects;
		IPositionAndRotationReturn _pose;
		List<BuoyancyBit> _bits = new List<BuoyancyBit>();
		bool _stopped;

		protected BuoyancyCalculatorBase(List<BuoyancyObject> objects, IPositionAndRotationReturn pose)
		{
			_objects = objects;
			_pose = pose;
		}

		public abstract BuoyancyCalculationType CalculationType { get; }

		public IReadOnlyList<BuoyancyBit> Bits => _bits;

		public void KickOffIfNeccessary(ILocalWaterLevelFinder waterLevelFinder)
		{
			if (_stopped || waterLevelFinder == null || _pose == null || !_pose.Valid)
			{
				return;
			}
			List<BuoyancyBit> bits = new List<BuoyancyBit>();
			foreach (KeyValuePair<Vector3, float> point in Points(_objects))
			{
				float worldHeight = (_pose.Position + _pose.Rotation * point.Key).y;
				float side = Mathf.Pow(Mathf.Max(point.Value, 0f), 1f / 3f);
				float waterLevel = waterLevelFinder.GetWaterLevel(point.Key);
				float share = side > 0f ? Mathf.Clamp01((waterLevel - (worldHeight - side / 2f)) / side) : 0f;
				bits.Add(new BuoyancyBit(point.Key, new Volume(point.Value * share)));
			}
			_bits = bits;
		}

		/// <summary>The points worked out (their place in the construct's space) and the volume at each.</summary>
		protected abstract IEnumerable<KeyValuePair<Vector3, float>> Points(List<BuoyancyObject> objects);

		public void Stop()
		{
			_stopped = true;
		}

		public void CleanUpOnDestroy()
		{
			_stopped = true;
			_bits = new List<BuoyancyBit>();
			_pose = null;
		}
	}
}

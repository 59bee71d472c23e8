// Replacement for the framework's ModuleMass, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Units;
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

namespace SeltaVel.Common.Masses
{
	/// <summary>
	/// Adds up the masses of a construct's own blocks, each at its place, into a total and a
	/// centre of mass. A block added again replaces its earlier entry; a block lost takes its
	/// entry away.
	/// </summary>
	public class ModuleMass : IModuleMass
	{
		private struct Entry
		{
			public double Kg;
			public Vector3 Position;
		}

		private readonly object _sync = new object();
		private readonly Dictionary<IHasMass, Entry> _entries = new Dictionary<IHasMass, Entry>();
		private double _totalKg;
		private double _momentX;
		private double _momentY;
		private double _momentZ;
		private IThreadedGameObject _gameObject;

		public Mass TotalMass
		{
			get
			{
				lock (_sync)
				{
					return new Mass(_totalKg, MassUnit.Kilogram);
				}
			}
		}

		public Vector3 LCOM
		{
			get
			{
				lock (_sync)
				{
					if (_totalKg <= 0.0)
					{
						return Vector3.zero;
					}
					return new Vector3((float)(_momentX / _totalKg), (float)(_momentY / _totalKg), (float)(_momentZ / _totalKg));
				}
			}
		}

		public Vector3 GCOM
		{
			get
			{
				Vector3 local = LCOM;
				if (_gameObject == null)
				{
					return local;
				}
				return _gameObject.SafePosition + _gameObject.SafeRotation * local;
			}
		}

		/// <summary>Starts again from the given blocks, each with its own mass at its own place.</summary>
		public void Initialise(IEnumerable<IHasMass> blocks, IThreadedGameObject gameObject)
		{
			lock (_sync)
			{
				_gameObject = gameObject;
				Clear();
				if (blocks == null)
				{
					return;
				}
				foreach (IHasMass block in blocks)
				{
					Add(block, block.GetTotalMassOfParts());
				}
			}
		}

		public void BlockAdded(IHasMass block, Mass mass)
		{
			lock (_sync)
			{
				Add(block, mass);
			}
		}

		public void BlockLost(IHasMass block, Mass mass)
		{
			lock (_sync)
			{
				Remove(block);
			}
		}

		public void SetMassToZero()
		{
			lock (_sync)
			{
				Clear();
			}
		}

		public void CleanUp()
		{
			lock (_sync)
			{
				Clear();
				_gameObject = null;
			}
		}

		private void Add(IHasMass block, Mass mass)
		{
			Remove(block);
			Entry entry = new Entry { Kg = mass.Kilograms, Position = block.CalculateLocalPosition() };
			_entries[block] = entry;
			_totalKg += entry.Kg;
			_momentX += entry.Kg * entry.Position.x;
			_momentY += entry.Kg * entry.Position.y;
			_momentZ += entry.Kg * entry.Position.z;
		}

		private void Remove(IHasMass block)
		{
			Entry entry;
			if (!_entries.TryGetValue(block, out entry))
			{
				return;
			}
			_entries.Remove(block);
			_totalKg -= entry.Kg;
			_momentX -= entry.Kg * entry.Position.x;
			_momentY -= entry.Kg * entry.Position.y;
			_momentZ -= entry.Kg * entry.Position.z;
		}

		private void Clear()
		{
			_entries.Clear();
			_totalKg = 0.0;
			_momentX = 0.0;
			_momentY = 0.0;
			_momentZ = 0.0;
		}
	}
}

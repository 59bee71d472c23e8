// Replacement for the framework's ConstructableMass, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Units;
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

namespace SeltaVel.Common.Masses
{
	/// <summary>
	/// The total mass of a construct and everything below it: CalculateMass adds up the module
	/// masses listed in OtherMasses into a total and a centre of mass (taken in the world, then
	/// brought into the construct's space). Reapply puts them on the rigidbody, when there is one.
	/// </summary>
	public class ConstructableMass : ITotalMass
	{
		/// <summary>The time (seconds) over which the filtered centre of mass follows the real one.</summary>
		public const float FilterTime = 0.5f;

		private readonly object _sync = new object();
		private Rigidbody _rigidbody;
		private IThreadedGameObject _gameObject;
		private double _totalKg;
		private Vector3 _gcom;
		private Vector3 _lcom;
		private Vector3 _filteredLcom;
		private bool _hasFilteredLcom;

		public List<IModuleMass> OtherMasses { get; } = new List<IModuleMass>();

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
					return _lcom;
				}
			}
		}

		/// <summary>The centre of mass in the world, where the construct is now (its local centre carried by its position and rotation).</summary>
		public Vector3 GCOM
		{
			get
			{
				lock (_sync)
				{
					return _gameObject != null && _totalKg > 0.0 ? _gameObject.SafePosition + _gameObject.SafeRotation * _lcom : _gcom;
				}
			}
		}

		public void Initialise(Rigidbody rigidbody, IThreadedGameObject gameObject)
		{
			lock (_sync)
			{
				_rigidbody = rigidbody;
				_gameObject = gameObject;
				_hasFilteredLcom = false;
			}
		}

		public void CalculateMass()
		{
			double total = 0.0;
			double x = 0.0;
			double y = 0.0;
			double z = 0.0;
			foreach (IModuleMass mass in OtherMasses.ToArray())
			{
				if (mass == null)
				{
					continue;
				}
				double kg = mass.TotalMass.Kilograms;
				Vector3 gcom = mass.GCOM;
				total += kg;
				x += kg * gcom.x;
				y += kg * gcom.y;
				z += kg * gcom.z;
			}
			lock (_sync)
			{
				_totalKg = total;
				if (total > 0.0)
				{
					_gcom = new Vector3((float)(x / total), (float)(y / total), (float)(z / total));
				}
				else
				{
					_gcom = _gameObject != null ? _gameObject.SafePosition : Vector3.zero;
				}
				_lcom = _gameObject != null ? Quaternion.Inverse(_gameObject.SafeRotation) * (_gcom - _gameObject.SafePosition) : _gcom;
			}
		}

		/// <summary>Puts the total mass and the centre of mass on the rigidbody, when there is one.</summary>
		public void Reapply()
		{
			Rigidbody rigidbody;
			double kg;
			Vector3 lcom;
			lock (_sync)
			{
				rigidbody = _rigidbody;
				kg = _totalKg;
				lcom = _lcom;
			}
			if (rigidbody == null || kg <= 0.0)
			{
				return;
			}
			rigidbody.mass = (float)new Mass(kg, MassUnit.Kilogram).UnitySimulationMass;
			rigidbody.centerOfMass = lcom;
		}

		/// <summary>
		/// The centre of mass in the construct's space, smoothed over FilterTime so that sudden
		/// changes (blocks lost or added) come in gradually.
		/// </summary>
		public Vector3 GetFilteredUnroundedLcom(ITimeStep dt)
		{
			lock (_sync)
			{
				if (!_hasFilteredLcom)
				{
					_filteredLcom = _lcom;
					_hasFilteredLcom = true;
				}
				else
				{
					float step = dt == null ? 1f : Mathf.Clamp01(dt.DeltaTime / FilterTime);
					_filteredLcom = Vector3.Lerp(_filteredLcom, _lcom, step);
				}
				return _filteredLcom;
			}
		}

		public void CleanUp()
		{
			lock (_sync)
			{
				OtherMasses.Clear();
				_rigidbody = null;
				_gameObject = null;
				_totalKg = 0.0;
			}
		}
	}
}

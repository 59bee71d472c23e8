// Replacement for the framework's balanced thruster set, written from the callers of IJetBalancingRestricted's Balanced properties.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Common.Controls.Thrusters
{
	/// <summary>
	/// The propulsion modules that push a construct one way, or turn it one way, and the request
	/// that makes them do so. The set is worked out again when the modules have changed.
	/// </summary>
	public class ThrusterBalance
	{
		private readonly Func<IEnumerable<IPropulsionModule>> _modules;
		private readonly Func<IPropulsionModule, bool> _contributes;
		private readonly List<IPropulsionModule> _set = new List<IPropulsionModule>();
		private int _version = -1;

		public ThrusterBalance(Func<IEnumerable<IPropulsionModule>> modules, Func<IPropulsionModule, bool> contributes)
		{
			_modules = modules;
			_contributes = contributes;
		}

		public int ModulesVersion { get; set; }

		public IEnumerable<IPropulsionModule> Set
		{
			get
			{
				return _set;
			}
		}

		/// <summary>
		/// Works the set out again if the modules changed (or always, when forced), then asks every
		/// module of it for full drive this update.
		/// </summary>
		public void RecalculateIfNecessaryAndApply(bool forceRecalculation)
		{
			if (forceRecalculation || _version != ModulesVersion)
			{
				_version = ModulesVersion;
				_set.Clear();
				foreach (IPropulsionModule module in _modules())
				{
					if (_contributes(module))
					{
						_set.Add(module);
					}
				}
			}
			foreach (IPropulsionModule module in _set)
			{
				module.Request.AddRequest(1f, PropulsionRequestType.Axial);
			}
		}

		public static Vector3 Direction(Orientations orientation)
		{
			switch (orientation)
			{
				case Orientations.Up:
					return Vector3.up;
				case Orientations.Down:
					return Vector3.down;
				case Orientations.Left:
					return Vector3.left;
				case Orientations.Right:
					return Vector3.right;
				case Orientations.Forwards:
					return Vector3.forward;
				case Orientations.Backwards:
					return Vector3.back;
				default:
					return Vector3.zero;
			}
		}
	}
}

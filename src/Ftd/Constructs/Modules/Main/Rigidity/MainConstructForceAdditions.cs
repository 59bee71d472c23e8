/*
 * Collects extra forces to apply to a main construct's hull, plus a winch timestamp. A lock guards
 * the list in AddForce, CleanOut and ApplyTo. ApplyTo converts each entry into a pooled hull-local
 * force, and only CleanOut removes finished entries.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.Forces;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Widgets;
using UnityEngine;

namespace Ftd.Constructs.Modules.Main.Rigidity
{
	public class MainConstructForceAdditions : IMainConstructForceAdditions, IMainConsturctBlockForceAdditions
	{
		public List<ForceAddition> ExtraForces = new List<ForceAddition>();

		private readonly object _lock = new object();

		/// <summary>
		/// Also stays true for less than 2 on the winch timer after BeingWinched, even when the
		/// list is empty.
		/// </summary>
		public bool HasExternalForces => ExtraForces.Count > 0 || _winchedTime.Since < 2f;

		private GameTime _winchedTime { get; } = new GameTime();

		public void AddForce(ForceAddition newForce)
		{
			lock (_lock)
			{
				ExtraForces.Add(newForce);
			}
		}

		public void BeingWinched()
		{
			_winchedTime.Now();
		}

		public void CleanOut()
		{
			lock (_lock)
			{
				ExtraForces.RemoveAll((ForceAddition t) => t.Finshed);
			}
		}

		public void ApplyTo(IVehicleForces V, IThreadedGameObject iSafe)
		{
			lock (_lock)
			{
				foreach (ForceAddition extraForce in ExtraForces)
				{
					// Strength fades linearly from 1 toward RollOffTo as the force completes:
					// RollOffTo 0 at completion 0.25 gives 0.75. The same factor scales the extra
					// torque.
					float strength = Mathf.Lerp(1f, extraForce.RollOffTo, extraForce.FractionalCompletion);
					ForceAtMainHullLocalPoint forceAtMainHullLocalPoint = ForcePools.MainHullLocal.Acquire().Initialise(extraForce.ForceGlobalDirection * strength, extraForce.ForceLocalPosition, extraForce.Type);
					forceAtMainHullLocalPoint.ExcessTorque = extraForce.ExtraGlobalTorque * strength;
					V.Add(forceAtMainHullLocalPoint);
				}
			}
		}
	}
}

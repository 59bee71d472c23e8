/*
 * Adds, removes and lists IWing entries, and exposes CurrentLiftSum as a float array and
 * GlobalLiftCom as a Vector3 array.
 */
using SeltaVel.Modding;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Wings
{
	public interface IWingsRestricted : IRestrictedModuleInterface
	{
		void Add(IWing wing);

		void Remove(IWing wing);

		List<IWing> List { get; }

		float[] CurrentLiftSum { get; }

		Vector3[] GlobalLiftCom { get; }
	}
}

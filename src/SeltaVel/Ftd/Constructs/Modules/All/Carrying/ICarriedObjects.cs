/*
 * Extends ICarriedObjectsRestricted with the list of ICarriedObjectReference, a Transform Folder,
 * and a LimitsChanged call taking x, y and z Limits.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Constructs.Modules.Main.ChunkControls;
using SeltaVel.Modding;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Carrying
{
	public interface ICarriedObjects : ICarriedObjectsRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		List<ICarriedObjectReference> Objects { get; }

		Transform Folder { get; }

		void LimitsChanged(Limits xLim, Limits yLim, Limits zLim);
	}
}

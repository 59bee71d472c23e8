/*
 * Build state for other avatar parts: active, inventory and inactive checks, add or remove mode,
 * the build marker's integer local position, rotation and transform, the current constructs and
 * BuildingWith. ForceStopBuild ends building.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.HUD;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_All_cBuild
	{
		Quaternion GetBuildMarkerLocalRotation();

		bool IsActive();

		bool IsActiveInventory();

		bool IsInactive();

		enumAddRemove GetAddRemove();

		Vector3i GetBuildMarkerLocalPosition();

		AllConstruct GetC();

		MainConstruct GetCC();

		Transform GetBuildMarkerTransform();

		void ForceStopBuild();

		BuildingWith BuildingWith { get; }
	}
}

/*
 * Sub-construct block contract: the active block, orientation, a settable motor buff, angular
 * velocity, spawned local position and rotation, the type, and a safe local rotation, plus links
 * to the parent construct and to the root sub-construct.
 */
using SeltaVel.Common.Controls;
using SeltaVel.Common.Overlaps;
using SeltaVel.Core.Types;
using SeltaVel.GridCasts.Interfaces;
using UnityEngine;

public interface ISubConstructBlock : IAllConstructBlock, ICastableParent, ICastableEntity, IOverlapObject
{
	Block ActiveBlock { get; }

	Orientations orientation { get; }

	float SubConstructableMotorBuff { get; set; }

	Vector3 GetAngularVelocity();

	Vector3i SpawnedLocalPosition { get; }

	Quaternion SpawnedLocalRotation { get; }

	enumSubConstructableTypes GetSubConstructableType();

	Quaternion SafeLocalRotation { get; }

	AllConstruct Parent { get; }

	/// <summary>
	/// Parent is typed as AllConstruct, whereas RootSubConstruct is typed as SubConstruct.
	/// </summary>
	SubConstruct RootSubConstruct { get; }
}

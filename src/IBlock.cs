/*
 * Describes a placed block: its grid-local position, forward, up and rotation, its world pose, the
 * main and sub-construct holding it, its item definition, and its position relative to the main
 * hull's centre of mass.
 */
using SeltaVel.Core.Types;
using UnityEngine;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Modding.Types;

public interface IBlock : IAlive, IFlagState
{
	Vector3i LocalPosition { get; }

	Vector3i LocalForward { get; }

	Vector3i LocalUp { get; }

	Vector3 GameWorldPosition { get; }

	Quaternion GameWorldRotation { get; }

	Vector3 GameWorldForwards { get; }

	Vector3 GameWorldUp { get; }

	IMainConstructBlock MainConstruct { get; }

	ISubConstructBlock SubConstruct { get; }

	IAllConstructBlock GetConstructableOrSubConstructable();

	ItemDefinition item { get; }

	Quaternion LocalRotation { get; }

	Vector3 GetPositionRelativeToCentreOfMassOfMainHull();
}

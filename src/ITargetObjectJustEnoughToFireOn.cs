/*
 * The minimum target data needed to fire: velocity, aim point validity, aim point position and
 * true aim point.
 */
using SeltaVel.Core.Returns;
using UnityEngine;

public interface ITargetObjectJustEnoughToFireOn
{
	I_Targetable C { get; }

	Vector3 GetTargetVelocity();

	bool IsAimPointValid();

	Vector3 GetAimPointPosition();

	IPositionReturn GetTrueAimPoint();
}

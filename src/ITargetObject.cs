/*
 * Extends the firing minimum with the target centre of mass, a score, a player-choice flag, a null
 * check, the time since last detection, team data and a settable aim point.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;
using UnityEngine;

public interface ITargetObject : ITargetObjectJustEnoughToFireOn
{
	Vector3 GetTargetCom();

	float Score { get; set; }

	bool PlayerChoice { get; set; }

	bool IsNull();

	float GetTimeSinceLastDetected();

	bool GetTeamProtected();

	ObjectId GetTeam();

	void SetAimPoint(IPositionReturn func);
}

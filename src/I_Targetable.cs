/*
 * Contract for a targetable object: identity and team queries, position, rotation and two velocity
 * readings, a bounds test and a heat reading, and one detection assessment per sensor kind, each
 * returning a Pdet.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;
using UnityEngine;

public interface I_Targetable
{
	int UniqueId { get; }

	bool Exists { get; }

	Vector3 CentreOfMass { get; }

	Quaternion Rotation { get; }

	Vector3 Velocity { get; }

	Vector3 TrueVelocity { get; }

	string GetName();

	int GetNumberAliveBlocks();

	ObjectId GetTeam();

	bool GetTeamProtected();

	bool InBoundsGlobal(Vector3 p);

	float GetHeatMetric(Vector3 positionOfSensor);

	IPositionReturn GetRandomChildPositionGetter();

	enumTargetableType GetTargetableType();

	/// <summary>
	/// All seven Assess methods share one signature of direction, range and detection factor, so
	/// every band is queried in the same way.
	/// </summary>
	Pdet AssessActiveRadar(Vector3 dir, float range, float detectionFactor);

	Pdet AssessPassiveRadar(Vector3 dir, float range, float detectionFactor);

	Pdet AssessActiveSonar(Vector3 dir, float range, float detectionFactor);

	Pdet AssessPassiveSonar(Vector3 dir, float range, float detectionFactor);

	Pdet AssessIrBand(Vector3 dir, float range, float detectionFactor);

	Pdet AssessVisibleBand(Vector3 dir, float range, float detectionFactor);

	Pdet AssessWirelessSnooping(Vector3 dir, float range, float detectionFactor);
}

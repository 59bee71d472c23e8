/*
 * Declares a target manager. Detections arrive through TargetDetected with a position, a velocity
 * and the allowed aim point types. Results are read back as a prioritised list, a primary target
 * or position info. Update takes a time step, and ClearUp takes no arguments.
 */
using System.Collections.Generic;
using SeltaVel.Ai.Interfaces;
using SeltaVel.Ai.Targetting;
using SeltaVel.Core.Timing;
using UnityEngine;
using SeltaVel.Ftd.BasicResources.Resources.Distribution;

public interface IAiTargetManager : IAiTargetGetter
{
	TargetPositionInfo GetTargetPositionInfoForEngagementTarget(bool isUsingVelocityInsteadOfForward = false);

	TargetPositionInfo GetTargetPositionInfoForTarget(TargetObject obj, bool isUsingVelocityInsteadOfForward = false);

	bool TargetExists { get; }

	List<TargetObject> GetPrioritisedTargetList();

	void SetPrioritisationParameters(PrioritisationParameters parameters);

	void TargetDetected(I_Targetable C, Vector3 position, Vector3 velocity, AimPointTypesAllowed aimPointTypes);

	TargetObject GetPrimaryTarget();

	void ClearUp();

	void Update(ITimeStep dt);
}

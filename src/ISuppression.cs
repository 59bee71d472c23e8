/*
 * The full suppression module. It adds a fleeing metric that is updated per time step around a
 * field centre, can be reset, and can be read.
 */
using SeltaVel.Modding;
using UnityEngine;

public interface ISuppression : ISuppressionRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
	void UpdateFleeingMetric(float timeStep, Vector3 centreOfField);

	void ResetFleeingMetric();

	float GetFleeingMetric();
}

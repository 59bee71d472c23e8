/*
 * Sensor block contract. PerformDetection runs detection, ConstructsDetected and ErrorString
 * report the outcome, and OurDetections holds DetectionMaker entries. The contract also states
 * whether the sensor needs power and whether it can see a given direction.
 */
using System.Collections.Generic;
using SeltaVel.Common.StatusChecking;
using UnityEngine;
using SeltaVel.Ui.Tips;

public interface IDetectionComponent : IBlock, IAlive, IFlagState, IRetroReflectable
{
	Vector3 PositionOfSensor { get; }
	bool NeedsPower();
	bool CanSeeThisDirection(Vector3 directionToEnemyCom);
	void PerformDetection();
	int ConstructsDetected { get; }
	string ErrorString { get; }
	DetectionParametersAndMaths ParametersAndMaths { get; }
    ToolTip GetToolTip();

    List<DetectionMaker> OurDetections { get; }

	void SoundWarning(WarningType warningType);

}

/*
 * Heat source that reports its temperature, its cooling and full-usage heating rates per second,
 * display strings, two directional weighting vectors and a total weighting. It may also have a
 * Block, checked through HasABlockAssociated. Registered is settable, and
 * AutomaticCoolingAndHeating and CleanUp take no arguments.
 */
using SeltaVel.Blocks.Tutorials;
using UnityEngine;

public interface IHotObject
{
	bool Registered {get;set;}
	float Temperature { get; }
	float CoolingFractionPerSecond { get; }
	float TemperatureIncreaseUnderFullUsagePerSecond { get; }
	float AutorunLevel { get; }

	string TemperatureString { get; }
	string FormattedTemperatureString { get; }
	string DirectionString { get; }
	string SourceString { get; }
	Vector3 LeftDownBackWeighting { get; }
	Vector3 RightUpFrontWeighting { get; }
	float TotalTemperatureWeighting{ get; }

	bool HasABlockAssociated { get; }

	Block Block{ get; }

	void AutomaticCoolingAndHeating();

	void CleanUp();

}

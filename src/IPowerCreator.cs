/*
 * A power creator stored in a sorted list and compared against other creators. It carries
 * callbacks that estimate maximum output and create power, plus settable figures for fuel, power,
 * priority and RPM.
 */
using System;
using SeltaVel.Core.Collections;

public interface IPowerCreator : ISortedListItem<IPowerCreator>, IComparable<IPowerCreator>
{
	PowerCreatorType Type { get; }

	Action<IPowerCreator> fnEstimateMaximumPowerOutput { get; }

	Action fnCreatePower { get; }

	float FuelAllocated { get; set; }

	float PowerToCreate { get; set; }

	float FuelUsed { get; set; }

	int Priority { get; set; }

	float FuelUsedPerPower { get; set; }

	IAlive User { get; }

	float PowerToCreateAsAFractionOfPotentialMaximumPower { get; }

	float PowerToCreateUncapped { get; set; }

	float PotentialMaximumPower { get; set; }

	float MaxRpm { get; set; }

	float MaxFuelUse { get; set; }

	/// <summary>
	/// Takes a priority and a fuel allocation as arguments, separate from the settable Priority and
	/// FuelAllocated properties.
	/// </summary>
	float MaxPowerAtPriority(int priority, float fuelAllocated);

	bool SkipMaxPowerCallback { get; }
}

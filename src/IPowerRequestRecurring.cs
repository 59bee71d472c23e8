/*
 * A recurring power request stored in a sorted list and compared against other requests. Its three
 * callbacks set the request level, calculate ideal power use and use the allocated power. Each
 * callback receives the request itself, so it can read and write the request's settable figures:
 * ideal, allocated and used power, priority, type, the ideal calculation value and the delta time.
 */
using System;
using SeltaVel.Core.Collections;

public interface IPowerRequestRecurring : ISortedListItem<IPowerRequestRecurring>, IComparable<IPowerRequestRecurring>
{
	float PowerUsePerFixedStep { get; set; }

	Action<IPowerRequestRecurring> fnSetRequestLevel { get; set; }

	float InitialRequestLevel { get; set; }

	Action<IPowerRequestRecurring> fnCalculateIdealPowerUse { get; set; }

	float IdealPower { get; set; }

	float PowerAllocated { get; set; }

	Action<IPowerRequestRecurring> fnUseAllocatedPower { get; set; }

	float PowerUsed { get; set; }

	int Priority { get; set; }

	PowerRequestType Type { get; set; }

	/// <summary>
	/// The two provided fractions are read-only; one relates to the request and the other to
	/// PowerUsePerFixedStep.
	/// </summary>
	float FractionOfPowerRequestedThatWasProvided { get; }

	float FractionOfPowerUsePerFixedStepThatWasProvided { get; }

	IAlive User { get; }

	float IdealCalculationValue { get; set; }

	float DeltaTime { get; set; }
}

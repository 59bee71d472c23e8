using System;
using SeltaVel.Core.Collections;

/// <summary>
/// A block's standing request for power, renewed every fixed step. The construct's power manager
/// first sets the request level and works out the ideal use, then shares the power out by
/// priority, highest first, and calls back with what was allocated.
/// </summary>
public class PowerRequestRecurring : IPowerRequestRecurring
{
	private readonly Func<int> _fnGetPriority;

	private readonly Action<int> _fnSetPriority;

	public PowerRequestRecurring(IAlive user, PowerRequestType type, Func<int> fnGetPriority, Action<int> fnSetPriority)
	{
		User = user;
		Type = type;
		_fnGetPriority = fnGetPriority;
		_fnSetPriority = fnSetPriority;
	}

	public IAlive User { get; }

	public PowerRequestType Type { get; set; }

	public SortedList<IPowerRequestRecurring> ParentSortedList { get; set; }

	public float PowerUsePerFixedStep { get; set; }

	public Action<IPowerRequestRecurring> fnSetRequestLevel { get; set; }

	public float InitialRequestLevel { get; set; }

	public Action<IPowerRequestRecurring> fnCalculateIdealPowerUse { get; set; }

	public float IdealPower { get; set; }

	public float PowerAllocated { get; set; }

	public Action<IPowerRequestRecurring> fnUseAllocatedPower { get; set; }

	public float PowerUsed { get; set; }

	public float IdealCalculationValue { get; set; }

	public float DeltaTime { get; set; }

	/// <summary>
	/// The priority is kept by the owner's data; a change re-sorts the list the request sits in.
	/// </summary>
	public int Priority
	{
		get { return _fnGetPriority(); }
		set
		{
			_fnSetPriority(value);
			ParentSortedList?.Updated();
		}
	}

	/// <summary>
	/// Nothing requested counts as nothing provided.
	/// </summary>
	public float FractionOfPowerRequestedThatWasProvided
	{
		get { return IdealPower == 0f ? 0f : PowerAllocated / IdealPower; }
	}

	public float FractionOfPowerUsePerFixedStepThatWasProvided
	{
		get { return PowerUsePerFixedStep == 0f ? 0f : PowerAllocated / PowerUsePerFixedStep; }
	}

	/// <summary>
	/// Higher priorities sort first, so they are served first.
	/// </summary>
	public int CompareTo(IPowerRequestRecurring other)
	{
		return other.Priority.CompareTo(Priority);
	}
}

using System;
using SeltaVel.Core.Collections;

/// <summary>
/// One power source of a construct (an electric engine, a steam gearbox, a jet generator, a fuel
/// engine network). The construct's power manager asks it for its maximum output, then tells it how
/// much power to create; the creators are ranked by priority, highest first.
/// </summary>
public class PowerCreator : IPowerCreator
{
	protected readonly Func<int> _fnGetPriority;

	protected readonly Action<int> _fnSetPriority;

	public PowerCreator(IAlive user, PowerCreatorType type, Func<int> fnGetPriority, Action<int> fnSetPriority)
	{
		User = user;
		Type = type;
		_fnGetPriority = fnGetPriority;
		_fnSetPriority = fnSetPriority;
	}

	public PowerCreatorType Type { get; }

	public IAlive User { get; protected set; }

	public Action<IPowerCreator> fnEstimateMaximumPowerOutput { get; set; }

	public Action fnCreatePower { get; set; }

	public SortedList<IPowerCreator> ParentSortedList { get; set; }

	public float FuelAllocated { get; set; }

	public float PowerToCreate { get; set; }

	public float PowerToCreateUncapped { get; set; }

	public float FuelUsed { get; set; }

	public float FuelUsedPerPower { get; set; }

	public float PotentialMaximumPower { get; set; }

	public virtual float MaxRpm { get; set; }

	public virtual float MaxFuelUse { get; set; }

	public bool SkipMaxPowerCallback { get; set; }

	public float PowerToCreateAsAFractionOfPotentialMaximumPower
	{
		get { return PotentialMaximumPower == 0f ? 0f : PowerToCreate / PotentialMaximumPower; }
	}

	/// <summary>
	/// The priority is kept by the owner's data; a change re-sorts the list the creator sits in.
	/// </summary>
	public virtual int Priority
	{
		get { return _fnGetPriority(); }
		set
		{
			_fnSetPriority(value);
			ParentSortedList?.Updated();
		}
	}

	/// <summary>
	/// Without a fuel lookup the power available at any priority is the estimated maximum.
	/// </summary>
	public virtual float MaxPowerAtPriority(int priority, float fuelAllocated)
	{
		return PotentialMaximumPower;
	}

	/// <summary>
	/// Higher priorities sort first.
	/// </summary>
	public int CompareTo(IPowerCreator other)
	{
		return other.Priority.CompareTo(Priority);
	}
}

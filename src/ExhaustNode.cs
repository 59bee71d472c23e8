using System.Collections.Generic;
using JetBrains.Annotations;

/// <summary>
/// One connected run of exhaust pipework. It knows its exits and the pipes the cylinders blow into,
/// and runs its turbochargers from the ones farthest from the exits to the nearest, so the pressure
/// a turbocharger passes on has arrived before the next one uses it.
/// </summary>
public class ExhaustNode : HeadlessNode
{
	private readonly List<FuelEngineTurboChargerBlock> _turbosByDepth = new List<FuelEngineTurboChargerBlock>();

	public ExhaustNode([NotNull] AllConstruct c) : base(c, 2000)
	{
	}

	public List<ExhaustComponent> ExhaustsOutputting { get; } = new List<ExhaustComponent>();

	public List<ExhaustComponent> LocationsWhereExhaustEnters { get; } = new List<ExhaustComponent>();

	public override void PriorToSendingOutFeelers()
	{
		// The exits are found again by the spread; the cylinder entries stay until the cylinders
		// relink.
		ExhaustsOutputting.Clear();
		LocationsWhereExhaustEnters.RemoveAll(t => t == null || !t.IsAlive);
	}

	public override void AfterSendingOutFeelers()
	{
		MainConstruct.NodeSetsRestricted.ExhaustNodes.MarkForRebuild();
	}

	/// <summary>
	/// The exhaust pipes and turbochargers of this node.
	/// </summary>
	public List<ExhaustComponent> GetComponents()
	{
		List<ExhaustComponent> components = new List<ExhaustComponent>();
		for (int i = 0; i < ComponentList.CurrentComponentCount; i++)
		{
			if (ComponentList.Blocks[i] is ExhaustComponent component && component.IsAlive)
			{
				components.Add(component);
			}
		}
		return components;
	}

	/// <summary>
	/// Orders the turbochargers farthest from the exits first; called after the paths are
	/// processed.
	/// </summary>
	public void OrganizeTurbosByDepth()
	{
		_turbosByDepth.Clear();
		foreach (ExhaustComponent component in GetComponents())
		{
			if (component is FuelEngineTurboChargerBlock turbo)
			{
				_turbosByDepth.Add(turbo);
			}
		}
		_turbosByDepth.Sort((a, b) => b.DistanceToExit.CompareTo(a.DistanceToExit));
	}

	public void PropagateTurboGases(bool isPrecalc)
	{
		for (int i = 0; i < _turbosByDepth.Count; i++)
		{
			if (_turbosByDepth[i].IsAlive)
			{
				_turbosByDepth[i].PropagateGases(isPrecalc);
			}
		}
	}

	protected override void OnNodeDestroy()
	{
		ExhaustsOutputting.Clear();
		LocationsWhereExhaustEnters.Clear();
		_turbosByDepth.Clear();
	}
}

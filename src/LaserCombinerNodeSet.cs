/*
 * Builds laser combiner nodes and feelers for a construct. Its refresh is hooked to a change
 * listener identified by a fixed Guid.
 */
using System;
using SeltaVel.Common.Controls;

public class LaserCombinerNodeSet : GovernedSetManager<LaserCombinerNode, LaserCombinerFeeler, LaserCombinerConnectedTypeInfo, LaserCombiner>
{
	public LaserCombinerNodeSet(MainConstruct C) : base(C)
	{
		HookUpRefreshFunctionToAChangeListener(new Guid("9bb12e11-e76a-4cf6-91c4-d16dc135f1c4"), 1);
	}

	public override LaserCombinerFeeler MakeFeeler(LaserCombinerNode node)
	{
		return new LaserCombinerFeeler(node);
	}

	public override LaserCombinerNode MakeNode(AllConstruct C, LaserCombiner B)
	{
		return new LaserCombinerNode(C, B);
	}

}

/*
 * Creates the refinery node and feeler for each still on a main construct, and in its constructor
 * registers a refresh hook with the change listener identified by a fixed GUID.
 */
using System;

/// <summary>
/// Manages the refinery nodes of a construct.
/// </summary>
public class FuelRefineryNodeSet : GovernedSetManager<FuelRefineryNode, FuelRefineryFeeler, FuelRefineryConnectedTypeInfo, FuelRefineryStill>
{
    public FuelRefineryNodeSet(MainConstruct C) : base(C)
    {
        HookUpRefreshFunctionToAChangeListener(new Guid("2d823ea0-966f-4b65-8e7f-ec1748fc986e"), 1f);
    }

    public override FuelRefineryNode MakeNode(AllConstruct C, FuelRefineryStill B)
    {
        // The node gets both the construct and the still, and passes 1000 to its own base
        // constructor alongside them.
        return new FuelRefineryNode(C, B);
    }

    public override FuelRefineryFeeler MakeFeeler(FuelRefineryNode node)
    {
        return new FuelRefineryFeeler(node);
    }
}

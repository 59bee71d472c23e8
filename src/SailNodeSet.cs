/*
 * Node set for sails. It hooks its refresh to a change listener and creates a SailNode and
 * SailFeeler for each governing SailBlock.
 */
using System;
using SeltaVel.Common.StatusChecking;
using UnityEngine;

public class SailNodeSet : GovernedSetManager<SailNode, SailFeeler, SailConnectedTypeInfo, SailBlock>
{
    public SailNodeSet(MainConstruct C) : base(C)
    {
        HookUpRefreshFunctionToAChangeListener(new Guid("43244f46-56ec-4de3-917c-4d02a8703646"), 1f);
    }
    public override SailNode MakeNode(AllConstruct C, SailBlock B)
    {
        return new SailNode(C, B);
    }
    public override SailFeeler MakeFeeler(SailNode node)
    {
        return new SailFeeler(node);
    }
}

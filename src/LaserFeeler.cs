/*
 * Carries per-traversal laser state: the current coupler and beam, running sums of energy
 * capacity, pumping volume, doublers and destabilisers, and a stack of subconstructs hit.
 */
using System.Collections.Generic;
using SeltaVel.Ftd.Factories;

public class LaserFeeler : GenericFeeler<LaserNode> {
    public LaserCoupler CurrentCoupler = null;
    public BeamInfo CurrentBeam = null;
    public float energyCapacity = 0f;
    public int frequencyDoublers = 0;
    public int CubicMetresOfPumping = 0;
    public int destabilisers = 0;
    public Stack<SubConstruct> SubConstructHit = new Stack<SubConstruct>();

    public LaserFeeler(LaserNode sender) : base(sender) {
    }

    /// <summary>
    /// Resets every tally and reference for reuse; the stack is cleared rather than replaced.
    /// </summary>
    public void ResetPartsToZero() {
        energyCapacity = 0f;
        CubicMetresOfPumping = 0;
        frequencyDoublers = 0;
        destabilisers = 0;
        CurrentCoupler = null;
        CurrentBeam = null;
        SubConstructHit.Clear();
    }
}

/// <summary>
/// Node for one CRAM firing piece that collects what its connection pass finds, such as barrels, a
/// bomb chute and a fusing box, and turns it into stats. PriorToSendingOutFeelers clears those
/// results, the feeler pass refills them, and AfterSendingOutFeelers derives the stats.
/// </summary>
public class CramNode : GovernedNode<CannonFiringPiece>
{
    public CannonFusingBox FusingBox;

    public int Barrels { get; set; }

    public bool BombChuteAttached { get; set; }

    public CannonBarrelCommon BarrelExit { get; set; }

    public RailwayGunStats Stats { get; }

    public CramSize GetSize()
    {
        // Only a diameter above 1 counts as Large. A diameter of exactly 1.0 gives Medium.
        return Stats.ShellDiameter > 1f ? CramSize.Large : CramSize.Medium;
    }

    public CramNode(AllConstruct C, CannonFiringPiece B) : base(C, 2000, B)
    {
        BarrelExit = null;
        Stats = new RailwayGunStats(this);
        // The stats object shares the firing block's CramData reference, set once here.
        Stats.CramData = GoverningBlock.CramData;
    }

    protected override void OnNodeDestroy()
    {
    }

    public float GetBarrelLerpSpeed()
    {
        // 0.017453292 is pi/180, so the speed is converted from degrees to radians and then scaled
        // by the cached fixed time step.
        return Stats.BarrelMoveSpeed * 0.017453292f * SeltaVel.Core.Timing.GameTimer.Instance.FixedDeltaTimeCache;
    }

    public override void PriorToSendingOutFeelers()
    {
        Barrels = 0;
        BarrelExit = null;
        BombChuteAttached = false;
        FusingBox = null;
        // The turret limits go back to their base constants, ready to be widened again during the
        // pass.
        GoverningBlock.MaxAzimuth = CramConstants.BaseAzimuth;
        GoverningBlock.MaxElevation = CramConstants.BaseElevation;
        Stats.ResetBeforeReAdd();
    }

    public override void AfterSendingOutFeelers()
    {
        Stats.DeriveStats(BombChuteAttached);
        GoverningBlock.AfterSendingOutFeelers();
    }
}

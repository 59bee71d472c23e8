/*
 * Node for a turbine generator that owns its front and back bodies and brackets each rebuild.
 * Before feelers it clears both bodies and the generator's ready flag; after them it settles the
 * bodies and marks the generator ready. On the first rebuild only, it restores saved steam and
 * kinetic fractions into each body.
 */
using SeltaVel.Core.Types;

public class SteamTurbineNode : GovernedNode<SteamTurbineGenerator>
{
    public bool WasLoaded;

    public SteamTurbineNode(AllConstruct construct, SteamTurbineGenerator generator) : base(construct, 100, generator)
    {
        Size = generator.Size;
        // The generator's energy data is pointed back at this node.
        generator.EnergyData.Node = this;
        FrontBody = new SteamTurbineBody(this);
        BackBody = new SteamTurbineBody(this);
    }

    public SteamSize Size { get; }
    public SteamTurbineBody FrontBody { get; }
    public SteamTurbineBody BackBody { get; }

    public bool HasBody => BackBody?.BladeCount > 0 || FrontBody?.BladeCount > 0;

    protected override void OnNodeDestroy()
    {
    }

    public override void PriorToSendingOutFeelers()
    {
        GoverningBlock.IsReady = false;
        FrontBody.BeforeFeelers();
        BackBody.BeforeFeelers();
    }

    public override void AfterSendingOutFeelers()
    {
        GoverningBlock.IsReady = true;
        FrontBody.AfterFeelers();
        BackBody.AfterFeelers();

        if (!WasLoaded)
        {
            var energyData = GoverningBlock.EnergyData;
            FrontBody.LoadSaved((float) energyData.SavedFrontSteamCache, (float) energyData.SavedFrontEnergyFraction);
            BackBody.LoadSaved((float) energyData.SavedBackSteamCache, (float) energyData.SavedBackEnergyFraction);
            WasLoaded = true;
        }
    }

    public SteamTurbineBody TurbineBodyForLocalDirection(Vector3i direction)
    {
        // Only the generator's local forward maps to the front body; any other direction gives the
        // back body.
        return direction == GoverningBlock.LocalForward ? FrontBody : BackBody;
    }

    public void AttachStats(SteamStats stats)
    {
        if (!stats.AddGovernedNode<SteamTurbineGenerator>(this))
            return;

        FrontBody.Connection?.AttachStats(stats);
        BackBody.Connection?.AttachStats(stats);
    }
}

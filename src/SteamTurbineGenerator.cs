/*
 * Generator block that governs a turbine node with front and back bodies and gives electrical
 * energy to the construct. UpdateMaxEnergyCreated refreshes both bodies and caps their combined
 * output at the EnergyLimit setting. RunFixedUpdate then gives that capped energy, scaled by the
 * caller's output fraction, and runs both bodies at a matching fraction. The block joins the
 * turbine node set when available to the construct and leaves it when lost.
 */
using SeltaVel.Blocks.SteamEngines.Ui;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class SteamTurbineGenerator : Block, IGoverningBlock<SteamTurbineNode>, IBlockWithNode<SteamTurbineNode>, IBlockWithSteamStats
{
    public bool IsReady;
    public SteamTurbineGeneratorData Data { get; set; } = new SteamTurbineGeneratorData(0u);
    public SteamTurbineEnergyData EnergyData { get; set; } = new SteamTurbineEnergyData(1u);
    public SteamTurbineNode Node { get; set; }
    public INode NodeInterface => Node;
    public SteamPartType PartType => SteamPartType.TurbineGenerator;
    public SteamSize Size { get; protected set; }
    public SteamStats Stats { get; set; }
    public float MaxEnergyCreated { get; set; }

    public override void ItemSet()
    {
        // The diameter comes from the item's x dimension, while the segment block reads y.
        Size = SteamSize.GetByDiameter(item.SizeInfo.Dimensions.x);
    }

    public override void BlockStart()
    {
        base.BlockStart();
        // The energy limit's maximum is twice the size's maximum steam rate.
        Data.EnergyLimit.ControlSyncType(Size.TurbineMaxSteamPerSec * 2f, ChangeResponseType.HotLink);
        Data.EnergyLimit.Max = Size.TurbineMaxSteamPerSec * 2f;
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
            MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<SteamTurbineNodeSet>().AddSender(this);
        else if (change.IsLostToConstructOrConstructLost)
            MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<SteamTurbineNodeSet>().RemoveSender(this);
    }

    public void RunFixedUpdate(float deltaTime, float outputFraction)
    {
        // IsReady is false during a node rebuild, so no energy is given then.
        if (!IsReady)
            return;

        var uncappedEnergy = Node.FrontBody.MaxEnergyCreated + Node.BackBody.MaxEnergyCreated;
        // If the bodies could give 100 but the limit caps MaxEnergyCreated at 60, an output
        // fraction of 0.5 runs each body at 0.3; with no body output the fraction passes through
        // unscaled.
        var bodyFraction = uncappedEnergy > 0f ? outputFraction * (MaxEnergyCreated / uncappedEnergy) : outputFraction;
        Node.FrontBody.RunFixedUpdate(deltaTime, bodyFraction);
        Node.BackBody.RunFixedUpdate(deltaTime, bodyFraction);
        // The bodies' fraction is scaled by the EnergyLimit cap, so their kinetic drain and the
        // energy given stay matched.
        var energyCreated = MaxEnergyCreated * outputFraction * deltaTime;
        MainConstruct.GetForce().Energy.Give(energyCreated);
        Stats?.TurbineEnergyCreated.Add(energyCreated);
    }

    public float UpdateMaxEnergyCreated()
    {
        Node.FrontBody.UpdateOutputs();
        Node.BackBody.UpdateOutputs();
        MaxEnergyCreated = Mathf.Min(
            Node.FrontBody.MaxEnergyCreated + Node.BackBody.MaxEnergyCreated,
            Data.EnergyLimit);
        return MaxEnergyCreated;
    }

    public override void Secondary(Transform T)
    {
        if (Stats != null)
            new SteamStatStandaloneUi(Stats).ActivateGui(GuiActivateType.Spawn);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        tip.SetSpecial_Name(item.DisplayName.ToString(), item.Description.ToString());

        if (Node == null)
        {
            tip.InfoOnly = true;
            return;
        }

        SteamSharedUiHelper.AppendTurbineData(tip, Node);
    }
}

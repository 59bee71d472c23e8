/*
 * Turns kinetic energy stored on a steam crank node into construct power. ItemSet must run before
 * BlockStart, because BlockStart caps the player power limit from Size. BlockStart also builds the
 * PowerCreator that StateChanged later registers with the construct. While the block belongs to a
 * construct, it sits in the crank node senders, the power creators and the gearbox store, and
 * StateChanged removes it from all three when it is lost. Each fixed update advertises
 * GetMaxPower, draws the requested energy plus friction from the node, records the results in
 * Stats and plays a sound scaled by shaft speed.
 */
using SeltaVel.Blocks.SteamEngines.Ui;
using SeltaVel.Common.Controls;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Effects.SpecialSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using JetBrains.Annotations;
using UnityEngine;
using SeltaVel.Blocks.SteamEngines;

public class SteamCrankGearbox : Block, ISteamCrankGovernor {
    /// <summary>
    /// Static, so every gearbox shares one localisation file for its tech info and tooltip text.
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("Steam_Crank_Gearbox");
    [NotNull, ItemNotNull] public PowerCreator PowerCreator { get; protected set; }
    public float PowerCreated { get; protected set; }
    public SteamSize Size { get; protected set; }
    
    public SteamStats Stats { get; set; }
    
    public SteamCrankNode Node { get; set; }
    /// <summary>
    /// Exposes the player's RPM limit through the governor interface, so the crank node set can
    /// read it.
    /// </summary>
    public float RpmLimit => Data.RpmLimit.Us;

    public INode NodeInterface => Node;

    public SteamPartType PartType => SteamPartType.Gearbox;

    #region Data

    public SteamCrankGearboxData Data { get; set; } = new SteamCrankGearboxData(2U);
    public SteamCrankEnergyData EnergyData { get; set; } = new SteamCrankEnergyData(3U);
    public PowerCreatorData PriorityData { get; set; } = new PowerCreatorData(1U);

    #endregion

    public override void ItemSet() {
        base.ItemSet();
        // Size comes from the item's integer "Size" variable. The power cap, sound choice and
        // friction readouts all read it later.
        Size = SteamSize.GetByItemParameter(item.Code.Variables.GetInt("Size"));
    }

    public override void BlockStart() {
        base.BlockStart();
        // The player's power limit may never exceed what this gearbox size allows.
        Data.PowerLimit.ControlSyncType(Size.MaxGearboxPower);
        Data.PowerLimit.Max = Size.MaxGearboxPower;
        // Priority reads and writes go through PriorityData, so a priority change made through the
        // creator lands in the block's data; the starting priority is copied from that same data.
        PowerCreator = new PowerCreator(this, PowerCreatorType.Steam, PriorityData.Get, PriorityData.Set) {
            Priority = (int) PriorityData.Priority,
            SkipMaxPowerCallback = true
        };
        // Each change to the RPM limit is pushed straight to the node through
        // UpdateMaxRotationSpeed.
        Data.RpmLimit.SetChangeAction(UpdateMaxRotationSpeed);
    }

    public override void StateChanged(IBlockStateChange change) {
        base.StateChanged(change);

        if (change.IsAvailableToConstruct) {
            MainConstruct.NodeSetsRestricted.SteamCrankNodes.AddSender(this);
            MainConstruct.PowerUsageCreationAndFuelRestricted.Creators.Add(PowerCreator);
            MainConstruct.iBlockTypeStorage.SteamCrankGearboxStore.Add(this);
        }
        else if (change.IsLostToConstructOrConstructLost) {
            MainConstruct.NodeSetsRestricted.SteamCrankNodes.RemoveSender(this);
            MainConstruct.PowerUsageCreationAndFuelRestricted.Creators.Remove(PowerCreator);
            MainConstruct.iBlockTypeStorage.SteamCrankGearboxStore.Remove(this);
        }
    }

    public float GetMaxPower() {
        // With no node, or a node that isn't ready, the gearbox offers no power. Otherwise it
        // offers the smaller of the node's gearbox capacity and the player limit, e.g. capacity
        // 500 and limit 300 give 300.
        if (Node == null || !Node.IsReady) return 0;
        return Mathf.Min(Node.MaxGearboxPower(), Data.PowerLimit);
    }

    /// <summary>
    /// The callback arguments are ignored; the current RpmLimit value is re-read instead.
    /// </summary>
    private void UpdateMaxRotationSpeed(float arg1, float arg2, ChangeFunctionCallType arg3) {
        Node?.UpdateMaxRotationSpeed(Data.RpmLimit.Us);
    }

    public void RunFixedUpdate(float deltaTime) {
        if (Node == null || !Node.IsReady) return;
        // The advertised maximum is refreshed before the requested power is read, so the power
        // system sees this step's node state.
        PowerCreator.PotentialMaximumPower = GetMaxPower();
        float energyToAdd = PowerCreator.PowerToCreate * deltaTime;
        float frictionLoss = Node.FrictionLoss() * deltaTime;
        // PowerCreated uses the energy the node reports as taken, not the energy requested. For
        // example, PowerToCreate 200 over 0.025 s asks for 5; if the node gives up 3, PowerCreated
        // is 120.
        float energyAdded = Node.TakeKineticEnergy(energyToAdd);
        // Friction is drawn after conversion, in the same step, and is recorded separately as
        // crank friction loss.
        float energyLost = Node.TakeKineticEnergy(frictionLoss);
        PowerCreated = energyAdded / deltaTime;
        if (Stats != null) {
            Stats.GearboxPowerCreated.Add(energyAdded);
            Stats.CrankFrictionLoss.Add(energyLost);
        }

        PlaySound(deltaTime);
    }

    /// <summary>
    /// PlaySound reads Node without a check; its only caller, RunFixedUpdate, has already returned
    /// when Node is null.
    /// </summary>
    protected void PlaySound(float deltaTime) {
        if (SteamSound.me != null) {
            int soundCode = 0;
            // Scales 1, 3 and 5 map to sound codes 2, 4 and 6; any other scale keeps code 0.
            switch (Size.Scale) {
                case 1:
                    soundCode = 2;
                    break;
                case 3:
                    soundCode = 4;
                    break;
                case 5:
                    soundCode = 6;
                    break;
            }

            float period = 1f / Node.CurrentRotationHz;
            // Volume equals 0.6 times the rotation frequency, e.g. 5 Hz gives 3.
            float volume = 0.6f / period;

            if (SteamSound.me.NoiseHere(GameWorldPosition, soundCode, volume)) {
                // The source velocity is updated only when NoiseHere returns true.
                SteamSound.me.VelocityOfSource = Rigidbody.velocity;
            }
        }
        else AdvLogger.LogError("SteamSound.me == null");
    }

    public override BlockTechInfo GetTechInfo() {
        return base.GetTechInfo()
            .AddSpec(_locFile.Get("TechInfo_GearboxEfficiency", "Power per 1 kinetic used energy/s"), 1);
    }

    public override void Secondary(Transform T) {
        new SteamCrankGearboxUi(this).ActivateGui();
    }

    protected override void AppendToolTip(ProTip tip) {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(item.DisplayName + SteamSharedUiHelper.GetSteamSystemIdString(Stats),
            item.Description.ToString());

        // Crank friction scales with how much of the shaft's top speed this node may reach. At
        // half the maximum rotation it shows half the per-part friction, and with no node it shows
        // 0.
        var crankFrictionReadout = Node == null ? 0f : Size.CrankFrictionPerPart * (Node.MaxRotationHz / Size.MaxShaftRotationHz);
        var gearboxFrictionReadout = Size.CrankFrictionPerPart * SteamConstants.GearboxConstantLoss;
        // The shared crank tips need a node, so without one only the kinetic conversion line is
        // added.
        if (Node != null) SteamSharedUiHelper.AppendSharedCrankTips(tip, Node, crankFrictionReadout, gearboxFrictionReadout);
        SteamSharedUiHelper.AppendCrankKineticConversion(tip);

        tip.SetSpecial_Interaction(_locFile.Get("Tip_QToChangeGearboxLimit",
            "Press <<Q>> to change gearbox power limit"));
    }
}

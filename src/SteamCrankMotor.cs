/*
 * Spends construct power to spin its crank node up to a requested speed, and turns its rotor model
 * to match. BlockStart builds a recurring power request whose allocation callback, UsePower,
 * stores the power actually supplied. While the block belongs to a construct, it is registered as
 * a crank node sender, in the motor store and as a recurring power user. Each fixed update sheds
 * surplus or reverse-direction energy, then sets next step's power demand. The energy added in
 * that same step comes from PowerUsed, which was recorded at the last allocation.
 */
using System;
using SeltaVel.Blocks.SteamEngines.Ui;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Core;
using SeltaVel.Core.Timing;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Blocks.SteamEngines;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

public class SteamCrankMotor : BlockWithControlAndGovernedVariable, ISteamCrankGovernor, IHasRotationDelegate {
    /// <summary>
    /// The rotor model is carried object 0 and is assigned in BlockStart.
    /// </summary>
    protected ICarriedObjectReference _rotor;
    public SteamSize Size { get; protected set; }
    public SteamStats Stats { get; set; }

    public SteamCrankNode Node { get; set; }
    /// <summary>
    /// The governor's RPM limit is this motor's RpmRatio value.
    /// </summary>
    public float RpmLimit => Data.RpmRatio.Us;

    public INode NodeInterface => Node;

    public SteamPartType PartType => SteamPartType.Motor;

    public Action<float> RotationToExecute { get; protected set; }

    public float PowerUsed { get; protected set; }

    #region Data

    public SteamCrankMotorData Data { get; set; } = new SteamCrankMotorData(2U);
    public SteamCrankEnergyData EnergyData { get; set; } = new SteamCrankEnergyData(3U);

    /// <summary>
    /// The per-step demand on this request is rewritten on every fixed update.
    /// </summary>
    private PowerRequestRecurring _powerUse;

    #endregion

    public override void ItemSet() {
        base.ItemSet();
        Size = SteamSize.GetByItemParameter(item.Code.Variables.GetInt("Size"));
    }

    public override void BlockStart() {
        base.BlockStart();
        Data.PowerLimit.Max = Size.MaxMotorPower;
        // The first demand equals the player power limit, and UsePower receives each allocation.
        _powerUse = new PowerRequestRecurring(this, PowerRequestType.Propulsion, () => 0, I => { }) {
            PowerUsePerFixedStep = Data.PowerLimit, fnUseAllocatedPower = UsePower
        };
        // Rotation is exposed as a delegate through IHasRotationDelegate.
        RotationToExecute = RotateMotorCrank;
        Data.RpmRatio.SetChangeAction(OnMaxRpmChange);
        _rotor = CarryThisWithUs(0);
    }

    private void OnMaxRpmChange(float newValue, float oldValue, ChangeFunctionCallType changeType) {
        // Unlike the gearbox, this callback passes the new value on directly.
        Node?.UpdateMaxRotationSpeed(newValue);
    }

    public void RotateMotorCrank(float angle) {
        // The rotor is left alone once the block is no longer alive.
        if (!IsAlive) return;
        _rotor.SetLocalRotation(Quaternion.Euler(0, 0, angle));
    }

    protected void UsePower(IPowerRequestRecurring request) {
        // Power used is the demand scaled by the fraction supplied, e.g. 100 at 0.5 gives 50.
        PowerUsed = _powerUse.PowerUsePerFixedStep * request.FractionOfPowerUsePerFixedStepThatWasProvided;
    }

    public override void StateChanged(IBlockStateChange change) {
        base.StateChanged(change);

        if (change.IsAvailableToConstruct) {
            MainConstruct.NodeSetsRestricted.SteamCrankNodes.AddSender(this);
            MainConstruct.iBlockTypeStorage.SteamCrankMotorStore.Add(this);
            MainConstruct.PowerUsageCreationAndFuelRestricted.AddRecurringPowerUser(_powerUse);
        }
        else if (change.IsLostToConstructOrConstructLost) {
            MainConstruct.NodeSetsRestricted.SteamCrankNodes.RemoveSender(this);
            MainConstruct.iBlockTypeStorage.SteamCrankMotorStore.Remove(this);
            MainConstruct.PowerUsageCreationAndFuelRestricted.RemoveRecurringPowerUser(_powerUse);
        }
    }

    protected override void AssessResponse(ISectorTimeStep dt, float controlValue) {
        if (Node == null) return;
        // The control value becomes the node's rotation request only when the node has a drill.
        if (Node.HasDrill) {
            Node.RotationRequest = controlValue;
        }
    }

    protected override void RunControl(StimulusDirection stimDirection) {
        // Each call nudges the governed value by 0.05 times the game time scale.
        if (stimDirection == StimulusDirection.Decrease)
            Responder.GovernedValue.Us -= 0.05f * GameTimer.Instance.TimeScaleCache;
        else if (stimDirection == StimulusDirection.Increase)
            Responder.GovernedValue.Us += 0.05f * GameTimer.Instance.TimeScaleCache;
    }

    public void RunFixedUpdate(float deltaTime) {
        // With no request, demand drops to zero, no energy is added and no friction is applied
        // this step.
        if (Node == null || Node.RotationRequest == 0) {
            _powerUse.PowerUsePerFixedStep = 0;
            return;
        }

        bool shouldAccelarate = (Node.RotationRequest * Node.RotationDirection > 0);
        float normRequest = Mathf.Abs(Node.RotationRequest);
        // Target kinetic energy grows with the square of the request. Request -0.5 with MaxKinetic
        // 1000 wants 250 in the reversed direction.
        float wantedKinetic = Node.MaxKinetic * normRequest * normRequest;
        // remainingKinetic is the current energy minus the target when accelerating, and the
        // current energy plus the target when reversing.
        float remainingKinetic = Node.CurrentKinetic - wantedKinetic * (shouldAccelarate ? 1 : -1);
        // Going the same way, only the surplus above the target is shed. When reversing, all
        // current energy must be shed first.
        float kineticEnergyToUse = shouldAccelarate ? Node.CurrentKinetic - wantedKinetic : Node.CurrentKinetic;
        if (kineticEnergyToUse > 0) {
            // Braking per step is capped at twice the motor's maximum power over the step.
            float maxEnergy = 2 * Size.MaxMotorPower * deltaTime;
            float takenEnergy = Node.TakeKineticEnergy(Mathf.Min(kineticEnergyToUse, maxEnergy));
            // Trace: same direction, current 400, target 250. It sheds 150 and remaining is 150,
            // so it returns with zero demand. Reversing from 400 with target 250, it sheds 400
            // against a remaining of 650 and carries on, unless it hit the cap.
            if (Mathf.Abs(takenEnergy - maxEnergy) < 0.01f || Mathf.Abs(remainingKinetic - takenEnergy) < 0.01f) {
                _powerUse.PowerUsePerFixedStep = 0;
                return;
            }
        }

        // The direction is set only after braking, so a reversing node first loses its
        // old-direction energy.
        Node.RotationDirection = Node.RotationRequest >= 0 ? 1 : -1;

        float energyNeeded = wantedKinetic - Node.CurrentKinetic;
        // A node already at or above target needs no power, and the power needed is raised to
        // cover motor efficiency losses.
        float powerNeeded = Mathf.Max(0, energyNeeded / SteamConstants.CrankMotorEfficiency);

        _powerUse.PowerUsePerFixedStep = Mathf.Min(powerNeeded, Data.PowerLimit);

        // This uses PowerUsed from the last allocation, not the demand just set.
        Node.AddKineticEnergy(PowerUsed * deltaTime * SteamConstants.CrankMotorEfficiency);
        var frictionLoss = Node.FrictionLoss() * deltaTime;
        float energyLost = Node.TakeKineticEnergy(frictionLoss);
    }

    public override void Secondary(Transform T) {
        new SteamCrankMotorUi(this).ActivateGui();
    }

    protected override void AppendToolTip(ProTip tip) {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(item.DisplayName + SteamSharedUiHelper.GetSteamSystemIdString(Stats),
            item.Description.ToString());
        SteamSharedUiHelper.AppendMotorCrankTips(tip, Node);
    }
}

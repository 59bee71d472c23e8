/*
 * Moves kinetic energy from an input crank node to this block's own output node, limited each step
 * to Size.TransmissionRate times the step length. When the output is asked to stop or reverse, it
 * first brakes the output from that same budget. It then draws energy from the input only when the
 * output is slower, in normalised terms, than both the input and the request. The output's top
 * speed is the input governor's RPM limit times the gear ratio, refreshed whenever the ratio
 * changes. Three carried shaft models follow the input and output angles, and CheckStatus flags a
 * missing or unsuitable input.
 */
using System;
using SeltaVel.Blocks.SteamEngines.Ui;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using JetBrains.Annotations;
using UnityEngine;
using SeltaVel.Blocks.SteamEngines;

public class SteamCrankTransmission : BlockWithControlAndGovernedVariable, ISteamCrankGovernor, IHasRotationDelegate {
    public static ILocFile _locFile = Loc.GetFile("Steam_Crank_Transmission");
    public SteamSize Size { get; protected set; }
    public SteamStats Stats { get; set; }

    /// <summary>
    /// These three shaft references are assigned in BlockStart as carried objects 2, 0 and 1.
    /// </summary>
    [CanBeNull] protected ICarriedObjectReference _intermediateShaft;
    [CanBeNull] protected ICarriedObjectReference _incomingShaft;
    [CanBeNull] protected ICarriedObjectReference _outgoingShaft;
    
    /// <summary>
    /// InputNode is the shaft energy is taken from; Node is the output shaft this block governs.
    /// </summary>
    public SteamCrankNode InputNode { get; set; }
    public SteamCrankNode Node { get; set; }
    
    public float RpmLimit => Data.GearRatio.Us;

    public INode NodeInterface => Node;

    public SteamPartType PartType => SteamPartType.Transmission;

    public Action<float> RotationToExecute { get; protected set; }
    /// <summary>
    /// When true, CheckStatus reports an error in place of the missing-input check.
    /// </summary>
    public bool IsInputTransmission { get; set; } = false;

    #region Data

    public SteamCrankTransmissionData Data { get; set; } = new SteamCrankTransmissionData(2U);
    public SteamCrankEnergyData EnergyData { get; set; } = new SteamCrankEnergyData(3U);

    #endregion

    public override void ItemSet() {
        base.ItemSet();
        Size = SteamSize.GetByItemParameter(item.Code.Variables.GetInt("Size"));
    }

    public override void BlockStart() {
        base.BlockStart();
        _incomingShaft = CarryThisWithUs(0);
        _outgoingShaft = CarryThisWithUs(1);
        // The intermediate shaft uses a lower level of detail than the other two.
        _intermediateShaft = CarryThisWithUs(2, LevelOfDetail.BasicGeometry);
        RotationToExecute = RotateWithCrank;

        Data.GearRatio.SetChangeAction(OnGearRatioChange);
    }

    public void HandleLimitChange() {
        // Without an input node, a limit of 1 is used, so the output limit equals the gear ratio.
        // An input limit of 2 at ratio 1.5 gives 3.
        float inputLimit = InputNode?.GoverningBlock.RpmLimit ?? 1;
        Node?.UpdateMaxRotationSpeed(inputLimit * Data.GearRatio);
    }

    private void OnGearRatioChange(float newValue, float oldValue, ChangeFunctionCallType changeType) {
        HandleLimitChange();
    }

    public override void StateChanged(IBlockStateChange change) {
        base.StateChanged(change);

        if (change.IsAvailableToConstruct) {
            MainConstruct.NodeSetsRestricted.SteamCrankNodes.AddSender(this);
            MainConstruct.iBlockTypeStorage.SteamCrankTransmissionGearStore.Add(this);
        }
        else if (change.IsLostToConstructOrConstructLost) {
            MainConstruct.NodeSetsRestricted.SteamCrankNodes.RemoveSender(this);
            MainConstruct.iBlockTypeStorage.SteamCrankTransmissionGearStore.Remove(this);
        }
    }

    protected override void AssessResponse(ISectorTimeStep dt, float controlValue) {
        // Node is read here without a null check, unlike in the motor.
        if (Node.HasDrill) {
            Node.RotationRequest = controlValue;
        }
    }

    protected override void RunControl(StimulusDirection stimDirection) {
        if (stimDirection == StimulusDirection.Decrease)
            Responder.GovernedValue.Us -= 0.05f * GameTimer.Instance.TimeScaleCache;
        else if (stimDirection == StimulusDirection.Increase)
            Responder.GovernedValue.Us += 0.05f * GameTimer.Instance.TimeScaleCache;
    }

    public void RotateWithCrank(float angle) {
        if (!IsAlive) return;
        // The intermediate and incoming shafts follow the input angle; the outgoing shaft turns
        // only through RotateOutputCrank.
        _intermediateShaft.SetLocalRotation(Quaternion.Euler(0, 0, angle));
        _incomingShaft.SetLocalRotation(Quaternion.Euler(0, 0, angle));
    }

    public void RotateOutputCrank(float angle) {
        if (!IsAlive) return;
        _outgoingShaft.SetLocalRotation(Quaternion.Euler(0, 0, angle));
    }

    public void RunFixedUpdate(float deltaTime) {
        // Nothing happens unless both nodes exist and the output node is ready.
        if (!(Node != null && InputNode != null) || !Node.IsReady) return;

        // remaining kinetic energy that can be transmitted this step
        float maxKineticEnergyStep = Size.TransmissionRate * deltaTime;

        // Trace: at rate 100 and a step of 0.02 the budget is 2. With 5 kinetic it brakes 2, the
        // budget reaches 0 and the method returns. With 1 kinetic it brakes 1, leaving 1 for
        // acceleration.
        if (Node.RotationRequest == 0 || Node.RotationRequest * Node.RotationDirection < 0) {
            // We either don't want to move or want to change direction. Either way, slow down as fast as possible.
            var consumedEnergy = Node.TakeKineticEnergy(Mathf.Min(Node.CurrentKinetic, maxKineticEnergyStep));
            maxKineticEnergyStep -= consumedEnergy; // If consumed energy nearly exceeded remaining power, we want to stop acceleration

            if (consumedEnergy > 0) {
                Stats?.TransmissionBrakingLoss.Add(consumedEnergy);
            }
            
            if (maxKineticEnergyStep==0) {
                return;
            }
        }

        // Direction follows the request only after any braking, so a reversal begins from a slowed
        // or stopped shaft.
        Node.RotationDirection = Node.RotationRequest >= 0 ? 1 : -1;

        float moveReq = Mathf.Abs(Node.RotationRequest);

        // Both speeds are normalised to their own maximum and clamped to 0 to 1, so shafts with
        // different gearing can be compared.
        float normInputSpeed = Mathf.Clamp01(InputNode.GetCurrentRotationSpeed() / InputNode.MaxRotationHz);
        float currentNodeSpeed = Mathf.Clamp01(Node.GetCurrentRotationSpeed() / Node.MaxRotationHz);

        if (currentNodeSpeed < normInputSpeed && moveReq > currentNodeSpeed) {
            // This is the shared normalised speed if all kinetic energy of both shafts were
            // pooled, with energy growing as speed squared. With input 800 of 1000, output 0 of
            // 1000 and request 0.5, this gives about 0.632, the target is 0.5, and output kinetic
            // 250.
            float maximizedSpeedRatio =
                Mathf.Sqrt((InputNode.CurrentKinetic + Node.CurrentKinetic) /
                           (InputNode.MaxKinetic + Node.MaxKinetic));
            // Ratios above 0.98 are treated as full speed.
            if (maximizedSpeedRatio > 0.98f) {
                maximizedSpeedRatio = 1;
            }

            float normedDirectNodeSpeed = Mathf.Min(moveReq, maximizedSpeedRatio);
            var normedEqualizedNodeKinetic =
                Node.MaxKinetic * normedDirectNodeSpeed * normedDirectNodeSpeed;

            float kineticEnergyNeeded = normedEqualizedNodeKinetic - Node.CurrentKinetic;
            float consumableEnergy = Mathf.Min(kineticEnergyNeeded, maxKineticEnergyStep);
            // The output receives only what the input gave up, so the transfer moves energy rather
            // than creating it.
            float energyTransfer = InputNode.TakeKineticEnergy(consumableEnergy);
            Node.AddKineticEnergy(energyTransfer);
        }

        // Friction is applied to the output node only, on every step that passed the earlier
        // returns.
        var frictionLoss = Node.FrictionLoss() * deltaTime;
        float energyLost = Node.TakeKineticEnergy(frictionLoss);

        Stats?.CrankFrictionLoss.Add(energyLost);
    }

    public override void CheckStatus(IStatusUpdate updater) {
        base.CheckStatus(updater);
        // Only one error is flagged: the input-transmission case takes precedence over a missing
        // input.
        if (IsInputTransmission) {
            updater.FlagError(this,
                _locFile.Get("Error_TransmisssionOnTransmission",
                    "Transmission needs a shaft with cranks and a gearbox to take energy from"));
        }
        else if (InputNode == null) {
            updater.FlagError(this,
                _locFile.Get("Error_TransmissionNoInput",
                    "Transmission has no input shaft to take energy from"));
        }
    }

    public override void Secondary(Transform T) {
        new SteamCrankTransmissionUi(this).ActivateGui();
    }

    protected override void AppendToolTip(ProTip tip) {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(item.DisplayName + SteamSharedUiHelper.GetSteamSystemIdString(Stats),
            item.Description.ToString());
        tip.SetSpecial_Interaction(_locFile.Get("Tip_QToChangeRatio", "Press <<Q>> change the gear ratio"));

        // Without an input node, the tooltip ends after the interaction line.
        if (InputNode == null) return;

        SteamSharedUiHelper.AppendShaftKineticEnergyBar(tip, InputNode, _locFile.Get("String_InputEnergy", "Input energy"));
        SteamSharedUiHelper.AppendShaftKineticEnergyBar(tip, Node, _locFile.Get("String_OutputEnergy", "Output energy"));
        tip.Add(Position.Body,
            new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, _locFile.Format("Tip_EnergyPerSec", "Max energy transferred/s:"), Size.TransmissionRate, true, 0.2f));
        tip.Add(Position.Body,
            new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, _locFile.Format("Tip_GearRatio", "Input-output gear ratio:"), Data.GearRatio, true, 0.2f));
        // Friction shown scales with the output's top rotation relative to the shaft maximum.
        SteamSharedUiHelper.AppendFrictionNote(tip,Size.TransmissionFriction * Node.MaxRotationHz / Size.MaxShaftRotationHz);
    }
}

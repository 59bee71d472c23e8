using UnityEngine;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Common.Forces;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

/// <summary>
/// Ion thruster block: electric propulsion for travel into and around space. It turns control
/// input into thrust along its yawed and pitched forward direction like a jet, but works at any
/// altitude, makes no heat, and its power falls off above its top speed of 150 m/s.
/// </summary>
public class IonThruster : BlockWithPropulsion
{
    public static ILocFile _locFile = Loc.GetFile("Space_IonThruster");

    protected override PowerRequestType PowerRequestType => PowerRequestType.Propulsion;

    public override PropulsionBlockType Type => PropulsionBlockType.RcsIon;
    public override string Name => _locFile.Get("SpecialName", "Ion thruster", true);
    public override float MaxThrust => PropulsionConstants.BaseIonForce;
    protected override float ThrustPerPower => PropulsionConstants.IonThrustPerPower;
    public override float SpaceRequiredBehindPropulsion => PropulsionConstants.IonClearance;
    public override float TopSpeed => PropulsionConstants.IonTopSpeed;
    protected override bool CanRunInReverse => false;

    /// <summary>
    /// Respond to the control value: thrust with the power that was supplied, scaled by placement
    /// and by the speed falloff, split between the block's position and the centre of mass as
    /// DirectForceFraction says.
    /// </summary>
    public override void AssessResponse(ISectorTimeStep sectorTimeStep, float controlValueNow)
    {
        var ddf = IsDisabledDueToWorldPosition();
        var amount = LerpTargetOutput(sectorTimeStep, ddf ? 0f : controlValueNow);

        if (!ddf)
        {
            var thrust = ThrustWithAvailablePower(amount * Propulsion.PowerScale);
            var appliedForce = Propulsion.PlacementForceFraction * thrust * ThrustFactorDueToVehicleSpeed();
            if (appliedForce > 0f)
            {
                Vector3 yawedPitchedForwards = GetYawedPitchedForwards();
                MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.MainHullLocal.Acquire().Initialise(yawedPitchedForwards *
                    appliedForce * (1f - Propulsion.DirectForceFraction), LocalPositionInMainConstruct, enumForceType.Powered));

                if (Propulsion.DirectForceFraction > 0f)
                {
                    MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.ComForcePool.Acquire().Initialise(
                        yawedPitchedForwards * appliedForce * Propulsion.DirectForceFraction, enumForceType.Powered));
                }
            }
        }
    }

    /// <summary>
    /// The ion thruster has no particle effect of its own.
    /// </summary>
    protected override void ToggleEffects(bool allowedNow, bool previousState, ChangeFunctionCallType changeType)
    {
    }

    public override void EmissionUpdate(ITimeStep dt)
    {
    }

    /// <summary>
    /// Only the mesh is turned here; the thrust direction comes from GetYawedPitchedForwards.
    /// </summary>
    protected override void OnYawPitchChange()
    {
        base.OnYawPitchChange();
        ChunkStuff.SetMeshAdditionalLocalRotation(YawAngleRotation * PitchAngleRotation);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial(UniqueTipType.TitleAndDescription, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName_Ion", "Ion thruster"), _locFile.Get("SpecialDescription_Ion", "Electric propulsion for travel into and around space. Works at any altitude, loses power above 150 m/s")));
    }

    public override float GetPriority()
    {
        return 5f;
    }
}

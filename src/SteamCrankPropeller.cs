/*
 * Drives a water propeller from a steam crank node. The control value is passed to the node as a
 * rotation request. Each fixed update draws kinetic energy from the node in proportion to its
 * rotation rate and to how deeply the propeller is submerged, and turns the energy it actually
 * received into a force on the construct. The Node setter also feeds a SpeedReturnSteamCrank,
 * which BlockStart installs as both the speed and the angle of the rotating part, so the blades
 * follow the node's angle. RunFixedUpdate keeps its results in properties that the tooltip and
 * warning messages read back.
 */
using System;
using SeltaVel.Blocks.SteamEngines.Ui;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Common.Forces;
using SeltaVel.Common.MovingParts.Axes;
using SeltaVel.Common.MovingParts.Axes.Parts;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Particles;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Floats;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Effects;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Profiling;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Blocks.SteamEngines;
using SeltaVel.Common.CarriedObjects;

/// <summary>
/// A propeller that gains thrust from the crank node.
/// </summary>
public class SteamCrankPropeller : BlockWithPropulsionButNoEngineUse, IBlockWithNode<SteamCrankNode>, IBlockWithSteamStats
{
    /// <summary>
    /// Filled once by the static constructor. The status, tooltip and UI texts all draw their
    /// strings from it.
    /// </summary>
    public static ILocFile _locFile;

    /// <summary>
    /// Local-space point where thrust is applied. UpdateLocalForceOrigin sets it, and
    /// RunFixedUpdate converts it to world space on every step.
    /// </summary>
    protected Vector3 LocalForceOrigin;
    private SteamCrankNode _node;

    /// <summary>
    /// Holds the slider value AppliedForceHeightOffset. BlockStart subscribes to it and Secondary
    /// exposes it.
    /// </summary>
    public SteamPropellerData PropellerData { get; } = new SteamPropellerData(0u);

    /// <summary>
    /// Wake effect defaults. ItemSet rescales _effectSize and _effectShift by diameter and then
    /// lets item variables override each one. ToggleEffects passes them all into
    /// PropellerEffectConfig.
    /// </summary>
    protected float _effectSize = 0.5f;
    protected float _effectWidthFactor = 1.5f;
    protected float _effectShift = -0f;
    protected float _bubblesSizeFactor = -1f;
    protected float _bubblesDuration = -1f;
    protected float _bubblesDensityFactor = 1f;
    protected int _nbFramesWakeAnimation = 10;
    protected float _fractionWake = 0.55f;
    protected AdvancedPropellerEffects _effectSystem;

    static SteamCrankPropeller()
    {
        _locFile = Loc.GetFile("Steam_Crank_Propeller");
    }

    public override string Name => "Propeller";
    public override PropulsionBlockType Type => PropulsionBlockType.Mechanical;
    public SteamPartType PartType => SteamPartType.Propeller;

    protected override bool CanRunInReverse => true;
    public override float TopSpeed => SteamConstants.PropellerTopSpeed;


    /// <summary>
    /// Grows with the free surface radius. A radius of 2 needs 10 + 2 * 5 = 20.
    /// </summary>
    public override float SpaceRequiredBehindPropulsion
    {
        get { return 10f + FreeSurfaceRadius * 5f; }
    }
    /// <summary>
    /// Integer arithmetic. A diameter of 5 gives 3 - 1 = 2, a diameter of 4 gives 2 - 1 = 1, and a
    /// diameter of 1 gives 0.
    /// </summary>
    public override int RadiusForSpaceRequiredBehindPropulsion
    {
        get { return (_diameter + 1) / 2 - 1; }
    }

    /// <summary>
    /// Uses the size's maximum shaft rate. The tooltip's maxThrust instead uses the node's
    /// MaxRotationHz. For example, 4 Hz at 100 energy per Hz gives 400 times
    /// PropForceForEnergyPerSec.
    /// </summary>
    public override float MaxThrust => Size.MaxShaftRotationHz * EnergyPerHz * SteamConstants.PropForceForEnergyPerSec;

    public float EnergyPerHz { get; protected set; }
    protected float EnergyPerSec { get; set; }
    protected float Thrust { get; set; }
    protected float SubmergedFraction { get; set; }
    protected int FreeSurfaceRadius { get; set; }
    public SteamSize Size { get; protected set; }
    public SteamStats Stats { get; set; }

    /// <summary>
    /// The setter writes through MovingPart.Speed, so BlockStart must already have created
    /// MovingPart. Because the same wrapper is also the part's Angle, one assignment updates both.
    /// </summary>
    public SteamCrankNode Node
    {
        get { return _node; }
        set
        {
            _node = value;
            ((SpeedReturnSteamCrank)this.MovingPart.Speed).Node = this._node;
        }
    }

    public override void ItemSet()
    {
        base.ItemSet();

        // (_diameter - 1) / 2 is integer division. Diameters 3 and 4 both double 0.5 to 1.0. The
        // shift uses float division, so a diameter of 3 moves it by -0.5.
        _effectSize *= 1 + (_diameter - 1) / 2;
        _effectShift -= (_diameter - 1) / 4f;

        {
            // Each item variable falls back to the value already computed, so an item that sets
            // nothing keeps the diameter-scaled defaults.
            _effectSize = item.Code.Variables.GetFloat("EffectSize", _effectSize);
            _effectWidthFactor = item.Code.Variables.GetFloat("EffectWidthFactor", _effectWidthFactor);
            _effectShift = item.Code.Variables.GetFloat("EffectShift", _effectShift);
            _bubblesSizeFactor = item.Code.Variables.GetFloat("BubblesSizeFactor", _bubblesSizeFactor);
            _bubblesDuration = item.Code.Variables.GetFloat("BubblesDuration", _bubblesDuration);
            _bubblesDensityFactor = item.Code.Variables.GetFloat("BubblesDensityFactor", _bubblesDensityFactor);
            _nbFramesWakeAnimation = item.Code.Variables.GetInt("NbFramesWakeAnimation", _nbFramesWakeAnimation);
            _fractionWake = item.Code.Variables.GetFloat("FractionWake", _fractionWake);

            Size = SteamSize.GetByItemParameter(item.Code.Variables.GetInt("Size", 0));
            EnergyPerHz = SteamSize.PropEnergyUsedPerHz(item.SizeInfo.ArrayPositionsUsed);
            // At least 1, so GetSubmergedFraction never divides by zero. A diameter of 1 gives 1
            // and a diameter of 5 gives 2.
            FreeSurfaceRadius = Mathf.Max((_diameter - 1) / 2, 1);

            Propulsion.ConfigurePowerScale(1f, -1f, 1f);
        }
    }

    public override void BlockStart()
    {
        base.BlockStart();
        // Thrust is paid for with the crank node's kinetic energy in RunFixedUpdate, so the
        // propulsion draws no power itself.
        Propulsion.NeedsPower = false;

        // Starts with no node. The Node setter fills it in later. While it has no node, the
        // wrapper reports only ExtraAngle.
        var speedWrapper = new SpeedReturnSteamCrank(null);
        MovingPart = new MovingPart()
        {
            Renderable = this,
            PositionWhichAxisRunsThrough = LocalPosition,
            AxisOfRotation = -LocalForward,
            MaterialRuntimeId = item.MaterialReference.Reference.RuntimeId,
            Speed = speedWrapper,
            Reference = MovingPartReference.Specified,
            Angle = speedWrapper
        };

        ChunkStuff.ConfigureForOffsetFromAxisOfRotation(-LocalForward);

        // Sets the force origin once from the current offset. The change action then recomputes it
        // whenever the slider value changes.
        UpdateLocalForceOrigin(PropellerData.AppliedForceHeightOffset.Us, 0.0f, ChangeFunctionCallType.Deserialise);
        PropellerData.AppliedForceHeightOffset.SetChangeAction(UpdateLocalForceOrigin, false, false);
    }

    public IMovingPart MovingPart { get; private set; }

    /// <summary>
    /// Only passes the control value on to the node. The node decides the resulting rotation.
    /// Without a node the input is dropped.
    /// </summary>
    public override void AssessResponse(ISectorTimeStep dt, float controlValueNow)
    {
        if (Node == null) { return; }
        Node.RotationRequest = controlValueNow;
    }

    public void RunFixedUpdate(float deltaTime)
    {
        // Leaves EnergyPerSec, Thrust and SubmergedFraction at their last values until the node is
        // present and ready.
        if (Node == null || !Node.IsReady) { return; }

        SubmergedFraction = GetSubmergedFraction();
        float submergedFraction = SubmergedFraction;

        // A stopped shaft or a propeller out of the water takes no energy and makes no thrust.
        // This also keeps requiredEnergy from being zero in the division below.
        if (Node.CurrentRotationHz == 0.0f || submergedFraction == 0.0f)
        {
            EnergyPerSec = 0.0f;
            Thrust = 0.0f;
        }
        else
        {
            // Example: 100 energy per Hz at 2 Hz and half submerged gives 100 per second. With a
            // 0.025 s step, 2.5 is requested. If the node yields 2, thrust is scaled by 0.8 and
            // then by PlacementForceFraction.
            EnergyPerSec = EnergyPerHz * Node.CurrentRotationHz * submergedFraction; // Energy required if we could get it
            float requiredEnergy = EnergyPerSec * deltaTime;
            float takenEnergy = Node.TakeKineticEnergy(requiredEnergy);
            Thrust = Propulsion.PlacementForceFraction * EnergyPerSec * (takenEnergy / requiredEnergy) * SteamConstants.PropForceForEnergyPerSec;

            // Stats record the thrust before the vehicle speed factor, as an impulse (thrust times
            // step), together with the energy actually taken.
            float finalThrust = Thrust * ThrustFactorDueToVehicleSpeed();
            if (Stats != null)
            {
                Stats.PropellerThrustCreated.Add(Thrust * deltaTime);
                Stats.PropellerEnergyUsed.Add(takenEnergy);
            }
            if (finalThrust != 0.0f)
            {
                // RotationDirection flips the force when the node turns in reverse, which is how
                // CanRunInReverse takes effect.
                Vector3 force = GetYawedPitchedForwards() * Node.RotationDirection;
                Vector3 forceOrigin = this.GetConstructableOrSubConstructable().SafeLocalToGlobal(LocalForceOrigin);
                // The sonar signature uses the magnitude, so reverse thrust counts the same as
                // forward thrust.
                this.MainConstruct.PassiveSignatureRestricted.AddSonarSignature(Math.Abs(finalThrust));
                this.MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.Global.Acquire()
                    .Initialise(force * finalThrust, forceOrigin, enumForceType.PropulsionThrust));
            }
        }
    }


    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        // Registers or unregisters the rotating part with the construct, following the state
        // change.
        this.GetConstructableOrSubConstructable().MovingPartsRestricted.RegUnRegPart(this.MovingPart, change);
    }

    /// <summary>
    /// Does nothing until ToggleEffects has created the effect carrier and it is active. The effect
    /// toggle then only enables or disables the existing system.
    /// </summary>
    public override void EmissionUpdate(ITimeStep dt)
    {
        if (_effectCarrier.IsObjectActive())
        {
            if (EffectToggle.AllowEfects)
            {
                _effectSystem.enabled = true;
                // Normalised spin rate: 2 Hz out of a 4 Hz maximum gives 0.5. Without a node it is
                // 0.
                float rotationFactor = this.Node == null ? 0.0f : Node.CurrentRotationHz / Node.MaxRotationHz;

                if (P.Active) { AbstractModule<EffectsProfile>.Instance.ParticleEffectSystemUpdate.Start(); }
                _effectSystem.TheEmissionUpdateToCall(dt.DeltaTime,
                    (float)this.GetConstructableOrSubConstructable().WaterLevelRestricted.WaterLevelFinder.GetWaterLevel(this.LocalPosition),
                    rotationFactor
                );
                if (P.Active) { AbstractModule<EffectsProfile>.Instance.ParticleEffectSystemUpdate.Finish(); }
            }
            else
            {
                _effectSystem.enabled = false;
            }
        }
    }

    /// <summary> 1 if fully submerged, 0 to 1 if half submerged, 0 if not submerged at all </summary>
    public float GetSubmergedFraction()
    {
        // The band runs 2 * FreeSurfaceRadius tall, centred 0.5 below the block's altitude. With a
        // radius of 1, a height above water of -1 gives 1, 0 gives 0.5 and 1 gives 0.
        float waterLevel = this.GetConstructableOrSubConstructable().WaterLevelRestricted.WaterLevelFinder.GetWaterLevel(this.LocalPosition);

        float heightAboveWater = AltitudeAboveMeanSeaLevel - waterLevel - 0.5f;
        float submergedFraction = Mathf.Clamp01(1.0f - (heightAboveWater + FreeSurfaceRadius) / (2 * FreeSurfaceRadius));
        return submergedFraction;
    }

    /// <summary>
    /// Its signature matches the change action callback. Only newValue is used, as an upward offset
    /// from the item's local centre before the block's rotation is applied.
    /// </summary>
    protected void UpdateLocalForceOrigin(float newValue, float oldValue, ChangeFunctionCallType changeType)
    {
        LocalForceOrigin = this.LocalPosition + this.LocalRotation * (item.SizeInfo.LocalCenter + new Vector3(0f, newValue, 0f));
    }

    public override void CheckStatus(IStatusUpdate updater)
    {
        // An unattached propeller is flagged as an error only in build mode. Outside build mode it
        // is reported as okay.
        if (updater.IsBuildMode && Node == null)
        {
            updater.FlagError(this, _locFile.Get("Warning_NotAttached", "<!Not attached to a steam engine!>", true));
            return;
        }
        updater.FlagOkay(this);
    }

    public override void Secondary(Transform T)
    {
        base.Secondary(T);
        // Relies on the first active GUI being a ResponderUi. The header and the offset slider are
        // appended to its first window's first screen.
        var responderUi = GuiDisplayer.GetSingleton().ActiveGuis[0] as ResponderUi;
        var screen = responderUi.Windows[0].AllScreens[0];
        screen.CreateHeader(_locFile.Get("Header_PropellerData", "Propeller Data", true), new ToolTip("Adjust specifics of the propeller"), InsertPosition.LastItem);
        screen.CreateStandardSegment().AddInterpretter(Quick.SliderFromMiddle<SteamPropellerData>(PropellerData, t => "AppliedForceHeightOffset", f => $"{f}m"));
    }


    protected string FormatWarningFraction(float fractionValue)
    {
        // Scales the fraction to a percentage (0.456 gives 45.6 before Rounding.R1) inside the <#
        // #> markers used by the other warnings here.
        return $"<#{Rounding.R1(100f * fractionValue)}%#>";
    }

    protected override void AddInteractionMessage(ProTip tip)
    {
        // The condition tests PowerScale, but the percentage shown is SubmergedFraction.
        if (PowerScale < 1.0f)
        {
            string percentText = FormatWarningFraction(SubmergedFraction);
            tip.Add(Position.Great, new ProTipSegment_TextWithValue(
                SteamConstants.TooltipWidth,
                _locFile.Get("Tip_PropOutputScaled", "Output scaled to:", true),
                percentText));
        }
        // Shown when placement blocks part of the thrust. The same fraction multiplies Thrust in
        // RunFixedUpdate.
        if (Propulsion.PlacementForceFraction < 1.0f)
        {
            string percentText = FormatWarningFraction(Propulsion.PlacementForceFraction);
            tip.Add(Position.Great, new ProTipSegment_TextWithValue(
                SteamConstants.TooltipWidth,
                _locFile.Get("Tip_PropBlocked", "Blocked, thrust reduced to:", true),
                percentText));
        }
    }


    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);


        tip.SetSpecial_Name(item.DisplayName + SteamSharedUiHelper.GetSteamSystemIdString(Stats), item.Description.ToString());
        tip.SetSpecial_Interaction(_locFile.Get("Tip_QToChangeSettings", "Press <<Q>> change propellers settings", true));


        // Without a node, only the name and the interaction hint are shown, because every figure
        // below reads the node.
        if (_node == null)
        {
            return;
        }

        float maxEnergy = Node.MaxRotationHz * EnergyPerHz;
        // Guards a zero maximum. Example: 100 used per second against 400 possible gives a bar of
        // 0.25.
        float energyFactor = Mathf.Clamp01(maxEnergy == 0.0f ? 0.0f : EnergyPerSec / maxEnergy);

        float maxThrust = maxEnergy * SteamConstants.PropForceForEnergyPerSec;
        // Thrust per unit of energy per second. It is 0 while idle, so it never divides by zero.
        float efficiency = EnergyPerSec == 0.0f ? 0.0f : Thrust / EnergyPerSec;

        tip.Add(Position.StraightDown, new ProTipSegment_BarWithDoubleTextOnIt(
            SteamConstants.TooltipBarWidth,
            _locFile.Format("Tip_ThrustOutput", "Thrust: {0}/{1}", Rounding.R0(Thrust), Rounding.R0(maxThrust)),
            _locFile.Format("Tip_CurrentAndMaxRotationSpeed", "RPM: {0}/{1}", Rounding.R1(60f * Node.CurrentRotationHz), Rounding.R1(60f * Node.MaxRotationHz)),
            energyFactor,
            0.35f));
        tip.Add(Position.StraightDown, new ProTipSegment_BarWithTextOnIt(
           SteamConstants.TooltipBarWidth,
           _locFile.Format("Tip_EnergyUsePerSec", "Kinetic energy used/s: {0}/{1}", Rounding.R0(EnergyPerSec), Rounding.R0(maxEnergy)),
           energyFactor,
           true));
        tip.Add(Position.StraightDown, new ProTipSegment_BarWithTextOnIt(
             SteamConstants.TooltipBarWidth,
             _locFile.Format("Tip_ShaftEnergy", "Shaft's kinetic energy: {0}/{1}", Rounding.R0(Node.CurrentKinetic), Rounding.R0(Node.MaxKinetic)),
         Mathf.Clamp01(Node.CurrentKinetic / Node.MaxKinetic),
             true));

        tip.Add(Position.StraightDown, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth,
           _locFile.Format("Tip_ThrustPerEnergy", "Thrust/kinetic energy:"),
           Rounding.R1(efficiency),
            true,
            0.2f));

        // The direction is shown only while the shaft turns. A RotationDirection of zero counts as
        // forward.
        if (Node.CurrentRotationHz != 0.0f)
        {
            string directionText = Node.RotationDirection >= 0 ? _locFile.Get("Tip_Direction_Forward", "Forward", true) : _locFile.Get("Tip_Direction_Reverse", "Reverse", true);
            string color = Node.RotationDirection >= 0 ? "<*" + directionText + "*>" : "<!" + directionText + "!>";
            tip.Add(Position.StraightDown, new ProTipSegment_TextWithValue(
                SteamConstants.TooltipWidth,
                _locFile.Format("Tip_Direction", "Thrust direction:"),
                color,
                false,
                0.35f));
        }
        // The partial case gives the percentage. A fully dry propeller gets the disabled message
        // instead, matching the zero-thrust branch of RunFixedUpdate.
        if (SubmergedFraction < 1.0f)
        {
            if (SubmergedFraction > 0.0f)
            {
                string percentText = FormatWarningFraction(SubmergedFraction);
                tip.Add(Position.Great, new ProTipSegment_TextWithValue(
                    SteamConstants.TooltipWidth,
                    _locFile.Get("Tip_PartiallyOutOfWater", "Above water, thrust reduced to:", true),
                    percentText));
            }
            else
            {
                tip.Add(Position.Great, new ProTipSegment_Text(SteamConstants.TooltipWidth,
                    _locFile.Get("Tip_OutOfWater", "<#Above water, propulsion block disabled#>", true)));
            }

        }
    }


    protected override void ToggleEffects(bool allowedNow, bool previousState, ChangeFunctionCallType changeType)
    {
        // Creates the effect system only the first time, whatever allowedNow is. Later toggles are
        // handled in EmissionUpdate. The system is configured with the effect fields as ItemSet
        // left them.
        if (_effectCarrier == null)
        {
            _effectSystem = R_Effects.AdvPropEffect.InstantiateACopy(GameWorldPosition, GameWorldRotation, Vector3.zero, Quaternion.identity);
            _effectSystem.Init(MainConstruct.CameraDistance, new PropellerEffectConfig(_effectSize, _effectWidthFactor, _effectShift, _bubblesSizeFactor, _bubblesDuration,
                _bubblesDensityFactor, _nbFramesWakeAnimation, _fractionWake));
            _effectCarrier = CarryThisWithUs(_effectSystem.gameObject, LevelOfDetail.HighPlusOnly);
        }
    }
}

/// <summary>
/// Supplies the node's rotation angle to the moving part. BlockStart uses one instance as both its
/// Speed and its Angle.
/// </summary>
public class SpeedReturnSteamCrank : FloatReturnAbstract
{
    public IHasAngle Node { get; set; }
    public override bool Valid => this.Node != null && this.Node.IsAlive;
    public float AngleFactor { get; set; } = 1f;
    public float ExtraAngle { get; set; } = 0f;

    public SpeedReturnSteamCrank(IHasAngle node)
    {
        this.Node = node;
    }
    /// <summary>
    /// Example: angle 30, ExtraAngle 10 and AngleFactor 2 give 80. With no live node it returns
    /// ExtraAngle unscaled, here 10.
    /// </summary>
    public override float Float
    {
        get
        {
            if (!this.Valid)
            {
                return ExtraAngle;
            }
            return (this.Node.RotationAngle + ExtraAngle) * AngleFactor;
        }
    }
}

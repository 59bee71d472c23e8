/*
 * Governing block of the heliblade system: it spins without rotating itself and turns a blade
 * count and the spin rate into thrust. PriorToSendingOutFeelers restarts the BladeEfficacy count
 * for each feeler pass. AfterSendingOutFeelers closes the count and rebuilds the combined mesh
 * that the components add themselves to. RunRateControl reads the closed count every step to
 * request thrust and advance the azimuth, and PositionMesh turns the mesh to that azimuth each
 * late update.
 */
using System;
using SeltaVel.Blocks.BaseClasses;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Forces;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Maths;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Returns.Colors;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Constructs.Modules.All.Decorations;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Blocks.StatesAndTriggers;
using SeltaVel.Common.CarriedObjects;

public class HelicopterSpinner : Spinners, IGoverningBlock<HeliSpinnerNode>, IGoverningBlock, IBlock, IAlive, IFlagState, IBlockWithNode<HeliSpinnerNode>, IHasPropulsion, IPowerScale, IYawPitchAngle
{
    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

    /// <summary>
    /// Speed passed to the thrust-for-speed scaling of each force.
    /// </summary>
    protected const float TopSpeed = 100f;

    /// <summary>
    /// Real-time one-second ticker, so colour changes are checked at most once a second.
    /// </summary>
    private readonly ITicker _colorTicker = new Ticker_RealTime(1f);

    private MeshInfo _ourMesh;

    private float _azimuth;

    /// <summary>
    /// Last velocity from rate control, saved before any reverse-mode flip; the tooltip reads it.
    /// </summary>
    private float _velocity;

    public float PowerScale
    {
        get
        {
            return this.RateControl.PowerScale.Us;
        }
        set
        {
            this.RateControl.PowerScale.Us = value;
        }
    }

    /// <summary>
    /// The yaw angle of the interface is stored in and read from Data.RollAngle, which OnRollChange
    /// turns into a rotation about local z.
    /// </summary>
    public float YawAngle
    {
        get
        {
            return this.Data.RollAngle.Us;
        }
        set
        {
            this.Data.RollAngle.Us = value;
        }
    }

    public float PitchAngle
    {
        get
        {
            return this.Data.PitchAngle.Us;
        }
        set
        {
            this.Data.PitchAngle.Us = value;
        }
    }

    public virtual bool SupportsYawPitchAngle
    {
        get
        {
            return true;
        }
    }

    static HelicopterSpinner()
    {
        HelicopterSpinner._locFile = Loc.GetFile("Heli_Spinner");
    }

    public HeliSpinnerNode Node { get; set; }

    public INode NodeInterface => Node;

    public HelicopterSpinnerData Data { get; set; } = new HelicopterSpinnerData(5U);

    /// <summary>
    /// Keeps the cached rotations in step with the sliders. These handlers are registered in
    /// BlockStart only when yaw and pitch are supported.
    /// </summary>
    protected void OnRollChange(float newYaw, float oldYaw, ChangeFunctionCallType changeType)
    {
        RollAngleRotation = QuaternionExtensions.Euler(0f, 0f, newYaw);
    }

    protected void OnPitchChange(float newPitch, float oldPitch, ChangeFunctionCallType changeType)
    {
        PitchAngleRotation = QuaternionExtensions.Euler(newPitch, 0f, 0f);
    }

    /// <summary>
    /// Accumulates the blade contribution gathered between Start and Done. ToUse is the value that
    /// thrust and tooltips read.
    /// </summary>
    public SimpleThreadedAccumulator BladeEfficacy { get; } = new SimpleThreadedAccumulator();

    public Quaternion RollAngleRotation { get; private set; } = Quaternion.identity;

    public Quaternion PitchAngleRotation { get; private set; } = Quaternion.identity;

    /// <summary>
    /// Gives the direction of the tilted thrust. Pitch is applied about x first, then roll about z,
    /// then the block's world rotation. With both angles at 0 it returns GameWorldUp directly.
    /// </summary>
    public Vector3 GetRolledPitchedUp()
    {
        if (SupportsYawPitchAngle && (Data.RollAngle.Us != 0f || Data.PitchAngle.Us != 0f))
        {
            return GameWorldRotation * (RollAngleRotation * PitchAngleRotation * Vector3.up);
        }
        return GameWorldUp;
    }

    /// <summary>
    /// Must follow PriorToSendingOutFeelers. Between the two calls, components add their meshes
    /// through FeelerFlowDown; here the block's own mesh and its decorations are added at the
    /// block's pose.
    /// </summary>
    public void AfterSendingOutFeelers()
    {
        BladeEfficacy.Done();
        MeshMaker.Add(_ourMesh);
        if (GetConstructableOrSubConstructable().DecorationsRestricted.GetDecorations(LocalPosition, out var decorations))
        {
            foreach (Decoration decoration in decorations)
            {
                MeshInfo meshInfo = decoration.GetMeshInfo();
                if (meshInfo == null) continue;
                meshInfo.SetAdjPosAndRot(GameWorldPosition, GameWorldRotation, true);
                MeshMaker.Add(meshInfo);
            }
        }
        MeshMaker.RemoveOld();
        MeshMaker.UpdateIfNeeded();
    }

    public void PriorToSendingOutFeelers()
    {
        BladeEfficacy.Start();
    }

    public MeshMaker MeshMaker { get; set; }

    public override void BlockStart()
    {
        base.BlockStart();
        if (SupportsYawPitchAngle)
        {
            Data.PitchAngle.SetChangeAction(OnPitchChange, true, false);
            Data.RollAngle.SetChangeAction(OnRollChange, true, false);
        }
        this.P.Mode.AlterDefault(enumSpinBlockMode.continuous);
        RegisterPowerUse();
        // MeshMaker is only created in game and stays null otherwise. RunRateControl,
        // PositionMesh, AssemblyMass and AfterSendingOutFeelers use it without a check, so they
        // assume the in-game case.
        if (SeltaVel.Core.Constants.Get.IsInGame)
        {
            SpawnTheObjects();
        }
        this.RateControl.ConfigurePowerScale(1f, -1f, 1f);
    }

    private void SpawnTheObjects()
    {
        Transform transform = R_Core.EmptyMeshFilterWithRenderer.InstantiateACopy(GameWorldPosition, GameWorldRotation, Vector3.zero, Quaternion.identity).transform;
        transform.gameObject.name = "Helispinner Mesh";
        MaterialDefinition value = Configured.i.Materials.Find(item.MaterialReference, out bool found);
        // If the material is not found, the renderer keeps whatever material the instantiated copy
        // already had.
        if (found)
        {
            transform.GetComponent<MeshRenderer>().sharedMaterial = value.Material;
        }
        MeshMaker = new MeshMaker(transform, CarryEmptyWithUs(default(LevelOfDetail), "Helispinner origin").ObjectItself.transform, true);
        _ourMesh = new MeshInfo(item.MaterialReference.Reference, MainConstruct.ChunkControlsRestricted)
        {
            Mesh = ChunkStuff.Mesh,
            Color = new ColorReturnBlock(this),
            TimeOutDelay = 2f,
            ObjToRender = this
        };
        // The mesh maker's transform already sits at the block's pose, so the block's own mesh is
        // added with zero offset.
        _ourMesh.SetAdjPosAndRotToZero();
    }

    public override void InitialiseAfterFirstPlaced(bool isPlacedAsPrefab)
    {
        base.InitialiseAfterFirstPlaced(isPlacedAsPrefab);
        PropulsionDefaults.SetDefaults(this.RateControl);
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        // Joining the construct makes this block a sender in the heli spinner node set and hooks
        // PositionMesh to late update; losing it undoes both. Meshes are cleared only on permanent
        // removal, and the null check covers blocks that never made a mesh maker.
        if (change.IsAvailableToConstruct)
        {
            MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<HeliSpinnerNodeSet>().AddSender(this);
            MainConstruct.SchedulerRestricted.RegisterForLateUpdate(PositionMesh);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<HeliSpinnerNodeSet>().RemoveSender(this);
            MainConstruct.SchedulerRestricted.UnregisterForLateUpdate(PositionMesh);
        }
        if (change.IsPermanentlyRemovedOrConstructDestroyed)
        {
            MeshMaker?.ClearAllMeshesOut();
        }
    }

    /// <summary>
    /// The block itself never rotates; only the drawn mesh turns.
    /// </summary>
    public override bool AllowRotation()
    {
        return false;
    }

    /// <summary>
    /// Velocity is negated in reverse mode after it is saved, so thrust and azimuth follow the
    /// mode. The step converts with 180/3.14 and rounds the sum to whole degrees: velocity 10 and
    /// dt 0.02 give 0.2 × 57.32 ≈ 11.5°. A step under 0.5° leaves _azimuth unchanged.
    /// </summary>
    protected override void RunRateControl(ISectorTimeStep dt, float velocity)
    {
        _velocity = velocity;
        if (this.P.Mode.Us == enumSpinBlockMode.continuousbackwards)
        {
            velocity = 0f - velocity;
        }
        _azimuth = Mathf.Round(_azimuth + velocity * dt.DeltaTime * (180f / 3.14f));
        _azimuth = Angles.FixRot(_azimuth);
        // No force is requested until the last feeler pass found some blade contribution.
        float toUse = BladeEfficacy.ToUse;
        if (toUse > 0f)
        {
            // UpFraction u splits the thrust: (1 − |u|) goes along the rolled and pitched up, and
            // u goes along world up. Each part is scaled for its own direction. With u = 0.25, 75%
            // is tilted and 25% vertical; u = −0.5 gives 50% tilted and 50% pushing down. With
            // count 4, buff 1, lift 0.5, velocity 10, modifier 1 and u = 0, the force is 20.
            if (Mathf.Abs(this.P.UpFraction.Us) < 1f)
            {
                Vector3 tiltedThrust = (1f - Mathf.Abs(this.P.UpFraction.Us)) * toUse * this.P.MotorBuff * GetRolledPitchedUp() * HelicopterBladeAlwaysRelative.lift * velocity * MainConstruct.PlatformPhysicsRestricted.AltitudeThrustModifier;
                float thrustScaleForSpeed = CommonPropulsionBlock.GetThrustScaleForSpeed(MainConstruct, tiltedThrust.normalized, TopSpeed);
                MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.Global.Acquire().Initialise(tiltedThrust * thrustScaleForSpeed, base.GameWorldPosition, enumForceType.HeliBlade));
                // Below the water level at this cell, the thrust magnitude is added to the sonar
                // signature.
                if (AltitudeAboveMeanSeaLevel <= GetConstructableOrSubConstructable().WaterLevelRestricted.WaterLevelFinder.GetWaterLevel(LocalPosition))
                {
                    MainConstruct.PassiveSignatureRestricted.AddSonarSignature(Math.Abs(tiltedThrust.magnitude));
                }
            }
            if (this.P.UpFraction.Us != 0f)
            {
                Vector3 verticalThrust = this.P.UpFraction.Us * toUse * this.P.MotorBuff * Vector3.up * HelicopterBladeAlwaysRelative.lift * velocity * MainConstruct.PlatformPhysicsRestricted.AltitudeThrustModifier;
                float thrustScaleForSpeed = CommonPropulsionBlock.GetThrustScaleForSpeed(MainConstruct, verticalThrust.normalized, TopSpeed);
                MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.Global.Acquire().Initialise(verticalThrust * thrustScaleForSpeed, base.GameWorldPosition, enumForceType.HeliBlade));
                if (AltitudeAboveMeanSeaLevel <= GetConstructableOrSubConstructable().WaterLevelRestricted.WaterLevelFinder.GetWaterLevel(LocalPosition))
                {
                    MainConstruct.PassiveSignatureRestricted.AddSonarSignature(Math.Abs(verticalThrust.magnitude));
                }
            }
        }
        if (_colorTicker.CheckAndReset())
        {
            MeshMaker.CheckForColorChanges();
        }
    }

    public override void TagFeelerConnectRules(IConnectionTypes feeler)
    {
        base.TagFeelerConnectRules(feeler);
        if (feeler is HeliSpinnerFeeler heliSpinnerFeeler)
        {
            heliSpinnerFeeler.Radius = 0;
        }
    }

    [MainThread("Needs to be done in main thread for obvious reasons.  We've also put the Mesh Redraw in here... Called from Late Update.")]
    private void PositionMesh()
    {
        Quaternion localRotation = RollAngleRotation * PitchAngleRotation * Quaternion.Euler(0f, _azimuth, 0f);
        MeshMaker.MeshTransform.localRotation = localRotation;
        MeshMaker.UpdateIfNeeded();
    }

    protected override void RegisterPowerUse()
    {
        // Power is drawn through a recurring propulsion request whose priority is kept in
        // PriorityData. IdealUse sizes the request and Use consumes what is allocated.
        PowerUse = new PowerRequestRecurring(this, PowerRequestType.Propulsion, () => PriorityData.Get(), delegate (int i)
        {
            PriorityData.Set(i);
        })
        {
            fnSetRequestLevel = null,
            fnCalculateIdealPowerUse = IdealUse,
            fnUseAllocatedPower = Use
        };
    }

    private void IdealUse(IPowerRequestRecurring request)
    {
        // Ideal power = |motor factor × assembly mass × control value|, e.g. factor 1, mass 10.2
        // and control 30 give 306.
        request.IdealPower = Mathf.Abs(this.P.MotorFactor.Us * AssemblyMass * RateControl.ControlValueNow);
        request.InitialRequestLevel = 1f;
    }

    /// <summary>
    /// Each mesh in the combined mesh adds 0.01 to the weight, e.g. weight 10 with 20 meshes gives
    /// 10.2.
    /// </summary>
    public float AssemblyMass => item.Weight + (float)MeshMaker.MeshCount * 0.01f;

    /// <summary>
    /// The mode only moves onto continuous or continuousbackwards from some other mode. Once in
    /// either one, calls here leave it alone, and any other requested mode is ignored.
    /// </summary>
    public override void SetMode(enumSpinBlockMode newmode)
    {
        if (newmode == enumSpinBlockMode.continuous)
        {
            if (this.P.Mode.Us != enumSpinBlockMode.continuousbackwards && this.P.Mode.Us != enumSpinBlockMode.continuous)
            {
                this.P.Mode.Us = enumSpinBlockMode.continuous;
            }
        }
        else if (newmode == enumSpinBlockMode.continuousbackwards && this.P.Mode.Us != enumSpinBlockMode.continuous && this.P.Mode.Us != enumSpinBlockMode.continuousbackwards)
        {
            this.P.Mode.Us = enumSpinBlockMode.continuousbackwards;
        }
    }

    public override void Secondary(Transform T)
    {
        new HeliSpinnerUi(this).ActivateGui(GuiActivateType.MainOnlyClick);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        AppendThrustData(tip);
        tip.Add(Position.BodyTopOrNowhere, _locFile.Format("Tip_EquivBladePieces", "The propeller has the equivalent of {0} blade pieces, due to their placement.", Rounding.R1(BladeEfficacy.ToUse)));
        base.AppendToolTip(tip);
        tip.SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Dedicated Heliblade Spinner", true), _locFile.Get("SpecialDescription", "Allows attachment of dedicated heliblades without the requirement for a regular spin block", true)));
        tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToInteract", "Press <<Q>> to interact and change how it is controlled", true));
    }

    /// <summary>
    /// Thrust per unit spin = blade count × lift × altitude modifier. Current thrust scales that by
    /// |_velocity| × motor buff, and the maximum by 30 × (1 + motor factor). Count 4, lift 0.5,
    /// modifier 1 and factor 1 give 2 per spin and a maximum of 120. Maximum power puts 30 in place
    /// of the control value used in IdealUse.
    /// </summary>
    public void AppendThrustData(ProTip tip, int width = 500)
    {
        float toUse = BladeEfficacy.ToUse;
        float thrustPerSpin = toUse * HelicopterBladeAlwaysRelative.lift * MainConstruct.PlatformPhysicsRestricted.AltitudeThrustModifier;
        float currentThrust = Math.Abs(_velocity) * this.P.MotorBuff * thrustPerSpin;
        float maxThrust = 30f * (1f + this.P.MotorFactor.Us) * thrustPerSpin;
        float maxPower = Mathf.Abs(this.P.MotorFactor.Us * AssemblyMass * 30f);
        // Power shown is capped at the maximum, so the text never exceeds it.
        float powerShown = Mathf.Min(PowerUse.PowerUsed, maxPower);
        tip.Add(Position.BodyTopOrNowhere, new ProTipSegment_BarWithTextOnIt(width, _locFile.Format("Tip_Force", "Thrust output: {0}/{1}", Rounding.R0(currentThrust), Rounding.R0(maxThrust)), Mathf.Clamp01(currentThrust / maxThrust), true));
        tip.Add(Position.BodyTopOrNowhere, new ProTipSegment_BarWithTextOnIt(width, _locFile.Format("Tip_PowerUsed", "Power used: {0}/{1}", Rounding.R0(powerShown), Rounding.R0(maxPower)), Mathf.Clamp01(powerShown / maxPower), true));
        // Direction is only shown while spinning and follows the sign of the saved raw velocity,
        // not the reverse mode.
        if (_velocity != 0f)
        {
            string text = ((_velocity >= 0f) ? _locFile.Get("Tip_Direction_Forward", "Forward", true) : _locFile.Get("Tip_Direction_Reverse", "Reverse", true));
            string markedDirection = ((_velocity >= 0f) ? ("<*" + text + "*>") : ("<!" + text + "!>"));
            tip.Add(Position.BodyTopOrNowhere, new ProTipSegment_TextWithValue(width, _locFile.Format("Tip_Direction", "Thrust direction:"), markedDirection, false, 0.35f));
        }
    }
}

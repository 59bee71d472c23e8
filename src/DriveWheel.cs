/*
 * Makes a wheel block that drives a WheelController physics component and links it to the
 * construct's propulsion, wheel and track systems. BlockStart creates the visible wheel and
 * listens for track-id changes. FinalOptionalInitialisationStage then adds the controller, points
 * it at that visual, and copies every suspension setting onto it, so BlockStart has to run first.
 * On each AssessResponse the control value becomes motor torque (reduced at speed) or a fixed
 * brake. StateChanged adds the wheel to, or removes it from, the construct's stores, and Secondary
 * builds the editor window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Blocks.Wheels;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Core.Drawing;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Consoles.Segments;
using UnityEngine;
using SeltaVel.Blocks;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Forces;
using SeltaVel.Core.Widgets;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Core.Widgets.Lerping;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Wheels;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Ui.Tips;

/// <summary>
/// Drive wheel block: it pushes forwards or backwards and is also the force sink and ground-ray
/// source for its own WheelController.
/// </summary>
public class DriveWheel : BlockWithPropulsion, IForceRequestInterface, IWheel
{
    /// <summary>
    /// Loaded once, in the static constructor, and shared by all wheel instances for tooltip and
    /// editor text.
    /// </summary>
    public static ILocFile _locFile;

    /// <summary>
    /// Assigned in BlockStart. Its mesh is registered for painting and it becomes the controller's
    /// Visual.
    /// </summary>
    protected ICarriedObjectReference WheelVisual;

    /// <summary>
    /// Null until FinalOptionalInitialisationStage. The properties below that read the controller
    /// dereference it without a check.
    /// </summary>
    public WheelController Controller;

    /// <summary>
    /// Empty carried object that hosts the controller. SolidExtensionLength moves it down.
    /// </summary>
    private ICarriedObjectReference _wheelControllerCarriedObject;

    static DriveWheel()
    {
        _locFile = Loc.GetFile("Wheels_Drive");
    }

    public override PropulsionBlockType Type
    {
        get
        {
            return PropulsionBlockType.Wheel;
        }
    }

    public override string Name
    {
        get
        {
            return "Wheel";
        }
    }

    /// <summary>
    /// Scales the base wheel force by the size's thrust multiplier, so a subclass with a larger
    /// Size gets more force.
    /// </summary>
    public override float MaxThrust
    {
        get
        {
            return PropulsionConstants.BaseWheelForce * Size.ThrustMultiplier;
        }
    }

    protected override float ThrustPerPower
    {
        get
        {
            return PropulsionConstants.WheelThrustPerPower;
        }
    }

    public override float TopSpeed
    {
        get
        {
            return PropulsionConstants.BaseWheelTopSpeed * Size.TopSpeedMultiplier;
        }
    }

    public override float SpaceRequiredBehindPropulsion
    {
        get
        {
            return 0f;
        }
    }

    public virtual bool IsTurning
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Size S unless a subclass overrides it. MaxThrust, TopSpeed and Radius all follow from it.
    /// </summary>
    public virtual WheelSize Size
    {
        get
        {
            return WheelSize.S;
        }
    }

    public bool IsBalloon { get; set; } = false;

    /// <summary>
    /// Sign of the first sub-object's local x. For example, x = -0.5 gives -1. Zero, a positive x,
    /// or no sub-objects gives 1.
    /// </summary>
    public int Direction
    {
        get
        {
            if (item.SubObjects == null)
            {
                return 1;
            }
            return (item.SubObjects.SubObjects[0].LocalPosition.x < 0f) ? -1 : 1;
        }
    }

    public static float Width
    {
        get
        {
            return 1f;
        }
    }

    public static int SideToSideScanResolution
    {
        get
        {
            return 1;
        }
    }

    protected override bool CanRunInReverse
    {
        get
        {
            return true;
        }
    }

    public override bool SupportsYawPitchAngle
    {
        get
        {
            return false;
        }
    }

    public override void ItemSet()
    {
        base.ItemSet();
        // A "width" variable above 1 marks a balloon wheel. If the variable is absent the default
        // 1 is used, which is not a balloon.
        IsBalloon = item.Code.Variables.GetFloat("width", 1f) > 1f;
    }

    public bool ConstructsClose
    {
        get
        {
            return MainConstruct != null && MainConstruct.ConstructsClose;
        }
    }

    /// <summary>
    /// Re-registers the wheel with the wheel module by removing it and then adding it. For a plain
    /// value change this only happens when the id moves from 0 to non-zero on a live block. For
    /// example, 0→5 re-registers, but 5→7 or 5→0 does nothing. Closing the dialogue always
    /// re-registers.
    /// </summary>
    private void OnTrackIdChange(long newId, long oldId, ChangeFunctionCallType changeType)
    {
        switch (changeType)
        {
            case ChangeFunctionCallType.Value:
                if (oldId == 0)
                {
                    if (newId != 0 && IsAlive)
                    {
                        GetConstructableOrSubConstructable().WheelModule.RemoveWheel(this);
                        GetConstructableOrSubConstructable().WheelModule.AddWheel(this);
                    }
                }
                break;
            case ChangeFunctionCallType.DialogueClosedTheChange:
                GetConstructableOrSubConstructable().WheelModule.RemoveWheel(this);
                GetConstructableOrSubConstructable().WheelModule.AddWheel(this);
                break;
        }
    }

    public override bool ShallIApplyCollisionDamage()
    {
        return false;
    }

    public override void InitialiseAfterFirstPlaced(bool isPlacedAsPrefab)
    {
        base.InitialiseAfterFirstPlaced(isPlacedAsPrefab);
        // A newly placed wheel starts with full main and forward response scales.
        Propulsion.MainScale.Us = 1f;
        Propulsion.ForwardScale.Us = 1f;
    }

    /// <summary>
    /// Deliberately empty: a wheel has no thrust effects to toggle.
    /// </summary>
    protected override void ToggleEffects(bool allowedNow, bool previousState, ChangeFunctionCallType changeType)
    {
    }

    public override void BlockStart()
    {
        // Balancing is turned off so each wheel's thrust isn't redistributed with other
        // propulsion.
        Propulsion.AllowBalancingOfThrust = false;

        WheelVisual = CarryThisWithUs();
        WheelVisual.SetName("Drive Wheel");

        // MeshFilter.mesh gives this filter its own mesh instance. That is why PrepForDelete
        // destroys the listed meshes.
        m_AllMeshesToPaint.Add(WheelVisual.ObjectItself.GetComponent<MeshFilter>().mesh);

        // The listener is registered before base.BlockStart so track-id changes made during base
        // start-up are not missed.
        WheelTrackData.TrackId.SetChangeAction(OnTrackIdChange, false, false);
        base.BlockStart();
    }

    public override void PrepForDelete()
    {
        base.PrepForDelete();
        // Destroys every mesh in the paint list, not only the one added in BlockStart.
        foreach (Mesh allMeshesToPaint in m_AllMeshesToPaint)
        {
            UnityEngine.Object.Destroy(allMeshesToPaint);
        }
    }

    public override void FinalOptionalInitialisationStage()
    {
        base.FinalOptionalInitialisationStage();
        _wheelControllerCarriedObject = CarryEmptyWithUs();
        _wheelControllerCarriedObject.NeedsToStayDispiteColors = true;
        _wheelControllerCarriedObject.AllowCutawayClipping = false;
        _wheelControllerCarriedObject.SetName("Drive Wheel Controller");
        // The controller is created only here. Visual, Parent and ForceRequestInterface are set
        // before DeterminePolarity and Configure, which use it.
        Controller = _wheelControllerCarriedObject.ObjectItself.AddComponent<WheelController>();
        Controller.Visual = WheelVisual.ObjectItself;
        Controller.Parent = MainConstruct.GameObject.myTransform.gameObject;
        Controller.ForceRequestInterface = this;
        DeterminePolarity();
        WheelControllerHelp.Initial(this);
        // These are initial mass and grounded-wheel figures. AssessResponse replaces them with the
        // construct's real mass and average grounded wheels.
        WheelControllerHelp.Configure(this, 10f, 4f);
        // callNow: true pushes the current stored value at once, and later edits keep the
        // controller in sync.
        TheWheelData.DamperUnitBumpForce.SetChangeAction(delegate (float f, float fold, ChangeFunctionCallType type)
        {
            Controller.damperUnitBumpForce = f;
        }, callNow: true);
        TheWheelData.DamperUnitReboundForce.SetChangeAction(delegate (float f, float fold, ChangeFunctionCallType type)
        {
            Controller.damperUnitReboundForce = f;
        }, callNow: true);
        TheWheelData.ForwardFriction.SetChangeAction(delegate (float f, float fold, ChangeFunctionCallType type)
        {
            Controller.forwardFriction.forceCoefficient = f;
        }, callNow: true);
        TheWheelData.SideFriction.SetChangeAction(delegate (float f, float fold, ChangeFunctionCallType type)
        {
            Controller.sideFriction.forceCoefficient = f;
        }, callNow: true);
        TheWheelData.SpringLength.SetChangeAction(delegate (float f, float fold, ChangeFunctionCallType type)
        {
            Controller.springLength = f;
        }, callNow: true);
        TheWheelData.SolidExtensionLength.SetChangeAction(delegate (float f, float fold, ChangeFunctionCallType type)
        {
            // Lowers the controller by the solid extension. For example, 0.5 puts it at y = -0.5
            // locally.
            _wheelControllerCarriedObject.SetLocalPosition(new Vector3(0f, 0f - f, 0f));
        }, callNow: true);
        TheWheelData.SpringMaximumForce.SetChangeAction(delegate (float f, float fold, ChangeFunctionCallType type)
        {
            Controller.springMaximumForce = f;
        }, callNow: true);
        TheWheelData.AxelOffset.SetChangeAction(delegate (float f, float fold, ChangeFunctionCallType type)
        {
            // The rim offset is the VehicleSide enum value as an integer, times the sub-object's
            // local x, plus the axle offset. It reads the stored AxelOffset value rather than f.
            Controller.wheel.rimOffset = (float)(int)Controller.VehicleSide * item.SubObjects.SubObjects[0].LocalPosition.x + TheWheelData.AxelOffset.Us;
        }, callNow: true);
        Propulsion.Presets = AvailablePresets.CosOfAngleFromStart;
        TheWheelData.RenderSuspension.SetChangeAction(RequestSuspensionRedraw, false, true);
        // Called once by hand to apply the current render-suspension setting. The handler ignores
        // its arguments and reads the variable itself.
        RequestSuspensionRedraw(0f, 1f, ChangeFunctionCallType.Value);
    }

    protected void RequestSuspensionRedraw(float newValue, float oldValue, ChangeFunctionCallType change)
    {
        // A value below 1 puts the chunk into the mesh maker. A value of 1 or more takes it out.
        if (((Var<float>)TheWheelData.RenderSuspension).Us < 1f)
        {
            ChunkStuff.InMeshMaker();
        }
        else
        {
            ChunkStuff.NoLongerInMeshMaker();
        }
    }

    /// <summary>
    /// Sorts the wheel by its offset from the main hull's centre of mass. Side depends on the sign
    /// of x alone, and x = 0 gives Middle. Front/back uses a ±1 dead band: z = 0.5 gives Central, z
    /// = 1.5 gives Front, and z = -2 gives Back.
    /// </summary>
    private void DeterminePolarity()
    {
        float x = GetPositionRelativeToCentreOfMassOfMainHull().x;
        if (x > 0f)
        {
            Controller.VehicleSide = WheelController.Side.Right;
        }
        else if (x < 0f)
        {
            Controller.VehicleSide = WheelController.Side.Left;
        }
        else
        {
            Controller.VehicleSide = WheelController.Side.Middle;
        }
        float z = GetPositionRelativeToCentreOfMassOfMainHull().z;
        if (z > 1f)
        {
            Controller.vehiclePosition = WheelController.FrontBack.Front;
        }
        else if (z < -1f)
        {
            Controller.vehiclePosition = WheelController.FrontBack.Back;
        }
        else
        {
            Controller.vehiclePosition = WheelController.FrontBack.Central;
        }
    }

    public override void EmissionUpdate(ITimeStep dt)
    {
    }

    /// <summary>
    /// Cuts thrust as forward speed rises, except when the drive opposes the motion, where the full
    /// scale of 1 is kept. With cap = 1.6 × base top speed, scale = clamp01((1.1·(cap −
    /// |v|)/cap)³). At v = 0 this is 1.331, clamped to 1. The clamp holds full thrust until |v| ≈
    /// cap/11. At |v| = cap/2 it is 0.55³ ≈ 0.166, and at or above cap it is 0. A zero product does
    /// not count as opposing, so zero speed gives 1.
    /// </summary>
    protected float WheelThrustScaleForSpeed()
    {
        float forwardSpeed = MainConstruct.PartPhysicsRestricted.iVelocities.VelocityInParticularDirection(GameWorldForwards);
        bool drivingAgainstMotion = forwardSpeed * Propulsion.ControlValueNow < 0f;
        float thrustScale = 1f;
        if (!drivingAgainstMotion)
        {
            float speedCap = PropulsionConstants.BaseWheelTopSpeed * 1.6f;
            thrustScale = Mathf.Clamp01(Mathf.Pow(1.1f * (speedCap - Mathf.Abs(forwardSpeed)) / speedCap, 3f));
        }
        return Mathf.Clamp01(thrustScale);
    }

    public override void AssessResponse(ISectorTimeStep sectorTimeStep, float controlValueNow)
    {
        // Polarity and configuration are redone every step because the centre of mass, the mass
        // and the grounded-wheel count can change.
        DeterminePolarity();
        WheelControllerHelp.Configure(this, (float)MainConstruct.PartPhysicsRestricted.TotalMassInterface.TotalMass.UnitySimulationMass, MainConstruct.MainCalculationsRestricted.AverageGroundedWheels);
        float output = LerpTargetOutput(sectorTimeStep, controlValueNow);
        // Output is scaled by the power setting before power is deducted. A zero result below
        // counts as no drive.
        float thrust = ThrustWithAvailablePower(output * (float)Propulsion.PowerScale);
        if (thrust != 0f)
        {
            thrust *= WheelThrustScaleForSpeed();
            Controller.brakeTorque = 0f;
            if (null != Controller)
                Controller.motorTorque = ((output < 0f) ? (0f - thrust) : thrust);
            else 
                AdvLogger.LogWarning("The wheel controller is null!!", LogOptions.AutomaticallyAppendStackTrace);
        }
        else
        {
            Controller.motorTorque = 0f;
            // With no thrust the wheel holds a fixed brake torque instead of freewheeling.
            Controller.brakeTorque = 100f;
        }
    }

    protected override PowerRequestType PowerRequestType
    {
        get
        {
            return global::PowerRequestType.Propulsion;
        }
    }

    public Track CurrentTrack { get; set; }

    /// <summary>
    /// Converts the controller's world wheel position into the local space of this block's
    /// construct or sub-construct.
    /// </summary>
    public Vector3 LocalWheelPosition
    {
        get
        {
            return GetConstructableOrSubConstructable().SafeGlobalToLocal(Controller.wheel.worldPosition);
        }
    }

    public long TrackId
    {
        get
        {
            // Reads and writes go through the same variable that BlockStart hooks to
            // OnTrackIdChange.
            return WheelTrackData.TrackId.Us;
        }
        set
        {
            WheelTrackData.TrackId.Us = value;
        }
    }

    public float AngularVelocity
    {
        get
        {
            return Controller.angularVelocity;
        }
    }

    public bool IsGrounded
    {
        get
        {
            return Controller.isGrounded;
        }
    }

    public float Radius
    {
        get
        {
            return Size.Radius;
        }
    }

    public WheelSet TheWheelData { get; } = new WheelSet(0u);


    public WheelTrackData WheelTrackData { get; set; } = new WheelTrackData(100u);


    protected override ILerpController LerpController { get; } = new InstantLerpController();


    public override float GetPriority()
    {
        return 1f;
    }

    /// <summary>
    /// Keeps the drive-wheel store and the wheel module in step. The wheel joins both when it
    /// becomes available and leaves both when it or its construct is lost.
    /// </summary>
    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            MainConstruct.iBlockTypeStorage.DriveWheelStore.Add(this);
            GetConstructableOrSubConstructable().WheelModule.AddWheel(this);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.iBlockTypeStorage.DriveWheelStore.Remove(this);
            GetConstructableOrSubConstructable().WheelModule.RemoveWheel(this);
        }
    }

    /// <summary>
    /// Shows top speed and live suspension state. For example, a springCompression of 0.42 shows
    /// "42%". A bottomed-out note takes precedence over a fully-extended one. It also draws the
    /// wheel's circle and a line from the wheel to the block centre.
    /// </summary>
    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        SetTitle(tip);
        int textWidth = 500;
        tip.Add(Position.Right, new ProTipSegment_Text(textWidth, _locFile.Format("Tip_MaxSpeed", "Maximum speed: <<{0}m/s>>", Rounding.R0(TopSpeed))));
        ProTipSegment_LinesOfText proTipSegment_LinesOfText = new ProTipSegment_LinesOfText(500);
        proTipSegment_LinesOfText.AddExtraLine(_locFile.Format("Tip_SpringExtension%", "Spring extension {0}%", Rounding.R0(Controller.springCompression * 100f)));
        if (Controller.springBottomedOut)
        {
            proTipSegment_LinesOfText.AddExtraLine(_locFile.Get("Tip_Bottomed", "-bottomed out"));
        }
        else if (Controller.springOverExtended)
        {
            proTipSegment_LinesOfText.AddExtraLine(_locFile.Get("Tip_FullyExtended", "-fully extended"));
        }
        proTipSegment_LinesOfText.AddExtraLine(_locFile.Format("Tip_SuspensionSpread", "Suspension spread over {0} grounded wheels", Rounding.R0(MainConstruct.MainCalculationsRestricted.AverageGroundedWheels)));
        tip.Add(proTipSegment_LinesOfText, Position.Right);
        VectorLines.i.Current.Circle(Controller.wheel.worldPosition, Radius, UnityEngine.Color.green, Controller.wheel.right, 2f);
        VectorLines.i.Current.Line(Controller.wheel.worldPosition, CenterOfBlockInGameWorldSpace(), UnityEngine.Color.green, 1f, active: false);
    }

    /// <summary>
    /// Virtual so subclasses can give their own title and description.
    /// </summary>
    protected virtual void SetTitle(ProTip tip)
    {
        tip.SetSpecial(UniqueTipType.BspecName, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Drive Wheel"), _locFile.Get("SpecialDescription", "This wheel provides force forwards, but cannot turn.")));
    }

    /// <summary>
    /// Called by the WheelController through ForceRequestInterface. Each force is wrapped in a
    /// pooled object of type DownForce0 and passed to the platform physics.
    /// </summary>
    public void RequestForce(Vector3 force, Vector3 position)
    {
        MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.Global.Acquire().Initialise(force, position, enumForceType.DownForce0));
    }

    /// <summary>
    /// The controller's ground probe is answered by the wheel module's grid cast, not by Unity's
    /// physics raycast.
    /// </summary>
    public bool GetHit(Vector3 outPoint, Vector3 direction, float range, out RaycastHit hitPoint)
    {
        return MainConstruct.WheelModule.GridcastAWheel(outPoint, direction, range, out hitPoint);
    }

    /// <summary>
    /// Builds the wheel editor. It adds the drive response and control sections plus any extras
    /// from the virtual hooks, then registers UI builders, and activates the window last so the
    /// builders are in place.
    /// </summary>
    public override void Secondary(Transform T)
    {
        ResponderUi consoleUi = new ResponderUi(this, MainConstruct.SettingsRestricted, _locFile.Get("Window_WheelEditor", "Wheel Editor"), GetSpecialTab);
        consoleUi.RespondingModule.Add(new NamedItem<IRespondingModule>(Propulsion, _locFile.Get("Section_DriveResponse", "Drive Response")));
        consoleUi.ControlModule.Add(new NamedItem<AdvStimuliiModule>(Control, _locFile.Get("Section_DriveAdv", "Drive Control")));
        NamedItem<AdvStimuliiModule> extraControlModule = GetExtraControlModule();
        if (extraControlModule != null)
        {
            consoleUi.ControlModule.Add(extraControlModule);
        }
        NamedItem<IRespondingModule> extraRespondingModule = GetExtraRespondingModule();
        if (extraRespondingModule != null)
        {
            consoleUi.RespondingModule.Add(extraRespondingModule);
        }
        consoleUi.AddExtraBuilder(delegate (ConsoleWindow window)
        {
            window.AllScreens[0].CreateHeader(_locFile.Get("Section_WheelDrive", "Wheel Drive"), new ToolTip(_locFile.Get("Section_WheelDrive_Tip", "Adjust the desired drive of the wheel.")), InsertPosition.BeforeTestOtherwiseFirst);
            ScreenSegmentTable table = window.AllScreens[0].CreateTableSegment(1, 1);
            table.SqueezeTable = false;
            // Resting-drive slider on the first screen. It runs from -1 to 1 in steps of 0.05 with
            // a default of 0 and writes GovernedValue.
            table.AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>>(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m((AdvRespondingModuleVariableGoverner I) => -1f), M.m((AdvRespondingModuleVariableGoverner I) => 1f), M.m((AdvRespondingModuleVariableGoverner I) => I.GovernedValue.Us), M.m((AdvRespondingModuleVariableGoverner I) => 0.05f), M.m((AdvRespondingModuleVariableGoverner I) => 0f), Propulsion, M.m((AdvRespondingModuleVariableGoverner I) => _locFile.Format("Option_RestingDrive", "Resting <<drive>> {0}, current <<drive>> {1}", Rounding.R3(I.GovernedValue.Us), Rounding.R3(I.ControlValueNow))), (AdvRespondingModuleVariableGoverner I, float f) => I.GovernedValue.Us = f, (AdvRespondingModuleVariableGoverner I, float f) => _locFile.Format("Option_RestingDrive_Change", "Set drive from {0} to {1}", I.GovernedValue, f), M.m(new ToolTip(_locFile.Get("Option_RestingDrive_Tip", "Set the drive of the wheel"))), "drive"));
            window.EnsureThisScreen(new WheelSettingTab(window, this));
            // Only non-turning wheels get the track configuration tab.
            if (!(this is TurnWheel))
            {
                window.EnsureThisScreen(new TrackConfigurationTab(window, this));
            }
        });
        if (this is TurnWheel turn)
        {
            consoleUi.AddExtraBuilder(delegate (ConsoleWindow window)
            {
                window.AllScreens[1].CreateHeader(_locFile.Get("Section_WheelTurnAngle", "Wheel Turn Angle"), new ToolTip(_locFile.Get("Section_WheelTurnAngle_Tip", "Adjust the desired wheel angle for the turning wheel.")), InsertPosition.BeforeTestOtherwiseFirst);
                ScreenSegmentTable table = window.AllScreens[1].CreateTableSegment(1, 1);
                table.SqueezeTable = false;
                // Turning wheels get an angle slider on the second screen. It is bounded by
                // TurnResponse's Min and Max, steps by 1 and defaults to 0.
                table.AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>>(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m((AdvRespondingModuleVariableGoverner I) => I.Min), M.m((AdvRespondingModuleVariableGoverner I) => I.Max), M.m((AdvRespondingModuleVariableGoverner I) => I.GovernedValue.Us), M.m((AdvRespondingModuleVariableGoverner I) => 1f), M.m((AdvRespondingModuleVariableGoverner I) => 0f), turn.TurnResponse, M.m((AdvRespondingModuleVariableGoverner I) => _locFile.Format("Option_RestingAngle", "Resting <<angle>> {0}, current <<angle>> {1}", Rounding.R3(I.GovernedValue.Us), Rounding.R3(I.ControlValueNow))), (AdvRespondingModuleVariableGoverner I, float f) => I.GovernedValue.Us = f, (AdvRespondingModuleVariableGoverner I, float f) => _locFile.Format("Option_RestingAngle_Change", "Set angle from {0} to {1}", I.GovernedValue, f), M.m(new ToolTip(_locFile.Get("Option_RestingAngle_Tip", "Set the angle of the turning wheel"))), "angle"));
            });
        }
        consoleUi.ActivateGui();
    }

    /// <summary>
    /// Returns null here, so Secondary adds no extra control module unless a subclass overrides
    /// this.
    /// </summary>
    protected virtual NamedItem<AdvStimuliiModule> GetExtraControlModule()
    {
        return null;
    }

    /// <summary>
    /// Returns null here, so Secondary adds no extra responding module unless a subclass overrides
    /// this.
    /// </summary>
    protected virtual NamedItem<IRespondingModule> GetExtraRespondingModule()
    {
        return null;
    }
}

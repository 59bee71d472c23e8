/*
 * Base class for propulsion blocks. It wraps a propulsion module, which handles thrust response,
 * power scale and drive, and an effect toggle, which holds the yaw and pitch angles and the effect
 * switch. BlockStart configures the module from the subclass's type, thrust and reverse ability,
 * then registers change actions so that edits to yaw or pitch rebuild the rotations and re-aim the
 * effect carrier. For vehicles, the placement and direct force fractions are computed at final
 * initialisation, and CheckStatus reports them. Control stimuli are forwarded to the module, and
 * Secondary builds the editor window around it.
 */
using SeltaVel.Blocks.BaseClasses;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using System;
using UnityEngine;

public abstract class CommonPropulsionBlock : BlockWithControl, IExtraCommonPropulsionBlock
{
	public virtual StandardPropulsionModule Propulsion { get; set; } = new StandardPropulsionModule(31622u);

	public EffectToggle EffectToggle { get; set; } = new EffectToggle(25324u);

    public abstract PropulsionBlockType Type { get; }
    public abstract float SpaceRequiredBehindPropulsion { get; }
    public virtual float TopSpeed => float.PositiveInfinity;
    public virtual float MaxPowerScale => 1f;

	/// <summary>
	/// Recomputed in ItemSet from the item's vertical size. For example, SizePos.y 1 and SizeNeg.y
	/// 1 give 3.
	/// </summary>
	protected int _diameter = 1;

    public Quaternion YawAngleRotation { get; private set; } = Quaternion.identity;

    public Quaternion PitchAngleRotation { get; private set; } = Quaternion.identity;

    public static ILocFile _locFile;

    protected ICarriedObjectReference _effectCarrier;

    public float PowerScale
    {
        get => Propulsion.PowerScale.Us;
        // Clamps symmetrically to the range from minus MaxPowerScale to plus MaxPowerScale. With
        // the default of 1, setting 1.5 stores 1 and setting -2 stores -1.
        set => Propulsion.PowerScale.Us = Mathf.Clamp(value, -MaxPowerScale, MaxPowerScale);
    }

    public abstract void EmissionUpdate(ITimeStep dt);

    public abstract float MaxThrust { get; }

    public abstract void AssessResponse(ISectorTimeStep dt, float f);

    protected abstract void ToggleEffects(bool allowedNow, bool previousState, ChangeFunctionCallType changeType);

    public float YawAngle
    {
        get
        {
            return EffectToggle.YawAngle.Us;
        }
        set
        {
            EffectToggle.YawAngle.Us = value;
        }
    }
    public float PitchAngle
    {
        get
        {
            return EffectToggle.PitchAngle.Us;
        }
        set
        {
            EffectToggle.PitchAngle.Us = value;
        }
    }
    static CommonPropulsionBlock()
    {
        _locFile = Loc.GetFile("Base_CommonPropulsionBlock");
    }

    public float ThrustFactorDueToVehicleSpeed()
    {
        // An infinite top speed means no speed limit, so the factor stays at 1 and the construct's
        // velocity is never queried.
        if (float.IsInfinity(TopSpeed))
        {
            return 1f;
        }
        return GetThrustScaleForSpeed(MainConstruct, GameWorldForwards, TopSpeed);
    }

    public override void CheckStatus(IStatusUpdate updater)
    {
        base.CheckStatus(updater);
        // Below 0.3 is an error and from 0.3 up to just under 1 is a warning; 1 or more reports
        // nothing. For example, 0.5 gives the warning.
        if (Propulsion.PlacementForceFraction < 0.3f)
        {
            updater.FlagError(this, _locFile.Get("Error_NotEnoughRoomEffReduced", "Not enough free room behind, efficient greatly reduced!!"));
        }
        else if (Propulsion.PlacementForceFraction < 1f)
        {
            updater.FlagWarning(this, _locFile.Get("Error_NotEnoughRoom", "Not enough free room behind"));
        }
    }

    protected virtual void OnYawPitchChange()
    {
        // The forward vector is only pushed when an effect carrier exists; without one, angle
        // changes just update the stored rotations.
        if (_effectCarrier != null)
        {
            Vector3 forward = GetYawedPitchedForwards();
            _effectCarrier.SetForward(forward);
        }
    }

    protected void OnYawChange(float newYaw, float oldYaw, ChangeFunctionCallType changeType)
    {
        // Yaw turns about the local Y axis and pitch turns about the local X axis. Each is stored
        // separately so GetYawedPitchedForwards can combine them.
        YawAngleRotation = QuaternionExtensions.Euler(0f, newYaw, 0f);
        OnYawPitchChange();
    }

    protected void OnPitchChange(float newPitch, float oldPitch, ChangeFunctionCallType changeType)
    {
        PitchAngleRotation = QuaternionExtensions.Euler(newPitch, 0f, 0f);
        OnYawPitchChange();
    }

    //Controls whether yaw and pitch actions are added in BlockStart()
    public virtual bool SupportsYawPitchAngle 
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Calculates the world forward vector of the block with yaw and pitch applied. Returns the normal forward vector
    /// if neither yaw nor pitch is set.
    /// </summary>
    protected Vector3 GetYawedPitchedForwards()
    {
        Vector3 outForward;
        //If the block actually supports YawPitch and yaw or pitch is set, calculate the rotated forward; otherwise return
        //the world forward
        if (SupportsYawPitchAngle && (EffectToggle.YawAngle.Us != 0 || EffectToggle.PitchAngle.Us != 0))
        {
            // Quaternion products apply from right to left, so pitch tilts the local forward
            // first, yaw then turns it, and only then does the block's world rotation carry it
            // into world space.
            outForward = GameWorldRotation * (YawAngleRotation * PitchAngleRotation * Vector3.forward); //Calculation needs to happen in this order
        }
        else
        {
            outForward = GameWorldForwards;
        }
        return outForward;
    }

    public override void BlockStart()
    {
        base.BlockStart();

        ConfigurePropulsion();
        // The bitwise OR adds the quarter-scale preset while keeping any flags already set.
        Propulsion.Presets |= AvailablePresets.ScaleFrom0_25;

        if (!Constants.Get.IsUnitTesting)
        {
            // Under unit testing no change action is hooked, so toggling effects never calls
            // ToggleEffects.
            EffectToggle.AllowEfects.SetChangeAction(ToggleEffects);
        }

        // When yaw and pitch are unsupported, no actions are hooked and both rotations stay at
        // identity.
        if (SupportsYawPitchAngle) 
        {
            EffectToggle.PitchAngle.SetChangeAction(OnPitchChange);
            EffectToggle.YawAngle.SetChangeAction(OnYawChange);
        }
    }

    protected virtual void ConfigurePropulsion()
    {
        // MaxThrust is read once here and passed as a value, and AssessResponse is passed as a
        // callback. The bound passed is -1 when the block can run in reverse and 0 when it cannot,
        // the same bound the drive display clamps to.
        Propulsion.ConfigurePropulsion(this, Type, AssessResponse, MaxThrust, 0f, CanRunInReverse ? -1 : 0, 1f, 0.5f);
    }

    protected abstract bool CanRunInReverse { get; }

    public override void InitialiseAfterFirstPlaced(bool isPlacedAsPrefab)
    {
        base.InitialiseAfterFirstPlaced(isPlacedAsPrefab);
        // Defaults are applied only on first placement, not on later loads.
        PropulsionDefaults.SetDefaults(Propulsion);
    }

    protected virtual void CheckPlacementAndDirectForceFractions(ITimeStep dt)
    {
        // Uses whether the block sits on a subconstruct, the construct's local centre of mass, the
        // block's local position and the module's orientation.
        Propulsion.DirectForceFraction = PropulsionModuleHelpers.CalculateDirectForceFraction(IsOnSubConstructable, MainConstruct.PartPhysicsRestricted.MassInterface.LCOM, LocalPosition, Propulsion.OrientationWithRespectToConstruct);
        Propulsion.PlacementForceFraction = PropulsionModuleHelpers.CheckPlacement(this, SpaceRequiredBehindPropulsion, Propulsion.Type, RadiusForSpaceRequiredBehindPropulsion, true);
    }

    /// <summary>
    /// Integer division: diameter 1 gives max(0, -1) = 0, diameter 3 gives 3/2 - 1 = 0, and
    /// diameter 5 gives 2 - 1 = 1.
    /// </summary>
    public virtual int RadiusForSpaceRequiredBehindPropulsion => Math.Max(0, _diameter / 2 - 1);

    /// <summary>
    /// Null means no extra tab; subclasses override this to supply one to the editor window.
    /// </summary>
    protected virtual SuperScreen GetSpecialTab(ConsoleWindow window)
    {
        return null;
    }

    protected override void RunControl(StimulusDirection stimDirection)
    {
        Propulsion.RunOnStimuls(stimDirection);
    }

    protected override void RunControlFromDrive(StimulusDirection stimDirection, float driveValue)
    {
        Propulsion.RunOnStimuls(stimDirection, driveValue);
    }

    public override void SetParameters1(Vector4 parameters)
    {
        // Old parameter vectors are migrated into the propulsion module; the base implementation
        // is not called.
        PropulsionMigration.Migrate(parameters, Propulsion);
    }

    public override void FinalOptionalInitialisationStage()
    {
        base.FinalOptionalInitialisationStage();
        // Only vehicles get placement and force fractions computed here, using a zero-length time
        // step.
        if (MainConstruct.GetConstructableType() == enumConstructableTypes.vehicle)
        {
            CheckPlacementAndDirectForceFractions(new TimeStep(0f));
        }
    }

    public override void Secondary(Transform T)
    {
        // GetSpecialTab is handed over as a builder, so subclass tabs appear in the same window.
        ResponderUi UI = new ResponderUi(this, MainConstruct.SettingsRestricted, _locFile.Get("WindowTitle", "Propulsion Editor"), GetSpecialTab);
        UI.RespondingModule.Add(new NamedItem<IRespondingModule>(Propulsion, _locFile.Get("Header_PropulsionResponse", "Propulsion Response")));
        UI.ControlModule.Add(new NamedItem<AdvStimuliiModule>(Control, _locFile.Get("Header_PropulsionAdv", "Propulsion Control")));
        UI.AddExtraBuilder(delegate (ConsoleWindow w)
        {
            // The extra tab is attached to the first window in the UI.
            w.EnsureThisScreen(new CommonPropulsionExtraTab(UI.Windows[0], this));
        });
        UI.AddExtraBuilder(delegate (ConsoleWindow window)
        {
            window.AllScreens[0].CreateHeader(_locFile.Get("Header_Drive", "Drive"), new ToolTip(_locFile.Get("Header_Drive_Tip", "Adjust the desired drive of the propulsion.")), InsertPosition.OnlySuitableForMultiWindowScreens);
            ScreenSegmentStandardHorizontal driveSegment = window.AllScreens[0].CreateStandardHorizontalSegment();
            driveSegment.SqueezeSides = false;
            // The slider runs from -1 to 1 in steps of 0.05 with a default of 0. The label shows
            // current drive as ControlValueNow divided by PowerScale, clamped to the reverse bound
            // and 1. For example, 0.6 / 0.5 = 1.2 is displayed as 1.
            driveSegment.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m<AdvRespondingModuleVariableGoverner>(-1f), M.m<AdvRespondingModuleVariableGoverner>(1f), M.m((AdvRespondingModuleVariableGoverner I) => I.GovernedValue.Us), M.m<AdvRespondingModuleVariableGoverner>(0.05f), M.m<AdvRespondingModuleVariableGoverner>(0f), Propulsion, M.m((AdvRespondingModuleVariableGoverner I) => _locFile.Format("Option_RestingDrive", "Resting <<drive>> {0}, current <<drive>> {1}", Rounding.R3(I.GovernedValue.Us), Rounding.R3(Mathf.Clamp(I.ControlValueNow / I.PowerScale.Us, (CanRunInReverse ? -1 : 0), 1f)))), delegate (AdvRespondingModuleVariableGoverner I, float f)
            {
                // Writes the resting drive that the module governs.
                I.GovernedValue.Us = f;
            }, (AdvRespondingModuleVariableGoverner I, float f) => _locFile.Format("Option_RestingDrive_Change", "Set drive from {0} to {1}", I.GovernedValue, f), M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_RestingDrive_Tip", "Set the drive of the propulsion module"))), new string[1]
            {
                "drive"
            }));
        });
        // Called last, after both extra builders are registered, so they are in place when the
        // window is built.
        UI.ActivateGui();
    }

    public virtual void ExtraBuild(ConsoleUiScreen screen)
    {
    }

    public override void ItemSet()
    {
        base.ItemSet();
        // The plus one counts the block's own row, so a one-high block gets diameter 1.
        _diameter = item.SizeInfo.SizePos.y + item.SizeInfo.SizeNeg.y + 1;
        Propulsion.Name = Name;
        // Links the module to this block's control, which RunControl and RunControlFromDrive drive
        // through stimuli.
        Propulsion.OptionalControlModule = Control;
        Control.AllowLinkageToDrives = true;
    }

    public static float GetThrustScaleForSpeed(IMainConstructBlock mainConstruct, Vector3 normalDirection, float topSpeed)
    {
        float axialSpeed = mainConstruct.PartPhysicsRestricted.iVelocities.VelocityInParticularDirection(normalDirection);
        // Speed along the thrust axis is floored at 1, so reversing at -5 is treated as 1 before
        // the speed-limit factor is looked up.
        axialSpeed = Mathf.Max(axialSpeed, 1f);
        return PropulsionConstants.GetSpeedLimitForceFactor(axialSpeed, topSpeed);
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        // The null-conditionals skip registration when the construct or its controls are absent;
        // otherwise the module is added or removed according to the state change.
        MainConstruct?.ControlsRestricted?.AddRemove(change, Propulsion);
    }

    protected virtual void AddInteractionMessage(ProTip tip)
    {
        Propulsion.GetInteractionMessage(tip);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        // Sets the block-type title and the interaction hint, then appends the module's own
        // interaction message.
        tip.SetSpecial(UniqueTipType.ThisBlockType, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Propulsion system"), _locFile.Get("SpecialDescription", "A propulsion unit that will require mechanical power to operate")));
        tip.SetSpecial(UniqueTipType.Interaction, new ProTipSegment_TextAdjustableRight(500, _locFile.Get("Tip_PressQToChange", "Press <<Q>> to change how this propulsion module responds")));
        Propulsion.GetInteractionMessage(tip);
    }
}

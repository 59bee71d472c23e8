/*
 * Spin block that turns its subconstruct either towards a target angle or continuously at a rate,
 * depending on P.Mode. AngleControl serves the rotatable modes and RateControl the continuous
 * ones. Input, drive values, neighbour lookups and Stop all reach those two governors through
 * AllModeChange, GetResponderNeighbour and Stop. Power comes through a recurring propulsion
 * request: IdealUse sizes the request from motor factor, subconstruct mass and current rate, and
 * Use turns the fraction supplied into a motor buff and spends any pending insta-spin input.
 * StateChanged attaches and detaches the controls, the store entry, the power user and the sound
 * update together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Effects.Creators;
using SeltaVel.Blocks;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.Common.Controls;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Constants;
using SeltaVel.Effects.SpecialSounds;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;

namespace SeltaVel.Blocks.StatesAndTriggers
{
    public class Spinners : BlockWithControl, ISpinner
    {
        public static ILocFile _locFile;
        /// <summary>
        /// Each value names a pair of opposite orientations that OrientationOkay accepts, such as
        /// Up or Down for vertical.
        /// </summary>
        public enum enumBlockDirections { vertical, leftright, forwardsbackwards }
        /// <summary>
        /// Shared by all spinners and set to 50 in the static constructor.
        /// </summary>
        public static float torquePerMass;

        /// <summary>
        /// Assigned only when the game is running, so it stays null outside play.
        /// </summary>
        protected CarriedObjectReference _arrow;

        //Set up the control stuff
        public SpinnerParams P { get; set; } = new SpinnerParams(1u);
        public AdvRespondingModuleVariableGoverner AngleControl { get; set; } = new AdvRespondingModuleVariableGoverner(2u);
        public AdvRespondingModuleVariableGoverner RateControl { get; set; } = new AdvRespondingModuleVariableGoverner(3u);
        /// <summary>
        /// Holds at most one pending insta-spin input, written by AllModeChange and cleared by Use.
        /// The starting None direction with zero strength is ignored by Use.
        /// </summary>
        public InstaData InstaData { get; set; } = new InstaData(SeltaVel.Core.Timing.StimulusDirection.None, 0f);
        public IPowerRequestRecurring PowerUse;
        public PowerUserData PriorityData { get; set; } = new PowerUserData(34852u);
        /// <summary>
        /// A spinner's propulsion axis is its local up rather than its local forward.
        /// </summary>
        public override Vector3i LocalPropulsionForwards { get => LocalUp; }

        static Spinners()
        {
            torquePerMass = 50f;
            _locFile = Loc.GetFile("Subobjects_Spinner");
        }

        public override void BlockStart()
        {
            base.BlockStart();
           

            // These identifiers let GetResponderNeighbour on an adjacent spinner pick the matching
            // governor, 0 for angle and 1 for rate.
            AngleControl.Identifier = 0;
            RateControl.Identifier = 1;
  
            // The angle spans -180 to 180 and Wrap lets it pass round that range instead of
            // stopping at an end.
            AngleControl.ConfigureAdvanced(this, RunAngleControl, 0f, -180f, 180f, 20f);
            AngleControl.ClampMode = Core.Help.ClampMode.Wrap;
            // Rate spans -30 to 30; the PropulsionPower preset is added to whatever presets
            // RateControl already had.
            RateControl.ConfigureAdvanced(this, RunRateControl, 0f, -30f, 30f, 10f);
            RateControl.Presets |= AvailablePresets.PropulsionPower;
            // PowerUse is built here; StateChanged later hands it to the construct's power usage
            // and takes it back.
            RegisterPowerUse();

            if (Constants.Get.IsInGame)
            {
                _arrow = GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new CarriedObjectReference(this, new ArrowMaker(GameWorldPosition, GameWorldRotation) { Length = 1.5f, ThicknessFactor = 1f, Color = ArrowColor.White }.MakeArrow(), LocalPosition, LocalRotation, LevelOfDetail.LowDetail));
            }

            // The callback is RenderArrow, which does nothing in this class and is open to
            // subclasses.
            var arrowCarrier = CarryThisWithUs(0, LevelOfDetail.LowDetail);
            arrowCarrier.Callback = RenderArrow;
        }

        public override AdvRespondingModule GetResponderNeighbour(Vector3i direction, int identifier)
        {
            // The exact type check keeps a spinner from answering for a neighbour of a different
            // Spinners subclass, even though the as-cast accepts both.
            var block = FindNeighbour(direction) as Spinners;
            if (null != block && GetType() == block.GetType())
            {
                // Rate is checked first, so if both governors ever shared an identifier, the rate
                // one would win. With 0 and 1 from BlockStart, they differ.
                if (block.RateControl.Identifier == identifier)
                    return block.RateControl;

                if (block.AngleControl.Identifier == identifier)
                    return block.AngleControl;
            }

            return null;
        }

        /// <summary>
        /// Empty hooks handed to ConfigureAdvanced; subclasses override them to act on the governed
        /// angle and rate.
        /// </summary>
        protected virtual void RunAngleControl(SeltaVel.Core.Timing.ISectorTimeStep dt, float angle)
        {

        }

        protected virtual void RunRateControl(SeltaVel.Core.Timing.ISectorTimeStep dt, float velocity)
        {

        }

        protected override void RunControl(SeltaVel.Core.Timing.StimulusDirection direction)
        {
            // Manual control gives a full step of -1 or +1 at strength 1; a None stimulus does
            // nothing.
            if (direction == SeltaVel.Core.Timing.StimulusDirection.Negative)
            {
                AllModeChange(-1, direction, 1f);
            }
            else if (direction == SeltaVel.Core.Timing.StimulusDirection.Positive)
            {
                AllModeChange(1, direction, 1f);
            }
        }

        protected override void RunControlFromDrive(SeltaVel.Core.Timing.StimulusDirection stimDirection, float driveValue)
        {
            if (stimDirection != SeltaVel.Core.Timing.StimulusDirection.None)
            {
                // The drive value becomes both magnitude and strength, for example Negative with
                // 0.5 gives changeFactor -0.5 and strength 0.5.
                var changeFactor = driveValue * ((stimDirection == SeltaVel.Core.Timing.StimulusDirection.Positive) ? 1 : -1);
                AllModeChange(changeFactor, stimDirection, driveValue);
            }
        }

        public override void SetParameters1(Vector4 p)
        {
            // Only the x component is read; y, z and w are ignored.
            P.UpFraction.Us = p.x;
        }

        public override void SetParameters2(Vector4 parameters) //motor factor, mode, powerscale
        {
            P.MotorFactor.Us = parameters.x;

            // Mode codes 0 to 3 set the mode alone; 4 and 5 also set the insta-spin factor to 1 or
            // -1. Any other w leaves the mode as it was, and codes 0 to 3 keep an earlier
            // insta-spin factor.
            if (parameters.w == 0)
                P.Mode.Us = enumSpinBlockMode.rotatable;
            else
                if (parameters.w == 1)
                P.Mode.Us = enumSpinBlockMode.continuous;
            else
                if (parameters.w == 2)
                P.Mode.Us = enumSpinBlockMode.continuousbackwards;
            else
                if (parameters.w == 3)
                P.Mode.Us = enumSpinBlockMode.rotatablebackwards;
            else
            if (parameters.w == 4)
            {
                P.Mode.Us = enumSpinBlockMode.continuous;
                P.AdvControllerInstaSpinFactor.Us = 1;
            }
            else
            if (parameters.w == 5)
            {
                P.Mode.Us = enumSpinBlockMode.continuousbackwards;
                P.AdvControllerInstaSpinFactor.Us = -1;
            }

            // Power scale is taken from z only when y is exactly 1.
            if (parameters.y == 1f)
                RateControl.PowerScale.Us = parameters.z;
        }

        public virtual bool AllowRotation()
        {
            return true;
        }

        public override void Secondary(Transform T)
        {
            new SpinnerUi(this).ActivateGui(GuiActivateType.Setup);
        }

        /// <summary>
        /// A mode and its reversed counterpart exclude each other: continuousbackwards to
        /// continuous, or rotatable to rotatablebackwards, is ignored in either direction, while
        /// moves between the continuous and rotatable families go through.
        /// </summary>
        public virtual void SetMode(enumSpinBlockMode newmode)
        {
            if (newmode == enumSpinBlockMode.continuous)
            {
                if (P.Mode != enumSpinBlockMode.continuousbackwards)
                {
                    P.Mode.Us = newmode;
                }
                return;
            }
            if (newmode == enumSpinBlockMode.continuousbackwards)
            {
                if (P.Mode != enumSpinBlockMode.continuous)
                {
                    P.Mode.Us = newmode;
                }
                return;
            }
            if (newmode == enumSpinBlockMode.rotatable)
            {
                if (P.Mode != enumSpinBlockMode.rotatablebackwards)
                {
                    P.Mode.Us = newmode;
                }
                return;
            }
            if (newmode == enumSpinBlockMode.rotatablebackwards && P.Mode != enumSpinBlockMode.rotatable)
            {
                P.Mode.Us = newmode;
            }
        }

        public void SetTargetRotationReverseSignIfNecessary(float newRotation)
        {
            // In reversed rotatable mode the target is negated, so 30 is stored as -30; every
            // other mode stores it as given.
            AngleControl.GovernedValue.Us = newRotation * ((P.Mode == enumSpinBlockMode.rotatablebackwards) ? -1 : 1);
        }
     
        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            tip.SetSpecial(UniqueTipType.BlockNameAndSubHeading, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Spin Block", true), _locFile.Get("SpecialDescription", "A Subconstruct that can rotate blocks build upon them", true)));
            tip.SetSpecial(UniqueTipType.Interaction, new ProTipSegment_TextAdjustableRight(500, _locFile.Get("Tip_PressQToChange", "Press <<Q>> to change the settings of the spinner", true)));

            var segment = tip.Add(new ProTipSegment_LinesOfText(500));

            // Continuous modes list the speed, rotatable modes list the current angle, and each
            // reversed mode is flagged in its label.
            if (P.Mode == enumSpinBlockMode.continuous)
            {
                segment.AddExtraLine(_locFile.Get("Tip_ContinuousMode", "Mode : Continuous", true));
                segment.AddExtraLine(GetSpeedString());
            }
            else
            if (P.Mode == enumSpinBlockMode.continuousbackwards)
            {
                segment.AddExtraLine(_locFile.Get("Tip_ReversedContinuousMode", "Mode : Continuous ( REVERSED!)", true));
                segment.AddExtraLine(GetSpeedString());
            }
            else
            if (P.Mode == enumSpinBlockMode.rotatable)
            {
                segment.AddExtraLine(_locFile.Get("Tip_RotatableMode", "Mode : rotatable", true));
                segment.AddExtraLine(_locFile.Format("Tip_RotationValue","Rotation : {0}", AngleControl.ControlValueNow));
            }
            else
            if (P.Mode == enumSpinBlockMode.rotatablebackwards)
            {
                segment.AddExtraLine(_locFile.Get("Tip_ReversedRotatableMode", "Mode : rotatable (REVERSED)", true));
                segment.AddExtraLine(_locFile.Format("Tip_RotationValue", "Rotation : {0}", AngleControl.ControlValueNow));
            }

            // The motor factor and up fraction lines appear only when their value is non-zero.
            if (P.MotorFactor != 0f)
            {
                segment.AddExtraLine(_locFile.Format("Tip_MotorFactorAdjusted", "Motor factor adjusted to {0}", P.MotorFactor));
            }

            if ((float)P.UpFraction != 0)
            {
                segment.AddExtraLine(_locFile.Format("Tip_UpFractionAdjusted", "Up fraction adjusted to {0}", P.UpFraction));
            }

            // The locked notice goes above the other lines rather than after them.
            if((bool)P.IsLocked)
                segment.AddExtraLineAtTop(_locFile.Get("Tip_Locked", "<!Locked!!>", true));
        }

        public string GetSpeedString()
        {
            if (P.Mode == enumSpinBlockMode.continuous || P.Mode == enumSpinBlockMode.continuousbackwards)
            {
                // For a scale strictly between 0 and 1, the base rate is recovered by division:
                // rate 6 with scale 0.5 reads "12 x 0.5 = 6". A scale of exactly 0 takes its own
                // branch, so the division never sees zero.
                if (RateControl.PowerScale < 1 && RateControl.PowerScale > 0)
                {
                    return _locFile.Format("Return_XRadiansPerSecond", "Speed : {0} x {1} = {2} radians per second", RateControl.ControlValueNow / RateControl.PowerScale, RateControl.PowerScale, RateControl.ControlValueNow);

                }
                else if (RateControl.PowerScale == 0)
                {
                    return _locFile.Get("Return_PowerScaleIs0", "Speed 0 as power scale is 0.", true);
                }
                else
                {
                    // Scales of 1 or more, and negative scales, fall through to the plain rate.
                    return _locFile.Format("Return_RadiansPerSecond", "Speed : {0} radians per second", RateControl.ControlValueNow);
                }
            }
            else
                return _locFile.Format("Return_XRadiansPerSecond2", "Speed : {0} x {1} = {2} radians per second", RateControl._max, RateControl.PowerScale, RateControl.MaxTimesPowerScale);
        }

        public bool OrientationOkay(enumBlockDirections direction)
        {
            // A subconstruct's own orientation takes precedence over the governor's when one
            // exists.
            var orientation = AngleControl.OrientationWithRespectToConstruct;

            if(SubConstruct != null)
            {
                orientation = SubConstruct.orientation;
            }

            switch (direction)
            {
                case enumBlockDirections.vertical:
                    return orientation == Orientations.Up || orientation == Orientations.Down;
                case enumBlockDirections.forwardsbackwards:
                    return orientation == Orientations.Forwards || orientation == Orientations.Backwards;
                case enumBlockDirections.leftright:
                    return orientation == Orientations.Left || orientation == Orientations.Right;
                default:
                    throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }
        }

        /// <summary>
        /// Axis-filtered form: the change is dropped unless the spinner lies along the given axis.
        /// </summary>
        public void AllModeChange(float changeFactor, enumBlockDirections direction, SeltaVel.Core.Timing.StimulusDirection dir, float strength)
        {
            if (OrientationOkay(direction))
                AllModeChange(changeFactor, dir, strength);
        }

        public void AllModeChange(float changeFactor, SeltaVel.Core.Timing.StimulusDirection dir, float strength)
        {
            // The change uses the cached fixed delta time, so each call moves the governed value
            // by one fixed step's worth scaled by changeFactor.
            float dt = GameTimer.Instance.FixedDeltaTimeCache;

            // Both rotatable modes change the angle the same way here; the mode test only limits
            // angle changes to those two modes.
            if (P.Mode == enumSpinBlockMode.rotatable)
            {
                AngleControl.ChangeGovernedValue(dt, changeFactor);
            }
            else if (P.Mode == enumSpinBlockMode.rotatablebackwards)
            {
                AngleControl.ChangeGovernedValue(dt, changeFactor);
            }
            
            // With a non-zero insta-spin factor, a directed input of non-zero strength is saved
            // for Use and the continuous rate is left alone. The rate changes only when that path
            // is not taken. The angle change above happens in either case.
            if (dir != SeltaVel.Core.Timing.StimulusDirection.None && strength != 0f && P.AdvControllerInstaSpinFactor.Us != 0f)
            {
                InstaData = new InstaData(dir, strength);
            }
            else
            {
                if (P.Mode == enumSpinBlockMode.continuous)
                {
                    RateControl.ChangeGovernedValue(dt, changeFactor);
                }
                else if (P.Mode == enumSpinBlockMode.continuousbackwards)
                {
                    RateControl.ChangeGovernedValue(dt, changeFactor);
                }
            }
        }

        public void Stop(enumBlockDirections direction)
        {
            if (OrientationOkay(direction))
                Stop();
        }

        /// <summary>
        /// Only the rate target is zeroed; the angle target is untouched.
        /// </summary>
        public void Stop()
        {
            RateControl.GovernedValue.Us = 0;
        }

        protected virtual void RegisterPowerUse()
        {
            // No request-level function is set; IdealUse sets InitialRequestLevel itself each time
            // it runs.
            PowerUse = new PowerRequestRecurring(this, PowerRequestType.Propulsion, PriorityData.Get, PriorityData.Set)
            {
                fnSetRequestLevel = null,
                fnCalculateIdealPowerUse = IdealUse,
                fnUseAllocatedPower = Use
            };
        }

        private void IdealUse(IPowerRequestRecurring request)
        {
            // Power is asked for only in continuous modes with a subconstruct present. For
            // example, motor factor 2, mass 100 and rate -3 ask for |2 × 100 × -3| = 600 at level
            // 1. In every other case the request is 0 at level 0.
            if ((P.Mode == enumSpinBlockMode.continuous || P.Mode == enumSpinBlockMode.continuousbackwards) && SubConstruct != null)
            {
                request.IdealPower = Mathf.Abs(P.MotorFactor * (float)SubConstruct.PartPhysicsRestricted.MassInterface.TotalMass.UnitySimulationMass * RateControl.ControlValueNow);
                request.InitialRequestLevel = 1;
            }
            else
            {
                request.IdealPower = 0;
                request.InitialRequestLevel = 0;
            }
        }

        protected void Use(IPowerRequestRecurring request)
        {
            // The buff stays 1 when no power arrives. Half the requested power with motor factor 2
            // gives 1 + 0.5 × 2 = 2.
            float motorBuff = 1 ;
            if (request.PowerAllocated > 0)
            {
                motorBuff = 1f + request.FractionOfPowerRequestedThatWasProvided * P.MotorFactor;
            }

            if (SubConstruct != null)
            {
                SubConstruct.SubConstructableMotorBuff = motorBuff;
            }

            // Stored on P even without a subconstruct, so the last buff remains readable there.
            P.MotorBuff = motorBuff;

            if (InstaData != null)
            {
                // The insta-spin factor times the strength is added for Positive and subtracted
                // for Negative. With factor -1 (mode code 5), a Negative input of strength 0.5
                // adds +0.5 as a stabilisation request.
                if (InstaData.InputReceived != SeltaVel.Core.Timing.StimulusDirection.None && P.AdvControllerInstaSpinFactor.Us != 0f)
                {
                    if (InstaData.InputReceived == SeltaVel.Core.Timing.StimulusDirection.Positive)
                        RateControl.InstantRequest.AddRequest(P.AdvControllerInstaSpinFactor.Us * InstaData.InputStrength, PropulsionRequestType.Stabilisation);
                    else
                        RateControl.InstantRequest.AddRequest(P.AdvControllerInstaSpinFactor.Us * -1 * InstaData.InputStrength, PropulsionRequestType.Stabilisation);
                }
                // Cleared on every Use call, even when ignored, so each stored input is spent at
                // most once.
                InstaData = null;
            }
        }

        protected virtual void RenderArrow(ICarriedObjectReference baseObj, Core.Timing.ITimeStep dt)
        {

        }

        public override void StateChanged(IBlockStateChange change)
        {
            base.StateChanged(change);
            // Both governors follow the same state change, joining or leaving the construct's
            // controls together.
            MainConstruct.ControlsRestricted.AddRemove(change, RateControl);
            MainConstruct.ControlsRestricted.AddRemove(change, AngleControl);

            // The store entry and the recurring power user are added and removed as a pair, so a
            // spinner lost to the construct stops drawing power.
            if (change.IsAvailableToConstruct)
            {
                MainConstruct.iBlockTypeStorage.SpinnersStore.Add(this);
                MainConstruct.PowerUsageCreationAndFuelRestricted.AddRecurringPowerUser(PowerUse);
            }
            else if (change.IsLostToConstructOrConstructLost)
            {
                MainConstruct.iBlockTypeStorage.SpinnersStore.Remove(this);
                MainConstruct.PowerUsageCreationAndFuelRestricted.RemoveRecurringPowerUser(PowerUse);
            }

            // The sound update is registered or unregistered from the same change, in step with
            // the power user.
            MainConstruct.SchedulerRestricted.RegisterOrUnregisterForFixedUpdate(SoundEffectsFixedUpdate, change);
        }

        private void SoundEffectsFixedUpdate(Core.Timing.ITimeStep obj)
        {
            // IdealUse sets the level to 1 only in continuous modes with a subconstruct. The
            // second argument is twice the square root of the heliblade count, so 4 blades give 4.
            // The third is |rate| over _max, so 15 of 30 gives 0.5.
            if (PowerUse.InitialRequestLevel > 0)
            {
                HelicopterSound.me.NoiseHere(GameWorldPosition, Mathf.Sqrt(GetConstructableOrSubConstructable().iBlockTypeStorageSpecific.HelibladeStore.Count) * 2f, Mathf.Abs(RateControl.ControlValueNow) / RateControl._max);
            }
        }
    }
}

/*
 * Holds an AI module that turns signed numbers into paired movement and drive control requests,
 * and a console window builder for projectile avoidance settings. AxisTargetter takes a value per
 * axis, picks one of two opposing AiControlType members by its sign, and forwards the magnitude to
 * the current Target. ProjectileAvoidanceUi builds a window from the focused
 * AdditionalProjectileAvoidance: toggles and sliders for two test missiles, then editors for its
 * priority and action chalkboards. The file also declares global enums for action and condition
 * kinds, connection categories, aiming arcs and air pump recalculation reasons, plus a multiplayer
 * interface.
 */
using UnityEngine;
using System;
using SeltaVel.Ai.Modules.Additional.Avoidance;
using SeltaVel.Common.ChalkBoards;
using SeltaVel.Ai.Interfaces;
using SeltaVel.Common.Chalkboards;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using SeltaVel.Modding;
using SeltaVel.Ai;
using SeltaVel.Ai.Modules;
using SeltaVel.Ai.ConstructableSpecific;

namespace SeltaVel.Ai.Modules.Additional.Avoidance
{
    /// <summary>
    /// Exposes axis and drive requests as numbered, localised targets; each method does nothing
    /// when Target is null because every call goes through the null-conditional operator.
    /// </summary>
    public class AxisTargetter : VarEquationTargetter<IPlatformInterface>
    {
        /// <summary>
        /// Shared by every instance and assigned once, in the static constructor.
        /// </summary>
        public static ILocFile _locFile;

        /// <summary>
        /// Runs before the first instance is created or a static member is read, so _locFile is set
        /// before any instance exists.
        /// </summary>
        static AxisTargetter()
        {
            _locFile = Loc.GetFile("AI_Modules_Additional_AxisTargetter");
        }

        public AxisTargetter(int initial) : base(initial)
        {
        }

        /// <summary>
        /// Splits one signed axis into two non-negative requests: d = 0.4 sends ThrustForward 0.4,
        /// and d = -0.4 sends ThrustBackward 0.4. The value is not clamped here, and the double is
        /// narrowed to float.
        /// </summary>
        [LocalTargetScraped(1u, "###AI_Modules_Additional_AxisTargetter.Attribute_ThrustForward/Back", "Thrust Forward(+)/Back(-)", "Make a request (-1 to 1) to the forward movement axis")]
        public void ThrustForwardBackward(double d)
        {
            // The test is strictly greater than zero, so d = 0 takes the else branch and sends
            // ThrustBackward with a magnitude of zero rather than sending nothing.
            if (d > 0d)
                Target?.MakeRequest(AiControlType.ThrustForward, (float)d);
            else
                Target?.MakeRequest(AiControlType.ThrustBackward, -(float)d);
        }

        /// <summary>
        /// Same sign split as ThrustForwardBackward: positive goes to StrafeRight, zero or negative
        /// goes to StrafeLeft as its absolute value, e.g. -1 gives StrafeLeft 1.
        /// </summary>
        [LocalTargetScraped(2u, "###AI_Modules_Additional_AxisTargetter.Attribute_StrafeRight/Left", "Strafe Right(+)/Left(-)", "Make a request (-1 to 1) to the right/left strafe movement axis")]
        public void StrafeRightLet(double d)
        {
            if (d > 0d)
                Target?.MakeRequest(AiControlType.StrafeRight, (float)d);
            else
                Target?.MakeRequest(AiControlType.StrafeLeft, -(float)d);
        }

        /// <summary>
        /// Positive d requests HoverUp; zero or negative requests HoverDown with the sign flipped.
        /// </summary>
        [LocalTargetScraped(3u, "###AI_Modules_Additional_AxisTargetter.Attribute_HoverUp/Down", "Hover Up(+)/Down(-)", "Make a request (-1 to 1) to the hover up/down movement axis")]
        public void HoverUpDown(double d)
        {
            if (d > 0d)
                Target?.MakeRequest(AiControlType.HoverUp, (float)d);
            else
                Target?.MakeRequest(AiControlType.HoverDown, -(float)d);
        }

        /// <summary>
        /// Positive d requests YawRight; zero or negative requests YawLeft with the sign flipped.
        /// </summary>
        [LocalTargetScraped(4u, "###AI_Modules_Additional_AxisTargetter.Attribute_YawRight/Left", "Yaw Right(+)/Left(-)", "Make a request (-1 to 1) to the yaw right/left movement axis")]
        public void YawRightLeft(double d)
        {
            if (d > 0d)
                Target?.MakeRequest(AiControlType.YawRight, (float)d);
            else
                Target?.MakeRequest(AiControlType.YawLeft, -(float)d);
        }

        /// <summary>
        /// Positive d requests PitchUp; zero or negative requests PitchDown with the sign flipped,
        /// e.g. -0.25 gives PitchDown 0.25.
        /// </summary>
        [LocalTargetScraped(5u, "###AI_Modules_Additional_AxisTargetter.Attribute_PitchUp/Down", "Pitch Up(+)/Down(-)", "Make a request (-1 to 1) to the pitch up/down movement axis")]
        public void PitchUpDown(double d)
        {
            if (d > 0d)
                Target?.MakeRequest(AiControlType.PitchUp, (float)d);
            else
                Target?.MakeRequest(AiControlType.PitchDown, -(float)d);
        }

        /// <summary>
        /// Positive d requests RollRight; zero or negative requests RollLeft with the sign flipped.
        /// </summary>
        [LocalTargetScraped(6u, "###AI_Modules_Additional_AxisTargetter.Attribute_RollRight/Left", "Roll Right(+)/Left(-)", "Make a request (-1 to 1) to the roll right/left movement axis")]
        public void RollRightLeft(double d)
        {
            if (d > 0d)
                Target?.MakeRequest(AiControlType.RollRight, (float)d);
            else
                Target?.MakeRequest(AiControlType.RollLeft, -(float)d);
        }

        /// <summary>
        /// Sends a rate of change, not a level: d = 0.3 sends MainDriveIncrease 0.3, d = -0.3 sends
        /// MainDriveDecrease 0.3. Zero sends MainDriveDecrease 0.
        /// </summary>
        [LocalTargetScraped(7u, "###AI_Modules_Additional_AxisTargetter.Attribute_MainDriveAdjust", "Main Drive Adjust (+)(-)", "Make a change request (-1 to 1) to the main drive. It will increase or decrease over time, if the request is sustained.")]
        public void MainDriveChange(double d)
        {
            if (d > 0d)
                Target?.MakeRequest(AiControlType.MainDriveIncrease, (float)d);
            else
                Target?.MakeRequest(AiControlType.MainDriveDecrease, -(float)d);
        }

        /// <summary>
        /// Same split for the secondary drive: positive to SecondaryDriveIncrease, zero or negative
        /// to SecondaryDriveDecrease as an absolute value.
        /// </summary>
        [LocalTargetScraped(8u, "###AI_Modules_Additional_AxisTargetter.Attribute_SecondaryDriveAdjust", "Secondary Drive Adjust (+)(-)", "Make a change request (-1 to 1) to the secondary drive. It will increase or decrease over time, if the request is sustained.")]
        public void SecondaryDriveChange(double d)
        {
            if (d > 0d)
                Target?.MakeRequest(AiControlType.SecondaryDriveIncrease, (float)d);
            else
                Target?.MakeRequest(AiControlType.SecondaryDriveDecrease, -(float)d);
        }

        /// <summary>
        /// Same split for the tertiary drive: positive to TertiaryDriveIncrease, zero or negative
        /// to TertiaryDriveDecrease as an absolute value.
        /// </summary>
        [LocalTargetScraped(9u, "###AI_Modules_Additional_AxisTargetter.Attribute_TertiaryDriveAdjust", "Tertiary Drive Adjust (+)(-)", "Make a change request (-1 to 1) to the tertiary drive. It will increase or decrease over time, if the request is sustained.")]
        public void TertiaryDriveChange(double d)
        {
            if (d > 0d)
                Target?.MakeRequest(AiControlType.TertiaryDriveIncrease, (float)d);
            else
                Target?.MakeRequest(AiControlType.TertiaryDriveDecrease, -(float)d);
        }

        /// <summary>
        /// Unlike the adjust methods there is no sign split: one control carries the signed value,
        /// so -0.5 reaches MainDriveRun as -0.5.
        /// </summary>
        [LocalTargetScraped(9u, "###AI_Modules_Additional_AxisTargetter.Attribute_MainDriveRun", "Main Drive Run (+)(-)", "Run (-1 to 1) the main drive by adjusting it to the value you give it.")]
        public void MainDriveRun(double d)
        {
            Target?.MakeRequest(AiControlType.MainDriveRun, (float)d);
        }

        /// <summary>
        /// Passes the signed value straight to SecondaryDriveRun.
        /// </summary>
        [LocalTargetScraped(10u, "###AI_Modules_Additional_AxisTargetter.Attribute_SecondaryDriveRun", "Secondary Drive Run (+)(-)", "Run (-1 to 1) the secondary drive by adjusting it to the value you give it.")]
        public void SecondaryDriveRun(double d)
        {
            Target?.MakeRequest(AiControlType.SecondaryDriveRun, (float)d);
        }

        /// <summary>
        /// Passes the signed value straight to TertiaryDriveRun.
        /// </summary>
        [LocalTargetScraped(11u, "###AI_Modules_Additional_AxisTargetter.Attribute_TertiaryDriveRun", "Tertiary Drive Run (+)(-)", "Run (-1 to 1) the tertiary drive by adjusting it to the value you give it.")]
        public void TertiaryDriveRun(double d)
        {
            Target?.MakeRequest(AiControlType.TertiaryDriveRun, (float)d);
        }

        /// <summary>
        /// The misc axes A to E each map to a single control and keep their sign, so -1 reaches
        /// MiscA as -1.
        /// </summary>
        [LocalTargetScraped(22u, "###AI_Modules_Additional_AxisTargetter.Attribute_A", "A", "Make a request (-1 to 1) to the misc. axis 'A'")]
        public void A(double d)
        {
            Target?.MakeRequest(AiControlType.MiscA, (float)d);
        }

        [LocalTargetScraped(23u, "###AI_Modules_Additional_AxisTargetter.Attribute_B", "B", "Make a request (-1 to 1) to the misc. axis 'B'")]
        public void B(double d)
        {
            Target?.MakeRequest(AiControlType.MiscB, (float)d);
        }

        [LocalTargetScraped(24u, "###AI_Modules_Additional_AxisTargetter.Attribute_C", "C", "Make a request (-1 to 1) to the misc. axis 'C'")]
        public void C(double d)
        {
            Target?.MakeRequest(AiControlType.MiscC, (float)d);
        }

        [LocalTargetScraped(25u, "###AI_Modules_Additional_AxisTargetter.Attribute_D", "D", "Make a request (-1 to 1) to the misc. axis 'D'")]
        public void D(double d)
        {
            Target?.MakeRequest(AiControlType.MiscD, (float)d);
        }

        [LocalTargetScraped(26u, "###AI_Modules_Additional_AxisTargetter.Attribute_E", "E", "Make a request (-1 to 1) to the misc. axis 'E'")]
        public void E(double d)
        {
            Target?.MakeRequest(AiControlType.MiscE, (float)d);
        }
    }

    /// <summary>
    /// Builds the console window for an AdditionalProjectileAvoidance, reading and editing that
    /// focus object through _focus.
    /// </summary>
    public class ProjectileAvoidanceUi : BaseRoutineUi<AdditionalProjectileAvoidance>
    {
        /// <summary>
        /// One localisation file shared by all instances, assigned in the static constructor.
        /// </summary>
        public static ILocFile _locFile;

        static ProjectileAvoidanceUi()
        {
            _locFile = Loc.GetFile("AI_Modules_Additional_ProjectileAvoidanceUI");
        }

        public ProjectileAvoidanceUi(AdditionalProjectileAvoidance focus) : base(focus)
        {
        }

        /// <summary>
        /// The suggestedName argument is not used; a localised title is passed to the base instead.
        /// Sections are added in this sequence: test missile toggles, per-missile settings,
        /// priority chalkboard, action chalkboard.
        /// </summary>
        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            // The base class creates the window; everything below adds to its Screen.
            ConsoleWindow window = base.BuildInterface(_locFile.Get("WindowTitle", "Projectile avoidance UI", true));

            window.Screen.CreateHeader(_locFile.Get("Header_TestingCreateUp", "Testing (create up to two fake missiles)", true),
                new ToolTip(_locFile.Get("Header_TestingCreateUp_Tip", "Configure up to two fake missiles to test your system with.", true), 200f));

            // One horizontal row holds the label and both missiles' activity toggles side by side.
            ScreenSegmentStandardHorizontal activeSegment = window.Screen.CreateStandardHorizontalSegment();
            activeSegment.AddInterpretter(StringDisplay.Quick(
                _locFile.Get("Display_ActiveFakeMissiles", "Active fake missiles for testing", true),
                _locFile.Get("Display_ActiveFakeMissiles_Tip", "Fake missiles will only be used when there are no real missiles.", true)));
            // Each toggle is bound to its own test missile, and the lambda supplies the member
            // name "IsActive" to bind to.
            activeSegment.AddInterpretter(Quick.Toggle(_focus.TestMissile1, missile => "IsActive"));
            activeSegment.AddInterpretter(Quick.Toggle(_focus.TestMissile2, missile => "IsActive"));

            // Label and Distance/Altitude sliders for the first test missile; the slider bound is
            // passed as null.
            ScreenSegmentStandard firstSegment = window.Screen.CreateStandardSegment();
            firstSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_FirstFakeMissile", "Settings for the first 'fake' missile", true)));
            firstSegment.AddInterpretter(Quick.Slider(_focus.TestMissile1, missile => "Distance", null));
            firstSegment.AddInterpretter(Quick.Slider(_focus.TestMissile1, missile => "Altitude", null));
            // The condition is a lambda, so it reads TestMissile1.IsActive each time it is
            // evaluated rather than once at build time.
            firstSegment.SetConditionalDisplay(() => (bool)_focus.TestMissile1.IsActive);

            ScreenSegmentStandard secondSegment = window.Screen.CreateStandardSegment();
            secondSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_SecondFakeMissile", "Settings for the second 'fake' missile", true)));
            secondSegment.AddInterpretter(Quick.Slider(_focus.TestMissile2, missile => "Distance", null));
            secondSegment.AddInterpretter(Quick.Slider(_focus.TestMissile2, missile => "Altitude", null));
            // Shown only while the second missile's IsActive converts to true, mirroring the first
            // segment.
            secondSegment.SetConditionalDisplay(() => (bool)_focus.TestMissile2.IsActive);

            window.Screen.CreateHeader(_locFile.Get("Header_DetermineHighestPriorityProjectile", "DETERMINE HIGHEST PRIORITY PROJECTILE", true),
                new ToolTip(_locFile.Get("Header_DetermineHighestPriorityProjectile_Tip", "Below this point you can configure the priority calculation for projectile", true), 200f));
            // Adds the editor for PriorityChalkboard, the part that chooses which projectile ranks
            // highest.
            EditorTab.AddToScreen(window.Screen, _focus.PriorityChalkboard);

            window.Screen.CreateHeader(_locFile.Get("Header_DetermineAction", "DETERMINE ACTION", true),
                new ToolTip(_locFile.Get("Header_DetermineAction_Tip", "Below this point you configure the actions to take based on the highest priority projectile", true), 200f));
            // Adds the editor for ActionChalkboard, placed after the priority editor and its
            // header.
            EditorTab.AddToScreen(window.Screen, _focus.ActionChalkboard);

            return window;
        }
    }
}


/// <summary>
/// Members without an explicit value take the previous value plus one, starting at 0. Docking_Dock
/// is therefore 31, leaving 32 unassigned before Shield_SetDriveTo.
/// </summary>
public enum ACB_ActionType{
    ActionNone,
    AirPump_ActivateAtFull,
    AirPump_Disable,
    AirPump_SetValue,
    HeliumPump_ActivateAtFull,
    HeliumPump_Disable,
    HeliumPump_SetValue,
    Balloon_Activate,
    Balloon_Disable,
    Hydrofoil_Set,
    Mainframe_OFF,
    Mainframe_ON,
    Mainframe_COMBAT,
    Mainframe_PATROL,
    Mainframe_FLEET_MOVE,
    ACB_ON,
    ACB_OFF,
    Spinblock_RotateTo,
    Spinblock_SetRotationSpeed,
    Spinblock_SetContinuousSpeed,
    Spinblock_InstaSpinTo,
    Spinblock_ReverseInstaSpin,
    Piston_SetExtension,
    Piston_SetVelocity,
    Vehicle_MainDrive,
    Vehicle_SecondaryDrive,
    Vehicle_TertiaryDrive,
    Spawner_Spawn,
    Docking_ReleaseAll,
    Docking_RecallAll,
    Docking_Undock,
    Docking_Dock,
    /// <summary>
    /// Fixed at 33, so Shield_SetDriveFactoredBy is 34 and the count continues through
    /// Propulsion_SetDrive at 43.
    /// </summary>
    Shield_SetDriveTo = 33,
    Shield_SetDriveFactoredBy,
    EnemySimulator_ActivateFor,
    EnemySimulator_Disable,
    AerialCard_SetMinAltitudeOverLandTo,
    AerialCard_SetCombatAltitudeTo,
    ElectricEngine_SetOutputTo,
    Weapon_Fire,
    WirelessTransmitter_SetChannel,
    WirelessReceiver_SetChannel,
    Propulsion_SetDrive,
    /// <summary>
    /// Fixed at 46, leaving 44 and 45 unassigned; FuelEngine_SetBatteryFractionTo then skips 47.
    /// </summary>
    GPID_SetTo = 46,
    FuelEngine_SetBatteryFractionTo = 48,
    Light_SetIntensityTo,
    ComplexController_ActivateControl,
    WarpDrive_SetTargetDistance,
    WarpDrive_Warp,
    WarpDrive_SetChargeRate,
    Boiler_SetTo,
    SmokeGenerator_SetType,
    SmokeGenerator_SetSpeed,
    SmokeGenerator_SetSize,
    Light_SetColorTo,
    Shield_SetColorTo,
    Weapon_SetLasersColorTo,
    LAMS_SetColorTo,
    Hologram_On,
    Hologram_Off,
    Weapon_SetAmmoInputFeederTo,
    Sail_WinchInOut,
    LAMS_SetRangeTo,
    LAMS_SetAngleTo,
    SmokeGenerator_SetSmokeColor,
    SmokeGenerator_SetStandardSmoke,
    HeatDecoy_SetPower,
    Refinery_SetOnOff,
    ACB_Execute,
    GPID_SetTypeTo,
    AimPoint_SetTypeToRandom,
    AimPoint_SetTypeToSpecific,
    AimPoint_SetTimeTo,
    Detector_SetOnOff,
    MLE_SetTypeTo,
    Docking_Distance,
    /// <summary>
    /// Fixed at 81; Docking_Distance works out to 79, so 80 is unassigned.
    /// </summary>
    SmokeDispenser_Release = 81,
    SpotLight_SetConeAngleTo,
    SpotLight_SetAzimuthAngleTo,
    SpotLight_SetElevationAngleTo,
    Light_SetRangeTo,
    Piston_SetExtensionTo,
    Balloon_SetSizeTo,
    Mainframe_CeaseFire,
    Mainframe_Fire,
    Mainframe_CeaseMovement,
    AllDecoy_SetPower,
    RadarDecoy_SetPower,
    SonarDecoy_SetPower,
    ChaffEmitter_SetMaterial,
    SoundBlock_Play,
    /// <summary>
    /// SoundBlock_Play already works out to 95, so this explicit 96 matches the implicit count. A
    /// member inserted above it would make SoundBlock_Play 96 as well, and C# allows such duplicate
    /// values without error.
    /// </summary>
    GPID_SetChangeTo = 96,
    GPID_SetMulTo,
    GPID_TurnFakePointOnOff,
    GPID_SetInput,
    GPID_SetOutput,
    GPID_AddOutput,
    GPID_RemoveOutput,
    GPID_SetModeTo,
    SoundBlock_Stop,
    Video_Play,
    Video_Pause,
    Video_Stop,
    Video_Rewind,
    Video_FastForward,
    Video_On,
    Video_Off,
    Video_Volume,
    Video_MaxVolumeDistance,
    Mainframe_SetBehaviour,
    Video_SetChannel,
    Video_PreviousChannel,
    Video_NextChannel,
    Vehicle_FortressControl,
    Missile_OpenHatches,
    Missile_CloseHatches,
    Hologram_ImageColor,
    Hologram_TextColor,
    WarpDrive_WarpIfDistanceIsPossible,
    /// <summary>
    /// Fixed at 126; WarpDrive_WarpIfDistanceIsPossible works out to 123, so 124 and 125 are
    /// unassigned.
    /// </summary>
    APS_ClearClips = 126,
    Turret_IdleAzimuth,
    Turret_IdleElevation,
    APS_IdleElevation,
    SW_IdleAzimuth,
    SW_IdleElevation,
    SensorScrambler_SetPower,
    Spawner_Release,
    RingShield_SetDriveTo,
    RingShield_SetPowerScaleTo,
    Doors_Close,
    Doors_Open,
    Propulsion_SetYaw,
    Propulsion_SetPitch,
    Weapon_AmmoStorageRestriction,
    ControlSurface_SetPowerScale,
    AerialCard_SetMinAltitudeOverWaterTo,
    AerialCard_SetMaxAltitudeTo,
    ParticleCannon_SetChargeTime,
    JetGenerator_SetMaxThrustFraction,
    JetGenerator_SetOutputModePower,
    JetGenerator_SetOutputModeEnergy,
    ParticleCannon_SetDamageType,
    Aimpoint_SetType,
    Mainframe_SetBearingAverage,
    Mainframe_SetRangeAverage,
    Mainframe_SetVelocityAverage,
    Mainframe_SetMinimumDetections,
    Mainframe_SetTrackerMode,
    Light_SetShadowTo,
    Propulsion_SetColorTo,
    Launchpad_SetColorTo,
    SteamValve_ForceOpen,
    SteamValve_ForceClosed,
    Wheels_SetSpringForceTo,
    Wheels_SetExtensionLengthTo,
    Wheels_SetSpringLengthTo,
    Wheels_SetForwardFrictionTo,
    Wheels_SetSideFrictionTo,
    Wheels_SetDamperBumpForceTo,
    Wheels_SetDamperReboundForceTo,
    Wheels_SetAxleOffsetTo,
    MissileTransmitter_SetChannel,
    MissileReceiver_SetChannel
}
/// <summary>
/// Numbered from 0 with no explicit values, so ConditionNone is 0 and is the default of an
/// uninitialised field; OnStart is 1.
/// </summary>
public enum ACB_ConditionType{
    ConditionNone,
    OnStart,
    ACBTakingDamage,
    VehicleAltitude,
    Timer,
    ObjectPresence,
    VehicleHealth,
    VehicleFuel,
    VehicleBattery,
    VehicleAmmo,
    VehicleSpeed,
    VehicleForwardVelocity,
    VehiclePitch,
    VehicleRoll,
    VehiclePower,
    VehicleAltitudeOverSeaOrTerrain,
    VehicleAltitudeOverTerrain,
    EnemyRange,
    EnemyAltitude,
    HostileMissile,
    ControlYaw,
    ControlRoll,
    ControlPitch,
    ControlPropulsion,
    EnemyBearing,
    EnemyHealth,
    EnemyPower,
    VehicleLaserAttack,
    TimeOfDay,
    EnemySpeed,
    WithinResourceZone,
    TargetedEnemyRange,
    TargetedEnemyAltitude,
    TargetedEnemyBearing,
    TargetedEnemyHealth,
    TargetedEnemyPower,
    TargetedEnemySpeed,
    MainDrive,
    SecondaryDrive,
    PrimaryPropCommand,
    SecondaryPropCommand,
    TertiarPropCommand,
    TertiaryDrive,
    MiscHigh,
    ControlStrafe,
    ControlHover,
    SteamPressure,
    ClosestGearboxRPM,
    HighestGearboxRPM,
    VehicleAmmoQuantity,
    VehicleFuelQuantity,
    VehicleBatteryQuantity,
    VehiclePowerQuantity,
    ClosestSubconstructHealth,
    EnemyVolume,
    TargetedEnemyVolume,
    VehicleMaterial,
    VehicleMaterialQuantity,
    OnLoadedOrBuilt,
    TargetedEnemyDetectionSignature,
    TargetedEnemyDetectionError,
    OnPressQ,
    HostileCram
}
/// <summary>
/// Neutral is 0 and so is the default value of this enum.
/// </summary>
public enum AcbCommand{
    Neutral,
    ForceOpen,
    ForceClose
}
public enum AdvAmmoConnectionTypes{
    Customiser
}
/// <summary>
/// Implicitly numbered from 0, from RailChargers 0 to Ejector 11, so reordering members changes
/// their values.
/// </summary>
public enum AdvCannonConnectionTypes{
    RailChargers,
    AmmoClips,
    GaugeIncreasers,
    Other,
    Connectors,
    Autoloaders,
    Barrels,
    AmmoIntakes,
    RailFixingPoints,
    RailMagnets,
    Hydraulics,
    Ejector
}
/// <summary>
/// Implicitly numbered from 0, from Connectors 0 to WirelessReceiver 7.
/// </summary>
public enum AiConnectionTypes{
    Connectors,
    Slots,
    Cards,
    Other,
    LwcAddOns,
    Detectors,
    ProcessingCards,
    WirelessReceiver
}
/// <summary>
/// Values run from OnlyLow 0 to DirectLine 4, so the default is OnlyLow.
/// </summary>
public enum AimingArcType {OnlyLow, PreferLow, PreferHigh, OnlyHigh, DirectLine}
/// <summary>
/// Each reason is a distinct bit, so several can be combined: JustPlaced | Repaired is 5, and None
/// (0) means no bits are set.
/// </summary>
[Flags]
public enum AirPumpRecalcReason{
    None = 0,
    JustPlaced = 1,
    NeighbourTrigger = 2,
    Repaired = 4,
    OurCompartmentSplit = 8,
    BeyondALeak = 16,
    LeakAboveUs = 32,
    LeakyPlaceFilled = 64
}

/// <summary>
/// Combines AllMultiplayerRestricted, IRestrictedModuleInterface and IFullModuleInterface into one
/// contract, adding block requests that take a Block, status text, and a setter for the network
/// view id.
/// </summary>
public interface AllMultiplayer : AllMultiplayerRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
	void RPCRequest_TurnToDamage(Block B);



	void RPCRequest_RepairBlock(Block B, bool external);
	
	string StatusString();
	string GetNameAndPing();
	
	/// <summary>
	/// Returns a NetworkViewID as well as taking one, so callers can use the result directly.
	/// </summary>
	NetworkViewID SetNvid(NetworkViewID nvid);
}

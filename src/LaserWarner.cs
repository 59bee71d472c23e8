/*
 * A block that reacts to laser hits near itself by firing smoke dispensers.
 * LaserDamageReceivedHere, and MissileLaserReceivedHere when that option is on, queue a single
 * pending LaserWarning. The queue only fills when the view is not known to be blocked, nothing is
 * pending, the cooldown has passed, and the hit is within the Manhattan range. While the block is
 * attached, FixedIssueWarnings runs each fixed step. On a non-client instance it releases the
 * pending warning through IssueLaserDamageWarning and restarts the cooldown. A construct change
 * listener runs Changed to keep the line-of-sight flag current. LaserWarnerData holds the
 * settings, loaded from extra info or parameter vectors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SeltaVel.Modding;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Help;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Ftd.Constructs.Modules.Main;
using SeltaVel.Common.ChangeEvents;
using SeltaVel.Common.ChangeEvents.Listeners;
using SeltaVel.Ftd.Constructs.Modules.Main.CounterMeasures;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.Core.Maths;
using SeltaVel.Core.ChangeControl;
using IxleMex.Ports;



    public class LaserWarner : Block, IWarnableBlock
    {
    public LaserWarnerData Data { get; set; } = new LaserWarnerData(1);

        public GameTime LastWarningTime { get; } = new GameTime();

        /// <summary>
        /// Looks up localized strings by key, falling back to the English text given in each Get
        /// call.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("AI_LaserWarner");





        /// <summary>
        /// Has three states. Null means not yet checked, and it still lets warnings through because
        /// only true blocks them. True means obstructed, false means clear.
        /// </summary>
        bool? viewObstructed = null;


        public void LaserDamageReceivedHere(Vector3i localImpactPoint)
        {

            // LastWarningTime is reset only when a warning is released, not when one is queued.
            // With the default 1 s period, a hit 0.5 s after the last release is ignored.
            if (viewObstructed == true || _warningReadyToRelease.HasValue || LastWarningTime.Since < Data.PeriodBetweenWarnings)
                return;

            // The distance is counted in blocks along each axis. A warner at (0,0,0) hit at
            // (2,−3,1) gives 6, which is inside the default 20.
            var manhattanDistance = Mathf.Abs(LocalPosition.x - localImpactPoint.x)
                + Mathf.Abs(LocalPosition.y - localImpactPoint.y)
                + Mathf.Abs(LocalPosition.z - localImpactPoint.z);

            if (manhattanDistance > Data.ManhattanDistanceToWarnWithin)
                return;

            // A release distance above 99 becomes 10000, so the slider's top value of 100 reaches
            // dispensers anywhere on the vehicle. A count above 9 becomes 1000, so 10 means no
            // practical limit. For example, 50 and 4 stay 50 and 4.
            _warningReadyToRelease = new LaserWarning(localImpactPoint,
                GetConstructableOrSubConstructable().PersistentSubConstructIndex, false,
                ((int)Data.DispensorReleaseDistance) > 99 ? 10000 : (int)Data.DispensorReleaseDistance,
                ((int)Data.DispensorReleaseNumber) > 9 ? 1000 : (int)Data.DispensorReleaseNumber);


        }

        public override BlockTechInfo GetTechInfo()
        {
           return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_ClearLineOfSightForwards", "Requires a clear line of sight forwards out of the vehicle in order to detect scattered incoming laser light and correctly calibrate against background levels."));
        }

        /// <summary>
        /// Missile guidance lasers follow the same checks as damage, but only when
        /// WarnOnMissileLaser is on.
        /// </summary>
        public void MissileLaserReceivedHere(Vector3i localPoint)
        {
            if (!Data.WarnOnMissileLaser)
            {
                return;
            }
            else LaserDamageReceivedHere(localPoint);
        }

        /// <summary>
        /// Registered for fixed updates in StateChanged. Only non-client instances release the
        /// warning, and the pending slot is cleared only after the release.
        /// </summary>
        private void FixedIssueWarnings(ITimeStep dt)
        {
            if (SeltaVel.Core.Net.NetworkType == SeltaVel.Core.NetworkType.Client || !_warningReadyToRelease.HasValue)
                return;

            LastWarningTime.Now();

            IssueLaserDamageWarning(_warningReadyToRelease.Value);

            _warningReadyToRelease = null;
        }

        /// <summary>
        /// Returns how many dispensers qualified. A test warning counts them without activating
        /// any. Dispensers are taken in store order, so with a count of 1 only the first qualifying
        /// one fires.
        /// </summary>
        public int IssueLaserDamageWarning(LaserWarning warning)
        {
            int roundsFired = 0;

            var localRange = warning.DispenserRange;

            var dispensers = MainConstruct.iBlockTypeStorage.SmokeDispenserStore.Blocks;

            for (int i = 0; i < dispensers.Count; i++)
            {
                var smokeDispenser = dispensers[i];
                // Dead dispensers and ones already active are skipped, so they use up none of the
                // round count.
                if (!smokeDispenser.IsAlive || smokeDispenser.IsActive)
                    continue;

                // The store covers the whole main construct, so dispensers on other subconstructs
                // are filtered out here. The warning's location is local to its own subconstruct.
                if (warning.PersistentSubConstructIndex != smokeDispenser.GetConstructableOrSubConstructable().PersistentSubConstructIndex)
                    continue;

                if (Vectors.ManhattanDistance(warning.LocalWarningLocation, smokeDispenser.LocalPosition) > localRange)
                    continue;


                if (!warning.IsATest)
                {
                    smokeDispenser.Activate();
                    roundsFired++;
                }
                else
                {
                    roundsFired++;
                }

                // The loop stops as soon as the requested number is reached. Otherwise it returns
                // the number found, which may be fewer or zero.
                if (roundsFired >= warning.DispenseThisManyRounds)
                    return roundsFired;
                
            }

            return roundsFired;
        }

        public override void CheckStatus(IStatusUpdate updater)
        {
            base.CheckStatus(updater);

            // Only a confirmed obstruction is reported. The unchecked null state raises no error.
            if (viewObstructed == true)
                updater.FlagError(this, _locFile.Get("Error_ViewIsObstructed", "View is obstructed and warner is disabled"));
        }

        /// <summary>
        /// Attaching registers three things: the construct's warnings list, the fixed-update
        /// release, and a change listener that calls Changed. Losing the block removes all three.
        /// Any other state change leaves them unchanged.
        /// </summary>
        public override void StateChanged(IBlockStateChange change)
        {
            base.StateChanged(change);
            if (change.IsAvailableToConstruct)
            {
                GetConstructableOrSubConstructable().WarningsRestricted.Add(this);
                MainConstruct.SchedulerRestricted.RegisterForFixedUpdate(FixedIssueWarnings);

                GetConstructableOrSubConstructable().UpdatesRestricted.AddListener(
                        new BlockGroupChangeListenerWithDelayAndUpdatePeriod(this, Changed, -1, 0f, 1f), false);
                return;
            }

            if (!change.IsLostToConstructOrConstructLost)
            {
                return;
            }

            GetConstructableOrSubConstructable().WarningsRestricted.Remove(this);
            MainConstruct.SchedulerRestricted.UnregisterForFixedUpdate(FixedIssueWarnings);

            GetConstructableOrSubConstructable().UpdatesRestricted.RemoveListener(this);
        }

        protected override void AppendToolTip(ProTip tip)
        {

            base.AppendToolTip(tip);

            tip.SetSpecial(UniqueTipType.Primary,
                new ProTipSegment_TitleSubTitle(
                    _locFile.Get("SpecialName", "Laser warner"), _locFile.Get("SpecialDescription", "Detects laser damage to the vehicle. Useful for deploying counter measures")));

            tip.SetSpecial(UniqueTipType.Stats, new ProTipSegment_TextAdjustableRight(500, _locFile.Get("Tip_PressQToInteract", "Press <<Q>> to interact and change settings")));


            // Only a confirmed clear view shows the working message. Both the unchecked and
            // obstructed states show the obstructed text.
            if (viewObstructed == false)
                tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_ViewIsClear", "View is clear and warner is calibrated and functioning")), Position.NoHeaderOrFooter);
            else
                tip.Add(
                    new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_ViewIsObstructed", "<!View is obstructed- warner cannot function!>")), Position.NoHeaderOrFooter);
        }


        public override void Secondary(Transform T)
        {
            new LaserWarnerUi(this).ActivateGui();
        }

        /// <summary>
        /// Holds at most one queued warning. While it has a value, further hits are ignored.
        /// </summary>
        private LaserWarning? _warningReadyToRelease = null;

        public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
        {
            base.SetExtraInfo(v);
            // The reader moves to the Int3-delimited section. If that section has fewer than five
            // elements, the current settings are kept.
            v.FindDelimiterAndSpoolToIt(DelimiterType.Int3);
            var numberOfDelimitedElementsOrThereAreNoDelimiters =
                v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.Int3);
            if (numberOfDelimitedElementsOrThereAreNoDelimiters < 5)
                return;

            // Values are read in this fixed order: three ints, a float, then a bool. Stored data
            // must follow the same order.
            Data.ManhattanDistanceToWarnWithin.Us = v.GetNextInt();
            Data.DispensorReleaseDistance.Us = v.GetNextInt();
            Data.DispensorReleaseNumber.Us = v.GetNextInt();
            Data.PeriodBetweenWarnings.Us = v.GetNextFloat();
            Data.WarnOnMissileLaser.Us = v.GetNextBool();

        }

        /// <summary>
        /// The first three components are truncated to ints, so 12.9 becomes 12. The fourth is the
        /// warning period in seconds.
        /// </summary>
        public override void SetParameters1(Vector4 p)
        {
            
            Data.ManhattanDistanceToWarnWithin.Us = (int)p[0];
            Data.DispensorReleaseDistance.Us = (int)p[1];
            Data.DispensorReleaseNumber.Us = (int)p[2];
            
            Data.PeriodBetweenWarnings.Us = p[3];
        }
        public override void SetParameters2(Vector4 parameters)
        {

            // Only an x of exactly 1 turns missile warnings on. Any other value turns them off.
            Data.WarnOnMissileLaser.Us = parameters.x == 1 ? true : false;

        }

        /// <summary>
        /// When the state is unknown, it is always checked. An obstructed view is rechecked only
        /// when a block is removed, and a clear view only when a block is added, since only those
        /// can change the result. It always returns ChangeEffect.None.
        /// </summary>
        private ChangeEffect Changed(ChangeType type)
        {

            if (viewObstructed == null)
                viewObstructed =
                            ! GetConstructableOrSubConstructable().AllBasicsRestricted.Helper_ClearLineOfSightOutOfVehicle(LocalPosition, LocalUp, false, false,false,false,false);
            else if (viewObstructed == true)
            {
                if ((type & ChangeType.RemovedBlock) == ChangeType.RemovedBlock)
                    viewObstructed =
                            !GetConstructableOrSubConstructable().AllBasicsRestricted.Helper_ClearLineOfSightOutOfVehicle(LocalPosition, LocalUp, false, false, false, false, false);
            }
            else if (viewObstructed == false)
            {
                if ((type & ChangeType.AddedBlock) == ChangeType.AddedBlock)
                    viewObstructed =
                            !GetConstructableOrSubConstructable().AllBasicsRestricted.Helper_ClearLineOfSightOutOfVehicle(LocalPosition, LocalUp, false, false, false, false, false);
            }


            return ChangeEffect.None;
        }
    }
/// <summary>
/// Holds the five warner settings. Defaults are 20 blocks detection range, 10 blocks release range,
/// 1 smoke per warning, 1 s between warnings, and missile warnings on.
/// </summary>
public class LaserWarnerData : PrototypeSystem
{
    [LocalIntSliderScraped(0u, "###AI_LaserWarner.Attribute_RangeOfBlocks", "Warn if laser hits within a range of {0} blocks", "Distance is measured using Manhattan distance in block lengths, not Euclidean distance",  1, 20, 1)]
    public VarIntClamp ManhattanDistanceToWarnWithin { get; set; } = new VarIntClamp(20, 1, 20, NoLimitMode.NotAllowedFullyClamped);

    [LocalIntSliderScraped(1u, "###AI_LaserWarner.Attribute_RangeOfBlocks2", "Deploy smokes within a range of {0} blocks", "Distance is measured using Manhattan distance in block lengths, not Euclidean distance. Set to 100 to release smoke all over the vehicle", 1, 100, 1)]
    public VarIntClamp DispensorReleaseDistance { get; set; } = new VarIntClamp(10, 1, 100, NoLimitMode.NotAllowedAbove);

    [LocalIntSliderScraped(2u, "###AI_LaserWarner.Attribute_SmokesPerWarning", "Deploy (up to) {0} smokes per warning", "", 1, 10, 1)]
    public VarIntClamp DispensorReleaseNumber { get; set; } = new VarIntClamp(1, 1, 10, NoLimitMode.NotAllowedAbove);

    [LocalSliderScraped(3u, "###AI_LaserWarner.Attribute_Warnings", "{0}s between warnings", "After each warning this period will be waited before the next warning is issued from this component",  0f, 10f, 0.1f)]
    public VarFloatClamp PeriodBetweenWarnings { get; set; } = new VarFloatClamp(1, 0f, 10f, NoLimitMode.NotAllowedFullyClamped);

    [LocalVariableScraped(4u, "###AI_LaserWarner.Attribute_WarnOnMissileLaser", "Warn on missile laser", "Turn off to ignore missile guidance laser")]
    public Var<bool> WarnOnMissileLaser { get; set; } = new Var<bool>(true);


    public LaserWarnerData(uint uniqueId) : base(uniqueId) { }
}

/// <summary>
/// Carries one warning from the hit that queued it to the dispenser scan. The location and range
/// are in the subconstruct's local block units.
/// </summary>
public struct LaserWarning
{
    public int PersistentSubConstructIndex { get; set; }
    public bool IsATest { get; set; }
    public int DispenserRange { get; set; }
    public int DispenseThisManyRounds { get; set; }
    public Vector3i LocalWarningLocation { get; set; }

    public LaserWarning(Vector3i localImpactPoint, int persistentSubConstructIndex, bool test, int range, int rounds)
    {
        LocalWarningLocation = localImpactPoint;
        PersistentSubConstructIndex = persistentSubConstructIndex;
        IsATest = test;
        DispenserRange = range;
        DispenseThisManyRounds = rounds;
    }
}

/*
 * Keeps the list of AdvStimuliiModule blocks and dispatches stimuli to them.
 * Stimulus(enumStimulus) records the current frame for that stimulus and runs every module with
 * it, and GetLast later reads that record. On each fixed update, RunFixedUpdate turns any nonzero
 * Primary, Secondary or Tertiary drive into a MovePrimary, MoveSecondary or MoveTertiary stimulus,
 * passing the drive value to each module. The fixed-update registration made in
 * LinkUpExternallyAfterBlocksInitialising is removed in PreClean, before Clean drops the arrays.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using SeltaVel.Profiling;

namespace SeltaVel.Ftd.Constructs.Modules.Main.AdvStimulii
{
    [ConstructModuleAttribute(typeof(IAdvStimulii), typeof(IAdvStimuliiRestricted))]
    public class MainConstructAdvStimulii : MainConstructModule, IAdvStimulii, IAdvStimuliiRestricted,
        IRestrictedModuleInterface, IFullModuleInterface
    {
        public MainConstructAdvStimulii(MainConstruct construct) : base(construct)
        {
            // Holds one frame number per stimulus, indexed by the enum's integer value, so it has
            // room for values 0 to 18.
            _last = new ulong[19];
        }

        public float Primary => Drives.Primary;

        public float Secondary => Drives.Secondary;

        public float Tertiary => Drives.Tertiary;

        public AdvStimuliiControlSet Drives { get; } = new AdvStimuliiControlSet();

        public List<AdvStimuliiModule> AdvStimuliiModules { get; private set; } = new List<AdvStimuliiModule>();

        public bool GetLast(enumStimulus stimulus)
        {
            // Counts the stimulus as recent if it fired this frame or the one before. At frame
            // 100, a record of 99 or 100 is true and 98 is false.
            return _last[(int) stimulus] >= GameTimer.Instance.FrameCounter - 1UL;
        }

        public void AddControllableBlock(AdvStimuliiModule b)
        {
            // Duplicates are ignored with a warning, so a module runs at most once per dispatched
            // stimulus.
            if (AdvStimuliiModules.Contains(b))
            {
                AdvLogger.LogWarning(string.Format("Trying to add {0} twice.", b),
                    LogOptions.PublicWarning | LogOptions.NonPublic);
                return;
            }

            AdvStimuliiModules.Add(b);
        }

        public void RemoveControllableBlock(AdvStimuliiModule b)
        {
            AdvStimuliiModules.Remove(b);
        }

        public void Stimulus(enumStimulus stimulus)
        {
            if (P.Active)
            {
                AbstractModule<MiscProfile>.Instance.OtherStuff.Start();
            }

            // Records the frame before the modules run, so a module that calls GetLast for this
            // stimulus already sees it as fired.
            _last[(int) stimulus] = GameTimer.Instance.FrameCounter;
            AdvStimuliiModules.ForEach(delegate(AdvStimuliiModule t) { t.Run(stimulus); });
            if (P.Active)
            {
                AbstractModule<MiscProfile>.Instance.OtherStuff.Finish();
            }
        }

        public override void LinkUpExternallyAfterBlocksInitialising()
        {
            _construct.Scheduler.RegisterForFixedUpdate(RunFixedUpdate);
        }

        protected override void CleanUp(CleanUpPhase phase)
        {
            if (phase == CleanUpPhase.PreClean)
            {
                _construct.Scheduler.UnregisterForFixedUpdate(RunFixedUpdate);
                return;
            }

            if (phase == CleanUpPhase.Clean)
            {
                _last = null;
                AdvStimuliiModules.Clear();
                AdvStimuliiModules.TrimExcess();
                // After Clean both the list and _last are null, which is why PreClean has already
                // unregistered RunFixedUpdate.
                AdvStimuliiModules = null;
            }
        }

        /// <summary>
        /// This overload does not touch _last, so drive-based stimuli are not reported by GetLast.
        /// </summary>
        private void Stimulus(float drive, enumStimulus stimulus)
        {
            foreach (AdvStimuliiModule advStimuliiModule in AdvStimuliiModules)
            {
                advStimuliiModule.Run(stimulus, drive);
            }
        }

        public void RunFixedUpdate(ITimeStep dt)
        {
            if (P.Active)
            {
                AbstractModule<MiscProfile>.Instance.OtherStuff.Start();
            }

            // A drive of exactly 0 sends no stimulus. A drive of -0.5 still dispatches MovePrimary
            // with -0.5.
            if (Primary != 0f)
            {
                Stimulus(Primary, enumStimulus.MovePrimary);
            }

            if (Secondary != 0f)
            {
                Stimulus(Secondary, enumStimulus.MoveSecondary);
            }

            if (Tertiary != 0f)
            {
                Stimulus(Tertiary, enumStimulus.MoveTertiary);
            }

            if (P.Active)
            {
                AbstractModule<MiscProfile>.Instance.OtherStuff.Finish();
            }
        }

        private ulong[] _last;
    }
}

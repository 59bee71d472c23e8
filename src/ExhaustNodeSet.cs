/*
 * Keeps a construct's exhaust network up to date and turns exhaust gas into particles. The
 * constructor hooks up three routines. A delayed block-group change listener calls
 * CheckExternalExhausts, while RebuildExhausts and HandleExhaustParticles run on every fixed
 * update until CleanUpFlowDown unregisters those two. MarkForRebuild arms a frame countdown that
 * RebuildExhausts reads under a shared lock, so a burst of requests leads to one pass over every
 * node's exhaust paths and turbos, followed by a fuel engine precalc run.
 */
using System.Threading;
using SeltaVel.Common.ChangeEvents;
using SeltaVel.Common.ChangeEvents.Listeners;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Effects.Regulation;
using SeltaVel.Effects.Regulation.Particles;
using SeltaVel.PlayerProfiles;
using SeltaVel.Profiling;
using UnityEngine;
using SeltaVel.Core.ChangeControl;

public class ExhaustNodeSet : HeadlessSetManager<ExhaustNode, ExhaustFeeler, ExhaustConnectedTypeInfo>
{
    /// <summary>
    /// Counts fixed updates since the first request in the current burst; -1 means no rebuild is
    /// pending.
    /// </summary>
    private int FramesSinceFirstRebuildRequest;

    private static int IdCounter;

    /// <summary>
    /// IdCounter is static, so every instance draws from one sequence, and each call returns a
    /// value one higher than the last.
    /// </summary>
    private static int GetNextId()
    {
        IdCounter = Interlocked.Increment(ref IdCounter);
        return IdCounter;
    }

    public ExhaustNodeSet(MainConstruct C) : base(C)
    {
        ((IChangeEventsRestricted) C.Updates)
            .AddListener(
                new BlockGroupChangeListenerWithDelayAndUpdatePeriod(this, CheckExternalExhausts, -1, 1.25f, 1.25f),
                false);
        C.Scheduler.RegisterForFixedUpdate(RebuildExhausts);
        C.Scheduler.RegisterForFixedUpdate(HandleExhaustParticles);
    }

    protected override void CleanUpFlowDown()
    {
        C.Scheduler.UnregisterForFixedUpdate(RebuildExhausts);
        C.Scheduler.UnregisterForFixedUpdate(HandleExhaustParticles);
    }

    public override ExhaustNode MakeNode(AllConstruct C)
    {
        return new ExhaustNode(C);
    }

    public override ExhaustFeeler MakeFeeler(ExhaustNode node)
    {
        return new ExhaustFeeler(node);
    }

    /// <summary>
    /// Before the base class rechecks nodes, every block gets a groupwide reset, so the respread
    /// starts from cleared state.
    /// </summary>
    protected override void BeforeWeRecheckAllOurNodes()
    {
        Blocks.ForEach(t => t.GroupwideResetBeforeRespread());
    }

    private readonly object RebuildTriggerLock = new object();
    /// <summary>
    /// Starting at 5 means the first rebuild runs after five fixed updates. After a rebuild it is
    /// set to -1, which means idle.
    /// </summary>
    private int FramesUntilRebuild = 5;

    public void MarkForRebuild()
    {
        // Pending precalculation is dropped at request time. RebuildExhausts marks a fresh precalc
        // run once paths have been reprocessed.
        C.NodeSetsRestricted.FuelEngineNodes.CancelPendingPrecalcSteps();
        lock (RebuildTriggerLock)
        {
            // The since-first counter is reset only when no rebuild is pending. Repeated requests
            // within a burst keep it running, which caps the total delay.
            if (FramesUntilRebuild < 0)
            {
                FramesSinceFirstRebuildRequest = 0;
            }

            FramesUntilRebuild = 5;
        }
    }

    public System.Collections.Generic.List<FuelEngineTurboChargerBlock> Turbos = new System.Collections.Generic.List<FuelEngineTurboChargerBlock>();
    public System.Collections.Generic.List<ExhaustComponent> Components = new System.Collections.Generic.List<ExhaustComponent>();

    /// <summary>
    /// Each call advances both counters, and the rebuild proceeds when the countdown reaches 0 or
    /// ten frames have passed since the first request. Example: if a request arrives every frame,
    /// the countdown bounces between 5 and 4 while the counter climbs to 10, which forces the
    /// rebuild on the tenth frame.
    /// </summary>
    public void RebuildExhausts(ITimeStep dt)
    {
        lock (RebuildTriggerLock)
        {
            if (FramesUntilRebuild > 0)
            {
                FramesSinceFirstRebuildRequest++;
                FramesUntilRebuild--;
            }

            // When idle, both values are -1, so nothing is counted and this check returns on every
            // frame.
            if (FramesUntilRebuild != 0 && FramesSinceFirstRebuildRequest < 10)
            {
                return;
            }

            FramesUntilRebuild = -1;
            FramesSinceFirstRebuildRequest = -1;
        }

        var i = P.Active ? AbstractModule<FuelEngineProfiler>.Instance.ExhaustGasPaths.Start() : 0f;

        // Each rebuild pass hands one fresh id to every node's path processing.
        var processingId = GetNextId();
        for (var j = 0; j < NodeCount; j++)
        {
            var node = Nodes[j];
            ExhaustHelper.ProcessExhaustPaths(node.ExhaustsOutputting, processingId);
            node.OrganizeTurbosByDepth();
        }
        C.NodeSetsRestricted.FuelEngineNodes.MarkForPrecalcRun();
        if (P.Active) AbstractModule<FuelEngineProfiler>.Instance.ExhaustGasPaths.Finish(i);
    }

    [ExtraThread("LastPhase from ChangeEventsBase")]
    public ChangeEffect CheckExternalExhausts(ChangeType type)
    {
        var i = P.Active ? AbstractModule<FuelEngineProfiler>.Instance.ExhaustVentingCheck.Start() : 0f;
        // This runs on an extra thread and only re-evaluates each outputting exhaust. Returning
        // Ignored leaves the change unhandled by this set.
        for (var j = 0; j < Nodes.Count; j++)
        {
            //we don't check for null because all nodes are 'alive'
            var node = Nodes[j];

            for (var k = 0; k < node.ExhaustsOutputting.Count; k++)
            {
                node.ExhaustsOutputting[k].CheckIfExternal();
            }
        }

        if (P.Active) AbstractModule<FuelEngineProfiler>.Instance.ExhaustVentingCheck.Finish(i);
        return ChangeEffect.Ignored;
    }

    private void HandleExhaustParticles(ITimeStep dt)
    {
        // Scales the build-up per frame by timestep and by the profile's particle factor.
        var buildUpFactor = FuelConstants.ExhaustParticleFactor * dt.DeltaTime *
                  ProfileManager.Instance.GetModule<MPerformance>().ParticleFactor;
        for (var i = 0; i < Nodes.Count; i++)
        {
            var node = Nodes[i];
            if (node == null)
            {
                //One situation where this is false is when there is a tiny gap in nodes being registered
                //in the construct.
                continue;
            }

            for (var j = 0; j < node.ExhaustsOutputting.Count; j++)
            {
                var exhaust = node.ExhaustsOutputting[j];
                if (!(exhaust == null) && exhaust.IsAlive)
                {
                    // Gas accumulates until it passes 1, and each frame emits at most one particle
                    // and keeps the remainder. Example: an increment of 0.6 gives 0.6, then 1.2
                    // (emit, leaving 0.2), then 0.8, then 1.4 (emit).
                    exhaust.BuildUp += exhaust.GasAmount * buildUpFactor;
                    if (exhaust.BuildUp > 1f)
                    {
                        var exitDirection = exhaust.GetExitLocalDirection();
                        // Each nonzero component is moved 0.5 toward zero, while zero components
                        // stay zero. For example, an exit direction of (0,0,1) gives a spawn
                        // offset of (0,0,0.5), which is applied in the exhaust's local rotation.
                        var spawnOffset = exitDirection;
                        if (spawnOffset.x > 0f)
                        {
                            spawnOffset.x -= 0.5f;
                        }
                        else if (spawnOffset.x < 0f)
                        {
                            spawnOffset.x += 0.5f;
                        }

                        if (spawnOffset.y > 0f)
                        {
                            spawnOffset.y -= 0.5f;
                        }
                        else if (spawnOffset.y < 0f)
                        {
                            spawnOffset.y += 0.5f;
                        }

                        if (spawnOffset.z > 0f)
                        {
                            spawnOffset.z -= 0.5f;
                        }
                        else if (spawnOffset.z < 0f)
                        {
                            spawnOffset.z += 0.5f;
                        }

                        var spawnPosition = exhaust.GetConstructableOrSubConstructable()
                            .SafeLocalToGlobal(exhaust.LocalPosition + exhaust.LocalRotation * spawnOffset);
                        var globalDir = exhaust.LocalDirectionToGlobalDirection(exitDirection);
                        exhaust.BuildUp -= 1f;
                        var particleSystemWrapper = ReusableParticleSystems.Instance.Get("fuel engine");
                        particleSystemWrapper.Transform.position = spawnPosition;
                        particleSystemWrapper.Transform.forward = globalDir;
                        particleSystemWrapper.Emit(1);
                    }
                }
            }
        }
    }
}

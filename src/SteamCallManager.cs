/*
 * Runs one fixed-update step of a construct's steam simulation. The constructor caches the
 * construct's boiler, pipe, turbine and valve node sets and its crank gearbox, transmission and
 * motor stores; RunFixedUpdate then walks them in a fixed order: network remapping, stats
 * rollover, valve pressure checks, crank lines, turbines, jets, steam distribution and finally
 * boilers. CurrentFrame is read once per step from the game timer and shared by the passes that
 * skip work already done this frame. When profiling is active, each pass records its own profiler
 * sample inside an outer total sample.
 */
using SeltaVel.Core.Timing;
using SeltaVel.Profiling;
using UnityEngine;

public class SteamCallManager {
    
    private readonly SteamBoilerNodeSet _boilerNodeSet;
    private readonly SteamPipeNodeSet _pipeNodeSet;
    private readonly SteamTurbineNodeSet _turbineNodeSet;
    private readonly SteamValveNodeSet _valveNodeSet;

    private readonly BlockStore<SteamCrankGearbox> _gearboxes;
    private readonly BlockStore<SteamCrankTransmission> _transmissions;
    private readonly BlockStore<SteamCrankMotor> _motors;

    /// <summary>
    /// Frame counter captured at the start of each step; UpdateStats and DistributeSteam compare
    /// per-node frame stamps against it so that work reached twice in one step is done once.
    /// </summary>
    private ulong CurrentFrame;
    /// <summary>
    /// Public so a remap can be requested through RequestSteamNetworkMapping; RunMapping polls its
    /// countdown once per step.
    /// </summary>
    public SteamNetworkMapper NetworkMapper { get; }

    public SteamCallManager(IMainConstructBlock construct) {
        _boilerNodeSet = construct.NodeSetsRestricted.BoilerNodes;
        _pipeNodeSet = construct.NodeSetsRestricted.SteamPipeNodes;
        _turbineNodeSet = construct.NodeSetsRestricted.SteamTurbineNodes;
        _valveNodeSet = construct.NodeSetsRestricted.SteamValveNodes;
        _gearboxes = construct.iBlockTypeStorage.SteamCrankGearboxStore;
        _transmissions = construct.iBlockTypeStorage.SteamCrankTransmissionGearStore;
        _motors = construct.iBlockTypeStorage.SteamCrankMotorStore;
        NetworkMapper = new SteamNetworkMapper();
    }

    public void RunFixedUpdate(ITimeStep dt) {
        var profStart = P.Active ? AbstractModule<SteamEngineProfiler>.Instance.SteamTotal.Start() : 0f;
        var deltaTime = (dt as ITimer).DeltaTime;

        CurrentFrame = GameTimer.Instance.FrameCounter;

        RunMapping();
        UpdateStats();
        CheckValves();
        // Consumers (cranks, turbines, jets) run before DistributeSteam moves steam through pipes,
        // and boilers run after it, so reordering these calls changes which step's steam each pass
        // sees.
        RunCranks(deltaTime);
        RunTurbines(deltaTime);
        RunJets(deltaTime);
        DistributeSteam(deltaTime);
        RunBoilers(deltaTime);

        if (P.Active) AbstractModule<SteamEngineProfiler>.Instance.SteamTotal.Finish(profStart);
    }

    private void RunMapping() {
        // Start profiling
        var prof1Start = P.Active ? AbstractModule<SteamEngineProfiler>.Instance.SteamNetworkMap.Start() : 0f;

        // ShouldRunMappingNow also decrements the mapper's countdown, so it must be called exactly
        // once per step for the delay to count frames.
        if (NetworkMapper.ShouldRunMappingNow())
            NetworkMapper.RunMappingNow(_boilerNodeSet, CurrentFrame);

        if (P.Active) AbstractModule<SteamEngineProfiler>.Instance.SteamNetworkMap.Finish(prof1Start);
    }

    private void UpdateStats() {
        // Start profiling
        var profStart = P.Active ? AbstractModule<SteamEngineProfiler>.Instance.SteamStatUpdate.Start() : 0f;

        for (var i = 0; i < _boilerNodeSet.Nodes.Count; i++) {
            var stats = _boilerNodeSet.Nodes[i].GoverningBlock.Stats;
            // Several boilers can share one SteamStats object, so the FrameUpdated stamp limits
            // ProcessLastFrame to once per step per stats object; boilers with null stats are
            // skipped.
            if (stats == null || stats.FrameUpdated == CurrentFrame)
                continue;

            stats.FrameUpdated = CurrentFrame;
            stats.ProcessLastFrame();
        }

        // Finish profiling
        if (P.Active) AbstractModule<SteamEngineProfiler>.Instance.SteamStatUpdate.Finish(profStart);
    }

    private void RunBoilers(float deltaTime) {
        for (var i = 0; i < _boilerNodeSet.Nodes.Count; i++)
            _boilerNodeSet.Nodes[i].RunFixedUpdate(deltaTime);
    }

    private void DistributeSteam(float deltaTime) {
        // Start profiling
        var profStart = P.Active ? AbstractModule<SteamEngineProfiler>.Instance.SteamDistribution.Start() : 0f;

        // Run the flow calculations for all pipes and valves
        for (var i = 0; i < _pipeNodeSet.Nodes.Count; i++) {
            var pipeNode = _pipeNodeSet.Nodes[i];
            // Pipes already reached during another pipe's recursive discovery this step are
            // stamped with CurrentFrame and skipped, so each connected pipe network is solved once
            // per step.
            if (pipeNode.LastFixedUpdateFrame >= CurrentFrame) continue;
            SteamFlowModel.RunForPipeNode(pipeNode, deltaTime, CurrentFrame);
        }
        for (var i = 0; i < _valveNodeSet.Nodes.Count; i++) {
            var valveNode = _valveNodeSet.Nodes[i];
            // Pipe discovery also stamps the valves it passes, so only valves not reached from any
            // pipe run their own flow here.
            if (valveNode.LastFixedUpdateFrame >= CurrentFrame) continue;
            SteamFlowModel.RunForValveNode(valveNode, deltaTime, CurrentFrame);
        }

        // Run the flow calculations for all pistons
        for (var i = 0; i < _gearboxes.Count; i++) {
            var node = _gearboxes[i].Node;
            for (var ip = 0; ip < node.Pistons.Count; ip++) {
                var piston = node.Pistons[ip];
                // Pistons flagged HasStandaloneFlow draw steam directly from their input providers
                // instead of through pipe equalization.
                if (piston.HasStandaloneFlow)
                    SteamFlowModel.RunForPiston(piston);
            }
        }

        // Run the flow calculations for all turbines
        for (var i = 0; i < _turbineNodeSet.Nodes.Count; i++) {
            var turbineNode = _turbineNodeSet.Nodes[i];
            // Either turbine body may be absent, so each side is null-checked on its own.
            if (turbineNode.BackBody != null && turbineNode.BackBody.HasStandaloneFlow)
                SteamFlowModel.RunForTurbine(turbineNode.BackBody);
            if (turbineNode.FrontBody != null && turbineNode.FrontBody.HasStandaloneFlow)
                SteamFlowModel.RunForTurbine(turbineNode.FrontBody);
        }

        // Finish profiling
        if (P.Active) AbstractModule<SteamEngineProfiler>.Instance.SteamDistribution.Finish(profStart);
    }

    private void RunCranks(float deltaTime) {
        // Start profiling
        var profStart = P.Active ? AbstractModule<SteamEngineProfiler>.Instance.SteamCrankLines.Start() : 0f;

        // Run the physics for all cranking lines
        for (var i = 0; i < _transmissions.Count; i++)
            SteamCrankModel.RunForTransmission(_transmissions[i], deltaTime);

        for (var i = 0; i < _gearboxes.Count; i++)
            SteamCrankModel.RunForGearbox(_gearboxes[i], deltaTime);
        
        for (var i = 0; i < _motors.Count; i++)
            SteamCrankModel.RunForMotor(_motors[i], deltaTime);

        // Finish profiling
        if (P.Active) AbstractModule<SteamEngineProfiler>.Instance.SteamCrankLines.Finish(profStart);
    }

    private void RunTurbines(float deltaTime) {
        if (_turbineNodeSet.Nodes.Count == 0)
            return;

        // Start profiling
        var profStart = P.Active ? AbstractModule<SteamEngineProfiler>.Instance.SteamTurbines.Start() : 0f;

        // Energy headroom is read once from the first turbine's main construct and applied to all
        // turbines in the set.
        var energyHeadroom = _turbineNodeSet.Nodes[0].MainConstruct.GetForce().Energy.HeadRoom;
        var totalEnergy = 0f;

        for (var i = 0; i < _turbineNodeSet.Nodes.Count; i++)
            totalEnergy += _turbineNodeSet.Nodes[i].GoverningBlock.UpdateMaxEnergyCreated();

        // Scales every turbine to fit the headroom: with total max energy 2000 per second and
        // deltaTime 0.02, this step can produce 40, so headroom 20 gives 0.5 and headroom 50
        // clamps to 1; zero total energy gives 0 instead of dividing by zero.
        var percentToRun = totalEnergy == 0 ? 0: Mathf.Clamp01(energyHeadroom / (totalEnergy * deltaTime));
        for (var i = 0; i < _turbineNodeSet.Nodes.Count; i++)
            _turbineNodeSet.Nodes[i].GoverningBlock.RunFixedUpdate(deltaTime, percentToRun);

        // Finish profiling
        if (P.Active) AbstractModule<SteamEngineProfiler>.Instance.SteamTurbines.Finish(profStart);
    }

    private void RunJets(float deltaTime) {
        // Start profiling
        var profStart = P.Active ? AbstractModule<SteamEngineProfiler>.Instance.SteamJets.Start() : 0f;

        // Run the physics for all pipe nodes
        for (var i = 0; i < _pipeNodeSet.Nodes.Count; i++) {
            var pipeNode = _pipeNodeSet.Nodes[i];
            // Jets belong to pipe nodes and run every step for every pipe, with no frame-stamp
            // check.
            for (var j = 0; j < pipeNode.Jets.Count; j++)
                pipeNode.Jets[j].RunFixedUpdate(deltaTime);
        }

        // Finish profiling
        if (P.Active) AbstractModule<SteamEngineProfiler>.Instance.SteamJets.Finish(profStart);
    }

    private void CheckValves() {
        // Start profiling
        var profStart = P.Active ? AbstractModule<SteamEngineProfiler>.Instance.SteamValves.Start() : 0f;

        // Valve pressure checks run before DistributeSteam, which reads each valve's IsOpen when
        // deciding whether steam passes.
        for (var i = 0; i < _valveNodeSet.Nodes.Count; i++)
            _valveNodeSet.Nodes[i].CheckPressures();

        // Finish profiling
        if (P.Active) AbstractModule<SteamEngineProfiler>.Instance.SteamValves.Finish(profStart);
    }
}

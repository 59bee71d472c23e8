using System.Collections.Generic;
using SeltaVel.Ai;
using SeltaVel.Effects;
using SeltaVel.Interfaces;
using SeltaVel.Ui.Tips;
using UnityEngine;

/// <summary>
/// Solves flow for one network at a time using shared static scratch state. It is not reentrant and
/// must only be called from a single thread.
/// </summary>
public class SteamFlowModel {
    private static readonly List<ISteamEndPointCollection> _endPointCollections;
    private static float _providerCapacity;
    private static float _providerAmount;
    private static float _providerPressure;
    private static float _consumerCapacity;
    private static float _consumerAmount;
    private static float _targetPressure;
    private static float _afterVentPressure;
    private static float _amountPerVent;
    private static float _minVentPressure;
    private static int _ventCount;

    static SteamFlowModel() {
        _endPointCollections = new List<ISteamEndPointCollection>();
        SteamExhaust.InitParticlesIfNeeded();
    }

    public static void RunForPipeNode(SteamPipeNode node, float deltaTime, ulong currentFrame) {
        // Find all directly connected pipes, valves, and endpoints and assign them to a list
        _endPointCollections.Clear();
        DiscoverAttachedEndpoints(node, currentFrame);

        // Determine ideal pressure to equalize to
        CalculateTargetPressure(currentFrame);

        // Push steam through the network
        if (_providerPressure != _afterVentPressure)
            EqualizePressures();

        RunSteamVents(node.C, deltaTime);
    }

    public static void RunForValveNode(SteamValveNode node, float deltaTime, ulong currentFrame) {
        // Stamped first so that the valve loop does not solve this valve again this frame.
        node.LastFixedUpdateFrame = currentFrame;

        // If closed or orphan, finish
        if (!node.IsOpen || node.FrontCollection == null && node.BackCollection == null)
            return;

        // Find all directly connected pipes and endpoints and assign them to a list
        _endPointCollections.Clear();
        if (node.FrontCollection != null)
            _endPointCollections.Add(node.FrontCollection);
        if (node.BackCollection != null)
            _endPointCollections.Add(node.BackCollection);

        // Determine ideal pressure to equalize to
        CalculateTargetPressure(currentFrame);

        // Push steam through the network
        if (_providerPressure != _afterVentPressure)
            EqualizePressures();

        RunSteamVents(node.C, deltaTime);
    }

    public static void RunForPiston(SteamCrankPiston piston) {
        var inputs = piston.InputConnections;
        if (inputs.Count == 0 || piston.InputStorageModule == null)
            return;

        for (var i = 0; i < inputs.Count; i++) {
            var connection = inputs[i];
            var provider = connection as ISteamProvider;
            if (provider == null)
                continue;

            var pStorage = piston.InputStorageModule;
            // Pressure is scaled so that a full store reads 10. Example: 5+0 steam over 10+10
            // capacity gives 2.5.
            var targetPressure = 10 * (provider.Amount + pStorage.Amount) / (provider.Capacity + pStorage.Capacity);

            // Note that this returns rather than continues, so the remaining inputs are skipped
            // once storage is at pressure.
            if (pStorage.Pressure >= targetPressure)
                return;

            // To prevent flickering of the steam levels, only move 10% of steam after vents in the pipes this tick
            var pressureChange = provider.Pressure - targetPressure;
            // Dividing by 10 converts the pressure difference back to an amount. Example: capacity
            // 10 and a difference of 1 moves 1 steam.
            var changeAmount = provider.Capacity * pressureChange / 10;
            provider.TakeSteam(changeAmount);
            pStorage.AddSteam(changeAmount);
        }
    }

    public static void RunForTurbine(SteamTurbineBody turbineBody) {
        var connection = turbineBody.DirectConnection;

        // DirectConnection is dereferenced without a check, so callers must only pass bodies that
        // have one.
        var targetPressure = 10 * (connection.Amount + turbineBody.Amount) / (connection.Capacity + turbineBody.Capacity);

        if (turbineBody.Pressure >= targetPressure)
            return;

        // To prevent flickering of the steam levels, only move 10% of steam after vents in the pipes this tick
        var pressureChange = connection.Pressure - targetPressure;
        var changeAmount = connection.Capacity * pressureChange / 10;
        connection.TakeSteam(changeAmount);
        turbineBody.AddSteam(changeAmount);
    }

    /// <summary>
    /// Recursively collects this pipe and every pipe reachable through open valves, plus the
    /// non-pipe collections beyond them. The frame stamp both breaks cycles and marks pipes as
    /// solved.
    /// </summary>
    private static void DiscoverAttachedEndpoints(SteamPipeNode node, ulong currentFrame) {
        // Reset load
        node.Pressure = 0;
        node.PressureWithoutValves = 0;
        node.LastFixedUpdateFrame = currentFrame;
        _endPointCollections.Add(node);

        // Find all nodes connected to a valve
        for (var i = 0; i < node.ValveBacks.Count; i++) {
            var valveNode = node.ValveBacks[i];
            valveNode.LastFixedUpdateFrame = currentFrame;

            // Valves that are closed do not search
            if (!valveNode.IsOpen) continue;

            // Check connected 
            var connectedCollection = valveNode.FrontCollection;
            if (connectedCollection is SteamPipeNode connectedPipeNode) {
                if (connectedPipeNode.LastFixedUpdateFrame == currentFrame) continue;

                // Travel down all branches to the bottom
                DiscoverAttachedEndpoints(connectedPipeNode, currentFrame);
            } else if (connectedCollection != null) {
                // Add this collection as an endpoint
                _endPointCollections.Add(connectedCollection);
            }
        }
        for (var i = 0; i < node.ValveFronts.Count; i++) {
            var valveNode = node.ValveFronts[i];
            valveNode.LastFixedUpdateFrame = currentFrame;

            // Valves that are closed do not search
            if (!valveNode.IsOpen) continue;

            // Check connected
            var connectedCollection = valveNode.BackCollection;
            if (connectedCollection is SteamPipeNode connectedPipeNode) {
                if (connectedPipeNode.LastFixedUpdateFrame == currentFrame) continue;

                // Travel down all branches to the bottom
                DiscoverAttachedEndpoints(connectedPipeNode, currentFrame);
            } else if (connectedCollection != null) {
                // Add this collection as an endpoint
                _endPointCollections.Add(connectedCollection);
            }
        }
    }

    private static void EqualizePressures() {
        for (var a = 0; a < _endPointCollections.Count; a++) {
            var collection = _endPointCollections[a];

            // Distribute steam in consumers
            for (var i = 0; i < collection.Consumers.Count; i++) {
                var consumer = collection.Consumers[i];

                // If already vented, ignore
                if (consumer.VentPressure >= _targetPressure)
                    continue;

                // A float.MaxValue capacity marks an infinite sink such as a vent. It receives a
                // fixed share computed from the vent count instead of a pressure-based amount.
                if (consumer.Capacity == float.MaxValue) {
                    // If infinite consumption (vent, etc), equalize amount needed
                    consumer.AddSteam(_amountPerVent);
                    continue;
                }
                
                // If already at pressure, ignore
                if (consumer.Pressure >= _targetPressure) continue;

                // To prevent flickering of the steam levels, only move 10% of steam after vents in the pipes this tick
                var pressureChange = _targetPressure - consumer.Pressure;
                var changeAmount = consumer.Capacity * pressureChange / 10;
                consumer.AddSteam(changeAmount);
            }

            // Distribute steam out of providers
            for (var i = 0; i < collection.Providers.Count; i++) {
                var provider = collection.Providers[i];

                // If already vented, ignore
                if (provider.Pressure <= _afterVentPressure)
                    continue;

                // To prevent flickering of the steam levels, only move 10% of steam after vents in the pipes this tick
                // We need to subtract here because the distribution here is a net subtraction
                var pressureChange = provider.Pressure - _afterVentPressure;
                var changeAmount = provider.Capacity * pressureChange / 10;
                provider.TakeSteam(changeAmount);
            }
        }
    }

    private static void CalculateTargetPressure(ulong currentFrame) {
        CalculateProviderCapacities(currentFrame);
        CalculateConsumerCapacities(currentFrame);

        // If zero capacity exists, do nothing (pipes and valves do not hold steam)
        _targetPressure = _providerPressure;

        // If there are consumers nearby, calculate their pressure requirements
        if (_consumerCapacity > 0) {
            // Pooled pressure if the providers and the consumers below supply pressure shared
            // their steam, on the same 0–10 scale.
            var consumerReqPressure = 10 * (_providerAmount + _consumerAmount) / (_providerCapacity + _consumerCapacity);

            // Flow only occurs if supply pressure is >= consumer pressure requirement (floating point accuracy being what it is...)
            _targetPressure = _providerPressure >= consumerReqPressure - 0.0001f ? consumerReqPressure : 0;
        } else if (_providerPressure == 0) {
            // If nowhere to flow and provider is ourselves, clear pressure (fixes a bug that occurs
            // when dis-assembling a machine, where the disassembled part would still think it had
            // pressure inside it while unreachable).
            for (var i = 0; i < _endPointCollections.Count; i++) {
                if (_endPointCollections[i] is SteamPipeNode pipeNode)
                    pipeNode.Pressure = 0f;
            }
        }

        _afterVentPressure = _targetPressure;
        _amountPerVent = 0f;

        // Each vent lowers the pressure by VentFactor of the target, but never below the lowest
        // vent setting and never above the target. Example: target 8, 2 vents, factor 0.1 gives
        // 6.4, limited by the minimum vent pressure.
        if (_ventCount > 0) {
            // Calculate pressure after vents
            _afterVentPressure = Mathf.Max(_minVentPressure, _targetPressure - _targetPressure * _ventCount * SteamConstants.VentFactor);
            _afterVentPressure = Mathf.Min(_targetPressure, _afterVentPressure);

            // The provider steam removed by dropping from the target to the post-vent pressure,
            // split evenly among the vents. A target of 0 divides by zero here.
            _amountPerVent = Mathf.Max(0, (_providerAmount - _providerAmount * _afterVentPressure / _targetPressure) / _ventCount);
        }
    }

    private static void CalculateProviderCapacities(ulong currentFrame) {
        _providerCapacity = 0;
        _providerAmount = 0;
        _providerPressure = 0;
        var maxPressure = 0f;

        // Calculate total capacity per node, accounting for potential overlaps
        for (var n = 0; n < _endPointCollections.Count; n++) {
            var node = _endPointCollections[n];
            var maxNodePressure = 0f;

            // Find capacity for all providers
            for (var i = 0; i < node.Providers.Count; i++) {
                var provider = node.Providers[i];

                // Do not count a collection twice
                if (provider.LastFlowFrame == currentFrame) continue;

                // Add collection to totals
                provider.LastFlowFrame = currentFrame;
                _providerCapacity += provider.Capacity;
                _providerAmount += provider.Amount;
                // Accumulated weighted by capacity and divided by total capacity below, giving a
                // capacity-weighted mean pressure.
                _providerPressure += provider.Capacity * provider.Pressure;
                maxPressure = Mathf.Max(maxPressure, provider.Pressure);
                maxNodePressure = Mathf.Max(maxNodePressure, provider.Pressure);
            }

            if (node is SteamPipeNode pipeNode) {
                // Set node pressure (for UI and safety readouts) ignoring all valves
                pipeNode.PressureWithoutValves = Mathf.Max(pipeNode.PressureWithoutValves, maxNodePressure);
            }
        }

        // Set all pipes' pressure in this chain to the highest seen
        for (int i = 0; i < _endPointCollections.Count; i++) {
            var node = _endPointCollections[i];
            for (int i2 = 0; i2 < node.Providers.Count; i2++) {
                var pipeNode = node as SteamPipeNode;
                if (pipeNode == null) continue;

                pipeNode.Pressure = Mathf.Max(pipeNode.Pressure, maxPressure);
            }
        }

        if (_providerCapacity > 0) {
            _providerPressure /= _providerCapacity;
        }
    }

    private static void CalculateConsumerCapacities(ulong currentFrame) {
        _consumerCapacity = 0;
        _consumerAmount = 0;
        // 10 is the full-pressure ceiling, so Min reductions start from it.
        _minVentPressure = 10;
        _ventCount = 0;
        float lowestPipePressure = 10;

        // Calculate total capacity per node, accounting for potential overlaps
        for (var n = 0; n < _endPointCollections.Count; n++) {
            var node = _endPointCollections[n];
            var maxPipePressure = 10f;

            // Find capacity for all consumers
            for (var i = 0; i < node.Consumers.Count; i++) {
                var consumer = node.Consumers[i];

                // Do not count a collection twice
                if (consumer.LastFlowFrame == currentFrame) continue;
                consumer.LastFlowFrame = currentFrame;

                // Set the target pressure to flow through
                lowestPipePressure = Mathf.Min(lowestPipePressure, consumer.Pressure);
                maxPipePressure = Mathf.Min(maxPipePressure, consumer.Pressure);

                if (consumer.Capacity == float.MaxValue) {
                    _minVentPressure = Mathf.Min(_minVentPressure, consumer.VentPressure);
                    continue;
                }

                // Only consumers below the provider's mean pressure add capacity, so the providers
                // read _providerPressure before it is used here.
                if (consumer.Pressure >= _providerPressure) continue;

                _consumerCapacity += consumer.Capacity;
                _consumerAmount += consumer.Amount;
            }

            if (node is SteamPipeNode pipeNode) {
                // Set node pressure (for UI and safety readouts) ignoring all valves
                pipeNode.PressureWithoutValves = Mathf.Max(pipeNode.PressureWithoutValves, maxPipePressure);
            }
        }

        // Set all pipes' pressure in this chain to the lowest seen
        for (var n = 0; n < _endPointCollections.Count; n++) {
            var node = _endPointCollections[n];

            if (node is SteamPipeNode pipeNode)
                pipeNode.Pressure = Mathf.Max(pipeNode.Pressure, lowestPipePressure);

            // Count all vents below the pipe's pressure
            for (var i = 0; i < node.Consumers.Count; i++) {
                var consumer = node.Consumers[i];
                // Counts only vents that open at or above the lowest vent setting and below this
                // collection's pressure.
                if (consumer.Capacity == float.MaxValue && consumer.VentPressure >= _minVentPressure && consumer.VentPressure < node.Pressure)
                    _ventCount++;
            }
        }
    }

    private static void RunSteamVents(AllConstruct construct, float deltaTime) {
        for (var c = 0; c < _endPointCollections.Count; c++) {
            var node = _endPointCollections[c];
            for (var i = 0; i < node.Exhausts.Count; i++) {
                var exhaust = node.Exhausts[i];

                // Treat vent as a variable capacity consumer
                exhaust.RunVenting(construct, deltaTime);
            }
        }
    }
}

/*
 * Runs the shared detection pass for every registered AI node as a last-phase pool job and hands
 * the results to each node's target manager. Perform copies the node list under LOCKNODES and
 * rebuilds detection makers at most once per game-time second, then runs them. Below accuracy 1 it
 * updates, shares and reports track filters; at 1 or more it reports every attackable construct
 * exactly. It finishes by calling AITargetManager.Update for each living node and purging old
 * construct detections. Static pools supply makers and track and detection points, and a frame
 * shift moves every pooled point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.ObjectPooling.Concurrency.ReallySimple;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Blocks.Ai.Mainframe;
using SeltaVel.Ftd.Constructs.Modules.Main.Detection;
using SeltaVel.Ftd.Constructs.Modules.Main.Detection.Tracking;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using SeltaVel.Profiling;
using UnityEngine;

public class DetectionThread : IThreadTask
{
  /// <summary>
  /// Shared by all nodes, with capacity 2000; CheckDetectability resets Acquired on each rebuild
  /// and warns past half of PoolSize.
  /// </summary>
  public static ReallySimpleConcurrentPool<DetectionMaker> DetectionMakersPool { get; } = new ReallySimpleConcurrentPool<DetectionMaker>(2000, (Func<DetectionMaker>) (() => new DetectionMaker()));

  /// <summary>
  /// OnFrameHasShifted walks this pool and the detection point pool with GetAll, shifting each
  /// point they report.
  /// </summary>
  public static ReallySimpleConcurrentPool<TrackPoint> TrackPointPool { get; } = new ReallySimpleConcurrentPool<TrackPoint>(10000, (Func<TrackPoint>) (() => new TrackPoint()));

  public static ReallySimpleConcurrentPool<DetectionPoint> DetectionPointPool { get; } = new ReallySimpleConcurrentPool<DetectionPoint>(10000, (Func<DetectionPoint>) (() => new DetectionPoint()));

  /// <summary>
  /// LOCKNODES guards Nodes and frame shifts; LOCKFILTERS guards track filter updates and sharing.
  /// </summary>
  public static object LOCKNODES = new object();
  public static object LOCKFILTERS = new object();
  private readonly GameConfigAttribute _detectionAccuracy;
  private DetectionParametersAndMaths _parametersCached;
  private static DetectionThread _instance = (DetectionThread) null;
  /// <summary>
  /// Set to -1 so the first CreateAutoDetectionParameters call builds, since that call only happens
  /// when accuracy lies strictly between 0 and 1.
  /// </summary>
  private float _parametersCachedWithThisDetectionAccuracy = -1f;
  public List<AiNode> Nodes = new List<AiNode>();
  /// <summary>
  /// Limits maker rebuilds to once per second of game time.
  /// </summary>
  private readonly ITicker _findDetectionTicker = (ITicker) new Ticker_GameTime(1f);
  /// <summary>
  /// Stops Perform from starting while a previous run is still in progress.
  /// </summary>
  private readonly JoinedLatch _latch = new JoinedLatch();

  public virtual bool HasToBeFinishedAtTheEndOfThePhase => false;

  public virtual bool HasToBeFinishedAtTheEndOfTheFrame => false;

  /// <summary>
  /// Created lazily on first use; construction registers the job and the frame-shift handler.
  /// </summary>
  public static DetectionThread Instance => DetectionThread._instance ?? (DetectionThread._instance = new DetectionThread());

  private DetectionThread()
  {
    SeltaVel.Core.Timing.GameEvents.Pool.LastPhase.AddJob<DetectionThread>(this);
    this._detectionAccuracy = ConfigurableConstantsNow.Instance.FinalConstants.GetAttribute<AutomaticDetectionAccuracyAttribute>();
    GameEvents.FrameShifted += new GameEvents.FrameShift(this.OnFrameHasShifted);
  }

  /// <summary>
  /// Runs when the universal frame moves: the difference is applied to every pooled detection and
  /// track point so stored positions stay in the new frame. Holding LOCKNODES serialises it with
  /// node registration and with the node copy in Perform.
  /// </summary>
  private void OnFrameHasShifted(
    UniversalFrame frame,
    UniversalTransform newcoord,
    UniversalTransform oldcoord,
    Vector3d difference)
  {
    lock (DetectionThread.LOCKNODES)
    {
      Vector3 shift = difference.ToSingle();
      foreach (DetectionPoint detectionPoint in DetectionThread.DetectionPointPool.GetAll())
        detectionPoint.CoordinateFrameChanged(shift);
      foreach (TrackPoint trackPoint in DetectionThread.TrackPointPool.GetAll())
        trackPoint.CoordinateFrameChanged(shift);
    }
  }

  /// <summary>
  /// Rebuilds the automatic detection parameters only when the configured accuracy has moved by
  /// more than 0.001; otherwise the cached object is returned. Accuracy places each value between
  /// two endpoints: detection period 5 at 0 to 0.025 at 1, bearing error 10 to 0, and range error
  /// fraction 0.2 to 0.
  /// </summary>
  private DetectionParametersAndMaths CreateAutoDetectionParameters()
  {
    float accuracy = this._detectionAccuracy.Value;
    if (Math.Abs(this._parametersCachedWithThisDetectionAccuracy - accuracy) > 0.001f)
    {
      this._parametersCached = new DetectionParametersAndMaths(999U)
      {
        BasicDetectionPeriod = Interp.TwoPoints(new Vector2(0.0f, 5f), new Vector2(1f, 0.025f), accuracy),
        BasicBearingError = Interp.TwoPoints(new Vector2(0.0f, 10f), new Vector2(1f, 0.0f), accuracy),
        RangeErrorFraction = Interp.TwoPoints(new Vector2(0.0f, 0.2f), new Vector2(1f, 0.0f), accuracy),
        DetectionType = DetectionType.WarReports
      };
      this._parametersCachedWithThisDetectionAccuracy = accuracy;
    }
    return this._parametersCached;
  }

  public void Perform(ITimeStep dt)
  {
    // Skips this step if a previous Perform has not finished; the finally block releases the latch
    // even when a step throws.
    if (!this._latch.NotJoinedThenJoin())
      return;
    try
    {
      List<AiNode> nodes;
      lock (DetectionThread.LOCKNODES)
        nodes = new List<AiNode>((IEnumerable<AiNode>) this.Nodes);
      // Order matters: makers are rebuilt before they detect, and filters are updated before
      // tracks are shared. Target managers update only after every node has reported its
      // detections.
      this.CheckDetectability(nodes, this._detectionAccuracy.Value);
      DetectionThread.MakeDetections(nodes);
      // At accuracy 1 or more the filter path is skipped and exact positions are reported instead.
      if ((double) this._detectionAccuracy.Value < 1.0)
      {
        this.UpdateFilters(nodes);
        this.ShareDetections(nodes);
        this.UpdateOwn(nodes);
      }
      else
        DetectionThread.AddPerfectDetections(nodes);
      // Dead nodes are skipped here and in each stage, so their managers keep their last state.
      foreach (AiNode aiNode in nodes)
      {
        if (aiNode.IsAlive)
          aiNode.targetManager.Update(dt);
      }
      // Old detections are purged on every active construct, not only on those with a node.
      foreach (MainConstruct constructable in StaticConstructablesManager.constructables)
      {
        if (((IRestrictedModuleInterface) constructable.Detections).Active)
          constructable.Detections.PurgeOld();
      }
    }
    finally
    {
      this._latch.Finished();
    }
  }

  /// <summary>
  /// Reports each construct the node may attack with its true centre of mass, velocity and all
  /// aim-point types on every Perform; repeat reports only refresh the existing TargetObject.
  /// </summary>
  private static void AddPerfectDetections(List<AiNode> copyOfNodes)
  {
    using (List<AiNode>.Enumerator enumerator = copyOfNodes.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        AiNode current = enumerator.Current;
        if (current.IsAlive)
        {
          using (List<MainConstruct>.Enumerator constructEnumerator = StaticConstructablesManager.constructables.GetEnumerator())
          {
            while (constructEnumerator.MoveNext())
            {
              MainConstruct construct = constructEnumerator.Current;
              if (GAME_STATE.AttackLogic(current.GetTeam(), construct.GetTeam(), construct.GetTeamProtected(), (bool) current.GoverningBlock.Pack.AttackSalvage))
                current.targetManager.TargetDetected((I_Targetable) construct, construct.CentreOfMass, construct.Velocity, AimPointTypesAllowed.All());
            }
            continue;
          }
        }
      }
    }
  }

  /// <summary>
  /// Each living node runs all its makers with its available processing fraction; a fraction of 0
  /// or less skips that node's detection this step. Profiler timing brackets the work only while
  /// profiling is active.
  /// </summary>
  private static void MakeDetections(List<AiNode> copyOfNodes)
  {
    if (P.Active)
      AbstractModule<DetectionProfiler>.Instance.MakeDetections.Start();
    using (List<AiNode>.Enumerator enumerator = copyOfNodes.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        AiNode current = enumerator.Current;
        if (current.IsAlive)
        {
          float detectionAvailable = current.GetProcessingFractionAvailable();
          if ((double) detectionAvailable > 0.0)
          {
            foreach (DetectionMaker detectionMaker in current.DetectionMakers)
              detectionMaker.Detect(detectionAvailable);
          }
        }
      }
    }
    if (!P.Active)
      return;
    AbstractModule<DetectionProfiler>.Instance.MakeDetections.Finish();
  }

  /// <summary>
  /// Once per game-time second, rebuilds each living node's detections; nodes are rebuilt only
  /// while accuracy is below 1.
  /// </summary>
  private void CheckDetectability(List<AiNode> copyOfNodes, float detectionAccuracy)
  {
    if (!this._findDetectionTicker.CheckAndReset())
      return;
    // Zeroed so the half-pool warning below counts only this rebuild.
    DetectionThread.DetectionMakersPool.Acquired = 0;
    if (P.Active)
      AbstractModule<DetectionProfiler>.Instance.CheckDetectability.Start();
    using (List<AiNode>.Enumerator nodeEnumerator = copyOfNodes.GetEnumerator())
    {
      while (nodeEnumerator.MoveNext())
      {
        AiNode current = nodeEnumerator.Current;
        if (current.IsAlive && (double) detectionAccuracy < 1.0)
        {
          // Both the node's maker list and each component's list are cleared through the pool
          // before the components run PerformDetection again.
          DetectionThread.DetectionMakersPool.ClearOutThisList(current.DetectionMakers);
          for (int index = 0; index < current.DetectionComponents.Count; ++index)
          {
            IDetectionComponent detectionComponent = current.DetectionComponents[index];
            DetectionThread.DetectionMakersPool.ClearOutThisList(detectionComponent.OurDetections);
            detectionComponent.PerformDetection();
          }
          // Accuracy above 0 also adds one automatic maker per attackable construct. Each uses the
          // cached accuracy parameters, detection probability 1 and the governing block's position
          // as origin.
          if ((double) detectionAccuracy > 0.0)
          {
            DetectionParametersAndMaths parametersAndMaths = this.CreateAutoDetectionParameters();
            using (List<MainConstruct>.Enumerator constructEnumerator = StaticConstructablesManager.constructables.GetEnumerator())
            {
              while (constructEnumerator.MoveNext())
              {
                MainConstruct construct = constructEnumerator.Current;
                if (GAME_STATE.AttackLogic(current.GetTeam(), construct.GetTeam(), construct.GetTeamProtected(), (bool) current.GoverningBlock.Pack.AttackSalvage))
                {
                  DetectionMaker detectionMaker = DetectionThread.DetectionMakersPool.Acquire();
                  // A maker fresh from the pool is expected to be free; one still in use is logged
                  // but set up anyway.
                  if (detectionMaker.InUse)
                    AdvLogger.LogError("Maker should not really be in use");
                  detectionMaker.Setup(current.MainConstruct, parametersAndMaths, construct, new Pdet(1f), current.GoverningBlock.GameWorldPosition, 0.0f);
                  current.DetectionMakers.Add(detectionMaker);
                }
              }
            }
          }
          // Trackers are reassigned after the maker lists are rebuilt, against this node's target
          // manager.
          current.GoverningBlock.TrackerManagement.AssignTrackers(current.targetManager);
        }
      }
    }
    if (DetectionThread.DetectionMakersPool.Acquired > DetectionThread.DetectionMakersPool.PoolSize / 2)
      AdvLogger.LogWarning("More than half of the detection makers are being used");
    if (!P.Active)
      return;
    AbstractModule<DetectionProfiler>.Instance.CheckDetectability.Finish();
  }

  /// <summary>
  /// A second add of the same node is logged and ignored.
  /// </summary>
  public void AddMainframe(AiNode node)
  {
    lock (DetectionThread.LOCKNODES)
    {
      if (!this.Nodes.Contains(node))
        this.Nodes.Add(node);
      else
        AdvLogger.LogWarning("Why was node added twice?");
    }
  }

  /// <summary>
  /// Removing an unregistered node only logs a warning.
  /// </summary>
  public void RemoveMainframe(AiNode node)
  {
    lock (DetectionThread.LOCKNODES)
    {
      if (this.Nodes.Contains(node))
        this.Nodes.Remove(node);
      else
        AdvLogger.LogWarning("Why is there not a node here?");
    }
  }

  /// <summary>
  /// Each living node's track filters take in its construct's detections, relative to that
  /// construct's centre of mass.
  /// </summary>
  private void UpdateFilters(List<AiNode> copyOfNodes)
  {
    if (P.Active)
      AbstractModule<DetectionProfiler>.Instance.UpdatingFilters.Start();
    lock (DetectionThread.LOCKFILTERS)
    {
      foreach (AiNode copyOfNode in copyOfNodes)
      {
        if (copyOfNode.IsAlive)
          copyOfNode.GoverningBlock.TrackCollection.UpdateFilters(copyOfNode.MainConstruct.CentreOfMass, copyOfNode.MainConstruct.DetectionsRestricted);
      }
    }
    if (!P.Active)
      return;
    AbstractModule<DetectionProfiler>.Instance.UpdatingFilters.Finish();
  }

  /// <summary>
  /// Handles each sender with a positive sharing range. Every living node on the same team, on a
  /// different construct, not ECM jammed and closer than that range gets the sender's tracks
  /// measured in the last 10 seconds; UpdatePositionIfBetter decides whether the receiver keeps
  /// each point. Each receiver in range also adds a wireless signature at that distance to the
  /// sender. E.g. range 1000 with receivers at 400 and 1500 shares only with the first.
  /// </summary>
  private void ShareDetections(List<AiNode> copyOfNodes)
  {
    if (P.Active)
      AbstractModule<DetectionProfiler>.Instance.SettingAndSharingTracks.Start();
    lock (DetectionThread.LOCKFILTERS)
    {
      foreach (AiNode sender in copyOfNodes)
      {
        // Reset for every node on each pass, including nodes that share nothing.
        sender.CurrentSharingRange = 0.0f;
        if ((double) sender.DetectionSharingMaximumRange > 0.0)
        {
          ICollection<Track> senderTracks = sender.GoverningBlock.TrackCollection.ConstructDictionary.Values;
          foreach (AiNode receiver in copyOfNodes)
          {
            if (sender.IsAlive && receiver.IsAlive && sender.MainConstruct != receiver.MainConstruct && !receiver.MainConstruct.ECMJammed && sender.GetTeam() == receiver.GetTeam())
            {
              float distance = Vector3.Distance(sender.GoverningBlock.GameWorldPosition, receiver.GoverningBlock.GameWorldPosition);
              if ((double) distance < (double) sender.DetectionSharingMaximumRange)
              {
                sender.MainConstruct.PassiveSignatureRestricted.AddWirelessSignature(distance);
                foreach (Track track in (IEnumerable<Track>) senderTracks)
                {
                  if ((double) track.TimeSinceLatestMeasurementOnTarget < 10.0)
                  {
                    Track receiverTrack = receiver.GoverningBlock.TrackCollection.GetTrack(track.Construct);
                    receiverTrack.UpdatePositionIfBetter(track.CurrentTrackPointPoint);
                  }
                }
              }
            }
          }
        }
      }
    }
    if (!P.Active)
      return;
    AbstractModule<DetectionProfiler>.Instance.SettingAndSharingTracks.Finish();
  }

  /// <summary>
  /// Updates filter velocities after sharing, so shared points feed the estimate. It then reports
  /// to the target manager every track measured within 10 seconds, by this node or by another
  /// mainframe. An older track stops being reported, after which the target manager's 4-second cull
  /// applies.
  /// </summary>
  private void UpdateOwn(List<AiNode> copyOfNodes)
  {
    if (P.Active)
      AbstractModule<DetectionProfiler>.Instance.DetectionVelocityEstimate.Start();
    lock (DetectionThread.LOCKFILTERS)
    {
      foreach (AiNode copyOfNode in copyOfNodes)
      {
        if (copyOfNode.IsAlive)
          copyOfNode.GoverningBlock.TrackCollection.UpdateFilterVelocities(copyOfNode.MainConstruct.DetectionsRestricted);
      }
    }
    if (P.Active)
      AbstractModule<DetectionProfiler>.Instance.DetectionVelocityEstimate.Finish();
    if (P.Active)
      AbstractModule<DetectionProfiler>.Instance.SettingAndSharingTracks.Start();
    using (List<AiNode>.Enumerator enumerator = copyOfNodes.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        AiNode current = enumerator.Current;
        if (current.IsAlive)
        {
          foreach (Track track in (IEnumerable<Track>) current.GoverningBlock.TrackCollection.ConstructDictionary.Values)
          {
            if ((double) track.TimeSinceLatestMeasurementOnTarget < 10.0 || (double) track.TimeSinceLatestMeasurementOnTargetFromAnotherMainframe < 10.0)
              current.targetManager.TargetDetected((I_Targetable) (track.Construct as MainConstruct), track.CurrentTrackPointPoint.Position, track.CurrentTrackPointPoint.Velocity, track.AimPointTypesAllowed);
          }
        }
      }
    }
    if (!P.Active)
      return;
    AbstractModule<DetectionProfiler>.Instance.SettingAndSharingTracks.Finish();
  }
}

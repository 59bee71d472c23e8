/*
 * Holds the trackers registered for a mainframe and shares them out among the target manager's
 * targets. AiNode empties the list before each connection scan, and the list is refilled through
 * AddTracker. AssignTrackers then clears every tracker's target and runs up to ten passes over the
 * live trackers and the valid targets. A grid of tried target and tracker pairs lasts across
 * passes, so no pair is offered twice. The mode decides whether each tracker is matched to a focus
 * the target still lacks or taken freely until the target has both.
 */
#region

using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ftd.BasicResources.Resources.Distribution;

#endregion

public class AiMainframeTrackerManagement : PrototypeSystem
{
    [LocalVariableScraped(3u, "###AI_AiMainframeTrackerManagement.Attribute_Mode", "Tracker assignment mode", "")]
    public Var<TrackerAssignmentMode> Mode { get; set; } = new Var<TrackerAssignmentMode>(TrackerAssignmentMode.TwoPerTarget);

    private List<AiTrackerComponent> _trackers = new List<AiTrackerComponent>();

    public AiMainframeTrackerManagement(uint id) : base(id)
    {
    }

    public void ClearTrackers()
    {
        _trackers.Clear();
    }

    public void AddTracker(AiTrackerComponent newTracker)
    {
        _trackers.Add(newTracker);
    }

    public int TrackerCount => _trackers.Count;

    public override void CleanUp()
    {
        _trackers.Clear();
        _trackers.TrimExcess();
        // The list is null after CleanUp, so no other member may be used afterwards.
        _trackers = null;
    }

    public void AssignTrackers(IAiTargetManager targetManager)
    {
        // Every tracker, alive or not, loses its target before reassignment.
        _trackers.ForEach(t => t.ClearTarget());
        var trackersCopy = _trackers.Where(t => t.IsAlive).ToList();
        // Null or invalid targets are dropped and the manager's order is kept, so earlier targets
        // get first pick of the free trackers in each pass.
        var targetsCopy = targetManager.GetPrioritisedTargetList()
            .Where(t => t != null && !t.IsNull() && t.IsAimPointValid()).ToList();
        if (targetsCopy.Count <= 0 || trackersCopy.Count <= 0)
            return;

        // Cell [target, tracker] turns true once that pair has been offered, whether or not the
        // tracker accepted it.
        var targets0Trackers1 = new bool[targetsCopy.Count, trackersCopy.Count];
        // At most ten passes; a pass that reports done ends the loop early.
        for (var i = 0; i < 10; i++)
        {
            var done = AssignEachTargetATracker(targetsCopy, trackersCopy, targets0Trackers1, Mode);
            if (done)
                break;
        }
    }

    private static bool AssignEachTargetATracker(List<TargetObject> targets, List<AiTrackerComponent> trackers,
        bool[,] targets0Trackers1, TrackerAssignmentMode mode)
    {
        var tLength = targets.Count;
        var trLength = trackers.Count;
        for (var x = 0; x < tLength; x++)
        {
            var t = targets[x];
            var hasBearing = false;
            var hasRange = false;
            for (var y = 0; y < trLength; y++)
            {
                var aiTrackerComponent = trackers[y];
                // A tracker is offered when it is free, the pair is untried, and either the mode
                // is TwoPerTarget or the tracker's focus is one this target lacks in this pass.
                if (!aiTrackerComponent.HasTarget() &&
                    (mode == TrackerAssignmentMode.TwoPerTarget ||
                     aiTrackerComponent.Focus == TrackerFocus.Bearing && !hasBearing ||
                     aiTrackerComponent.Focus == TrackerFocus.Range && !hasRange) &&
                    !targets0Trackers1[x, y])
                {
                    // The pair is marked before CanYouTrackThis, so a refusal is not retried on
                    // later passes.
                    targets0Trackers1[x, y] = true;
                    if (aiTrackerComponent.CanYouTrackThis(t))
                    {
                        aiTrackerComponent.TrackThis(t);
                        // Any focus other than Bearing counts as range here.
                        if (aiTrackerComponent.Focus == TrackerFocus.Bearing)
                            hasBearing = true;
                        else
                            hasRange = true;
                    }
                }

                // In TwoPerTarget mode, scanning for this target stops once it holds both a
                // bearing and a range tracker.
                if (mode == TrackerAssignmentMode.TwoPerTarget && hasBearing && hasRange)
                    break;
            }
        }

        // PrimaryTarget mode always finishes after one pass.
        if (mode == TrackerAssignmentMode.PrimaryTarget)
            return true;
        // A pass is done unless a free tracker still has an untried target. For example, one
        // target and trackers bearing, range, bearing: pass 1 assigns the first two and breaks,
        // leaving pair 0,2 untried, so it returns false. Pass 2 offers tracker 2 the same target,
        // and afterwards no free tracker has an untried pair.
        for (var y = 0; y < trLength; y++)
            if (!trackers[y].HasTarget())
                for (var x = 0; x < tLength; x++)
                    if (!targets0Trackers1[x, y])
                        return false;
        return true;
    }
}

/*
 * Keeps one AI node's set of detected targets, scores them, picks a primary target and keeps an
 * aim point on each. TargetDetected adds or refreshes an entry keyed by the targetable.
 * DetectionThread calls Update once per detection pass. Update culls stale or no-longer-hostile
 * entries and rescores the rest, by enumeration order when prioritisation is off and otherwise
 * through PrioritisationParameters. It then re-picks aim points that are invalid or too old and
 * re-sorts the ranked list by descending score. GetPrimaryTarget and GetPrioritisedTargetList
 * return the results of the last Update.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Ai.Interfaces;
using SeltaVel.Ai.Targetting;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Constructs.Modules.Main.Events;
using UnityEngine;
using SeltaVel.Ftd.BasicResources.Resources.Distribution;

public class AITargetManager : IAiTargetManager, IAiTargetGetter
{
  /// <summary>
  /// Owning node; it supplies the team, construct, prioritisation mode and aim-point card. ClearUp
  /// sets it to null, after which methods that read it must not be called.
  /// </summary>
  private AiNode _node;
  /// <summary>
  /// Chosen during Update; null when the last Update found no targets, or after ClearUp.
  /// </summary>
  private TargetObject _primaryTarget;
  /// <summary>
  /// One entry per targetable, with concurrency level 4 and initial capacity 128; TargetDetected
  /// writes to it and Update culls it.
  /// </summary>
  private readonly ConcurrentDictionary<I_Targetable, TargetObject> _dictionaryOfTargetsAndScores = new ConcurrentDictionary<I_Targetable, TargetObject>(4, 128);
  /// <summary>
  /// Holds the same objects as the dictionary; it is re-created only when membership changes and
  /// re-sorted on every Update.
  /// </summary>
  private List<TargetObject> _rankedTargetList = new List<TargetObject>();
  /// <summary>
  /// Starts true so the first Update builds the list; set again on each add or removal.
  /// </summary>
  private bool _rankedListNeedsToBeCreatedAgain = true;
  private PrioritisationParameters _prioritisationParameters = new PrioritisationParameters(9U);

  public AITargetManager(AiNode ourNode) => this._node = ourNode;

  public TargetObject GetPrimaryTarget() => this._primaryTarget;

  /// <summary>
  /// Releases every tracked target, then drops the node and parameters, so the manager cannot be
  /// updated afterwards.
  /// </summary>
  public void ClearUp()
  {
    foreach (TargetObject targetObject in this._dictionaryOfTargetsAndScores.Values)
      targetObject.ClearUp();
    this._dictionaryOfTargetsAndScores.Clear();
    this._primaryTarget = (TargetObject) null;
    this._prioritisationParameters = (PrioritisationParameters) null;
    this._node = (AiNode) null;
  }

  public bool TargetExists => this._primaryTarget != null;

  public void SetPrioritisationParameters(PrioritisationParameters parameters) => this._prioritisationParameters = parameters;

  public void TargetDetected(
    I_Targetable C,
    Vector3 position,
    Vector3 velocity,
    AimPointTypesAllowed aimPointTypes)
  {
    // NaN readings are logged and dropped so they never reach an entry or the scoring.
    if (Vectors.HasNan(position) || Vectors.HasNan(velocity))
    {
      AdvLogger.LogError(string.Format("NaN in position/velocity in {0} | (position = {1}) (velocity = {2}). Returning.", "TargetDetected", position, velocity));
    }
    else
    {
      TargetObject targetObject;
      // Known target: its data is refreshed and membership is unchanged, so no rebuild is flagged.
      if (this._dictionaryOfTargetsAndScores.TryGetValue(C, out targetObject))
      {
        targetObject.Update(C.GetTeam(), position, velocity, aimPointTypes);
      }
      else
      {
        // New target: only here is a rebuild flagged and TargetSpotted raised, so repeated
        // detections of a known target raise no event.
        this._dictionaryOfTargetsAndScores.TryAdd(C, new TargetObject(C, position, velocity));
        this._rankedListNeedsToBeCreatedAgain = true;
        ((IEventsRestricted) this._node.MainConstruct.Events).TargetSpotted.Happened();
      }
    }
  }

  public List<TargetObject> GetPrioritisedTargetList() => this._rankedTargetList;

  public void Update(ITimeStep dt)
  {
    // Values is a snapshot, so it is read again after culling; scoring the first snapshot would
    // rescore removed targets.
    ICollection<TargetObject> values = this._dictionaryOfTargetsAndScores.Values;
    this.CullOldTargets(values);
    values = this._dictionaryOfTargetsAndScores.Values;
    if (this._node.TargetPrioritisationType == enumTargetPrioritisation.off)
      this.UnrankedTargetSelection(values);
    else
      this.FullRankedTargetSelection(values);
    // Aim points are refreshed for every remaining target, not just the primary. This happens when
    // the current one is invalid, or when an aim-point card exists and more seconds than its
    // MaxTimeBeforeReTargeting have passed since the last SetAimPoint. Without a card only invalid
    // aim points are replaced, and no water preference applies.
    foreach (TargetObject TO in (IEnumerable<TargetObject>) values)
    {
      if (!TO.IsAimPointValid() || this._node.m_AimPointCard != null && TO.TimeOfLastReTargeting.Since > (float) this._node.m_AimPointCard.Data.MaxTimeBeforeReTargeting)
      {
        bool preferAboveWater = this._node.m_AimPointCard?.Data.AboveWater.Us ?? false;
        bool preferBelowWater = this._node.m_AimPointCard?.Data.BelowWater.Us ?? false;
        this.ChangeAimpoint(TO, this._node.AimpointSelectionType, preferAboveWater, preferBelowWater);
      }
    }
    if (this._rankedListNeedsToBeCreatedAgain)
    {
      this._rankedListNeedsToBeCreatedAgain = false;
      this._rankedTargetList = this._dictionaryOfTargetsAndScores.Values.ToList<TargetObject>();
    }
    // Re-sorted each pass because scores change even when membership does not; negating CompareTo
    // gives descending order, e.g. scores 3, 1E6, 100 sort to 1E6, 100, 3.
    this._rankedTargetList.Sort((Comparison<TargetObject>) ((a, b) => -a.Score.CompareTo(b.Score)));
  }

  public TargetPositionInfo GetTargetPositionInfoForEngagementTarget(
    bool isUsingVelocityInsteadOfForward = false)
  {
    return this.GetTargetPositionInfoForTarget(this._primaryTarget, isUsingVelocityInsteadOfForward);
  }

  public TargetPositionInfo GetTargetPositionInfoForTarget(
    TargetObject obj,
    bool isUsingVelocityInsteadOfForward = false)
  {
    // With no target the caller gets the default struct instead of a lookup on a null object.
    if (obj == null)
      return default (TargetPositionInfo);
    // Uses the target's detected centre and velocity, not its aim point.
    TargetPositionInfo positionInfoForThisPoint = this._node.MainConstruct.GetTargetPositionInfoForThisPoint(obj.GetTargetCom(), obj.GetTargetVelocity(), isUsingVelocityInsteadOfForward);
    return positionInfoForThisPoint;
  }

  /// <summary>
  /// Used when prioritisation is off. Score is the enumeration order (0, 1, 2...) and the first
  /// entry is primary unless the player picked one. A player choice gets 1E6 and becomes primary;
  /// with several, the last enumerated wins. An empty set leaves the primary null.
  /// </summary>
  private void UnrankedTargetSelection(ICollection<TargetObject> values)
  {
    this._primaryTarget = values.FirstOrDefault<TargetObject>();
    int enumerationIndex = 0;
    foreach (TargetObject targetObject in (IEnumerable<TargetObject>) values)
    {
      targetObject.Score = (float) enumerationIndex++;
      if (targetObject.PlayerChoice)
      {
        targetObject.Score = 1E+06f;
        this._primaryTarget = targetObject;
      }
    }
  }

  /// <summary>
  /// Constructables are scored by the prioritisation parameters relative to our position; other
  /// targetable types get a flat 100. A player choice adds 1E6 so it outranks normal scores. The
  /// first strictly highest score above -10000 becomes primary, e.g. scores 100, 100+1E6, 250
  /// choose the second. If none beats -10000, the first enumerated entry stays primary. IsNull
  /// entries are skipped and keep their old score.
  /// </summary>
  private void FullRankedTargetSelection(ICollection<TargetObject> values)
  {
    this._primaryTarget = values.FirstOrDefault<TargetObject>();
    float bestScore = -10000f;
    foreach (TargetObject targetObject in (IEnumerable<TargetObject>) values)
    {
      if (!targetObject.IsNull())
      {
        float score;
        if (targetObject.C.GetTargetableType() == enumTargetableType.Constructable )
        {
          score = this._prioritisationParameters.ScoreThis(targetObject, this._node.GetOurConstructablePosition());
        }
        else
        {
          score = 100f;
        }
        
        if (targetObject.PlayerChoice)
          score += 1E+06f;
        targetObject.Score = score;
        if ((double) score > (double) bestScore)
        {
          bestScore = score;
          this._primaryTarget = targetObject;
        }
      }
    }
  }

  /// <summary>
  /// Removes a target if it is gone, has gone more than 4 seconds without detection, or the attack
  /// rules (with the salvage setting) no longer allow attacking it. Iterating the snapshot lets
  /// entries be removed mid-loop. Setting Wiped makes IsNull true for anything still holding the
  /// object, such as the ranked list until it is rebuilt.
  /// </summary>
  private void CullOldTargets(ICollection<TargetObject> values)
  {
    ObjectId team = this._node.GetTeam();
    foreach (TargetObject targetObject in (IEnumerable<TargetObject>) values)
    {
      if (targetObject.IsNull() || (double) targetObject.GetTimeSinceLastDetected() > 4.0 || !GAME_STATE.AttackLogic(team, targetObject.GetTeam(), targetObject.GetTeamProtected(), (bool) this._node.GoverningBlock.Pack.AttackSalvage))
      {
        TargetObject removedTarget;
        this._dictionaryOfTargetsAndScores.TryRemove(targetObject.C, out removedTarget);
        this._rankedListNeedsToBeCreatedAgain = true;
        targetObject.Wiped = true;
        if (targetObject.IsNull())
          ((IEventsRestricted) this._node.MainConstruct.Events).TargetDead.Happened();
      }
    }
  }

  public TargetPositionInfo GetPrimaryTargetObjectForSteering() => this.GetTargetPositionInfoForEngagementTarget();

  /// <summary>
  /// Picks a new aim point. Non-constructables take a random child position. For constructables,
  /// hot mode with IR allowed tries a random hot block, and falls through to the default if none is
  /// found. Cluster mode with clustering allowed draws five candidates and keeps one from the
  /// closest pair. Every other case takes GetAimpoint with up to 20 draws.
  /// </summary>
  private void ChangeAimpoint(
    TargetObject TO,
    enumAimpointSelection type,
    bool preferAboveWater = false,
    bool preferBelowWater = false)
  {
    if (TO.C.GetTargetableType() != enumTargetableType.Constructable)
    {
      TO.SetAimPoint(TO.C.GetRandomChildPositionGetter());
    }
    else
    {
      if (type == enumAimpointSelection.hot && TO.AimPointTypesAllowed.IR)
      {
        Block randomHotTarget = (TO.C as MainConstruct).HotObjectsRestricted.GetRandomHotTarget();
        if (randomHotTarget != null)
        {
          TO.SetAimPoint(new PositionReturnBlock(randomHotTarget));
          return;
        }
      }
      else if (type == enumAimpointSelection.cluster && TO.AimPointTypesAllowed.Cluster)
      {
        // Each of the five candidates gets at most 4 draws, so a cluster pick makes up to 20
        // random draws, the same as the default path.
        int maxInterations = 4;
        IPositionReturn[] candidates = GetCandidates(TO, preferAboveWater, preferBelowWater, maxInterations);
        var (closestPairA, closestPairB) = GetClosestPoints(candidates);
        SetAimpoint(TO, closestPairA, closestPairB);
        return;
      }
      TO.SetAimPoint(AITargetManager.GetAimpoint(TO, 20, preferAboveWater, preferBelowWater));
    }

    IPositionReturn[] GetCandidates(TargetObject TO, bool preferAboveWater, bool preferBelowWater, int maxInterations)
    {
      IPositionReturn[] candidates = new IPositionReturn[5];
      for (int i = 0; i < 5; i++)
      {
        candidates[i] = GetAimpoint(TO, maxInterations, preferAboveWater, preferBelowWater);
      }

      return candidates;
    }

    (IPositionReturn, IPositionReturn) GetClosestPoints(IPositionReturn[] points)
    {
      // Checks all 10 pairs of the five candidates (i from 0 to 3, j above i); the strict
      // comparison keeps the first pair found at the minimum distance.
      float minDistanceSq = float.PositiveInfinity;
      IPositionReturn closestPairA = null;
      IPositionReturn closestPairB = null;
      for (int i = 0; i < 4; i++)
      {
        for (int j = i + 1; j < 5; j++)
        {
          float distanceSq = (points[i].Position - points[j].Position).sqrMagnitude;
          if (distanceSq < minDistanceSq)
          {
            minDistanceSq = distanceSq;
            closestPairA = points[i];
            closestPairB = points[j];
          }
        }
      }

      return (closestPairA, closestPairB);
    }

    // Of the closest pair, the one nearer the centre of mass wins; equal distances pick B.
    void SetAimpoint(TargetObject TO, IPositionReturn closestPairA, IPositionReturn closestPairB)
    {
      Vector3 centerOfMass = TO.GetTargetCom();
      float distanceSqToA = (centerOfMass - closestPairA.Position).sqrMagnitude;
      float distanceSqToB = (centerOfMass - closestPairB.Position).sqrMagnitude;
      if (distanceSqToB > distanceSqToA)
        TO.SetAimPoint(closestPairA);
      else
        TO.SetAimPoint(closestPairB);
    }
  }

  /// <summary>
  /// Draws random child positions up to maxIterations times, and with no water preference returns
  /// the first draw. With a preference, the first draw on the wanted side of y = 0 returns at once;
  /// otherwise the highest draw (above) or lowest draw (below) is kept. E.g. preferring above with
  /// 3 iterations, draws at y -5, -2, -8 return the -2 point. Zero iterations return null.
  /// </summary>
  private static IPositionReturn GetAimpoint(
    TargetObject TO,
    int maxIterations,
    bool preferAboveWater,
    bool preferBelowWater)
  {
    // Starting at the extreme opposite the preference makes the first finite draw always become
    // the best so far.
    float bestHeight = preferBelowWater ? float.MaxValue : float.MinValue;
    IPositionReturn aimpoint = (IPositionReturn) null;
    int iteration = 0;
    while (iteration < maxIterations)
    {
      IPositionReturn childPositionGetter = TO.C.GetRandomChildPositionGetter();
      if (!(preferBelowWater || preferAboveWater) || preferBelowWater && (double) childPositionGetter.Position.y <= 0.0 || preferAboveWater && (double) childPositionGetter.Position.y >= 0.0)
        return childPositionGetter;
      float y = childPositionGetter.Position.y;
      if (preferAboveWater && (double) y > (double) bestHeight || preferBelowWater && (double) y < (double) bestHeight)
      {
        aimpoint = childPositionGetter;
        bestHeight = y;
      }
      ++iteration;
    }
    return aimpoint;
  }
}

/*
 * Keeps a filtered position and velocity estimate for one tracked construct. UpdateFilter walks
 * that target's detections from newest to oldest and builds weighted averages of range and unit
 * direction within the averaging windows. It stores the resulting pooled TrackPoint in History and
 * makes it the current point. UpdateFilterVelocities then replaces the current point's velocity
 * with a difference against an older History entry, so it is meant to follow UpdateFilter.
 * UpdatePositionIfBetter lets a measurement from elsewhere replace the current position when it
 * lies nearer the ground-truth position. CleanUp nulls History, after which these methods cannot
 * run.
 */
using System;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.Help;

using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Detection.Tracking
{
    public class Track
    {
        /// <summary>
        /// Refreshed on each UpdateFilter call from how recently IR and cross-section detections
        /// occurred.
        /// </summary>
        public AimPointTypesAllowed AimPointTypesAllowed;

        public ITrackable Construct;

        public void CleanUp()
        {
            CurrentTrackPointPoint = null;
            History.Clear();
            History = null;
        }

        /// <summary>
        /// Compares squared distances to the ground-truth position. With the current estimate 10
        /// away and the alternate 4 away, 16 &lt; 100, so the alternate is adopted. The timestamp
        /// updates whether or not it is adopted.
        /// </summary>
        public void UpdatePositionIfBetter(TrackPoint alternate)
        {
            if ((CurrentTrackPointPoint.GT_Position - alternate.Position).sqrMagnitude <
                (CurrentTrackPointPoint.GT_Position - CurrentTrackPointPoint.Position).sqrMagnitude)
            {
                CurrentTrackPointPoint.UpdatePositionWithExternalMeasurement(alternate.Position);
            }

            TimeOfLatestMeasurementOnTargetFromAnotherMainframe = GameTimer.Instance.TimeCache;
        }

        public TrackPoint CurrentTrackPointPoint { get; set; }

        public Var<float> RangeAveragingTime { get; set; }

        public Var<float> BearingAveragingTime { get; set; }

        public Var<float> VelocityEstimationTime { get; set; }

        public Var<float> MinimumDetectionPoints { get; set; }

        /// <summary>
        /// Created with size 1000. UpdateFilter appends to it and UpdateFilterVelocities searches
        /// it.
        /// </summary>
        public CircularBufferOfTrackPoints History = new CircularBufferOfTrackPoints(1000);

        public float TimeOfLatestMeasurementOnTarget;

        public float TimeOfLatestMeasurementOnTargetFromAnotherMainframe;

        /// <summary>
        /// Search position kept between FindForwards calls and updated by ref.
        /// </summary>
        private int _lastFound;

        /// <summary>
        /// The first point is seeded with the target's true centre of mass and velocity, with range
        /// 0 and a zero pointing vector.
        /// </summary>
        public Track(ITrackable T)
        {
            Construct = T;
            TrackPoint trackPoint = DetectionThread.TrackPointPool.Acquire();
            trackPoint.Setup(T.UniqueId, T.CentreOfMass, T.VelocityVector, 0f, Vector3.zero, Vector3.zero, T.CentreOfMass,
                T.VelocityVector);
            CurrentTrackPointPoint = trackPoint;
        }

        public float TimeSinceLatestMeasurementOnTarget => GameTimer.Instance.TimeCache - TimeOfLatestMeasurementOnTarget;

        public float TimeSinceLatestMeasurementOnTargetFromAnotherMainframe => GameTimer.Instance.TimeCache - TimeOfLatestMeasurementOnTargetFromAnotherMainframe;

        public TrackPoint UpdateFilter(TargetTrackCollectionsAndDetections targetTrackCollectionsAndDetections, Vector3 P_us_now)
        {
            // A missing or destroyed target returns null and leaves the current point unchanged.
            if (targetTrackCollectionsAndDetections == null || targetTrackCollectionsAndDetections.Construct.Destroyed)
            {
                return null;
            }

            // True only for a MainConstruct that warped less than WarpVelocityCompensationPeriod
            // ago. Other trackables, or a construct with no warp time, get infinity and count as
            // not warped.
            bool recentlyWarped = ((targetTrackCollectionsAndDetections.Construct as MainConstruct)?.LastWarpTime?.Since ?? float.PositiveInfinity) < DetectionConstants.WarpVelocityCompensationPeriod;
            AimPointTypesAllowed.IR = targetTrackCollectionsAndDetections.timeOfLastIrDetection >
                                      GameTimer.Instance.TimeCache - DetectionConstants.AimPointDetectionGracePeriod;
            AimPointTypesAllowed.Cluster = targetTrackCollectionsAndDetections.timeOfLastCrossSectionDetection >
                                           GameTimer.Instance.TimeCache -
                                           DetectionConstants.AimPointDetectionGracePeriod;
            Vector3 velocityVector = Construct.VelocityVector;
            Vector3 centreOfMass = Construct.CentreOfMass;
            // Starting from the current range and direction means a field with no usable samples
            // keeps its previous value.
            float range = CurrentTrackPointPoint.Range;
            Vector3 pointingVector = CurrentTrackPointPoint.PointingVector;
            CircularBuffer<DetectionPoint> detectionBuffer = targetTrackCollectionsAndDetections.DetectionBuffer;
            float weightedRangeSum = 0f;
            float rangeWeightSum = 0f;
            Vector3 weightedDirectionSum = Vector3.zero;
            float directionWeightSum = 0f;
            // Before the buffer wraps, only CurrentRecord+1 entries exist. With Size 50 and
            // CurrentRecord 9, ten entries are read; after wrapping, Size caps the count.
            int recordCount = Mathf.Min(detectionBuffer.Size, detectionBuffer.CurrentRecord + 1);
            Vector3 targetVelocity = velocityVector;
            bool hasBearingSample = false;
            bool hasRangeSample = false;
            int usedDetections = 0;
            int maxUsedDetections = 100;
            float timeCache = GameTimer.Instance.TimeCache;
            int uniqueId = Construct.UniqueId;
            for (int i = 0; i < recordCount; i++)
            {
                DetectionPoint byOffsetFromCurrent = detectionBuffer.GetByOffsetFromCurrent(i);
                if (byOffsetFromCurrent == null)
                {
                    break;
                }

                // The buffer holds detections of other targets too; those are skipped and do not
                // count toward usedDetections.
                if (byOffsetFromCurrent.TargetId != uniqueId)
                {
                    continue;
                }

                TimeOfLatestMeasurementOnTarget = Mathf.Max(TimeOfLatestMeasurementOnTarget, byOffsetFromCurrent.T_m);
                // The first MinimumDetectionPoints matching detections count regardless of age.
                // With a minimum of 3, the three newest are used even if they are stale.
                bool inRangeWindow = usedDetections < MinimumDetectionPoints ||
                             byOffsetFromCurrent.T_m > GameTimer.Instance.TimeCache - RangeAveragingTime;
                bool inBearingWindow = usedDetections < MinimumDetectionPoints ||
                             byOffsetFromCurrent.T_m > GameTimer.Instance.TimeCache - BearingAveragingTime;
                // The walk stops at the first detection outside both windows, but only once both a
                // range and a bearing sample exist.
                if ((!inRangeWindow && !inBearingWindow & hasBearingSample) && hasRangeSample)
                {
                    break;
                }

                Vector3 offsetToTarget;
                // Normally each detection is carried to the present with the target's velocity.
                // Just after a warp, the other calculation uses the centre of mass instead.
                if (!recentlyWarped)
                {
                    offsetToTarget = byOffsetFromCurrent.Calc_PV_usthem_now(P_us_now, targetVelocity, timeCache);
                }
                else
                {
                    offsetToTarget = byOffsetFromCurrent.Calc_PV_usthem_now_bestresult(P_us_now, centreOfMass, timeCache);
                }

                float distance = offsetToTarget.magnitude;
                // The first matching detection always contributes, even outside its window, so the
                // sum is never left empty while matches exist.
                if (inRangeWindow || !hasRangeSample)
                {
                    weightedRangeSum += distance * byOffsetFromCurrent.kR;
                    rangeWeightSum += byOffsetFromCurrent.kR;
                    hasRangeSample = true;
                }

                if (inBearingWindow || !hasBearingSample)
                {
                    // Each direction is made unit length before weighting, so distance does not
                    // bias the bearing average.
                    offsetToTarget /= distance;
                    weightedDirectionSum += offsetToTarget * byOffsetFromCurrent.kPV;
                    directionWeightSum += byOffsetFromCurrent.kPV;
                    hasBearingSample = true;
                }

                usedDetections++;
                // At most 100 detections are used once both kinds of sample exist.
                if (hasRangeSample && hasBearingSample && usedDetections >= maxUsedDetections)
                {
                    break;
                }
            }

            if (rangeWeightSum > 0f)
            {
                // Weighted mean of range. Ranges 100 (kR 1) and 110 (kR 3) give (100 + 330) / 4 =
                // 107.5.
                range = weightedRangeSum / rangeWeightSum;
            }

            if (directionWeightSum > 0f)
            {
                pointingVector = (weightedDirectionSum / directionWeightSum).normalized;
            }

            // The estimate is our own position plus the averaged unit direction times the averaged
            // range.
            Vector3 estimatedPosition = P_us_now + pointingVector * range;
            TrackPoint trackPoint = DetectionThread.TrackPointPool.Acquire();
            if (Vectors.HasNan(estimatedPosition))
            {
                AdvLogger.LogError(
                    string.Format("Position is NaN in {0}. | (Position = {1}). (Range = {2}) (P_us_now = {3}) (PointingVector = {4}).", new object[]
                    {
                        "UpdateFilter",
                        estimatedPosition,
                        range,
                        P_us_now,
                        pointingVector
                    }));
                // On NaN, the previous point is returned and History is not changed.
                return CurrentTrackPointPoint;
            }

            // The velocity is carried over from the previous point until UpdateFilterVelocities
            // replaces it.
            trackPoint.Setup(Construct.UniqueId, estimatedPosition, CurrentTrackPointPoint.Velocity, range, pointingVector,
                P_us_now, Construct.CentreOfMass, Construct.VelocityVector);
            History.Add(trackPoint);
            CurrentTrackPointPoint = trackPoint;
            return trackPoint;
        }

        public Vector3 UpdateFilterVelocities()
        {
            Vector3 velocity = CurrentTrackPointPoint.Velocity;
            Vector3 position = CurrentTrackPointPoint.Position;
            // Needs History.CurrentRecord above 2; with less history, the current velocity is left
            // as is.
            if (History.CurrentRecord > 2)
            {
                float time = CurrentTrackPointPoint.Time;
                float earlierTime = time - VelocityEstimationTime;
                TrackPoint trackPoint = History.FindForwards(earlierTime, CurrentTrackPointPoint.TargetId, ref _lastFound);
                if (trackPoint != null)
                {
                    float elapsed = time - trackPoint.Time;
                    if (elapsed > 0f)
                    {
                        // Velocity is displacement over elapsed time: 30 units over 1.5 s gives 20
                        // per second. If no earlier point is found, or elapsed is not positive,
                        // the old velocity is kept.
                        velocity = (position - trackPoint.Position) / elapsed;
                    }
                }
            }

            CurrentTrackPointPoint.Velocity = velocity;
            return velocity;
        }
    }
}

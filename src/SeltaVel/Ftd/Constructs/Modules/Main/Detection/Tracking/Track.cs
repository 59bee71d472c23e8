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
    /// <summary>
    /// Keeps one estimate of a single target's position and velocity, built by averaging recent
    /// detections, plus a rolling history of up to 1000 estimates used to derive velocity.
    /// </summary>
    public class Track
    {
        public AimPointTypesAllowed AimPointTypesAllowed;

        public ITrackable Construct;

        public void CleanUp()
        {
            CurrentTrackPointPoint = null;
            History.Clear();
            History = null;
        }

        /// <summary>
        /// Adopts another source's position only when it is closer to the ground-truth position
        /// than the current estimate, but always refreshes the time of the latest outside
        /// measurement.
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

        public CircularBufferOfTrackPoints History = new CircularBufferOfTrackPoints(1000);

        public float TimeOfLatestMeasurementOnTarget;

        public float TimeOfLatestMeasurementOnTargetFromAnotherMainframe;

        private int _lastFound;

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

        /// <summary>
        /// Returns null when there is no detection data or the target is destroyed, and returns the
        /// previous estimate unchanged when the averaged position comes out NaN.
        /// </summary>
        public TrackPoint UpdateFilter(TargetTrackCollectionsAndDetections targetTrackCollectionsAndDetections, Vector3 P_us_now)
        {
            if (targetTrackCollectionsAndDetections == null || targetTrackCollectionsAndDetections.Construct.Destroyed)
            {
                return null;
            }

            // After a recent warp the relative position is derived from the target's centre of
            // mass instead of being extrapolated with the old velocity, which would point at where
            // the target used to be.
            bool flag = ((targetTrackCollectionsAndDetections.Construct as MainConstruct)?.LastWarpTime?.Since ?? float.PositiveInfinity) < DetectionConstants.WarpVelocityCompensationPeriod;
            AimPointTypesAllowed.IR = targetTrackCollectionsAndDetections.timeOfLastIrDetection >
                                      GameTimer.Instance.TimeCache - DetectionConstants.AimPointDetectionGracePeriod;
            AimPointTypesAllowed.Cluster = targetTrackCollectionsAndDetections.timeOfLastCrossSectionDetection >
                                           GameTimer.Instance.TimeCache -
                                           DetectionConstants.AimPointDetectionGracePeriod;
            Vector3 velocityVector = Construct.VelocityVector;
            Vector3 centreOfMass = Construct.CentreOfMass;
            float range = CurrentTrackPointPoint.Range;
            Vector3 pointingVector = CurrentTrackPointPoint.PointingVector;
            CircularBuffer<DetectionPoint> detectionBuffer = targetTrackCollectionsAndDetections.DetectionBuffer;
            float num = 0f;
            float num2 = 0f;
            Vector3 vector = Vector3.zero;
            float num3 = 0f;
            // Only records actually written are read, so a buffer that has not wrapped yet is
            // never read past its newest entry.
            int num4 = Mathf.Min(detectionBuffer.Size, detectionBuffer.CurrentRecord + 1);
            Vector3 vector2 = velocityVector;
            bool value = false;
            bool value2 = false;
            int num5 = 0;
            int num6 = 100;
            float timeCache = GameTimer.Instance.TimeCache;
            int uniqueId = Construct.UniqueId;
            for (int i = 0; i < num4; i++)
            {
                DetectionPoint byOffsetFromCurrent = detectionBuffer.GetByOffsetFromCurrent(i);
                if (byOffsetFromCurrent == null)
                {
                    break;
                }

                if (byOffsetFromCurrent.TargetId != uniqueId)
                {
                    continue;
                }

                TimeOfLatestMeasurementOnTarget = Mathf.Max(TimeOfLatestMeasurementOnTarget, byOffsetFromCurrent.T_m);
                // The first MinimumDetectionPoints matching detections always count, even if they
                // are older than the averaging window, so a sparse track still gets an estimate.
                bool flag2 = num5 < MinimumDetectionPoints ||
                             byOffsetFromCurrent.T_m > GameTimer.Instance.TimeCache - RangeAveragingTime;
                bool flag3 = num5 < MinimumDetectionPoints ||
                             byOffsetFromCurrent.T_m > GameTimer.Instance.TimeCache - BearingAveragingTime;
                // Stop once a detection is outside both windows and range and bearing each have at
                // least one sample; older entries would only be outside the windows too.
                if ((!flag2 && !flag3 & value) && value2)
                {
                    break;
                }

                Vector3 vector3;
                if (!flag)
                {
                    vector3 = byOffsetFromCurrent.Calc_PV_usthem_now(P_us_now, vector2, timeCache);
                }
                else
                {
                    vector3 = byOffsetFromCurrent.Calc_PV_usthem_now_bestresult(P_us_now, centreOfMass, timeCache);
                }

                float num7 = vector3.magnitude;
                // Even when outside the window, a detection is used when range has no sample yet,
                // so the newest available one is never discarded.
                if (flag2 || !value2)
                {
                    num += num7 * byOffsetFromCurrent.kR;
                    num2 += byOffsetFromCurrent.kR;
                    value2 = true;
                }

                if (flag3 || !value)
                {
                    // Normalised so each detection contributes a direction weighted by kPV, not by
                    // its distance.
                    vector3 /= num7;
                    vector += vector3 * byOffsetFromCurrent.kPV;
                    num3 += byOffsetFromCurrent.kPV;
                    value = true;
                }

                num5++;
                // Caps the work at 100 used detections per update once both averages have a
                // sample.
                if (value2 && value && num5 >= num6)
                {
                    break;
                }
            }

            // With zero total weight the previous range and pointing vector are kept.
            if (num2 > 0f)
            {
                range = num / num2;
            }

            if (num3 > 0f)
            {
                pointingVector = (vector / num3).normalized;
            }

            Vector3 vector4 = P_us_now + pointingVector * range;
            TrackPoint trackPoint = DetectionThread.TrackPointPool.Acquire();
            if (Vectors.HasNan(vector4))
            {
                AdvLogger.LogError(
                    string.Format("Position is NaN in {0}. | (Position = {1}). (Range = {2}) (P_us_now = {3}) (PointingVector = {4}).", new object[]
                    {
                        "UpdateFilter",
                        vector4,
                        range,
                        P_us_now,
                        pointingVector
                    }));
                return CurrentTrackPointPoint;
            }

            // The velocity is copied from the previous estimate here and only replaced later by
            // UpdateFilterVelocities.
            trackPoint.Setup(Construct.UniqueId, vector4, CurrentTrackPointPoint.Velocity, range, pointingVector,
                P_us_now, Construct.CentreOfMass, Construct.VelocityVector);
            History.Add(trackPoint);
            CurrentTrackPointPoint = trackPoint;
            return trackPoint;
        }

        /// <summary>
        /// Velocity is the finite difference between the current position and the first history
        /// entry at or after VelocityEstimationTime ago; e.g. a 30 m move over 0.5 s gives 60 m/s.
        /// With three or fewer history records, or no time gap, the old velocity is kept.
        /// </summary>
        public Vector3 UpdateFilterVelocities()
        {
            Vector3 velocity = CurrentTrackPointPoint.Velocity;
            Vector3 position = CurrentTrackPointPoint.Position;
            if (History.CurrentRecord > 2)
            {
                float time = CurrentTrackPointPoint.Time;
                float time2 = time - VelocityEstimationTime;
                TrackPoint trackPoint = History.FindForwards(time2, CurrentTrackPointPoint.TargetId, ref _lastFound);
                if (trackPoint != null)
                {
                    float num = time - trackPoint.Time;
                    if (num > 0f)
                    {
                        velocity = (position - trackPoint.Position) / num;
                    }
                }
            }

            CurrentTrackPointPoint.Velocity = velocity;
            return velocity;
        }
    }
}

namespace SeltaVel.Ftd.Constructs.Modules.Main.Detection
{
    using System.Collections.Generic;

    using SeltaVel.Core.Collections;

    using Tracking;

    /// <summary>
    /// The target track collections and detections. 
    /// </summary>
    public class TargetTrackCollectionsAndDetections
    {
        /// <summary>
        /// The detection buffer.
        /// </summary>
        public CircularBuffer<DetectionPoint> DetectionBuffer = new CircularBuffer<DetectionPoint>(1000);

        /// <summary>
        /// Gets the time of last ir detection.
        /// </summary>
        public float timeOfLastIrDetection { get; private set; } = float.NegativeInfinity;

        /// <summary>
        /// Gets the time of last cross section detection.
        /// </summary>
        public float timeOfLastCrossSectionDetection { get; private set; } = float.NegativeInfinity;

        /// <summary>
        /// The filter sets.
        /// </summary>
        public List<TrackCollection> FilterSets;

        /// <summary>
        /// Gets the construct.
        /// </summary>
        public ITrackable Construct { get; private set; }

        /// <summary>
        /// Cleans up.
        /// </summary>
        public void CleanUpOnDestroy()
        {
            // After this the instance is unusable: the buffer and filter sets are null, so any
            // later AddDetection or GetFilterSet would throw.
            Construct = null;
            DetectionBuffer?.Clear();
            DetectionBuffer = null;
            FilterSets = null;
        }

        /// <summary>
        /// Setups the specified construct we are tracking.
        /// </summary>
        /// <param name="constructWeAreTracking">The construct we are tracking.</param>
        /// <param name="filters">The filters.</param>
        public TargetTrackCollectionsAndDetections(ITrackable constructWeAreTracking, List<TrackCollection> filters)
        {
            // The filter list is shared by reference with the owner, so filter sets added later
            // are seen here as well.
            Construct = constructWeAreTracking;
            FilterSets = filters;

            // Every existing filter set creates its track for this construct up front.
            foreach (var filter in FilterSets)
            {
                filter.GetTrack(constructWeAreTracking);
            }
        }

        /// <summary>
        /// Gets the filter set.
        /// </summary>
        /// <param name="i">The i.</param>
        /// <returns>The <see cref="TrackCollection"/>.</returns>
        public TrackCollection GetFilterSet(int i)
        {
            // Index wraps with modulo, so any non-negative i picks a set; a negative i gives a
            // negative index and throws.
            if (FilterSets.Count == 0) return null;

            return FilterSets[i % FilterSets.Count];
        }

        /// <summary>
        /// Adds the detection.
        /// </summary>
        /// <param name="detectionPoint">The detection point.</param>
        /// <param name="type">The type.</param>
        public void AddDetection(DetectionPoint detectionPoint, DetectionType type)
        {
            // The buffer holds the last 1000 readings of every type; the per-type times below
            // track only the latest of two groups.
            DetectionBuffer.Add(detectionPoint);
            
            // Cross-section sensors (radar, sonar, cameras, rangefinder) and IR sensors are timed
            // separately; types outside both groups are buffered but update neither time.
            switch (type)
            {
                case DetectionType.Coincidence_Rangefinder:
                case DetectionType.Visual_Camera:
                case DetectionType.Tracking_Visual_Camera:
                case DetectionType.Active_Radar:
                case DetectionType.Tracking_Radar:
                case DetectionType.Active_Sonar:
                    timeOfLastCrossSectionDetection = detectionPoint.T_m;
                    
                    break;
                
                case DetectionType.IR_Camera:
                case DetectionType.Tracking_IR_Camera:
                    timeOfLastIrDetection = detectionPoint.T_m;
                    
                    break;
                
                default: break;
            }
        }
    }
}

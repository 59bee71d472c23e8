namespace SeltaVel.Ftd.Constructs.Modules.Main.Detection.Tracking
{
    using System;

    using SeltaVel.Core.Collections;

    /// <summary>
    /// The circular buffer of track points.
    /// </summary>
    /// <seealso cref="SeltaVel.Core.Collections.CircularBuffer{SeltaVel.Ftd.Constructs.Modules.Main.Detection.Tracking.TrackPoint}" />
    public class CircularBufferOfTrackPoints : CircularBuffer<TrackPoint>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CircularBufferOfTrackPoints"/> class.
        /// </summary>
        /// <param name="size">The size.</param>
        public CircularBufferOfTrackPoints(int size)
            : base(size)
        {
        }

        /// <summary>
        /// Finds forwards.
        /// </summary>
        /// <param name="timeToFind">The time to find.</param>
        /// <param name="idToAllow">The id to allow.</param>
        /// <param name="bufferPosition">The buffer position.</param>
        /// <returns>The <see cref="TrackPoint"/>.</returns>
        public TrackPoint FindForwards(float timeToFind, int idToAllow, ref int bufferPosition)
        {
            // Scans at most the number of points written so far, capped at the buffer size, so
            // unwritten slots are not read.
            int recordCount = Math.Min(Size, CurrentRecord);

            for (var i = 0; i < recordCount; i++)
            {
                var position = bufferPosition + i;

                // Wraps the scan start past the end of the array; e.g. size 100, start 95, i 7
                // reads slot 2.
                if (position >= Size) position %= Size;

                var track = Buffer[position];

                // Returns the first point of the given target strictly newer than timeToFind, and
                // writes its slot back so the next search can start there.
                if (!(track.Time > timeToFind)) continue;

                if (track.TargetId != idToAllow) continue;
                
                bufferPosition = position;
                
                return track;
            }

            return null;
        }
    }
}

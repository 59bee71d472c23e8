namespace SeltaVel.Ftd.Constructs.Modules.Main.Detection.Tracking
{
    using SeltaVel.Core.Help;
    using SeltaVel.Core.Logger;
    using SeltaVel.Core.ObjectPooling.Concurrency.ReallySimple;
    using SeltaVel.Core.Timing;

    using UnityEngine;

    /// <summary>
    /// The track point.
    /// </summary>
    /// <seealso cref="SeltaVel.Core.ObjectPooling.Concurrency.ReallySimple.IReallySimpleRecycle" />
    public class TrackPoint : IReallySimpleRecycle
    {
        /// <summary>
        /// Set once an external position has replaced the filtered one; Setup resets it, so
        /// a recycled point starts as not externally updated.
        /// </summary>
        public bool UpdatedWithExternal = false;
        
        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        public Vector3 Position { get; set; }

        /// <summary>
        /// Gets or sets the velocity.
        /// </summary>
        public Vector3 Velocity { get; set; }

        /// <summary>
        /// Gets or sets the range.
        /// </summary>
        public float Range { get; set; }

        /// <summary>
        /// Gets or sets the pointing vector.
        /// </summary>
        public Vector3 PointingVector { get; set; }

        /// <summary>
        /// Gets or sets the our position.
        /// </summary>
        public Vector3 OurPosition { get; set; }

        /// <summary>
        /// Gets the time.
        /// </summary>
        public float Time { get; private set; }

        public int TargetId;

        public Vector3 GT_Position { get; private set; }

        public Vector3 GT_Velocity { get; private set; }

        /// <summary>
        /// Distance between the estimated and true position of the target.
        /// </summary>
        public float PositionError => (Position - GT_Position).magnitude;

        /// <summary>
        /// Updates the position with external measurement.
        /// </summary>
        /// <param name="position">The position.</param>
        public void UpdatePositionWithExternalMeasurement(Vector3 position)
        {
	        // A NaN position is ignored entirely, keeping the previous estimate.
	        if (position.HasNan())
	        {
				AdvLogger.LogError($"NaN found in position in {nameof(TrackPoint)}.{nameof(UpdatePositionWithExternalMeasurement)} (p = {position}). Returning.", LogOptions.DisplayHighPriority);
				return;
	        }

			Position = position;
            // Pointing vector and range are rebuilt from our stored position; if the position
            // equals ours, range is zero and the division gives NaN components.
            PointingVector = Position - OurPosition;
            Range = PointingVector.magnitude;
            PointingVector /= Range;
            UpdatedWithExternal = true;
        }

        /// <summary>
        /// Setups the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="p">The p.</param>
        /// <param name="v">The v.</param>
        /// <param name="r">The r.</param>
        /// <param name="pv">The pv.</param>
        /// <param name="p_us">The p_us.</param>
        public void Setup(int id, Vector3 p, Vector3 v, float r, Vector3 pv, Vector3 p_us, Vector3 GT_Posiiton, Vector3 GT_Velocity)
        {
	        // Only p, v and pv are checked; r and p_us pass through even when NaN.
	        if (p.HasNan() || v.HasNan() || pv.HasNan())
	        {
		        AdvLogger.LogError($"NaN found in p or v (or other) in {nameof(TrackPoint)}.{nameof(Setup)} | (p = {p}) (v = {v}) (pv = {pv}). Using zeros and ones.", LogOptions.DisplayHighPriority);
		        p = Vector3.zero;
		        v = Vector3.zero;
		        pv = Vector3.one;
			}

	        TargetId = id;
            Position = p;
            Velocity = v;
            Range = r;
            PointingVector = pv;
            OurPosition = p_us;
            Time = GameTimer.Instance.TimeCache;
            this.GT_Position = GT_Posiiton;
			this.GT_Velocity = GT_Velocity;
            UpdatedWithExternal = false;
        }

		public void Recycle(bool calledProperly = true)
        {
        }

		/// <summary>
		/// Velocity and pointing vector are relative and do not change with an origin shift.
		/// </summary>
		public void CoordinateFrameChanged(Vector3 difference)
		{
			GT_Position += difference;
			Position += difference;
			OurPosition += difference;
		}
	}
}

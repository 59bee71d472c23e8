/*
 * Stores one sensor detection of a target as a pointing vector, a range and our position at the
 * time of measurement, and derives the target's estimated absolute position from them. Setup fills
 * an instance and stamps it with the game timer's time and frame. The Calc methods then carry that
 * estimate forward to a later moment, and CoordinateFrameChanged keeps the absolute positions
 * consistent when the world origin moves.
 */
namespace SeltaVel.Ftd.Constructs.Modules.Main.Detection
{
    using SeltaVel.Core.Help;
    using SeltaVel.Core.Logger;
    using SeltaVel.Core.ObjectPooling.Concurrency.ReallySimple;
    using SeltaVel.Core.Timing;
    using UnityEngine;

    public class DetectionPoint : IReallySimpleRecycle
    {
        public Vector3 PV_usthem_m { get; private set; }

        public float R_usthem_m { get; private set; }

        public float T_m { get; private set; }

        public float kPV { get; private set; }

        public float kR { get; private set; }


	    public ulong FrameMeasuredOn;

	    public Vector3 P_us_m { get; private set; }

	    public Vector3 GT_P_them_m { get; private set; }
		
		public Vector3 P_them_m { get; private set; }

	    public DetectionType Type;

	    public int TargetId;

		public void Setup(int targetId, Vector3 PV_usthem_m, float R_usthem_m, Vector3 P_us_m, Vector3 GT_P_them_m, DetectionType type, float kPV, float kR)
        {
	        // If any one of the three inputs is NaN, all three are replaced together, so the
	        // derived position below stays finite. It then becomes (0,0,1000).
	        if (SeltaVel.Core.Help.Vectors.HasNan(PV_usthem_m) || SeltaVel.Core.Help.Vectors.HasNan(P_us_m) || float.IsNaN(R_usthem_m))
	        {
				AdvLogger.LogError($"Nan found in DetectionPoint.Setup| (PV_usthem_m = {PV_usthem_m}) (P_us_m = {P_us_m}) (R_usthem_m = {R_usthem_m}). Resetting all.", LogOptions.DisplayHighPriority);
		        PV_usthem_m = Vector3.forward;
		        R_usthem_m = 1000;
		        P_us_m = Vector3.zero;
	        }
			
	        TargetId = targetId;
			this.PV_usthem_m = PV_usthem_m;
            this.R_usthem_m = R_usthem_m;
            T_m = GameTimer.Instance.TimeCache;
			this.P_us_m = P_us_m;
			this.GT_P_them_m = GT_P_them_m;
	        FrameMeasuredOn = GameTimer.Instance.FrameCounter;
	        // Estimated target position is our position plus the pointing vector times range: P_us
	        // (0,0,0), PV (0,0,1) and R 500 give (0,0,500).
	        P_them_m = P_us_m + PV_usthem_m * R_usthem_m;
	        Type = type;

	        if (float.IsNaN(kR) || float.IsNaN(kPV))
	        {
		        AdvLogger.LogError($"Nan found in kR or kPV | (kR = {kR}) (kPV = {kPV}). Setting both to 1.", LogOptions.DisplayHighPriority);
		        kR = 1;
		        kPV = 1;

	        }

            this.kR = kR;
            this.kPV = kPV;
        }


		/// <summary>
		/// Assumes false range, which overshoots. It does a linear estimate of where the thing is actually going to be
		/// and returns that as the 'pointing vector' when 'tracking'--not blindly adding
		/// our enemy's velocity to last measurement's pointing vector
		/// </summary>
		public Vector3 Calc_PV_usthem_now(Vector3 P_us_now, Vector3 V_them_now, float timeNow)
        {
            var dt = timeNow - T_m;

			// Moves the stored estimate along the target's current velocity for the time since
			// measurement, then makes it relative to our current position, without normalising it.
			// P_them_m (0,0,500), V (10,0,0), dt 2 and P_us_now (0,0,100) give (20,0,400).
			var pvNow = P_them_m + V_them_now * dt - P_us_now;

	        if (pvNow.HasNan())
	        {
		        AdvLogger.LogError($"NaN found in pvNow | (pvNow = {pvNow}) (P_us_now = {P_us_now}) (V_them_now = {V_them_now}) (timeNow = {timeNow}) (P_them_m = {P_them_m}) (T_m = {T_m})", LogOptions.DisplayHighPriority);
				pvNow = new Vector3(0, 0, 1f);
	        }

            return pvNow;
        }

		public Vector3 Calc_PV_usthem_now_bestresult(Vector3 P_us_now, Vector3 P_them_now, float timeNow)
		{
			// Adds the estimate's error against ground truth at measurement time to the target's
			// current true position, relative to us now.
			return P_them_m - GT_P_them_m + P_them_now - P_us_now;
		}

		public Color Color => DetectionConstants.GetColor(Type);

		public int Width => DetectionConstants.GetWidth(Type);

		public void Recycle(bool calledProperly)
        {
		}

		public void CoordinateFrameChanged(Vector3 difference)
	    {
		    // Only absolute positions shift; the pointing vector and range are relative to us and
		    // stay valid.
		    P_us_m += difference;
		    GT_P_them_m += difference;
		    P_them_m += difference;
	    }
    }
}

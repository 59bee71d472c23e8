/*
 * Turns grounded-wheel counts from repeated Update calls into a WheelCount that is never below 1.
 * The first call seeds the running estimate with the total wheel count; each later call blends in
 * 1% of the grounded count but never lets the estimate fall below the current grounded count. The
 * highest grounded count seen is kept, capped at the total.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Wheels
{
  public class GroundedCalc
  {
    private float UsualRunningEstimate;
    private float MaximumGroundedWheels;
    private float TotalWheels;
    private bool _first = false;

    public void Update( float groundedWheels, float totalWheels )
    {
      if (!this._first)
      {
        this._first = true;
        this.UsualRunningEstimate = totalWheels;
      }
      else
      {
        var smoothing = 0.01f;
        this.UsualRunningEstimate = ( 1f - smoothing ) * this.UsualRunningEstimate + smoothing * groundedWheels;
        this.UsualRunningEstimate = Mathf.Max( this.UsualRunningEstimate, groundedWheels );
      }

      this.TotalWheels = totalWheels;
      this.MaximumGroundedWheels = Mathf.Max( groundedWheels, this.MaximumGroundedWheels );
      this.MaximumGroundedWheels = Mathf.Min( this.MaximumGroundedWheels, totalWheels );
    }

    public float WheelCount
    {
      // Largest of four values. Example: best grounded 8 → 2, estimate 3, min(2, total 8) = 2,
      // floor 1, so the result is 3.
      get => Mathf.Max( new float[4]
      {
        this.MaximumGroundedWheels / 4f,
        this.UsualRunningEstimate,
        Mathf.Min( 2f, this.TotalWheels ),
        1f
      } );
    }
  }
}

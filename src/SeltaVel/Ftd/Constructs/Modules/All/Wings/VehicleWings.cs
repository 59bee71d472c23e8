/*
 * Collects a construct's wings and, on each fixed update, turns them into lift forces grouped by
 * the six signed local axes. Wings register through Add and Remove only while the module is
 * Active, and the list is released after destruction. For each axis group, CalculateForces adds up
 * lift amounts and force vectors, averages the wing positions weighted by lift, and requests a
 * single force at that point from platform physics. WingCommon's tooltip reads CurrentLiftSum back
 * for display.
 */
using System.Collections.Generic;
using SeltaVel.Common.Forces;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics;
using SeltaVel.Ftd.Constructs.Modules.Main.Settings;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Modding;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Wings
{
  [ConstructModuleAttribute( typeof( IWings ), typeof( IWingsRestricted ) )]
  public class VehicleWings : AllConstructModule, IWings, IWingsRestricted
  {
    public int WingCount => this.List.Count;

    public List<IWing> List { get; private set; } = new List<IWing>();

    /// <summary>
    /// These three arrays hold one slot per signed axis, indexed by Vector3i.DirectionToIndex.
    /// </summary>
    public float[] CurrentLiftSum { get; } = new float[6];

    public Vector3[] CurrentLiftCom { get; } = new Vector3[6];

    public Vector3[] GlobalLiftCom { get; } = new Vector3[6];

    public VehicleWings( AllConstruct C )
      : base( C )
    {
    }

    public override void LinkUpExternallyPriorToBlocksInitialising()
    {
      this._construct.Main.Scheduler.RegisterForFixedUpdate( new System.Action<ITimeStep>( this.RunFixedUpdate ) );
    }

    protected override void CleanUp( CleanUpPhase phase )
    {
      if (phase == CleanUpPhase.BeforeDestroy)
        this._construct.Main.Scheduler.UnregisterForFixedUpdate( new System.Action<ITimeStep>( this.RunFixedUpdate ) );
      else
      {
        if (phase != CleanUpPhase.AfterDestroy)
          return;
        this.List.Clear();
        this.List.TrimExcess();
        this.List = ( List<IWing> ) null;
      }
    }

    public void Add( IWing wing )
    {
      if (!this.Active)
        return;
      this.List.Add( wing );
    }

    public void Remove( IWing wing )
    {
      if (!this.Active)
        return;
      this.List.Remove( wing );
    }

    private void RunFixedUpdate( ITimeStep dt )
    {
      if (!this.Active)
        return;
      int count = this.WingCount;
      if (count == 0)
        return;
      this.CalculateForces();
    }

    public void CalculateForces()
    {
      // Sums are reset on every call. When the early return below fires, GlobalLiftCom and
      // CurrentLiftCom keep their last values.
      for (int index = 0; index < 6; ++index)
        this.CurrentLiftSum[index] = 0.0f;
      Vector3d[] weightedPositionSums = new Vector3d[6];
      Vector3[] liftForceSums = new Vector3[6];
      var factor = this._construct.Main.PlatformPhysics.AltitudeThrustModifier *
                    this._construct.Main.Settings.LiftFactor;
      if (factor == 0.0 || this.List.Count == 0)
        return;
      foreach (var wing in this.List)
      {
        var lift = wing.Common.Lift;
        // The axis is taken unsigned; a negative lift flips it and becomes positive, so the sign
        // of LiftFactor picks which of the two opposite directions gets the force. Example: lift
        // -0.4 on LocalUp (0,1,0) gives lift 0.4 along (0,-1,0).
        var liftAxis = Vector3i.Abs( wing.LocalUp );
        if (lift == 0.0)
        {
          wing.Common.CurrentLift = 0.0f;
        }
        else
        {
          if (lift < 0.0)
          {
            lift = -lift;
            liftAxis = -liftAxis;
          }

          Vector3 globalLiftAxis = this._construct.SafeLocalDirectionToGlobalDirection( liftAxis );
          int index = Vector3i.DirectionToIndex( liftAxis );
          Vector3 wingCenterOfLift = wing.CenterOfLiftInGameWorldSpace;
          Vector3 linearVelocity = this._construct.VibrationRestricted.GetLinearRate( wing.LocalPosition );
          // A wing whose centre of lift is at or below the water level has its lift multiplied by
          // WaterModifier.
          if (wingCenterOfLift.y <= WorldSpecification.i.Physics.WaterLevel)
            lift *= wing.Common.WaterModifier;
          // Only velocity across the lift axis produces lift. Example: velocity (10,0,0) with an
          // up axis keeps all 10, so liftAmount = 10 × lift × factor; velocity along the axis adds
          // nothing.
          Vector3 velocityAlongAxis = Vector3.Project( linearVelocity, globalLiftAxis );
          var liftAmount = (linearVelocity - velocityAlongAxis).magnitude * lift * factor;
          var liftForce = liftAmount * globalLiftAxis;
          wing.Common.CurrentLift = liftForce.magnitude;
          // CurrentLift is already set from the unclamped value. The floor lets a stationary wing
          // still carry a tiny weight in the sums.
          liftAmount = Mathf.Max( liftAmount, 1E-05f );
          this.CurrentLiftSum[index] += liftAmount;
          weightedPositionSums[index] += wingCenterOfLift * liftAmount;
          liftForceSums[index] += liftForce;
        }
      }

      for (int index = 0; index < 6; ++index)
      {
        // Axes whose summed lift is below the same floor get a zero global centre and no force.
        if (this.CurrentLiftSum[index] < 1E-05f)
        {
          this.GlobalLiftCom[index] = Vector3.zero;
        }
        else
        {
          // A lift-weighted average of the wing centres, computed in double precision and then
          // narrowed to float.
          var centreOfLift = (weightedPositionSums[index] / (double) this.CurrentLiftSum[index]).ToSingle();
          this.CurrentLiftCom[index] = centreOfLift;
          this.GlobalLiftCom[index] = centreOfLift;
          // The centre is built from world-space wing positions, so the force is applied at a
          // global point.
          this._construct.Main.PlatformPhysics.RequestForce(
            ForcePools.Global.Acquire().Initialise( liftForceSums[index], centreOfLift, enumForceType.Adjusting ) );
        }
      }
    }
  }
}

/*
 * Holds a target's detected position and velocity plus an aim point to fire at.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Returns.Positions;
using UnityEngine;

public abstract class TargetObjectJustEnoughToFireUpon : ITargetObjectJustEnoughToFireOn
{
  protected IPositionReturn aimPoint;

  protected Vector3 TargetPosition { get; set; }

  public I_Targetable C { get; protected set; }

  public IPositionReturn GetTrueAimPoint() => this.aimPoint;

  protected Vector3 TargetVelocity { get; set; }

  public Vector3 GetTargetVelocity() => this.TargetVelocity;

  public virtual bool IsAimPointValid() => this.aimPoint != null && this.aimPoint.Valid;

  /// <summary>
  /// Expresses the aim point relative to the targetable's actual centre and rotation, then
  /// reapplies that offset around the detected position, so aim follows the estimate rather than
  /// the true location.
  /// </summary>
  public virtual Vector3 GetAimPointPosition()
  {
    Vector3 position = this.aimPoint.Position;
    Vector3 localOffset = Transforms.GlobalToLocal(position, this.C.CentreOfMass, this.C.Rotation);
    return this.TargetPosition + this.C.Rotation * localOffset;
  }
}

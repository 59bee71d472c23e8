/*
 * A fixed-position target with no targetable behind it, for firing at a given point.
 */
using System;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Returns.Positions;
using UnityEngine;

public class TargetObjectPlayerDefined : TargetObjectJustEnoughToFireUpon
{
  public TargetObjectPlayerDefined(Vector3 position, Vector3 velocity)
  {
    // The captured position never changes and always reports valid.
    this.aimPoint = (IPositionReturn) new PositionReturnPosition((Func<Vector3>) (() => position), (Func<bool>) (() => true));
    this.TargetVelocity = velocity;
  }

  /// <summary>
  /// No C exists here to transform against, so the point is used as is.
  /// </summary>
  public override Vector3 GetAimPointPosition() => this.aimPoint.Position;

  public override bool IsAimPointValid() => true;
}

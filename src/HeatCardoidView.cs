/*
 * Plots, in red, the construct's IR band range for each global direction, clamping plotted
 * positions to y at or above 0.
 */
using UnityEngine;

public class HeatCardoidView : CardiodAbstract
{
  public HeatCardoidView(MainConstruct C)
  {
    this.C = C;
    this.Color = Color.red;
  }

  protected override float ActuallyPerformCalculation(
    Vector3 localDirection,
    Vector3 globalDirection)
  {
    return this.C.AssessIrBandRange(globalDirection);
  }

  protected override Vector3 LimitGlobalPosition(Vector3 GP)
  {
    GP.y = Mathf.Max(0.0f, GP.y);
    return GP;
  }
}

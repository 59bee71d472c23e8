/*
 * Carries one integer movement cost, as produced by MovementOptions.GetCost.
 */
namespace SeltaVel.Ftd.Constructs.Modules.All.Paths
{
  public class MovementDescription
  {
    public int cost;

    public MovementDescription(int cost)
    {
      this.cost = cost;
    }
  }
}

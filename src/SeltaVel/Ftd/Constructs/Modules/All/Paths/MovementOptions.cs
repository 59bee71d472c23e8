/*
 * Turns the occupancy around one grid cell into an access code and a cost, and GetCost hands that
 * cost back as a MovementDescription.
 */
namespace SeltaVel.Ftd.Constructs.Modules.All.Paths
{
  public class MovementOptions
  {
    public float cost;
    public int access;

    public MovementOptions()
    {
    }

    /// <summary>
    /// Here true means occupied. An occupied centre gives access 0, cost 1000. A free centre and
    /// free cell above give access 3, at cost 10 over an occupied floor or 15 without one. Anything
    /// else gives access 2, cost 1000.
    /// </summary>
    public MovementOptions(bool[,,] segment)
    {
      this.access = 0;
      this.cost = 1000f;
      if (segment[1, 1, 1])
      {
        this.access = 0;
        this.cost = 1000f;
      }
      else if (segment[1, 0, 1])
      {
        if (!segment[1, 1, 1] && !segment[1, 2, 1])
        {
          this.access = 3;
          this.cost = 10f;
        }
        else
        {
          if (segment[1, 1, 1])
            return;
          this.access = 2;
          this.cost = 1000f;
        }
      }
      else if (!segment[1, 1, 1] && !segment[1, 2, 1])
      {
        this.access = 3;
        this.cost = 15f;
      }
      else
      {
        if (segment[1, 1, 1])
          return;
        this.access = 2;
        this.cost = 1000f;
      }
    }

    /// <summary>
    /// Here the flags are true when a cell is passable. For example, here, above and below all true
    /// give access 3, cost 10, while below false with the other two true gives cost 15.
    /// </summary>
    public MovementOptions(bool here, bool above, bool below)
    {
      this.access = 0;
      this.cost = 1000f;
      if (!here)
      {
        this.access = 0;
        this.cost = 1000f;
      }
      else if (below)
      {
        if (here & above)
        {
          this.access = 3;
          this.cost = 10f;
        }
        else
        {
          if (!here)
            return;
          this.access = 2;
          this.cost = 1000f;
        }
      }
      else if (here & above)
      {
        this.access = 3;
        this.cost = 15f;
      }
      else
      {
        if (!here)
          return;
        this.access = 2;
        this.cost = 1000f;
      }
    }

    public MovementDescription GetCost(int xdir, int ydir, int zdir)
    {
      // The direction arguments are ignored and the float cost is truncated toward zero, so 15f
      // becomes 15.
      return new MovementDescription((int) this.cost);
    }
  }
}

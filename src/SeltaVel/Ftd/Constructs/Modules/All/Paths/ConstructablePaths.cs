/*
 * Caches per-cell movement data for a construct's block grid and gives pathfinding callers
 * movement costs and access codes. CheckLocation, CheckLocationSimple and CheckAccess read the
 * movementOptions store and build an entry when it is missing. BlockAdded and BlockRemoved drop
 * entries around the changed cell through BlockChanged, so the next lookup rebuilds them.
 * Navigation solutions live in a separate store whose current entries are kept until marked
 * OutOfDate.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Core;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Game;
using SeltaVel.Modding;
using SeltaVel.Pathfinding;
using SeltaVel.Pathfinding.Agents;
using SeltaVel.Pathfinding.Requests.NodeManagers;

namespace SeltaVel.Ftd.Constructs.Modules.All.Paths
{
  [ConstructModule(typeof (IPaths), typeof (IPathsRestricted), false)]
  public class ConstructablePaths : MainConstructModule, IPaths, IPathsRestricted
  {
    /// <summary>
    /// A null read means the cell was never built or has been invalidated, and each lookup below
    /// then rebuilds it.
    /// </summary>
    private IStorage<MovementOptions> movementOptions = new ThreeDDictionary<MovementOptions>(128);
    private IStorage<NavSolution> navArray = new ThreeDDictionary<NavSolution>(128);

    public ConstructablePaths(MainConstruct C)
      : base(C)
    {
    }

    public override void LinkUpExternallyPriorToBlocksInitialising()
    {
    }

    /// <summary>
    /// Adding and removing both invalidate only around the block's LocalPosition, and the cells are
    /// rebuilt on their next lookup.
    /// </summary>
    public override void BlockAdded(Block B, Added addType)
    {
      this.BlockChanged(B.LocalPosition);
    }

    public override void BlockRemoved(Block B, Removed removeType)
    {
      this.BlockChanged(B.LocalPosition);
    }

    protected override void CleanUp(CleanUpPhase phase)
    {
      // Primary is ignored. The Secondary phase clears and nulls both stores, so no lookup may run
      // after it.
      if (phase != CleanUpPhase.Secondary)
        return;
      this.navArray.Clear();
      this.navArray = null;
      this.movementOptions.Clear();
      this.movementOptions = null;
    }

    /// <summary>
    /// Clears cached options in a 4x5x4 box from -1 to +2 on x and z and -2 to +2 on y. This covers the 3x4x3
    /// neighbourhood that CreateMovementOption reads: two cells above for headroom, one below for
    /// the floor.
    /// </summary>
    public void BlockChanged(Vector3i LP)
    {
      // On a client the cache is left as it is.
      if (Net.IsClient)
        return;
      int minX = LP.x - 1;
      int maxX = LP.x + 2;
      int minY = LP.y - 2;
      int maxY = LP.y + 2;
      int minZ = LP.z - 1;
      int maxZ = LP.z + 2;
      for (int x = minX; x <= maxX; ++x)
      {
        for (int y = minY; y <= maxY; ++y)
        {
          for (int z = minZ; z <= maxZ; ++z)
            this.movementOptions.RemoveAt(x, y, z);
        }
      }
    }

    public void CreateMovementOptionSimple(int x, int y, int z)
    {
      bool here = true;
      bool above = true;
      bool below = true;
      // Only rows strictly between the bottom and top layers are evaluated. Rows y = 0 and y = sy
      // - 1 get all-false flags, which MovementOptions turns into access 0 and cost 1000.
      if (y < this._construct.AllBasicsRestricted.sy - 1 && y > 0)
      {
        // A flag stays true for an empty cell and turns false only when a block is present (the
        // bool conversion) and is not pathfindable.
        if ((bool) this._construct.AllBasicsRestricted[x, y, z] && !this._construct.AllBasicsRestricted[x, y, z].IsPathfindable())
          here = false;
        if ((bool) this._construct.AllBasicsRestricted[x, y + 1, z] && !this._construct.AllBasicsRestricted[x, y + 1, z].IsPathfindable())
          above = false;
        if ((bool) this._construct.AllBasicsRestricted[x, y - 1, z] && !this._construct.AllBasicsRestricted[x, y - 1, z].IsPathfindable())
          below = false;
        this.movementOptions.Write(x, y, z, new MovementOptions(here, above, below));
      }
      else
        this.movementOptions.Write(x, y, z, new MovementOptions(false, false, false));
    }

    public void CreateMovementOption(int x, int y, int z)
    {
      // Index i covers x-1..x+1, j covers y-1..y+2 and k covers z-1..z+1. So [1,1,1] is the cell
      // itself, [1,0,1] the cell below and [1,2,1] the cell above.
      bool[,,] segment = new bool[3, 4, 5];
      int i = 0;
      for (int bx = x - 1; bx <= x + 1; ++bx)
      {
        int j = 0;
        for (int by = y - 1; by <= y + 2; ++by)
        {
          int k = 0;
          for (int bz = z - 1; bz <= z + 1; ++bz)
          {
            // A cell counts as occupied only when it is below sy, holds a block and that block
            // IsAlive. Anything at or above the top layer reads as empty.
            if (by < this._construct.AllBasicsRestricted.sy && (bool) this._construct.AllBasicsRestricted[bx, by, bz] && this._construct.AllBasicsRestricted[bx, by, bz].IsAlive)
              segment[i, j, k] = true;
            else
              segment[i, j, k] = false;
            ++k;
          }
          ++j;
        }
        ++i;
      }
      this.movementOptions.Write(x, y, z, new MovementOptions(segment));
    }

    public MovementDescription CheckLocationSimple(
      int x,
      int y,
      int z,
      int xdir,
      int ydir,
      int zdir)
    {
      // This shares the cache with CheckLocation, so whichever builder ran first for a cell
      // supplies the result until BlockChanged clears it.
      if (this.movementOptions.Read(x, y, z) == null)
        this.CreateMovementOptionSimple(x, y, z);
      return this.movementOptions.Read(x, y, z).GetCost(xdir, ydir, zdir);
    }

    public MovementDescription CheckLocation(
      int x,
      int y,
      int z,
      int xdir,
      int ydir,
      int zdir)
    {
      if (this.movementOptions.Read(x, y, z) == null)
        this.CreateMovementOption(x, y, z);
      return this.movementOptions.Read(x, y, z).GetCost(xdir, ydir, zdir);
    }

    /// <summary>
    /// Returns 4 outside the grid, a value the MovementOptions constructors never assign. In-bounds
    /// cells return the cached 0, 2 or 3.
    /// </summary>
    public int CheckAccess(int x, int y, int z)
    {
      if (!this._construct.AllBasicsRestricted.InBounds(x, y, z))
        return 4;
      if (this.movementOptions.Read(x, y, z) == null)
        this.CreateMovementOption(x, y, z);
      return this.movementOptions.Read(x, y, z).access;
    }

    public void SetNavSolution(int x, int y, int z, NavSolution NS)
    {
      // A current solution wins over NS. The store is written only when the slot is empty or its
      // solution is OutOfDate.
      NavSolution existing = this.navArray.Read(x, y, z);
      if (existing != null && !existing.OutOfDate)
        return;
      this.navArray.Write(x, y, z, NS);
    }

    public NavSolution GetNavSolution(int x, int y, int z)
    {
      return !this._construct.AllBasicsRestricted.InBounds(x, y, z) ? null : this.navArray.Read(x, y, z);
    }
  }
}

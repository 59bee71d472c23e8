/*
 * Ordered set of shell racks feeding one cannon. Shell counts and capacities are summed across the
 * racks, and shells are drawn from the first rack in insertion order that yields one.
 * ClearAllOfWrongGauge applies a new gauge to every rack, emptying only the racks whose diameter
 * actually changed.
 */
using SeltaVel.Core.Collections;

public class ShellRackCollection
{
    /// <summary>
    /// Created with 32 passed to the collection constructor; racks are kept in insertion order,
    /// which sets the draw priority.
    /// </summary>
    public ISimpleSafeCollection<IShellRackModel> Racks = (ISimpleSafeCollection<IShellRackModel>)new SimpleSafeCollection<IShellRackModel>(32);

    public int ShellCount
    {
        get
        {
            int shellCount = 0;
            int count = this.Racks.Count;
            for (int index = 0; index < count; ++index)
                shellCount += this.Racks[index].ShellCount;
            return shellCount;
        }
    }

    public void Add(IShellRackModel newRack) => this.Racks.Add(newRack);

    public void Clear() => this.Racks.Clear();

    public void ClearAllOfWrongGauge(float correctGauge)
    {
        int count = this.Racks.Count;
        for (int index = 0; index < count; ++index)
        {
            IShellRackModel rack = this.Racks[index];
            float diameter = rack.Diameter;
            // The old diameter is captured before SetDiameter, so a change can be detected.
            // SetDiameter also recomputes the rack's capacity.
            rack.SetDiameter(correctGauge);
            if ((double)diameter != (double)rack.Diameter)
            {
                // A changed gauge makes the stored shells unusable, so they are discarded and the
                // intake timers restart. For example, a 0.1 m rack set to 0.12 m is emptied, while
                // a rack already at 0.12 m only has its intake reloads delayed.
                rack.ClearShells();
                foreach (AdvCannonAmmoIntake intake in rack.Intakes)
                    intake.ResetTime();
            }
            else
            {
                foreach (AdvCannonAmmoIntake intake in rack.Intakes)
                    intake.DelayReload();
            }
            // The count is rebuilt from the chamber and containers, since ClearShells or
            // SetDiameter may leave it out of step.
            rack.RecheckShellCount();
        }
    }

    public ShellModel GetNextShell(bool popIt)
    {
        int count = this.Racks.Count;
        for (int index = 0; index < count; ++index)
        {
            IShellRackModel shellRackModel = this.Racks[index];
            if (shellRackModel.ShellCount > 0)
            {
                // A rack with shells may still return null, such as a belt rack that is still
                // loading, so the search moves on to the next rack.
                ShellModel nextShell = shellRackModel.GetNextShell(popIt);
                if (nextShell != null)
                    return nextShell;
            }
        }
        return (ShellModel)null;
    }

    public ShellModel PeekNextShell()
    {
        int count = this.Racks.Count;
        for (int index = 0; index < count; ++index)
        {
            // Unlike GetNextShell, the ShellCount filter is skipped here because each rack's
            // PeekNextShell checks its own contents.
            ShellModel shellModel = this.Racks[index].PeekNextShell();
            if (shellModel != null)
                return shellModel;
        }
        return (ShellModel)null;
    }

    public int ShellCapacity()
    {
        int totalCapacity = 0;
        int count = this.Racks.Count;
        for (int index = 0; index < count; ++index)
            totalCapacity += this.Racks[index].ShellCapacity;
        return totalCapacity;
    }

    /// <summary>
    /// Forwards the end of feeler traversal to the rack collection's Done call.
    /// </summary>
    public void FeelingDone() => this.Racks.Done();
}

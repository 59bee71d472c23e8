/*
 * Declares nested containers for grouping flamer tanks: a Tank holds tank components, a TankSet
 * holds Tanks, and a FuelLine holds TankSets. FuelLines stores a line count together with an array
 * of FuelLine objects created in its constructor.
 */
using System.Collections.Generic;

namespace SeltaVel.Blocks.Flamers
{
    /// <summary>
    /// Subsystem for flamers: organization of tanks in grid.
    /// </summary>

    public class Tank
    {
        private List<FlamerTankAbstract> Tanks = new List<FlamerTankAbstract>();
    }

    public class TankSet
    {
        private List<Tank> Tank = new List<Tank>();
    }

    public class FuelLine
    {
        public List<TankSet> TankSets = new List<TankSet>();
    }

    public class FuelLines
    {
        public readonly int LineCount;
        public readonly FuelLine[] Lines;

        public FuelLines(int lineCount)
        {
            LineCount = lineCount;
            Lines = new FuelLine[3];
            for (int i = 0; i < lineCount; i++)
            {
                Lines[i] = new FuelLine();
            }
        }
    }
}

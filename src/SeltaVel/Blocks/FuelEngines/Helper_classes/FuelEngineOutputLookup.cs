
namespace SeltaVel.Blocks.FuelEngines.Helper_classes
{
    /// <summary>
    /// Dimension indices for storing the max data based on priority and desired fuel/air useage
    /// </summary>
    public class FuelEngineOutputLookup
    {
        // we only need a resolution of 0,1,2
        // which means "none, one, two", but to make our lives easier
        // we subtract any priority from this constant to make it between 0,1,2
        // e.g.: "nonZero, zero, negative" -> 1 - (1,0,-1)
        private const int PriorityForIndexCalc = 1;

        private readonly float[] DataByDemand = new float[3 * 100];

        /// <summary>
        /// There is no range check. The key must lie in 0..299, or the array access throws.
        /// </summary>
        public float Get(int demandKey)
        {
            return this.DataByDemand[demandKey];
        }

        public void Set(int demandKey, float value)
        {
            this.DataByDemand[demandKey] = value;
        }

        public static int PriorityToArrayIndex(int priority)
        {
            return PriorityForIndexCalc - priority;
        }

        public static int ArrayIndexToPriority(int arrayIndex)
        {
            int mod = 0;
            // Multiples of 100 are the first demand slot (demand 1) of their own row. This
            // mirrors the demand - 1 offset in GetKeyForPriorityAndDemand.
            if (arrayIndex % 100 == 0) { mod = 0; }
            return PriorityForIndexCalc - (arrayIndex / 100) - mod;
        }

        /// <summary>
        /// Demand is 1-based, from 1 to 100. For example, priority 0 with demand 1 gives 1*100 + 0
        /// = 100.
        /// </summary>
        public static int GetKeyForPriorityAndDemand(int priority, int demand)
        {
            return PriorityToArrayIndex(priority) * 100 + demand - 1;
        }
    }
}

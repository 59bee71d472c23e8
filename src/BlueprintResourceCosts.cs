/*
 * Caches computed blueprint resource costs behind a lock. It hands back the newest entry that is
 * still valid for a query and removes out-of-date entries as it scans.
 */
using System.Collections.Generic;

public class BlueprintResourceCosts<T>
{
    private readonly List<BlueprintResourceCost<T>> CalculatedCosts = new List<BlueprintResourceCost<T>>();

    private readonly object LOCK = new object();

    public bool IsStillValid(ValueQueryType queryType, int aliveCount, out BlueprintResourceCost<T> validCosting)
    {
        lock (LOCK)
        {
            // The scan runs newest to oldest, so the most recently added valid costing wins. Going
            // backwards also lets RemoveAt drop out-of-date entries without skipping the next one.
            // Entries with any other validity stay in the list and are passed over.
            for (var index = CalculatedCosts.Count - 1; index >= 0; index--)
            {
                var blueprintResourceCost = CalculatedCosts[index];
                var calculationValidity = blueprintResourceCost.IsStillValid(queryType, aliveCount);
                if (calculationValidity == CalculationValidity.OutOfDate)
                {
                    CalculatedCosts.RemoveAt(index);
                }
                else if (calculationValidity == CalculationValidity.Valid)
                {
                    validCosting = blueprintResourceCost;
                    return true;
                }
            }

            validCosting = null;
            return false;
        }
    }

    public BlueprintResourceCost<T> Add(BlueprintResourceCost<T> blueprintResourceCost)
    {
        lock (LOCK)
        {
            // A null cost is not stored but is still returned, so a caller can wrap a fresh
            // calculation in Add and use its result either way.
            if (blueprintResourceCost != null)
            {
                CalculatedCosts.Add(blueprintResourceCost);
            }

            return blueprintResourceCost;
        }
    }
}

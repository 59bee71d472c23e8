/*
 * Holds one energy purchase request: callers set ToBuy and Bought, and StillToBuy passes ToBuy
 * minus Bought with 0 to Clamping.Max, so ToBuy 5 and Bought 2 yield 3.
 */
using SeltaVel.Core.Help;

namespace SeltaVel.Ftd.Constructs
{
    public class ResourcePurchaseRequests
    {
        public PurchaseType Energy { get; } = new PurchaseType();

        public ResourcePurchaseRequests()
        {
        }

        public bool AnyRemaining => Energy.StillToBuy > 1;

        public bool AnyInitiallyRequested => Energy.ToBuy > 0;
    }

    public class PurchaseType
    {
        public float ToBuy = 0;
        public float Bought = 0;

        public float StillToBuy => Clamping.Max(ToBuy - Bought, 0);
    }
}

/*
 * Keeps one shared, concurrent pool of 5000 GridCastHit objects, from which ObjectCasting takes a
 * hit for each intersection it records.
 */
using SeltaVel.Core.ObjectPooling.Concurrency.ReallySimple;

namespace SeltaVel.GridCasts
{
    public static class GridHitPool
    {
        public static ReallySimpleConcurrentPool<GridCastHit> Pool = new ReallySimpleConcurrentPool<GridCastHit>(5000, () => new GridCastHit());
    }
}

/*
 * Reports whether a moving projectile has gone below the terrain, sampling the terrain height only
 * after enough travel. Callers add the distance moved to DistanceSinceGroundCheck. Once it passes
 * NextCheck, the height is sampled, and the next interval becomes half the height above ground,
 * but at least 5. Example: 40 above ground means the next check comes after 20 units.
 */
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Profiling;
using SeltaVel.Ftd.Terrain;
using UnityEngine;

public class GroundHitChecker : IGroundHitChecker
{
    public float DistanceSinceGroundCheck { get; set; }

    public bool GroundHitCheck(Vector3 positionNow)
    {
        float start = P.Active ? ProjectileProfiler.Instance.GroundHit.Start() : 0f;
        bool result = false;
        if (DistanceSinceGroundCheck > NextCheck)
        {
            // Reset at each check, so the distance counts from the most recent sample.
            DistanceSinceGroundCheck = 0f;
            float heightAboveGround = positionNow.y - StaticTerrainAltitude.AltitudeForGameWorldPositionInMainFrame(positionNow);
            if (heightAboveGround < 0f)
            {
                result = true;
            }
            else
            {
                NextCheck = Mathf.Max(5f, heightAboveGround / 2f);
            }
        }
        if (P.Active)
        {
            ProjectileProfiler.Instance.GroundHit.Finish(start);
        }
        return result;
    }

    private float NextCheck = 10f;
}

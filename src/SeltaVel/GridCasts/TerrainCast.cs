/*
 * Tests a ray against the terrain and, on a hit, turns the result into a pooled grid-cast hit that
 * is added to a GridCastReturn. The vector overload does the test: a start point at or below
 * terrain altitude counts as an immediate hit, and otherwise a Unity raycast on the terrain layer
 * is used.
 */
using SeltaVel.Core.Unity;
using SeltaVel.Ftd.Terrain;
using UnityEngine;

namespace SeltaVel.GridCasts
{
    public class TerrainCast
    {
        public static void CheckPath(GridCastReturn hits)
        {
            // Calls the overload with ignoreWater left false, so a ray that starts inside terrain
            // reports a hit at distance 0.
            var hit = CheckPath(hits.Position, hits.Direction, hits.Range);
            if (hit.Hit)
            {
                var gridCastHit = GridHitPool.Pool.Acquire();
                gridCastHit.Setup(
                    hit.GlobalHitPoint,
                    hit.GlobalHitPoint,
                    hit.Normal,
                    hit.Distance
                );
                
                // The hit is tagged as terrain and as crossing from non-construct space into a
                // construct. The ray direction is stored unchanged as both the world and the local
                // direction.
                gridCastHit.HitSource = HitSource.Terrain;
                gridCastHit.From = BarrierCondition.NotConstructs;
                gridCastHit.Into = BarrierCondition.Construct;

                gridCastHit.RayDirection = hits.Direction;
                gridCastHit.RayLocalDirection = hits.Direction;
                
                hits.AddAndSort(gridCastHit);
            }
        }

        public static TerrainHit CheckPath(Vector3 p1, Vector3 dir, float range, bool ignoreWater = false)
        {
            // Construct on water struts fail
            if (!ignoreWater && StaticTerrainAltitude.AltitudeForGameWorldPositionInMainFrame(p1) >= p1.y)
            {
                // The start point is at or below terrain altitude, so the hit is that point
                // itself. It has distance 0 and an upward normal, and no raycast is made.
                return new TerrainHit
                {
                    Hit = true,
                    GlobalHitPoint = p1,
                    Distance = 0,
                    Normal = Vector3.up,
                    TransformHit = GAMESTATE.T_GAMESTATE
                };
            }
            
            if (range > 0 && UnityEngine.Physics.Raycast(p1, dir, out RaycastHit rh, range, (int) LayerMasks.Terrain))
            {
                return new TerrainHit
                {
                    Hit = true, 
                    GlobalHitPoint = rh.point, 
                    Distance = rh.distance, 
                    Normal = rh.normal, 
                    TransformHit = rh.transform
                };
            }

            return new TerrainHit {Hit = false};
        }
    }
    
    public class TerrainHit
    {
        public bool Hit{get;set;}
        public Vector3 GlobalHitPoint{get;set;}
        public float Distance{get;set;}
        public Vector3 Normal{get;set;}
        public Transform TransformHit{get;set;}
    }
}

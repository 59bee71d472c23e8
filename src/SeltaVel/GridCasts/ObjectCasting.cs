/*
 * Tests the ray stored in a GridCastReturn against objects that have no block grid: missiles, CRAM
 * shells, player avatars, shield planes and balloons. Each test builds a box or sphere around the
 * object and asks an intersection helper whether the ray meets it within the return's range. Every
 * hit is taken from GridHitPool, filled with its entry point, out point, normal, source and
 * damageable target, then added in sorted order. Shields can be checked one by one over the global
 * list, or through a faster pass that first culls constructs by their enlarged bounding boxes.
 */
using System;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Intersections;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Game.Pools;
using UnityEngine;


namespace SeltaVel.GridCasts
{
    public static class ObjectCasting
    {
        /// <summary>
        /// One intersection helper is shared by all targets, so each projectile's result must be
        /// read before the next test.
        /// </summary>
        public static void MissilesAndCrams(GridCastReturn results, float targetDiameterMultiplier = 1f)
        {
            var intersectionChecker = new RayCuboidIntersection();
                try
                {
                    // An IndexOutOfRangeException ends the missile loop without logging, other
                    // exceptions are logged, and the CRAM shells are checked in either case.
                    for (var i = 0; i < Objects.Instance.Missiles.Count; i++)
                    {
                        var item = Objects.Instance.Missiles.Objects[i];
                        Projectile(results, item, intersectionChecker, targetDiameterMultiplier);
                    }
                }
                catch (IndexOutOfRangeException)
                {
                }
                catch (Exception e)
                {
                    AdvLogger.LogException("Unhandled exception in MissilesAndCrams",e);
                }

            var pool = Pooler.GetPool<CramProjectilePool>();
            for (var i = 0; i < pool.ActiveShells.Count; i++)
            {
                var item = pool.ActiveShells[i];
                // Only active shells in the pool are tested.
                if (item.Active)
                {
                    Projectile(results, item, intersectionChecker, targetDiameterMultiplier);
                }
            }
        }

        public static void Projectile(GridCastReturn results, IProjectile target, RayCuboidIntersection intersectionChecker, float targetDiameterMultiplier = 1f)
        {
            if (target != null)
            {
                // The box is centred on the projectile and its length lies along local z; a 0.2
                // diameter with multiplier 2 gives a half width of 0.2.
                var halfWidth = targetDiameterMultiplier * target.Diameter / 2f;
                if (intersectionChecker.CheckIntersection(new Vector3(-halfWidth, -halfWidth, -target.Length / 2f), new Vector3(halfWidth, halfWidth, target.Length / 2f), target.SafePosition, target.SafeRotation, results.Position, results.Direction, results.Range, false))
                {
                    var gridCastHit = GridHitPool.Pool.Acquire();
                    gridCastHit.Setup(intersectionChecker.Point, target, intersectionChecker.Range, HitSource.MissileAndCram, results.Direction);
                    gridCastHit.DamageableObject = target;
                    gridCastHit.OutPointLocal = intersectionChecker.Point;
                    gridCastHit.LocalNormal = intersectionChecker.LocalNormal;
                    results.AddAndSort(gridCastHit);
                }
            }
        }

        public static void Avatars(GridCastReturn results)
        {
            var i = 0;
            var count = Objects.Instance.Players.Count;
            PlayerSetupBase playerSetupBase = null;
            var intersectionChecker = new RayCuboidIntersection();
            i = 0;
            while (i < count)
            {
                playerSetupBase = Objects.Instance.Players.Objects[i];
                // Avatars are a 1 × 2 × 1 box standing on their position, from y = 0 up to y = 2.
                if (intersectionChecker.CheckIntersection(new Vector3(-0.5f, 0f, -0.5f), new Vector3(0.5f, 2f, 0.5f), playerSetupBase.FastPosition, playerSetupBase.SafeRotation, results.Position, results.Direction, results.Range, false))
                {
                    var gridCastHit = GridHitPool.Pool.Acquire();
                    gridCastHit.Setup(intersectionChecker.Point, playerSetupBase, intersectionChecker.Range, HitSource.Avatar, results.Direction);
                    gridCastHit.DamageableObject = playerSetupBase.DamageToPlayer;
                    // The exit point is placed 1 unit past the entry along the local ray
                    // direction.
                    gridCastHit.OutPointLocal = intersectionChecker.Point + intersectionChecker.LocalDir * 1f;
                    gridCastHit.LocalNormal = intersectionChecker.LocalNormal;
                    results.AddAndSort(gridCastHit);
                }
                i++;
            }
        }

        public static void Shields(GridCastReturn results)
        {
            var i = 0;
            var count = Objects.Instance.Shields.Count;
            ShieldProjector shieldProjector = null;
            var intersectionChecker = new RayCuboidIntersection();
            i = 0;
            while (i < count)
            {
                shieldProjector = Objects.Instance.Shields.Objects[i];
                if (shieldProjector != null)
                {
                    Shield(results, shieldProjector, intersectionChecker);
                }
                i++;
            }
        }

        public static void Shield(GridCastReturn results, ShieldProjector projector, RayCuboidIntersection intersectionChecker, bool forceCheck = false)
        {
            // forceCheck skips the test for an active, non-none shield.
            if (forceCheck || (projector.ShieldClass.ShieldState && projector.ShieldData.Type != enumShieldType.none))
            {
                var shield = projector.ShieldClass.shield;
                // The shield is a thin plate, Width by Height, 0.2 thick along its local z,
                // centred on the shield transform.
                if (intersectionChecker.CheckIntersection(new Vector3(-(float)projector.ShieldData.Width / 2f, -(float)projector.ShieldData.Height / 2f, -0.1f), new Vector3((float)projector.ShieldData.Width / 2f, (float)projector.ShieldData.Height / 2f, 0.1f), shield.SafePosition, shield.SafeRotation, results.Position, results.Direction, results.Range, false))
                {
                    var gridCastHit = GridHitPool.Pool.Acquire();
                    gridCastHit.Setup(intersectionChecker.Point, shield, intersectionChecker.Range, HitSource.Shield, results.Direction);
                    // The projector serves as both the block hit and the damageable object, and
                    // its construct is recorded for later explosion lookups.
                    gridCastHit.BlockHit = projector;
                    gridCastHit.DamageableObject = projector;
                    gridCastHit.OutPointLocal = intersectionChecker.Point + intersectionChecker.LocalDir * 0.2f;
                    gridCastHit.LocalNormal = Vector3.forward;
                    gridCastHit.ConstructInvolved = projector.GetConstructableOrSubConstructable();
                    results.AddAndSort(gridCastHit);
                }
            }
        }

        /// <summary>
        /// Quick is NOT good enough to defend against missiles. It is good enough for returning fired team shields.
        /// </summary>
        /// <param name="results"></param>
        /// <param name="fnSelect"></param>
        public static void ShieldsQuick(GridCastReturn results, Func<ShieldProjector, bool> fnSelect)
        {
            // Each construct's bounding box is widened by 25 on every axis before the aligned ray
            // test, so the per-projector checks run only for constructs near the ray.
            var diff = new Vector3(25,25,25);
            var intersectionChecker = new RayCuboidIntersection();
            foreach (var cube in StaticConstructablesManager.constructables)
            {
                if (cube != null)
                {
                    if (cube.iBlockTypeStorage.ShieldProjectorStore.Count > 0)
                    {
                        if (intersectionChecker.CheckAligned(cube.AABB.m-diff, cube.AABB.M +diff, results.Position, results.Direction, results.Range))
                        {
                            var shields =  cube.iBlockTypeStorage.ShieldProjectorStore.Blocks;
                            for (var i = 0; i < shields.Count; i++)
                            {
                                var projector = shields[i];
                                if (projector!=null)
                                {
                                    if(fnSelect(projector) && projector.ShieldClass.shield!= null)
                                    {
                                        // Only shields whose forward direction points against the
                                        // ray, with a dot product below 0, are tested.
                                        if (Vector3.Dot(projector.ShieldClass.shield.SafeForward, results.Direction) < 0)
                                        {
                                            Shield(results, projector, intersectionChecker);
                                        }
                                    }
                                        
                                }
                                   
                            }
                        }
                    }
                }
            }
        }

        public static void Balloons(GridCastReturn results)
        {
            // Balloons are spheres of diameter Scale centred on their position.
            var raySphereIntersection = new RaySphereIntersection();
            var objects = Objects.Instance.Balloons.Objects;
            var count = objects.Count;
            for (var i = 0; i < count; i++)
            {
                var hotAirBalloon = objects[i];
                if(hotAirBalloon != null)
                {
                    if(raySphereIntersection.CheckIntersection(hotAirBalloon.FastPosition, hotAirBalloon.Scale / 2f, results.Position, results.Direction, results.Range, false))
                    { 
                        var gridCastHit = GridHitPool.Pool.Acquire();
                        // The normal runs from the sphere centre to the entry point.
                        gridCastHit.Setup(raySphereIntersection.Point, raySphereIntersection.OutPoint, (raySphereIntersection.Point - hotAirBalloon.FastPosition).normalized, raySphereIntersection.Range);
                        gridCastHit.HitSource = HitSource.Balloon;
                        gridCastHit.DamageableObject = hotAirBalloon;
                        results.AddAndSort(gridCastHit);
                    }
                }
            }
        }
    }
}

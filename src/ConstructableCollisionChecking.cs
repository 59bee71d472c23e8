/*
 * Each fixed update, flags constructs that touch the terrain or each other. The first access to
 * Instance creates the singleton, which runs one pass straight away and then registers on
 * FixedUpdateEvent. Vehicles test four bottom corners of their AABB and its centre against terrain
 * altitude. Every pair of constructs is also tested for box overlap, except for some layer
 * combinations and pairs that both spawned very recently. Any hit calls Trigger, and a construct
 * can be triggered more than once in a single pass.
 */
using SeltaVel.Core;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using SeltaVel.Ftd.Terrain;
using UnityEngine;

public class ConstructableCollisionChecking
{    
    public static ConstructableCollisionChecking Instance { get { return _instance ?? (_instance = new ConstructableCollisionChecking()); } }
    private static ConstructableCollisionChecking _instance = null;

    private ConstructableCollisionChecking()
    {
        TestTearDown.RegisterForSingletonTeardown(TeardownPhase.EarlyDestroyBeBc4Cache, TearDown);

        // Runs once immediately with a zero timestep, so the first check does not wait for the
        // next fixed update.
        Run(new TimeStep(0f));
        GameEvents.FixedUpdateEvent.RegWithEvent(Run);
    }

    private void TearDown()
    {
        _instance = null;

        GameEvents.FixedUpdateEvent.UnregWithEvent(Run);
    }

    private void Run(ITimeStep dt)
    {
        CalculteConstructConstructIntersection(dt);
        CalculateConstructTerrainIntersection(dt);
    }

    private void CalculateConstructTerrainIntersection(ITimeStep dt)
    {
        int constructCount = StaticConstructablesManager.constructables.Count;

        for (int i = 0; i < constructCount; ++i)
        {
            MainConstruct c = StaticConstructablesManager.constructables[i];

            if (c.GetConstructableType() == enumConstructableTypes.vehicle)
            {
                // m and M are the AABB's minimum and maximum corners. The tests stop at the first
                // point that touches, so a construct is triggered at most once here per pass.
                Vector3 min = c.AABB.m;
                Vector3 max = c.AABB.M;

                if (IntersectionWithTerrain(min))
                {
                    Trigger(c);
                }
                else if (IntersectionWithTerrain(new Vector3(max.x, min.y, min.z)))
                {
                    Trigger(c);
                }
                else if (IntersectionWithTerrain(new Vector3(max.x, min.y, max.z)))
                {
                    Trigger(c);
                }
                else if (IntersectionWithTerrain(new Vector3(min.x, min.y, max.z)))
                {
                    Trigger(c);
                }
                else if (IntersectionWithTerrain(c.AABB.center))
                {
                    Trigger(c);
                }
            }
        }
    }

    private bool IntersectionWithTerrain(Vector3 gp)
    {
        // True when the terrain is above the point's y minus 5. With altitude 10, y 14 gives 10 >
        // 9, which is true, while y 16 gives 10 > 11, which is false.
        return StaticTerrainAltitude.AltitudeForGameWorldPositionInMainFrame(gp) > gp.y - 5f;
    }

    private void CalculteConstructConstructIntersection(ITimeStep dt)
    {
        int constructCount = StaticConstructablesManager.constructables.Count;

        for (int i = 0; i < constructCount; ++i)
        {
            MainConstruct A = StaticConstructablesManager.constructables[i];

            // Starting j at i + 1 visits each unordered pair exactly once.
            for (int j = i + 1; j < constructCount; ++j)
            {
                MainConstruct B = StaticConstructablesManager.constructables[j];

                // Skips any pair made of AllowRemoteMothership with either
                // DisallowMothershipRemote or AllowRemoteMothership. AllowRemoteMothership paired
                // with any other layer is still tested.
                if (A.DockingRestricted.CurrentLayer == Layers.DisallowMothershipRemote && B.DockingRestricted.CurrentLayer == Layers.AllowRemoteMothership) { }
                else if (A.DockingRestricted.CurrentLayer == Layers.AllowRemoteMothership && B.DockingRestricted.CurrentLayer == Layers.DisallowMothershipRemote) { }
                else if (A.DockingRestricted.CurrentLayer == Layers.AllowRemoteMothership && B.DockingRestricted.CurrentLayer == Layers.AllowRemoteMothership) { }

                else if (A.SpawnTime.Since < 0.3f && B.SpawnTime.Since < 0.3f)
                {
                    // We are 'alive' because we were assembled together: it takes time to set them as physics joined in MP. Give it a few frames!
                }
                else if (Intersection(A.AABB, B.AABB))
                {
                    Trigger(A);
                    Trigger(B);
                }
            }
        }
    }

    private void Trigger(MainConstruct C)
    {
        C.Triggers.TriggerMeInstantaneously();
    }

   
    /// <summary>
    /// Two boxes overlap when, on every axis, twice the distance between centres is less than the
    /// sum of their sizes. Centres 4 apart with sizes 6 and 4 give 8 &lt; 10, an overlap, while
    /// boxes that only touch do not count.
    /// </summary>
    private bool Intersection(IAABB a, IAABB b)
    {
        float allowedOffset = 0f;

        return (Mathf.Abs(a.center.x - b.center.x) * 2f < (allowedOffset + (a.size.x + b.size.x))) &&
               (Mathf.Abs(a.center.y - b.center.y) * 2f < (allowedOffset + (a.size.y + b.size.y))) &&
               (Mathf.Abs(a.center.z - b.center.z) * 2f < (allowedOffset + (a.size.z + b.size.z)));
    }
}

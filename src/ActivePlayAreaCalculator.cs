/*
 * Keeps an axis-aligned box around everything currently in play and answers quick relevance
 * questions against it. The first access to Instance creates the singleton, and its constructor
 * hooks Calculate onto two pre-update events. Before every fixed and late update, Calculate
 * rebuilds the bounds from each existing construct's AABB and each player position, then pads
 * them. InAreaOfPlay and MovesThroughAreaOfPlay read only these cached bounds, while
 * DoINeedToRaycast walks the constructs and players directly. Teardown clears the singleton and
 * unregisters both handlers, so the next access to Instance builds a fresh one.
 */
using System;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Core;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Threading;
using UnityEngine;

public class ActivePlayAreaCalculator
{
    /// <summary>
    /// Reading Instance is what starts the per-frame recalculation, because the constructor
    /// registers the event handlers.
    /// </summary>
    public static ActivePlayAreaCalculator Instance { get { return _instance ?? (_instance = new ActivePlayAreaCalculator()); } }
    private static ActivePlayAreaCalculator _instance = null;

    /// <summary>
    /// Cached lower (m-prefixed) and upper (M-prefixed) bounds per axis. Until the first Calculate
    /// they are all 0, so InAreaOfPlay returns false for every point.
    /// </summary>
    private float mX, MX;
    private float mY, MY;
    private float mZ, MZ;

    /// <summary>
    /// Incremented by DoINeedToRaycast and not read anywhere in this class.
    /// </summary>
    private int totalRequests = 0;
    private int confirmedRequests = 0;
    /// <summary>
    /// Set only by InitialiseForTesting. Once set, DoINeedToRaycast always returns true and never
    /// counts the request.
    /// </summary>
    private bool _forceYes = false;

    private ActivePlayAreaCalculator()
    {
        TestTearDown.RegisterForSingletonTeardown(TeardownPhase.EarlyDestroyBeBc4Cache, TearDown);

        GameEvents.PrePreFixedUpdateEvent.RegWithEvent(Calculate);
        GameEvents.PrePreLateUpdate.RegWithEvent(Calculate);
    }

    private void TearDown()
    {
        _instance = null;

        GameEvents.PrePreFixedUpdateEvent.UnregWithEvent(Calculate);
        GameEvents.PrePreLateUpdate.UnregWithEvent(Calculate);
    }

    private void Calculate(ITimeStep dt)
    {
        Calculate();
    }

    private void Calculate()
    {
        // The box starts inverted so that the first Min/Max takes the first point it sees. With no
        // existing constructs and no players, it stays inverted even after padding, because
        // infinity minus 100 is still infinity, and nothing is in the area.
        Vector3 m = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
        Vector3 M = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);

        foreach (MainConstruct C in StaticConstructablesManager.constructables)
        {
            if (C.Exists)
            {
                // The AABB is refreshed before it is read so the box reflects the current state of
                // the construct.
                C.UpdateAABB();
                Vector3 cm = C.AABB.m;
                Vector3 cM = C.AABB.M;

                m = Vector3.Min(m, cm);
                M = Vector3.Max(M, cM);
            }
        }

        foreach (PlayerSetupBase player in Objects.Instance.Players.Objects)
        {
            Vector3 p = player.MainThreadPosition;

            m = Vector3.Min(m, p);
            M = Vector3.Max(M, p);
        }

        // Pads each side by 100 units. For example, a lone construct spanning x 0..50 gives x
        // bounds of -100..150.
        Vector3 buffer = 100f * Vector3.one;

        m -= buffer;
        M += buffer;

        mX = m.x;
        mY = m.y;
        mZ = m.z;
        MX = M.x;
        MY = M.y;
        MZ = M.z;
    }

    public void InitialiseForTesting()
    {
        // Infinite bounds make every finite point count as inside. The next Calculate overwrites
        // them if the events fire, but _forceYes stays set.
        mX = float.NegativeInfinity;
        mY = float.NegativeInfinity;
        mZ = float.NegativeInfinity;
        MX = float.PositiveInfinity;
        MY = float.PositiveInfinity;
        MZ = float.PositiveInfinity;
        _forceYes = true;
    }

    public bool InAreaOfPlay(Vector3 gameWorldPosition)
    {
        // All comparisons are strict, so a point lying exactly on a boundary counts as outside.
        return gameWorldPosition.x > mX && gameWorldPosition.x < MX && gameWorldPosition.y > mY && gameWorldPosition.y < MY && gameWorldPosition.z > mZ && gameWorldPosition.z < MZ;
    }

    public bool MovesThroughAreaOfPlay(Vector3 gameWorldPositionStart, Vector3 gameWorldPositionEnd)
    {
        // For each axis, the test passes if at least one endpoint is above the minimum and at
        // least one is below the maximum. With x bounds 0..10, start.x -5 and end.x 20 pass. This
        // compares the segment's bounding box with the area, so a segment that only passes near a
        // corner can still return true.
        bool touches = (gameWorldPositionStart.x > mX || gameWorldPositionEnd.x > mX) && (gameWorldPositionStart.x < MX || gameWorldPositionEnd.x < MX);
        touches = touches && (gameWorldPositionStart.y > mY || gameWorldPositionEnd.y > mY) && (gameWorldPositionStart.y < MY || gameWorldPositionEnd.y < MY);
        touches = touches && (gameWorldPositionStart.z > mZ || gameWorldPositionEnd.z > mZ) && (gameWorldPositionStart.z < MZ || gameWorldPositionEnd.z < MZ);
        return touches;
    }

    [ExtraThread("Needs to be useable from extra thread")]
    public bool DoINeedToRaycast(Vector3 position, Vector3 direction, float distance)
    {
        if (_forceYes)
        {
            return true;
        }

        // The squared distance is used so the player test can compare against sqrMagnitude without
        // taking a square root.
        float distSqd = distance * distance;
        int ceilDist = Mathf.CeilToInt(distance);

        ++totalRequests;

        foreach (MainConstruct C in StaticConstructablesManager.constructables)
        {
            // Passes 25 plus the distance rounded up as the extra argument to Contains. A distance
            // of 10.2 gives 36.
            if (C.Exists && C.AABB.Contains(position, 25f + ceilDist))
            {
                ++confirmedRequests;

                return true;
            }
        }

        foreach (PlayerSetupBase player in Objects.Instance.Players.Objects)
        {
            Vector3 p = player.SafePosition;

            // The 25 is added to the squared distance, not to the distance itself. For distance
            // 10, the cut-off is sqrt(125), about 11.18 units.
            if ((p - position).sqrMagnitude < distSqd + 25f)
            {
                ++confirmedRequests;

                return true;
            }
        }

        return false;
    }
}

/*
 * Keeps every live projectile-borne harpoon, each paired with a line renderer that draws its
 * cable, in a lazily created singleton. NewHarpoon gives each harpoon a fresh id and stores its
 * renderer under that id. Handlers on the update event drop waypoints, discard harpoons that fail
 * CheckValidity along with their renderer objects, and redraw each cable from its segment points.
 * A scene change clears both collections.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects;
using SeltaVel.Modding;
using UnityEngine;
using SeltaVel.Physics;

public class ProjectileBorneHarpoonManager
{
    private static ProjectileBorneHarpoonManager _instance;
    public static ProjectileBorneHarpoonManager Instance
    {
        // After TearDown sets _instance to null, the next access builds a new manager and
        // registers its handlers again.
        get { return _instance ?? (_instance = new ProjectileBorneHarpoonManager()); }
    }

    List<ProjectileBorneHarpoon> _harpoons = new List<ProjectileBorneHarpoon>();
    Dictionary<ulong, LineRenderer> _renderers = new Dictionary<ulong, LineRenderer>();
    /// <summary>
    /// Incremented after each use, so ids start at zero and keep rising even across Reset.
    /// </summary>
    ulong _idMaster = 0;

    private ProjectileBorneHarpoonManager()
    {
        TestTearDown.RegisterForSingletonTeardown(TeardownPhase.Early, TearDown);

        GameEvents.UpdateEvent.RegWithEvent(HarpoonDropWaypoint);
        GameEvents.UpdateEvent.RegWithEvent(Update);

        GameEvents.SceneChange.RegWithEvent(Reset, false);
    }

    void TearDown()
    {
        _instance = null;

        GameEvents.UpdateEvent.UnregWithEvent(HarpoonDropWaypoint);
        GameEvents.UpdateEvent.UnregWithEvent(Update);

        GameEvents.SceneChange.UnregWithEvent(Reset);
    }

    void Reset()
    {
        _harpoons.Clear();

        // A failure while destroying renderer objects is only logged, so the dictionary is still
        // cleared afterwards.
        try
        {
            foreach (var renderer in _renderers)
            {
                if (renderer.Value != null && renderer.Value.gameObject != null)
                {
                    UnityEngine.Object.Destroy(renderer.Value.gameObject);
                }
            }
        }
        catch (Exception ex)
        {
            AdvLogger.LogException("Caught an exception whilst clearing up harpoon line renderers. Probably harmless.", ex);
        }

        _renderers.Clear();
    }

    public ProjectileBorneHarpoon NewHarpoon(Block linkedTransformCable, IMainConstructBlock linkedConstructableCable, IPositionReturn fnPositionReturn, float cableLength, float widthFactor)
    {
        ProjectileBorneHarpoon harpoon = new ProjectileBorneHarpoon(linkedTransformCable, linkedConstructableCable, fnPositionReturn, cableLength, _idMaster++);
        LineRenderer renderer = R_Effects.HarpoonLine.InstantiateACopy(Vector3.zero, Quaternion.identity);

        // Scales the width taken from the effect template, so a widthFactor of 2 doubles both
        // ends.
        renderer.startWidth *= widthFactor;
        renderer.endWidth *= widthFactor;

        _harpoons.Add(harpoon);
        _renderers[harpoon.HarpoonId] = renderer;

        TransformOrganiser.Instance.Organise(renderer.transform, "Harpoons");

        return harpoon;
    }

    public void Update(ITimeStep t)
    {
        int length = _harpoons.Count;
        for (int i = 0; i < length; i++)
        {
            if (!_harpoons[i].CheckValidity())
            {
                UnityEngine.Object.Destroy((_renderers[_harpoons[i].HarpoonId].gameObject));
                _renderers[_harpoons[i].HarpoonId] = null;
                _harpoons.RemoveAt(i);

                // Stepping back rechecks the item that shifted into slot i. With three harpoons
                // and index 1 invalid, the old index 2 is tested next as index 1.
                i--;
                length--;
            }
        }

        // Waypoints do not advance while time is stopped, but lines are still redrawn.
        if (Time.timeScale > 0)
            foreach (var harpoon in _harpoons)
            {
                harpoon.UpdateWaypoints();
            }

        Update_DrawHarpoonLines();
    }

    void HarpoonDropWaypoint(ITimeStep t)
    {
        foreach (var harpoon in _harpoons)
        {
            harpoon.DropWaypoint();
        }
    }

    void Update_DrawHarpoonLines()
    {
        foreach (var harpoon in _harpoons)
        {
            // A cable with N segments needs N + 1 points, GetLineSegment(0) through
            // GetLineSegment(N).
            Vector3[] positions = new Vector3[harpoon.LineSegments + 1];

            for (int i = 0; i < harpoon.LineSegments + 1; i++)
            {
                positions[i] = harpoon.GetLineSegment(i);
            }

            LineRenderer renderer = _renderers[harpoon.HarpoonId];
            renderer.positionCount = positions.Length;
            renderer.SetPositions(positions);
        }
    }
}

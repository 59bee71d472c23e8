/*
 * Records a force direction and local application point, together with the time it started and how
 * long it lasts. Both Finshed and FractionalCompletion measure elapsed time against the cached
 * game time.
 */
using SeltaVel.Common.Forces;
using SeltaVel.Core.Timing;
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Displayer;
using UnityEngine;

public class ForceAddition
{
    public enumForceType Type;

    public Vector3 ForceGlobalDirection
    {
        get;
        private set;
    }

    public Vector3 ForceLocalPosition
    {
        get;
        private set;
    }

    public Vector3 ExtraGlobalTorque
    {
        get;
        set;
    }

    public float CreationTime
    {
        get;
        private set;
    }

    public float Duration
    {
        get;
        private set;
    }

    public bool Finshed
    {
        get
        {
            // True only once the elapsed time strictly exceeds Duration, so at exactly Duration it
            // is still unfinished.
            return GameTimer.Instance.TimeCache - CreationTime > Duration;
        }
    }

    public float RollOffTo
    {
        get;
        set;
    }

    public float FractionalCompletion
    {
        get
        {
            // Example: created at time 10 with duration 4, at time 11 this is 0.25; outside that
            // span it is clamped to 0 or 1.
            return Mathf.Clamp01((GameTimer.Instance.TimeCache - CreationTime) / Duration);
        }
    }

    public ForceAddition(Vector3 globalDirection, Vector3 localPosition, float duration, enumForceType type)
    {
        CreationTime = GameTimer.Instance.TimeCache;
        // Flooring at 0.05 keeps the division in FractionalCompletion away from zero or negative
        // durations.
        Duration = Mathf.Max(duration, 0.05f);
        ForceGlobalDirection = globalDirection;
        ForceLocalPosition = localPosition;
        Type = type;
        RollOffTo = 1f;
    }
}

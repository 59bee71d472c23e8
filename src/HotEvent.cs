/*
 * A short-lived heat source that holds full strength for EventDuration and then decays
 * exponentially. It counts as over once the cooldown time has also passed. HeatProfile reads its
 * weightings, temperature and current strength only while it is not over.
 */
using SeltaVel.Core.Widgets;
using UnityEngine;

public class HotEvent
{
    public float Temperature;

    public float TotalTemperatureWeighting;

    public float EventDuration { get; private set; }

    public float CooldownConstant { get; private set; }

    public float CooldownTime { get; private set; }

    public Vector3 LeftDownBackWeighting = new Vector3(1f, 1f, 1f);

    public Vector3 RightUpFrontWeighting = new Vector3(1f, 1f, 1f);

    private GameTime _eventTime { get; } = new GameTime();

    public HotEvent(float temperature, float duration, float cooldownTo5PercentTime, Vector3 mainLocalDirection, float totalTempWeighting)
    {
        // A direction such as (0,-1,0.5) splits into LeftDownBack (0,1,0) and RightUpFront
        // (0,0,0.5), so each face gets only the matching sign.
        LeftDownBackWeighting.x = Mathf.Max(0f - mainLocalDirection.x, 0f);
        LeftDownBackWeighting.y = Mathf.Max(0f - mainLocalDirection.y, 0f);
        LeftDownBackWeighting.z = Mathf.Max(0f - mainLocalDirection.z, 0f);
        RightUpFrontWeighting.x = Mathf.Max(mainLocalDirection.x, 0f);
        RightUpFrontWeighting.y = Mathf.Max(mainLocalDirection.y, 0f);
        RightUpFrontWeighting.z = Mathf.Max(mainLocalDirection.z, 0f);
        TotalTemperatureWeighting = totalTempWeighting;
        Temperature = temperature;
        _eventTime.Now();
        EventDuration = duration;
        // -ln(0.05) is about 3.0, so a 3-second cooldown gives a constant near 1. The strength
        // then falls to 5% at EventDuration plus the cooldown time, after which EventOver is true.
        CooldownConstant = 0f - (Mathf.Log(0.05f) / cooldownTo5PercentTime);
        CooldownTime = cooldownTo5PercentTime;
    }

    public bool EventOver => TimeSinceEventStarted > EventDuration + CooldownTime;

    public float TimeSinceEventStarted => _eventTime.Since;

    public float EventStrengthNow
    {
        get
        {
            float timeSinceEventStarted = TimeSinceEventStarted;
            if (timeSinceEventStarted < EventDuration)
            {
                return 1f;
            }

            return Mathf.Exp((0f - CooldownConstant) * (timeSinceEventStarted - EventDuration));
        }
    }
}

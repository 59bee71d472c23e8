/*
 * Shortens a TrailRenderer's length linearly to zero over TimeOut, while the base class destroys
 * the object at the end.
 */
using UnityEngine;

public class TimedObjectTrailDestructor : TimedObjectDestructor
{
    private TrailRenderer _trail;
    private float _startTime;
    private float _trailTime;

    private void Awake()
    {
        _trail = GetComponent<TrailRenderer>();
        _startTime = Time.time;
        _trailTime = (bool) _trail ? _trail.time : 0.0f;
    }

    public void Update()
    {
        if (!_trail && _trailTime == 0.0)
            return;
        var elapsed = Time.time - _startTime;
        // Example: TimeOut 2 and 0.5 s elapsed give t = 0.75, so the trail keeps three quarters of
        // its first length.
        var t = 1f - Mathf.Clamp01(elapsed / TimeOut);
        _trail.time = _trailTime * t;
    }
}

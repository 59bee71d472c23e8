/*
 * Reads a shell's fuse settings once, at construction, from the first part parameter of each fuse
 * type. Missing fuses get marker values: positive infinity for the timed, inertial and upper
 * altitude fuses, negative infinity for the lower altitude fuse, -1 for penetration depth, and 0
 * for proximity and time since first surface. The Has methods test those markers. The setters can
 * change the timed and altitude values later, but only when the matching fuse part exists;
 * otherwise they put the marker value back. A squash or shaped head anywhere in the shell parts
 * turns off both penetration-based fuses.
 */
using System.Linq;
using SeltaVel.Ftd.AdvancedCannons;

public class ShellModel_Fusing : IShellModel_Fusing
{
    private IShellModelForSubClasses _shell;

    // Fusing
    private bool _isSoftHead;
    private float _depthPenetrationLength;
    private float _timeSinceFirstImpact;
    private float _altToExplodeAbove;
    private float _altToExplodeBelow;
    private float _proximityDistance;
    private float _angleChangeBeforeExplode = float.PositiveInfinity;
    private float _fuseTimeSinceLaunch = 0;


    // CONSTRUCT

    // Fusing
    public ShellModel_Fusing(IShellModelForSubClasses shell)
    {
        _shell = shell;

        CheckForSoftHead();
        DeriveTimedFuseLength();
        DerivePenetrationDepthLength();
        DeriveAltitudeFuse();
        DeriveProxFuse();
        DeriveInertialFuse();
    }

    // Fusing

    private void CheckForSoftHead()
    {
        // Index 0 of the nose-first list needs at least one shell part. A health modifier at or
        // below HeadWeakHealthModifier counts as soft.
        _isSoftHead = _shell.PartsAndMesh.ShellPartsNoseFirst[0].HealthModifier <= AdvCannonConstants.HeadWeakHealthModifier;
    }

    public bool HasSoftHead()
    {
        return _isSoftHead;
    }

    private void DeriveInertialFuse()
    {
        var p = _shell.PartParams.Parameters.FirstOrDefault(t => t.Type == ShellModuleType.InertialFuse);
        // Only the first inertial fuse part counts; any further ones are ignored.
        _angleChangeBeforeExplode = (p != null) ? p.AngleChangeBeforeExplode : float.PositiveInfinity;
    }

    public float GetAngleChangeBeforeExplode()
    {
        return _angleChangeBeforeExplode;
    }


    private void DeriveProxFuse()
    {
        var p = _shell.PartParams.Parameters.FirstOrDefault(t => t.Type == ShellModuleType.ProximityFuse);
        _proximityDistance = (p == null) ? 0 : p.ProximityFuseDistance;
    }

    private void DeriveAltitudeFuse()
    {
        var p = _shell.PartParams.Parameters.FirstOrDefault(t => t.Type == ShellModuleType.AltitudeFuse);
        _altToExplodeAbove = (p == null) ? float.PositiveInfinity : p.AltitudeToExplodeAbove;
        _altToExplodeBelow = (p == null) ? float.NegativeInfinity : p.AltitudeToExplodeBelow;
    }

    /// <summary>
    /// Checks only the upper bound, so a fuse whose upper altitude is set to positive infinity
    /// reads as absent.
    /// </summary>
    public bool HasAltitudeFuse()
    {
        return _altToExplodeAbove < float.PositiveInfinity;
    }


    private void DeriveTimedFuseLength()
    {
        var p = _shell.PartParams.Parameters.FirstOrDefault(t => t.Type == ShellModuleType.TimedFuse);
        _fuseTimeSinceLaunch = (p == null) ? float.PositiveInfinity : p.TimedFuseLength;
    }

    public bool HasTimedFuse()
    {
        return _fuseTimeSinceLaunch < float.PositiveInfinity;
    }

    public float GetFuseTimeSinceLaunch()
    {
        return _fuseTimeSinceLaunch;
    }


    private void DerivePenetrationDepthLength()
    {
        var p = _shell.PartParams.Parameters.FirstOrDefault(t => t.Type == ShellModuleType.PenetrationDepthFuse);
        _depthPenetrationLength = (p == null) ? -1 : p.PenetrationDepthLength;
        _timeSinceFirstImpact = (p == null) ? 0 : p.TimeSinceFirstSurface;

        // Overrides any penetration-depth fuse part, so these heads never get depth or
        // time-since-first-surface fusing.
        if (_shell.PartsAndMesh.ShellParts.Any(t => t.Type == ShellModuleType.SquashHead || t.Type == ShellModuleType.ShapedHead))
        {
            _depthPenetrationLength = -1;
            _timeSinceFirstImpact = 0;
        }
    }

    public bool HasPenetrationFuse()
    {
        // A depth of 0 still counts as a fuse; only negative values mean none.
        return _depthPenetrationLength >= 0;
    }

    public bool HasInertialFuse()
    {
        return _angleChangeBeforeExplode < float.PositiveInfinity;
    }

    public bool HasTimeSinceFirstSurfaceFuse()
    {
        // A time of 0 reads as no fuse.
        return _timeSinceFirstImpact > 0;
    }

    public float GetPenetrationDepthLength()
    {
        return _depthPenetrationLength;
    }

    public float GetTimeSinceFirstImpact()
    {
        return _timeSinceFirstImpact;
    }

    public float GetAltitudeToExplodeAbove()
    {
        return _altToExplodeAbove;
    }

    public float GetAltitudeToExplodeBelow()
    {
        return _altToExplodeBelow;
    }

    public float GetProximity()
    {
        return _proximityDistance;
    }


    /// <summary>
    /// The part list is searched again on each call. Without a TimedFuse part, timeOfFlight is
    /// ignored and the fuse stays at positive infinity.
    /// </summary>
    public void SetATimeOfFlightFuse(float timeOfFlight)
    {
        var p = _shell.PartParams.Parameters.FirstOrDefault(t => t.Type == ShellModuleType.TimedFuse);
        _fuseTimeSinceLaunch = (p == null) ? float.PositiveInfinity : timeOfFlight;
    }

    /// <summary>
    /// Without an AltitudeFuse part, alt is ignored and the lower bound stays at negative infinity.
    /// </summary>
    public void SetLowAltitudeFuse(float alt)
    {
        var p = _shell.PartParams.Parameters.FirstOrDefault(t => t.Type == ShellModuleType.AltitudeFuse);
        _altToExplodeBelow = (p == null) ? float.NegativeInfinity : alt;
    }

    public void SetHighAltitudeFuse(float alt)
    {
        var p = _shell.PartParams.Parameters.FirstOrDefault(t => t.Type == ShellModuleType.AltitudeFuse);
        _altToExplodeAbove = (p == null) ? float.PositiveInfinity : alt;
    }
}

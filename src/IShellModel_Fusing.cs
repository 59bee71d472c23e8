/// <summary>
/// Fuse queries and setters. They report which fuse kinds a shell has and the trigger values for
/// time, penetration depth, impact, altitude, proximity and angle change. Time-of-flight and
/// altitude fuses can also be set.
/// </summary>
public interface IShellModel_Fusing
{
	bool HasSoftHead();

	bool HasTimedFuse();

	bool HasAltitudeFuse();

	bool HasPenetrationFuse();

	bool HasInertialFuse();

	bool HasTimeSinceFirstSurfaceFuse();

	float GetFuseTimeSinceLaunch();

	float GetPenetrationDepthLength();

	float GetTimeSinceFirstImpact();

	float GetAltitudeToExplodeAbove();

	float GetAltitudeToExplodeBelow();

	float GetProximity();

	void SetATimeOfFlightFuse(float t);

	void SetLowAltitudeFuse(float alt);

	void SetHighAltitudeFuse(float alt);

	float GetAngleChangeBeforeExplode();
}

/// <summary>
/// Read-only flags for IsStratAiControlled and ground, land and water locks, plus a maximum
/// altitude.
/// </summary>
public interface ILocks
{
	bool IsStratAiControlled { get; }

	float MaximumAltitude{ get; }

	bool GroundLocked{ get;}

	bool LandLocked{ get;}

	bool WaterLocked{ get;}
}

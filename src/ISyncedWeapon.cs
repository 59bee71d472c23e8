/// <summary>
/// Links a weapon to another synced weapon, with alive state, time since firing and a blocked
/// frame.
/// </summary>
public interface ISyncedWeapon
{
	ISyncedWeapon SyncedWeapon { get; }

	bool IsAlive { get; }

	float TimeSinceFired { get; }

	ulong SyncBlockedAtFrame { get; }
}

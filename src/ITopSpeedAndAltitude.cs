/*
 * Full module contract for speed and altitude measurement: a reset keyed by DesignChangeType, a
 * measurement call fed with state, timing, block health, position and power users, a frame-shift
 * hook and a TopSpeedPacket for sync.
 */
using SeltaVel.Core.Widgets;
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using System.Collections.Generic;

/// <summary>
/// Implementers also owe FilteredSpeed, which comes in through ITopSpeedAndAltitudeRestricted.
/// </summary>
public interface ITopSpeedAndAltitude : ITopSpeedAndAltitudeRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
	void ResetTopSpeedAndAltitude(DesignChangeType changeType);

	bool MeasuringAltitude { get; }

	void MeasureVelocityAndAltitude(bool tractored, bool stateIsOkay, bool recentlyCollidedWith, float timeSinceSpawn, float timeSinceDamaged, float fractionAliveBlocks, enumConstructableTypes type, Vector3d universePosition, IList<IPowerRequestRecurring> powerUsers);

	GameTime ExternalTriggerTimeToStopMeasurement { get; }

	void FrameShifted();

	TopSpeedPacket SyncData { get; }
}

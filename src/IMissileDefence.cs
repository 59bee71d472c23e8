/*
 * Exposes a generic latch of MissileWarning values for missile-defence code.
 */
using SeltaVel.Core.Widgets;

public interface IMissileDefence
{
	GenericLatch<MissileWarning> MissileLatch { get; }
}

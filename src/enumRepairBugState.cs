/*
 * Repair bug states: no path, waiting for path, moving to damage, repairing, or moving home.
 */
using System;

[Serializable]
public enum enumRepairBugState
{
	noPath,
	waitingForPath,
	movingToDamage,
	repairing,
	movingHome
}

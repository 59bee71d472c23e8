using System;

/// <summary>
/// Members are stored by value, so new choices go at the end.
/// </summary>
[Serializable]
public enum enumFlagshipCreationChoice//this is used by fleets with flagships at the start of a battle so they know how to proceed
{
	never,//never creates a flagship, in which case the fleet will always be stationary
	ifempty,//it'll reset the flagship if it's destroyed, so long as there are stationary assets available. If it reaches the end of the fleet list it resets to the start, in which case it won't drop the Stationary status
	always//forces a flagship rather than searching for stationary constructables, in which case the fleet will always drop Stationary status at some point
}

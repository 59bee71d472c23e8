using System;

/// <summary>
/// Values 12 and 13 are assigned out of order on purpose to match stored data; the implicit ones
/// run from none at 0 to resourcezoneretinue at 11.
/// </summary>
[Serializable]
public enum enumFleetObjective
{
	none,//used by flagship personas, which don't know objectives
	attackresourcezone,
	attackplayer,//If we're in attack zone/player and attack is ordered, change to engaging
	engaging,
    MovingToEngageNearbyFleet,
	supportingfriendlyforces,//March to location of target fleet and then change to "engaging"
	patrol,//If fleet has a fleetId associated, and that fleet is not owned by our faction, treat it as if a guard order was given
	reclaimingterritory,
	capturingterritory,
	reinforcearea,
	defendingBoardSection,
	resourcezoneretinue,
    /// <summary>
    /// Explicit values keep these two fixed however earlier members change.
    /// </summary>
    permanentdeployment = 13,
    fortresshq = 12 //orbit the fortress HQ, don't engage with enemies at all
}

/*
 * Holds static campaign distances and timings, plus helpers that turn a supply-group member's
 * storage capacity into a supply range. DistanceForForceSupply scales SupplyGroupDistance by
 * capacity, and SquareDistanceForForceSupply squares the larger of two members' ranges for
 * comparison against squared distances.
 */
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using UnityEngine;

public class CampaignConstants
{
	public static float SquareDistanceForForceSupply(IMemberOfSupplyGroup f1, IMemberOfSupplyGroup f2)
	{
		// The larger range is used, so a member with a large store reaches a smaller one. Members
		// of the same fleet get three times the squared range, about 1.73 times the distance.
		float squareDistance = Mathf.Pow(Mathf.Max(CampaignConstants.DistanceForForceSupply(f1), CampaignConstants.DistanceForForceSupply(f2)), 2f);
		if (f1.FleetId == f2.FleetId)
		{
			return squareDistance * 3f;
		}
		return squareDistance;
	}

	public static float DistanceForForceSupply(IMemberOfSupplyGroup f1)
	{
		float totalStorageCapacity = f1.TotalStorageCapacity;
		// Capacity over 100000 is clamped to 0.1..2. With SupplyGroupDistance at 1000, a capacity
		// of 50000 gives 500 and zero capacity still gives 100.
		return CampaignConstants.SupplyGroupDistance * Mathf.Clamp(totalStorageCapacity / 100000f, 0.1f, 2f);
	}

	public static float FactionBattleStart { get; set; } = 30f;

	public static float PlayerBattleStart { get; set; } = 120f;

	/// <summary>
	/// This is computed once from FactionBattleStart's initial value, giving 30 + 30 + 240 + 300 =
	/// 600, and later changes to FactionBattleStart leave it unchanged.
	/// </summary>
	public static float CaptureTime { get; set; } = CampaignConstants.FactionBattleStart + 30f + 240f + 300f;

	public static float AreaCaptureDistanceFromGarrisonForAttackers = 500f;

	public static float defendBoardSectionFleetInterceptRange = 5000f;

	public static float blockadeStartDistance = 1000f;

	/// <summary>
	/// This is evaluated at type initialisation, giving 1000 × 2 − 500 = 1500. It relies on both
	/// fields being declared above it.
	/// </summary>
	public static float AreaCapureDistanceFromGarrisonForDefenders = CampaignConstants.blockadeStartDistance * 2f - CampaignConstants.AreaCaptureDistanceFromGarrisonForAttackers;

	public static float ResourceUsageDistance = 1000f;

	public static float fleetMergeDistance = 1000f;

	public static float distanceFromFleetBeforeAutoLeave = 10000f;

	public static float leaveEngagingObjectiveAboveThisRange = 1500f;

	public static float supportingFightObjectiveEndsWhenNoFleetsInThisRange = 2500f;

	public static float patrolObjectiveEndsWhenWaypointThisClose = 100f;

	public static float fleetEnterAttackingForcesObjectiveBelowThisRange = 5000f;

	public static float leaveAttackingForcesObjectiveAboveThisRange = 7500f;

	public static float retreatDistanceFromOtherFleetsToBeSafe = 4000f;

	public static enumBattlingAndBlockadedFleetMoveLimitations battlingAndBlockadedFleetModeLimitations = enumBattlingAndBlockadedFleetMoveLimitations.FlagshipMovementBlockadeFlagshipMovementBattle;

	public static float BlueprintSpeed = 500f;

	public static float BlueprintAltitude = 500f;

	public static float OutOfPlayRepairRange = 1000f;

	public static bool AllowForcingOutOfPlayDueToBlockLimits = false;

	public static float MinDistanceFromEnemyForceInBattleSetup = 400f;

	public static float MaxDistanceFromFleetInBattleSetup = 1000f;

	public static float forceMaxDistanceFromFleet = 1000f;

	public static float SupplyGroupDistance = 1000f;

	public static float DumpPickupDistance = 500f;
}

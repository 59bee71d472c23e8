/*
 * Static checks that decide whether selected fleets or forces may merge, returning an
 * enumFleetMergeRequestReturn, plus distance, altitude and mean-position helpers over groups of
 * fleets. Each merge check first applies its early rejections (an active battle, an empty
 * selection, or one that is already merged), then tests movement-type compatibility, then compares
 * the greatest distance against CampaignConstants.fleetMergeDistance. The fleet distance helpers
 * compare squared magnitudes and take one square root at the end, while the force distance helpers
 * call Vector3.Distance for every pair. No state is kept, so every method depends only on its
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.FromTheDepths.Game.Battle;
using UnityEngine;

public static class FleetHelper
{
	/// <summary>
	/// The first fleet whose type is not unknown sets the reference type, and later fleets of
	/// unknown type are never compared against it. For example, the types unknown, moving,
	/// stationary set moving at the second fleet and return MixedMovementTypes at the third.
	/// </summary>
	public static enumFleetMergeRequestReturn CanSelectedFleetsMerge(List<Fleet> selectedFleets)
	{
		var fleetType = enumFleetType.unknown;
		foreach (var f in selectedFleets)
		{
			if (fleetType == enumFleetType.unknown)
			{
				fleetType = f.GetFleetType();
			}
			else
			{
				if (f.GetFleetType() != enumFleetType.unknown && f.GetFleetType() != fleetType)
				{
					return enumFleetMergeRequestReturn.MixedMovementTypes;
				}
			}
		}
		// The comparison is strict, so a spread exactly equal to fleetMergeDistance is reported as
		// TooDistant. An empty or single-fleet list gives a distance of 0.
		var distance = GreatestDistanceBetweenFleets(selectedFleets);
		if (distance < CampaignConstants.fleetMergeDistance)
		{
			return enumFleetMergeRequestReturn.OK;
		}
		return enumFleetMergeRequestReturn.TooDistant;
	}

	/// Gets the greatest distance between fleets.
	public static float GreatestDistanceBetweenFleets(IEnumerable<Fleet> fleets)
	{
		// Every ordered pair is visited, including each fleet with itself, so the work is
		// quadratic and every pair is measured twice. Self-pairs add 0, which cannot beat the
		// starting value.
		var maxDistanceSq = 0f;
		foreach (var F1 in fleets)
		{
			foreach (var F2 in fleets)
			{
				var localDistanceSq = (F1.CurrentPosition - F2.CurrentPosition).sqrMagnitude;
				maxDistanceSq = Mathf.Max(localDistanceSq, maxDistanceSq);
			}
		}
		return Mathf.Sqrt(maxDistanceSq);
	}

	/// <summary>
	/// Measures from each fleet to F2 only, not between the fleets themselves. F2 may also appear
	/// in fleets, which just adds a zero distance.
	/// </summary>
	public static float GreatestDistanceBetweenFleets(IEnumerable<Fleet> fleets, Fleet F2)
	{
		var maxDistanceSq = 0f;
		foreach (var F1 in fleets)
		{
			var localDistanceSq = (F1.CurrentPosition - F2.CurrentPosition).sqrMagnitude;
			maxDistanceSq = Mathf.Max(localDistanceSq, maxDistanceSq);
		}
		return Mathf.Sqrt(maxDistanceSq);
	}
	
	/// <summary>
	/// Only the horizontal spread counts because y is zeroed. For example, an offset of (3, 10, 4)
	/// gives 5, not about 11.2.
	/// </summary>
	public static float GreatestDistanceBetweenFleetsNoY(IEnumerable<Fleet> fleets, Fleet F2)
	{
		var maxDistanceSq = 0f;
		foreach (var F1 in fleets)
		{
            var offset = F1.CurrentPosition - F2.CurrentPosition;
            offset.y = 0f;
			var localDistanceSq = offset.sqrMagnitude;
			maxDistanceSq = Mathf.Max(localDistanceSq, maxDistanceSq);
		}
		return Mathf.Sqrt(maxDistanceSq);
	}

	/// <summary>
	/// An empty selection and a selection whose forces all belong to F are both reported as
	/// AllreadyMerged. The second case also covers a partial selection of F's own forces.
	/// </summary>
	public static enumFleetMergeRequestReturn CanSelectedForcesMergeToFleet(List<Force> selectedForces, Fleet F)
	{
		if (selectedForces.Count == 0)
		{
			return enumFleetMergeRequestReturn.AllreadyMerged;
		}

		if (AreAllForcesInSameFleet(selectedForces) && F == selectedForces[0].Fleet)
		{
			return enumFleetMergeRequestReturn.AllreadyMerged;
		}

		if (!CheckMovementTypeCompatibilityOfForcesToFleet(selectedForces, F))
		{
			return enumFleetMergeRequestReturn.MixedMovementTypes;
		}

		var distance = GreatestDistanceBetweenForcesAndFleet(selectedForces, F);
		if (distance < CampaignConstants.fleetMergeDistance)
		{
			return enumFleetMergeRequestReturn.OK;
		}
		return enumFleetMergeRequestReturn.TooDistant;
	}

	// 'Move' fleets cannot take structures	
	// 'hold' fleets cannot take vehicles or fortresses
	// (Anything can take 'unknown')
	public static bool CheckMovementTypeCompatibilityOfForcesToFleet(List<Force> selectedForces, Fleet F)
	{
		// An empty selection returns true. A fleet of unknown type matches neither branch, so it
		// accepts every force.
		foreach (var f in selectedForces)
		{
			if (F.GetFleetType() == enumFleetType.moving)
			{
				if (f.GetConstructableType() == enumConstructableTypes.structure)
				{
					return false;
				}
			}
			else if (F.GetFleetType() == enumFleetType.stationary)
			{
				if (f.GetConstructableType() == enumConstructableTypes.vehicle || f.GetConstructableType() == enumConstructableTypes.fortress)
				{
					return false;
				}
			}
		}
		return true;
	}
	
	// buildings can't mix with other stuff
	public static bool CheckMovementTypeCompatibilityOfForces(List<Force> selectedForces)
	{
		// The first force fixes the group type: a structure sets stationary and anything else sets
		// moving. A later force of the other kind returns false at once. For example, vehicle,
		// fortress, structure gives moving, moving, then false.
		var fleetType = enumFleetType.unknown;
		foreach (var f in selectedForces)
		{
			if (f.GetConstructableType() == enumConstructableTypes.structure)
			{
				if (fleetType == enumFleetType.unknown) fleetType = enumFleetType.stationary;
				else if (fleetType == enumFleetType.moving) return false;
			}
			else
			{
				if (fleetType == enumFleetType.unknown) fleetType = enumFleetType.moving;
				else if (fleetType == enumFleetType.stationary) return false;
			}
		}
		return true;
	}

	public static bool AreAllForcesInSameFleet(List<Force> selectedForces)
	{	
		// An empty list counts as all in one fleet, and CanSelectedForcesMergeToNewFleet depends
		// on that.
		if (selectedForces.Count == 0) return true;
		var f = selectedForces[0].Fleet;
		foreach (var f1 in selectedForces)
		{
			if (f1.Fleet != f)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Unlike AreAllForcesInSameFleet, an empty list returns false here. The first pass requires
	/// one shared fleet. The second pass requires every force of that fleet to be selected, and it
	/// uses List.Contains, so its cost grows as the product of both sizes.
	/// </summary>
	public static bool IsEntireFleetSelected(List<Force> selectedForces)
	{
		if (selectedForces.Count == 0) return false;
		var f = selectedForces[0].Fleet;
		foreach (var f1 in selectedForces)
		{
			if (f1.Fleet != f)
			{
				return false;
			}
		}

		foreach (var f1 in f.forces)
		{
			if (!selectedForces.Contains(f1))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Compares the selection size with the total ForceCount of the distinct fleets it touches. For
	/// example, selecting all five forces of two fleets holding 3 and 2 forces gives 5 == 5 and
	/// returns true.
	/// </summary>
	public static bool IsTheSelectionSeveralEntireFleets(List<Force> selectedForces)
	{
		var g = selectedForces.Select(t => t.Fleet).Distinct();
		var f = g.Sum(t => t.ForceCount);
		
		return selectedForces.Count == f;
	}

	public static enumFleetMergeRequestReturn CanSelectedForcesMergeToNewFleet(List<Force> selectedForces)
	{
		// Forming a new fleet is refused outright while BattleOrchestrator.Active is set, before
		// any other check runs.
		if (BattleOrchestrator.Active)
		{
		    return enumFleetMergeRequestReturn.GameStateStoppingIt;
		}
		
		// AreAllForcesInSameFleet returns true for an empty list, so an empty selection is
		// reported as AllreadyMerged before selectedForces[0] is reached.
		if (selectedForces.Count == 0 || (AreAllForcesInSameFleet(selectedForces) && selectedForces[0].Fleet.ForceCount == selectedForces.Count))
		{
			return enumFleetMergeRequestReturn.AllreadyMerged;
		}

		if (!CheckMovementTypeCompatibilityOfForces(selectedForces))
		{
			return enumFleetMergeRequestReturn.MixedMovementTypes;
		}

		// The spread here is between the forces themselves, not between their fleets' positions.
		var distance = GreatestDistanceBetweenForces(selectedForces);
		if (distance < CampaignConstants.fleetMergeDistance)
		{
			return enumFleetMergeRequestReturn.OK;
		}
		return enumFleetMergeRequestReturn.TooDistant;
	}

    /// <summary>
    /// Pairs are skipped by reference equality, and a distance is taken for each ordered pair. An
    /// empty or single-force list returns 0.
    /// </summary>
    public static float GreatestDistanceBetweenForces(List<Force> selectedForces)
    {
        var maxDistance = 0f;
        foreach (var f1 in selectedForces)
        {
            foreach (var f2 in selectedForces)
            {
                if (f1 != f2) maxDistance = Mathf.Max(Vector3.Distance(f1.GetGamePositionOfForce(), f2.GetGamePositionOfForce()), maxDistance);
            }
        }
        return maxDistance;
    }

    /// <summary>
    /// Measures from F's fleet position to each force's own game position. An empty list returns 0.
    /// </summary>
    public static float GreatestDistanceBetweenForcesAndFleet(List<Force> selectedForces, Fleet F)
    {
        var maxDistance = 0f;
        foreach (var f in selectedForces)
        {
            maxDistance = Mathf.Max(Vector3.Distance(F.CurrentPosition, f.GetGamePositionOfForce()), maxDistance);
        }
        return maxDistance;
    }

	/// <summary>
	/// Only fleets that are not ground-locked contribute their MaximumAltitude. Because
	/// allGroundLocked starts true, an empty list reports allGroundLocked true, oneGroundLocked
	/// false and returns 0. For example, fleets with MaximumAltitude 500 and 300 plus one
	/// ground-locked fleet return 500, with oneGroundLocked true and allGroundLocked false.
	/// </summary>
	public static float GetMaxMaxFleetAltitude(List<Fleet> fleets, out bool oneGroundLocked, out bool allGroundLocked)
	{
		allGroundLocked = true;
		oneGroundLocked = false;
		var maxAlt = 0f;
		foreach (var f in fleets)
		{
			if (!f.GroundLocked)
			{
				allGroundLocked = false;
				maxAlt = Mathf.Max(maxAlt, f.MaximumAltitude);
			}
			else
			{
				oneGroundLocked = true;
			}
		}
		return maxAlt;
	}

	public static Vector3 GetMeanPositionOfFleets(List<Fleet> fleets)
	{
		var meanPos = Vector3.zero;
		foreach (var f in fleets)
		{
			meanPos += f.CurrentPosition;
		}
		// Dividing by at least 1 keeps an empty list from dividing by zero, so it yields
		// Vector3.zero.
		meanPos /= Mathf.Max(fleets.Count, 1);
		return meanPos;
	}


}

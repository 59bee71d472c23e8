/*
 * Collects forces that can repair others and forces that qualify for out-of-play repair, then
 * narrows the qualifying ones down for one repairer. GetData rebuilds both lists from
 * ForceManager's forces, and GetFor reads the repairee list that GetData filled, so GetData must
 * run first. The returned lists are reused fields, so callers see their contents change on the
 * next call.
 */
using System.Collections.Generic;
using UnityEngine;

public class CalculationData
{
	public void GetData(out List<Force> repairers, out List<Force> repairee)
	{
		_repairers.Clear();
		_repairees.Clear();
		var forces = ForceManager.Instance.forces;
		for (var i = 0; i < forces.Count; i++)
		{
			var force = forces[i];
			// A repairer must not be a blueprint and must have a positive repair-others amount.
			if (force.State != enumForceState.Blueprint && force.ZENLELIX.RepairOtherWithDamage > 0f)
			{
				_repairers.Add(force);
			}

			// A repairee must be out of play, in Repairing mode and below full repair. Its board
			// section must also let its own faction build.
			if (force.State != enumForceState.InPlay && force.ZENLELIX.RepairMode == RepairMode.Repairing &&
			    force.ZENLELIX.StateOfRepairAccountingForExtraDamage < 1f &&
			    SeltaVel.Ftd.Planets.StaticWorld
				    .GetBoardSection(SeltaVel.Ftd.Planets.StaticCoordTransforms
					    .UniversalPositionToMapBoardSectionCoord(force.GetUniversalPositionOfForce())).CanBuildBlocks(
					    force.FactionId))
			{
				_repairees.Add(force);
			}
		}

		repairers = _repairers;
		repairee = _repairees;
	}

	public List<Force> GetFor(Force repairer)
	{
		var volumeAllowance = repairer.FactionId.FactionInst().VolumeAllowance;
		_canBeRepaired.Clear();
		var gamePositionOfForce = repairer.GetGamePositionOfForce();
		for (var i = 0; i < _repairees.Count; i++)
		{
			var force = _repairees[i];
			// Same faction, not itself, and strictly within the out-of-play repair range.
			if (force != repairer && force.FactionId == repairer.FactionId &&
			    (force.GetGamePositionOfForce() - gamePositionOfForce).magnitude <
			    CampaignConstants.OutOfPlayRepairRange)
			{
				// An infinite volume allowance skips the volume cap.
				if (float.IsInfinity(volumeAllowance) || force.ZENLELIX.AliveVolume < volumeAllowance)
				{
					_canBeRepaired.Add(force);
				}
			}
		}

		return _canBeRepaired;
	}

	private readonly List<Force> _repairees = new List<Force>();

	private readonly List<Force> _repairers = new List<Force>();

	private readonly List<Force> _canBeRepaired = new List<Force>();
}

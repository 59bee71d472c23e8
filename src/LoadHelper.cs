/*
 * Spawns a construct for a faction design at a universe position. The design becomes blueprint
 * instructions, then a BlueprintInitialisation places it in the given or a new force and fleet,
 * sets its network view id and runs. Returns null when the design yields no instructions.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Persistence;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.FromTheDepths.Game;
using UnityEngine;

public class LoadHelper
{
	public static MainConstruct SpawnAndInitialiseResourcesBlueprint(FactionObjectId id, Vector3d universePosition,
		Quaternion r, ObjectId team, NetworkViewID nvid, Assets.Scripts.SpawnInstructions instructions, Force f = null,
		Fleet fleet = null)
	{
		var designOfFaction = WorldSpecificationFactionDesigns.GetDesignOfFaction(id);
		var blueprintInstructions = FactionDesign2Construct.MakeOne(designOfFaction, instructions);
		MainConstruct result = null;
		if (blueprintInstructions != null)
		{
			if (f == null)
			{
				// A name is given only when a new force is made for the construct.
				blueprintInstructions.AssignNameToForce = true;
			}

			var blueprintInitialisation = new BlueprintInitialisation
			{
				ForceAdjuster = f == null ?  new MakeForce() : new PutInForce(f),
				FleetAdjuster = fleet == null ? new MakeFleetIfNeeded() : new PutInFleet(fleet, enumFlagshipCreationChoice.ifempty),
				NetViewSetter = new SetNvid(nvid)
			};
			result = blueprintInitialisation.Run(new BlueprintPositioning(universePosition, r), blueprintInstructions,
				team);
			// The new force takes its travel restrictions from the design.
			result.GetForce().ZENLELIX.TravelRestrictions = designOfFaction.ZENLELIX.TravelRestrictions;
		}

		return result;
	}
}

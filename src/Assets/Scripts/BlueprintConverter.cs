/*
 * Converts between live constructs and blueprints in both directions. One direction saves a main
 * construct piece by piece into a new blueprint built from its creator details. The other loads a
 * blueprint into the world for a force and returns the resulting main construct.
 */
using System;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using UnityEngine;

namespace Assets.Scripts
{
	public static class BlueprintConverter
	{
		public static Blueprint Convert(MainConstruct constructable, bool saveDronesInWithBlueprint = false)
		{
			// Holding the construct's SaveLock means two conversions of the same construct cannot
			// interleave.
			lock (constructable.SaveLock)
			{
				try
				{
					Blueprint blueprint = new Blueprint(constructable.CreatorDetails);
					CSave.SaveConstructablePieceByPieceToBlueprint(constructable, blueprint, saveDronesInWithBlueprint);
					return blueprint;
				}
				catch (Exception exception)
				{
					// Any failure during the save is logged and becomes a null result, so callers
					// must check for null.
					AdvLogger.LogException("Unhandled exception converting construct to blueprint", exception);
					return null;
				}
			}
		}

		public static MainConstruct Convert(Force force, Blueprint blueprint, SpawnInstructions instructions)
		{
			ConfigurationManagerComponentLinker configurationManagerComponentLinker = new ConfigurationManagerComponentLinker();
			AllConstruct allConstruct = CLoad.LoadConstructableBlueprintToWorld(force, configurationManagerComponentLinker, blueprint, null, isPlacingAsASubObject: false, instructions);
			return allConstruct.Main;
		}
	}
}

/*
 * Spawns a saved vehicle design about 30 units in front of the main camera, upright and facing the
 * way the camera looks. Load works out the team, position and rotation. It then spawns a local
 * blueprint, or sends a spawn request for one that came from another source. In multiplayer the
 * standard path sends the blueprint and a spawn request instead of building it here. In single
 * player it builds the vehicle directly, with spawn flags taken from the instance's
 * damage-conversion setting. The global AllConstruct.DemoMode is set while building and cleared in
 * a finally block afterwards.
 */
using Assets.Scripts;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Multiplayer.Requests;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Ftd.Planets.Instances;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Common.LoadSaveUis
{
	public static class LoadingHelper
	{
		public static void Load(BlueprintFile file, ObjectId teamToSpawnOn, bool intoChair, bool slowBuild, bool creative)
		{
			// NoLinkage means the player's own team.
			ObjectId objectId = (teamToSpawnOn == ObjectId.NoLinkage) ? GAME_STATE.MyTeam : teamToSpawnOn;
			// Only the player's own team can be spawned with the avatar in the chair.
			if (objectId != GAME_STATE.MyTeam)
			{
				intoChair = false;
			}
			Transform cameraTransform = Camera.main.transform;
			Vector3 heading = cameraTransform.forward;
			Vector3 spawnPosition = cameraTransform.position + heading * 30f;
			Vector3d pos = PlanetList.MainFrame.FramePositionToUniversalPosition(spawnPosition);
			// Removing the vertical part keeps the vehicle level and only changes its heading. A
			// camera looking along (0, -0.6, 0.8) gives a heading of (0, 0, 1).
			heading.y = 0f;
			heading.Normalize();
			Quaternion spawnRotation = Quaternion.LookRotation(heading, Vector3.up);
			// An alternative source id of -1 means the blueprint is loaded from the file. Any
			// other id is passed on as the blueprint to spawn.
			if (file.GetAlternativeSourceId() == -1)
			{
				Blueprint bP = file.Load(true);
				LoadingHelper.SpawnStandardBlueprint(bP, pos, spawnRotation, objectId, intoChair, slowBuild, creative);
			}
			else
			{
				LoadingHelper.SpawnTransferBlueprint(file.GetAlternativeSourceId(), pos, spawnRotation, objectId);
			}
		}

		public static void SpawnStandardBlueprint(Blueprint BP, Vector3d universalPosition, Quaternion r, ObjectId team, bool intoChair, bool slowBuild, bool creative)
		{
			// In multiplayer the blueprint is costed, sent, and requested by its transfer id. This
			// path ignores intoChair, slowBuild and creative, and always asks for
			// SpawnInstructions.None.
			if (Net.IsClient || Net.IsServer)
			{
				BP.CalculateResourceCost(ValueQueryType.IncludeDrones);
				int bpid = BlueprintTransfer.Instance.SendBlueprint(BP, Network.player, TransferUsage.OurTeam);
				SpawnRequestManager.Instance.NewSpawnRequest(SpawnRequest.CreateBlueprintRequest(bpid, universalPosition, r, team, SpawnInstructions.None));
				return;
			}
			try
			{
				// Slow block-by-block building is switched on with a global flag. The finally
				// block sets it back to false, even if the spawn throws.
				AllConstruct.DemoMode = slowBuild;
				SpawnInstructions spawnInstructions = SpawnInstructions.None;
				ConversionDamageMode conversionDamageModeForNewSpawns = InstanceSpecification.i.Header.CommonSettings.ConversionDamageModeForNewSpawns;
				// Damage modes not listed here leave the instructions at None.
				switch (conversionDamageModeForNewSpawns)
				{
				case ConversionDamageMode.IgnoreDamage:
					spawnInstructions = SpawnInstructions.IgnoreDamage;
					break;
				case ConversionDamageMode.ForceDamage:
					spawnInstructions = (SpawnInstructions.WipeState | SpawnInstructions.ForceDamage);
					break;
				case ConversionDamageMode.RetainDamage:
					spawnInstructions = SpawnInstructions.MaintainState;
					break;
				}
				if (creative)
				{
					spawnInstructions |= SpawnInstructions.Creative;
				}
				BlueprintInitialisation blueprintInitialisation = new BlueprintInitialisation();
				BlueprintPositioning positioning = new BlueprintPositioning(universalPosition, r)
				{
					PositioningType = SpawnPositioning.OriginOrCentre
				};
				Blueprint2Construct blueprint2Construct = new Blueprint2Construct(BP, spawnInstructions);
				blueprint2Construct.AssignNameToForce = true;
				MainConstruct mainConstruct = blueprintInitialisation.Run(positioning, blueprint2Construct, team);
				// The avatar is put into the first chair found, and only if the vehicle has a
				// chair and the local player exists.
				if (intoChair && mainConstruct.iBlockTypeStorage.ChairStore.Count > 0 && StaticPlayers.GetLocalPlayer_Transform())
				{
					mainConstruct.iBlockTypeStorage.ChairStore.Blocks[0].Secondary(StaticPlayers.GetLocalPlayer_Transform());
				}
				// Vehicles spawned for any team other than the player's own have that force's
				// resource filled.
				if (team != GAME_STATE.MyTeam)
				{
					ZenlelixAmmender.SetResourceFull(mainConstruct.GetForce().ZENLELIX);
				}
			}
			finally
			{
				AllConstruct.DemoMode = false;
			}
		}

		public static void SpawnTransferBlueprint(int Id, Vector3d universePosition, Quaternion r, ObjectId team)
		{
			SpawnRequestManager.Instance.NewSpawnRequest(SpawnRequest.CreateBlueprintRequest(Id, universePosition, r, team, SpawnInstructions.None));
		}
	}
}

/*
 * Converts fleets and their forces between saved world-state records and live game objects, in
 * both directions. Loading runs each record through FleetLoaded, which builds the fleet, creates
 * each force through ForceLoaded and CreateForceFromSave, and registers the results with
 * FleetManager and ForceManager. Saved orders are replayed only after every fleet in the batch
 * exists. InterpretForceSources decides where a force's blocks come from, and it can drop the
 * force. ConstructWorldStateFleet and ConstructWorldStateForce go the other way: they record fleet
 * state, forces and route, and ConstructionReason decides which force source kinds are accepted.
 */
using System;
using System.Linq;
using Assets.Scripts;
using SeltaVel.Ai;
using SeltaVel.Core;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.UniversalTransforms;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Ftd.Constructs.Modules;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Pathfinding;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups;
using SeltaVel.Ftd.Rz;
using SeltaVel.Ftd.Rz.Transfer;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using SeltaVel.Core.Enumerations;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Core.ConstructSpecialInfo;

namespace SeltaVel.Ftd.FleetAndForceSaveAndSynch
{
    public static class FleetForceSaveSynch
    {
        /// <summary>
        /// Tells ConstructWorldStateForce why a record is being built. Synch rejects forces whose
        /// source is an unloaded file or a live construct, while Saving accepts both and records
        /// them as UnloadedFile.
        /// </summary>
        public enum ConstructionReason
        {
            Saving,Synch
        }
		/// <summary>
		/// Wraps the single record in a one-element list, so it takes the same spawn-then-orders
		/// path as a batch.
		/// </summary>
		public static void SpawnAllFleetsThenAssignTheirWaypoints(this WorldStateFleet WFS, SpawnReason spawnReason)
		{
            SpawnAllFleetsThenAssignTheirWaypoints(new System.Collections.Generic.List<WorldStateFleet>{WFS}, spawnReason);
		}	
		/// <summary>
		/// Every fleet is spawned before any orders are issued. Orders that target a fleet look it
		/// up by id in FleetManager, so a fleet spawned later in the same batch is already
		/// registered when an earlier fleet's orders name it.
		/// </summary>
		public static void SpawnAllFleetsThenAssignTheirWaypoints(System.Collections.Generic.List<WorldStateFleet> WSFs, SpawnReason spawnReason)
		{
			for (int i = 0; i < WSFs.Count; i++)
			{
				FleetLoaded(WSFs[i], spawnReason);
			}
			for (int i = 0; i < WSFs.Count; i++)
			{
				AssignWaypoint(WSFs[i]);
			}
		}
		/// <summary>
		/// Needs SpawnedFleet, which FleetLoaded sets, so it can only run after spawning. A fleet
		/// with no saved orders gets nothing, and its LoopIndex is ignored as well.
		/// </summary>
		private static void AssignWaypoint(WorldStateFleet WSF)
		{
			Fleet fleet = WSF.SpawnedFleet;
			if (WSF.OrderCount > 0)
			{
				try
				{
					for (int i = 0; i < WSF.OrderCount; i++)
					{
						WorldStateFleetOrder wsfo = WSF.Orders[i];
						var priority = enumPathfindingRequestPriority.FlushAndRun;
						// The first saved order replaces the whole route and each later one
						// is added on the end, so the saved sequence is rebuilt in order.
						// Reordering the list changes the route.
						var orderType = i == 0 ? enumFleetOrderIssueType.overwriteAll : enumFleetOrderIssueType.additional;
						// Point orders use the saved position and rotation. Every other order
						// resolves its target through TargetFleetId, which
						// ConstructWorldStateFleet fills when the route point is a
						// UniversalTransformReturnFleet.
						if (wsfo.OrderReferenceType == enumFleetIdealPositionReferenceType.point)
						{
							fleet.Get_I_fleetOrders().IssueMoveOrder(wsfo.OrderPosition, wsfo.OrderRotation, orderType, priority, wsfo.SpeedLimit);
						}
						else
						{
							fleet.Get_I_fleetOrders().IssueMoveOrder(FleetManager.Instance.GetFleetByID(wsfo.TargetFleetId), orderType, priority, wsfo.SpeedLimit);
						}
					}
					// A negative LoopIndex means no loop. Zero or above is passed back exactly as
					// ConstructWorldStateFleet read it from LoopIndex().
					if (WSF.LoopIndex >= 0)
					{
						fleet.Get_I_fleetOrders().CreateMoveOrderLoop(WSF.LoopIndex, enumPathfindingRequestPriority.JoinQueue);
					}
				}
				catch (Exception ex)
				{
					// An exception abandons the remaining orders for this fleet only; the caller's
					// loop still goes on to the next fleet.
					AdvLogger.LogException("Exception assigning waypoints to a fleet", ex);
				}
			}
		}





		/// <summary>
		/// Builds the fleet from its record: identity, name source, special fleet, objective text,
		/// then the HQ data and each force. Maximum speed and altitude are computed only after
		/// every force has been added. The record is then linked to the new fleet, and the fleet is
		/// registered with FleetManager.
		/// </summary>
		public static Fleet FleetLoaded(WorldStateFleet f, SpawnReason spawnReason)
		{
			Fleet fleet = new Fleet(f.Id, f.Position, f.Rotation );
			fleet.NameStuff.SetNameSource(f.eNameSource, f.Name);
		    fleet.SetSpecialFleet(f.SpecialFleetId);
		    fleet.DescriptionOfObjective = f.AiProjectDescription;

			if (f.IsHq)
			{
				// Mirrors the WorldStateFactionHqFleet that ConstructWorldStateFleet writes only
				// for HQ fleets, so a record flagged IsHq needs HqFleetInfo set.
				fleet.HQ = new MapFactionHQ(fleet) { strength = f.HqFleetInfo.Strength, growth = f.HqFleetInfo.Growth, fleetCreationStrength = f.HqFleetInfo.FleetCreationStrength, ThingsToBuild = f.HqFleetInfo.ThingsToBuild, IsPrimaryHq = f.HqFleetInfo.IsPrimaryHq };
			}
			// A force rejected by its source makes ForceLoaded return null without adding
			// anything. The fleet can therefore end up with fewer forces than the record lists.
			foreach (var force in f.Forces)
			{
				ForceLoaded(fleet, force, spawnReason);
			}
			fleet.movement.CalculateMaximumSpeed();
			fleet.movement.CalculateMaximumAltitude();
			f.SetFleetSpawned(fleet);

			FleetManager.Instance.AddFleetToList(fleet);
			return fleet;
		}

		/// <summary>
		/// Returns null when CreateForceFromSave rejects the source, and then neither the fleet nor
		/// ForceManager receives anything. Otherwise the force is added to the fleet, its saved
		/// state is applied, and it is registered.
		/// </summary>
		public static Force ForceLoaded(Fleet F, WorldStateForce forceSave, SpawnReason spawnReason)
		{
			Force force;
			if (CreateForceFromSave(forceSave, spawnReason, out force))
			{
				// The saved IsFlagship flag alone decides the choice passed to AddForce: always
				// for the flagship, never for every other force.
				if (forceSave.IsFlagship)
				{
					F.AddForce(force, enumFlagshipCreationChoice.always);
				}
				else
				{
					F.AddForce(force, enumFlagshipCreationChoice.never);
				}
				// InPlay forces are played on load and Blueprint forces become dead blueprints.
				// Any other state is left as created.
				if (forceSave.State == enumForceState.InPlay)
				{
					ForcePlayingAndPulling.PlayForce(force, PlayPullRequestSource.Game);
					if (forceSave.AiModeOverride == WorldStateForceAiModeOverride.FleetMove)
					{
						// The FleetMove override is applied only if the force reports IsInPlay
						// after PlayForce. It then sets every mainframe block's movement mode to
						// Fleet.
						if (force.IsInPlay)
						{
							((IBlockToConstructBlockTypeStorage)force.C.BlockTypeStorage).MainframeStore.Blocks.ForEach(t => t.SetMovementMode(MovementType.Fleet));
						}
					}											
				}
				else if (forceSave.State == enumForceState.Blueprint)
				{						
					force.MakeDeadBlueprint();
				}

				ForceManager.Instance.forces.Add(force);
			}
			return force;
		}

		public static bool CreateForceFromSave(WorldStateForce F, SpawnReason spawnReason, out Force f)
		{
			f = new Force(F.ConstructableType);	

			f.ControlLimitations = F.ControlLimitation;
			f.Id = F.Id;
			f.PositionInFleet = F.PositionInFleet;
			f.IdealPositionInFleet = F.IdealPositionInFleet;
			// Only yaw is saved, so rotations are rebuilt with pitch and roll at zero. For
			// example, a saved yaw of 90 gives Euler(0, 90, 0).
			f.RotationInFleet = QuaternionExtensions.Euler(0f, F.YawRotationInFleet, 0f);
			f.IdealRotationInFleet = QuaternionExtensions.Euler(0f, F.IdealYawRotationInFleet, 0f);
			f.Data.Name = F.Name;
			f.SetTeam(F.FactionId, false);
			f.Data.maxx = F.MaximumDimensions.x;
			f.Data.minx = F.MinimumDimensions.x;
			f.Data.maxy = F.MaximumDimensions.y;
			f.Data.miny = F.MinimumDimensions.y;
			f.Data.maxz = F.MaximumDimensions.z;
			f.Data.minz = F.MinimumDimensions.z;
			f.ZENLELIX.CopyFrom(F.ZENLELIX.ZENLELIX);
			f.Data.constructableType = F.ConstructableType;
			f.MothershipAndDrone.DronePorts = F.DronePorts.Select(t => t.DeepCopyToFull()).ToList();

			// On rejection the out force is nulled and the record is not marked spawned here. The
			// usage-none path in InterpretForceSources has already marked it spawned with null.
			if (!InterpretForceSources(F, f, spawnReason))
			{
				AdvLogger.LogWarning("Force \"" + f.Name + "\" not needed after all in CreateForceFromSave as it's source is null. Returning null force.");
				f = null;
				return false;
			}
			// Runs only for forces that survived source interpretation, after their blueprint or
			// design has been assigned.
			if (F.SpawnSpecialInstructions == enumForceSpawnSpecialInstructions.NoRawResource)
			{
                ZenlelixAmmender.SetRawResourceEmpty(f);
			}
			F.SetForceSpawned(f);
			return true;
		}

		/// <summary>
		/// Returns false when the force should not spawn. A faction design whose mandate is not
		/// permissive first consults the persistent ForceUsageList by force id: usage none drops
		/// the force, and own loads the listed blueprint file. Records built by
		/// ConstructWorldStateForce are always prescribed, so they go through this check. With no
		/// matching spec, or any other usage, control falls through to the ExpectedSource chain
		/// below.
		/// </summary>
		private static bool InterpretForceSources(WorldStateForce F, Force f, SpawnReason spawnReason)
		{
			if (F.ExpectedSource == ForceSource.FactionDesign && F.Mandate != enumForceMandate.permissive)
			{				
				InstanceForceUsageSpec usageSpec = Planet.i.InstancePersistenceStorage.GetPeristentInfo().ForceUsageList.FirstOrDefault(t => t.ForceId == F.Id);

				if (usageSpec != null)
				{
					if (usageSpec.Usage == enumUseOption.none)
					{
						F.SetForceSpawned(null);
						return false;
					}
					else if (usageSpec.Usage == enumUseOption.own)
					{
						var bpf = usageSpec.GetBlueprintFile();
						if (bpf != null && bpf.Exists)
						{
							var bp = bpf.Load();
							f.AssignBlueprint(bp, true);
							if (spawnReason.HasFlag(SpawnReason.Story))
							{
								f.Source.OverrideSpawnInstruction = SpawnInstructions.IgnoreDamage | SpawnInstructions.PrepareForAction;
							}
						}	
						
						return true;
					}
				}				
			}

			if (F.ExpectedSource == ForceSource.Blueprint)
			{
				if (F.TransferSystemBlueprintIdentifier != -1) // if ==-1 then I can't see how we will use this force
				{
					// Clients read the blueprint from incoming transfer requests and everyone else
					// from outgoing ones, both keyed by the same identifier.
					if (Net.IsClient)
					{
						f.AssignBlueprint(BlueprintTransfer.Instance.Incoming.GetRequestById(F.TransferSystemBlueprintIdentifier).Blueprint, true);
						return true;
					}
					else
					{
						f.AssignBlueprint(BlueprintTransfer.Instance.Outgoing.GetRequestById(F.TransferSystemBlueprintIdentifier).Blueprint, true);
						return true;
					}					
				}
				else
				{
					AdvLogger.LogError("Source was Blueprint but TransferSystemBlueprintIdentifier was -1");
					return false;	
				}
			}
			else if (F.ExpectedSource == ForceSource.UnloadedFile)
			{
				// Index zero is valid; only negative indices are rejected.
				if (F.ExternalFileSourceBlueprintSaveIndex > -1)
				{
					f.Source = new ForceUnloadedSource(F.ExternalFileSourceBlueprintSaveIndex, f.Data);
					return true;
				}
				else
				{
					AdvLogger.LogError("Source was UnloadedFile but ExternalFileSourceBlueprintSaveIndex was -1");
					return false;
				}
			}
			else if (F.ExpectedSource == ForceSource.PristineBlueprint)
			{
				if (F.BlueprintAssigned != null)
				{
					f.AssignBlueprint(F.BlueprintAssigned, true);
					return true;
				}
				else
				{
					AdvLogger.LogError("Source was PristineBlueprint but BlueprintAssigned was null");
					return false;
				}
			}
			else if (F.ExpectedSource == ForceSource.RepairingFactionDesign)
			{
				// Restores the alive-block list that ConstructWorldStateForce copied from
				// RepairedBlocksToSave.
				f.SetRepairingFactionDesign(F.DesignId, F.AliveBlocksForRepairingDesign);
                return true;
            }
			else if (F.ExpectedSource == ForceSource.FactionDesign)
			{
				f.SetDesignTakeAttributes(F.DesignId, spawnReason);
				// For story spawns, every case ignores damage. Own-team forces with
				// ResourceIsSeparate spawn creative with supply turned off, other own-team forces
				// are prepared for action, and other factions spawn creative.
				if (spawnReason.HasFlag(SpawnReason.Story))
				{
					if (f.FactionId == GAME_STATE.MyTeam)
					{
						if (f.ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate))
						{
							f.Source.OverrideSpawnInstruction = SpawnInstructions.IgnoreDamage | SpawnInstructions.Creative;
							f.Data.ZENLELIX.SupplyType = SupplyType.Off;
						}
						else
						{                            
                            f.Source.OverrideSpawnInstruction = SpawnInstructions.IgnoreDamage | SpawnInstructions.PrepareForAction;
						}
					}
					else
					{
						f.Source.OverrideSpawnInstruction = SpawnInstructions.IgnoreDamage | SpawnInstructions.Creative;
					}

				}
                return true;
			}
			else
			{
				// Unknown, LiveConstructable and any unlisted source value end here and drop the
				// force.
				AdvLogger.LogError("Not sure how we ended up here- investigate");
				return false;
			}			
		}

		/// <summary>
		/// Marks the record as spawned and links it back to the live fleet. Forces for which
		/// ConstructWorldStateForce returns false are left out. Route orders are appended in route
		/// order, the same order AssignWaypoint relies on when rebuilding.
		/// </summary>
		public static WorldStateFleet ConstructWorldStateFleet(Fleet F, ConstructionReason reason)
		{
			var WFS = new WorldStateFleet();
			
			WFS.Name = F.NameStuff.CustomName;
			WFS.eNameSource = F.NameStuff.eNameSource;
			WFS.Id = F.Id;
			WFS.Position = F.Get_I_fleetCurrentPosition().GetGlobalPositionObject().GetCoord().UniversalPosition;
			WFS.Rotation = F.CurrentRotation;
			WFS.SpecialFleetId = F.SpecialFleetId;
			WFS.Spawned = true;
			WFS.SpawnedFleet = F;
		    WFS.AiProjectDescription = F.DescriptionOfObjective;
			WFS.LoopIndex = F.Get_I_fleetOrders().LoopIndex();
			if (F.IsHq)
			{
				WFS.HqFleetInfo = new WorldStateFactionHqFleet
				{
					Strength = F.HQ.strength,
					Growth = F.HQ.growth,
					FleetCreationStrength = F.HQ.fleetCreationStrength,
                    ThingsToBuild = F.HQ.ThingsToBuild,
                    IsPrimaryHq = F.HQ.IsPrimaryHq
                };
			}
			else
			{
				WFS.HqFleetInfo = null;
			}
			foreach (Force force in F.forces)
			{
				WorldStateForce f;
				if (ConstructWorldStateForce(force, reason, out f))
				{
					WFS.AddForce(f);
				}
			}

			// The cast throws InvalidCastException if the fleet's orders are not this concrete
			// Orders type.
			var route = ((Orders<IUniversalTransformReturn, UniversalTransform, AuxPacket>)F.Get_I_fleetOrders().Orders).Route;

			foreach (Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> order in route)
			{
				var WSFO = new WorldStateFleetOrder
				{
					OrderPosition = order.Point.UniversalTransform.UniversalPosition,
					OrderRotation = order.Point.UniversalTransform.UniversalRotation,
					OrderReferenceType = order.Point.OrderType == ForceOrderType.Fleet ? enumFleetIdealPositionReferenceType.fleet : enumFleetIdealPositionReferenceType.point,
					SpeedLimit = order.SpeedLimit
				};
				var urtFleet = order.Point as UniversalTransformReturnFleet;
				if (urtFleet != null)
				{
					WSFO.TargetFleetId = urtFleet.Fleet.Id;
				}
				else
				{
					WSFO.TargetFleetId = null;
				}
				WFS.AddOrder(WSFO);
			}

			return WFS;
		}

		/// <summary>
		/// Returns false with a null record when the force has no source. For the other rejected
		/// kinds a record is still built, but the caller discards it. Mandate is always prescribed,
		/// and ExternalFileSourceBlueprintSaveIndex comes from the source's ExternalIndex.
		/// </summary>
		private static bool ConstructWorldStateForce(Force force, ConstructionReason reason, out WorldStateForce f)
		{
			var success = true;
			if (force.Source != null)
			{
				f = new WorldStateForce
				{
					Id = force.Id,
					Name = force.Name,
					PositionInFleet = force.PositionInFleet,
					IdealPositionInFleet = force.IdealPositionInFleet,
					YawRotationInFleet = force.RotationInFleet.eulerAngles.y,
					IdealYawRotationInFleet = force.IdealRotationInFleet.eulerAngles.y,
					State = force.State,
					IsFlagship = force.IsFlagship,
					ZENLELIX = new ConstructableSpecialInfo(force.ZENLELIX.ZENLELIX),
					MaximumDimensions = new Vector3i(force.maxx, force.maxy, force.maxz),
					MinimumDimensions = new Vector3i(force.minx, force.miny, force.minz),
					ConstructableType = force.Data.constructableType,
					ExternalFileSourceBlueprintSaveIndex = force.Source.ExternalIndex,
					Spawned = true,
					SpawnedForce = force,
					BattleSpawnOrder = force.BattleSpawnOrder,
					DronePorts = force.MothershipAndDrone.DronePorts.Select(t => t.DeepCopy()).ToList(),
					Mandate = enumForceMandate.prescribed,
					ControlLimitation = force.ControlLimitations
				};

				// Only repairing-design sources carry an alive-block list.
				var frds = force.Source as ForceFactionDesignRepairingSource;
				if (frds != null)
				{
					f.AliveBlocksForRepairingDesign = frds.RepairedBlocksToSave;
				}

				switch (force.Source.Type)
				{
					case ForceSource.Unknown:
						success = false;
						AdvLogger.LogError("The force's source should not be Unknown");
						f.ExpectedSource = ForceSource.Unknown;
						break;
					case ForceSource.UnloadedFile:
						if (reason == ConstructionReason.Synch)
						{
							success = false;
							AdvLogger.LogError("We cannot synch an unloaded file like this");
						}
						f.ExpectedSource = ForceSource.UnloadedFile;
						break;
					// Blueprint and PristineBlueprint fail for both reasons; the Synch check only
					// adds an extra log line.
					case ForceSource.Blueprint:
						if (reason == ConstructionReason.Synch)
						{
							AdvLogger.LogError("We cannot synch a Blueprint like this");
						}
						success = false;
						AdvLogger.LogError("We expect that blueprints should have been turned into unloaded files");
						f.ExpectedSource = ForceSource.UnloadedFile;
						break;
					case ForceSource.PristineBlueprint:
						if (reason == ConstructionReason.Synch)
						{
							AdvLogger.LogError("We cannot synch a PristineBlueprint like this");
						}
						success = false;
						AdvLogger.LogError("We expect that PristineBlueprints should have been turned into unloaded files");
						f.ExpectedSource = ForceSource.UnloadedFile;
						break;
					case ForceSource.FactionDesign:
						f.ExpectedSource = ForceSource.FactionDesign;
						f.DesignId = force.Source.DesignId;
						break;
					case ForceSource.RepairingFactionDesign:
						f.ExpectedSource = ForceSource.RepairingFactionDesign;
						f.DesignId = force.Source.DesignId;
						break;
					// Saved as UnloadedFile. On load, InterpretForceSources then needs the
					// ExternalIndex recorded above to be zero or more.
					case ForceSource.LiveConstructable:
						if (reason == ConstructionReason.Synch)
						{
							success = false;
							AdvLogger.LogError("We cannot synch a LiveConstruct like this");
						}
						f.ExpectedSource = ForceSource.UnloadedFile;
						break;

					default:
						// A source type outside these cases throws, and the exception leaves
						// ConstructWorldStateFleet uncaught.
						throw new ArgumentOutOfRangeException();
				}
				return success;
			}
			else
			{
				f = null;
				return false;
			}
		}
	}
}

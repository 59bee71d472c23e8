/*
 * Spawns a named blueprint at a point in front of the block and tracks the constructs it created.
 * Single-player spawns load the file and build the construct directly. In multiplayer the server
 * sends the blueprint through a transfer and files a spawn request with a random ID. A
 * once-per-second checker then finds the resulting force and stores it in HeldForce. Default
 * spawns are gated by liveness, territory, a cooldown, the count of living spawned constructs and
 * a lifetime counter. Non-structure spawns start a coroutine that pins the new construct relative
 * to the spawner until the hold time is over and enough blocks are alive, or until release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Persistence;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.Creators;
using SeltaVel.Ftd.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Requests;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Multiplayer.Transfers.Outgoing;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Special.InfoStore;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.BlueprintSpawner
{
	public class Spawner : BlockWithText
	{
		public override bool StillSavingStringsLikeThis
		{
			get
			{
				return false;
			}
		}

		public Spawner()
		{
		}

		/// <summary>
		/// Point along the block's forward axis; for example, a SpawnPointDistance of 10 gives a
		/// point 10 units ahead of the block's world position.
		/// </summary>
		private Vector3 SpawnPoint
		{
			get
			{
				return base.GameWorldPosition + base.GameWorldForwards * (float)this.Data.SpawnPointDistance.Us;
			}
		}

		/// <summary>
		/// The list is never pruned, so destroyed constructs stay in it but are not counted here.
		/// </summary>
		public int SpawnedBlueprintCount
		{
			get
			{
				return this._spawnedBlueprints.Count((MainConstruct t) => t.Exists);
			}
		}

		/// <summary>
		/// Called before the blueprint is loaded or sent, so the cooldown and lifetime counter
		/// advance even when loading later yields nothing.
		/// </summary>
		private void RecordSpawnRequest()
		{
			this._lastSpawn.Now();
			this.Data.LifetimeSpawnCounter.Us = this.Data.LifetimeSpawnCounter.Us + 1;
		}

		/// <summary>
		/// Clients cannot spawn themselves; they ask the server through a block sync RPC, and the
		/// server's SyncroniseUpdate performs the spawn.
		/// </summary>
		public void UserManualSpawnDefault()
		{
			bool notClient = Net.NotClient;
			if (notClient)
			{
				this.SpawnDefault();
			}
			else
			{
				base.GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock(this);
			}
		}

		public override void SyncroniseUpdate()
		{
			bool isServer = Net.IsServer;
			if (isServer)
			{
				this.SpawnDefault();
			}
		}

		/// <summary>
		/// Checks run in order: alive, not a client, territory, cooldown, preserve limit, lifetime
		/// limit. Only the territory check tells the player why it failed; the others return
		/// silently.
		/// </summary>
		public void SpawnDefault()
		{
			bool isDead = !this.IsAlive;
			if (!isDead)
			{
				bool isClient = Net.IsClient;
				if (!isClient)
				{
					bool onMainConstruct = this.MainConstruct is MainConstruct;
					if (onMainConstruct)
					{
						MainConstruct mainConstruct = this.MainConstruct as MainConstruct;
						bool inEnemyTerritory = !mainConstruct.GetBoardSection().CanBuildBlocks(mainConstruct.GetTeam(), null);
						if (inEnemyTerritory)
						{
							InfoStore.Add(Spawner._locFile.Get("Info_AFriendlyBoardSection", "Attempted to spawn a blueprint with spawner, blocked in enemy territory not adjacent to a friendly board section", true));
							return;
						}
					}
					// With the 30-second default, a spawn 12 seconds after the last one is
					// skipped.
					bool onCooldown = this._lastSpawn.Since < this._timeBetweenDefaultSpawns;
					if (!onCooldown)
					{
						// For example, a preserve limit of 3 with 3 spawned constructs still
						// existing blocks further spawns until one is gone.
						bool atPreserveLimit = this.SpawnedBlueprintCount >= this.Data.MaxNumberOfBlueprintsToPreserve.Us;
						if (!atPreserveLimit)
						{
							bool atLifetimeLimit = this.Data.LifetimeSpawnCounter >= this.Data.MaxNumberOfBlueprintsToSpawnInLifeTime.Us;
							if (!atLifetimeLimit)
							{
								// This transform is used by the multiplayer requests below; the
								// single-player path computes its own inside
								// ThisConstructableHasJustBeenSpawned.
								UniversalTransform coordOfGamePoint = this.MainConstruct.GameObject.GlobalPosition.GetCoordOfGamePoint(this.SpawnPoint, base.GameWorldRotation);
								bool isDisconnected = Net.IsDisconnected;
								if (isDisconnected)
								{
									Assets.Scripts.Persistence.BlueprintFile file;
									if (this.Data.SpawnFromBuiltInSelection)
									{
										// The stored name plus ".blueprint" is looked up in the
										// built-in folder or the player folder, chosen by
										// SpawnFromBuiltInSelection.
										file = GameFolders.GetBuiltInBlueprintFolder().GetFile(this.Data.DefaultSpawnName.Us + ".blueprint", false);
									}
									else
									{
										file = GameFolders.GetPlayerBlueprintFolder().GetFile(this.Data.DefaultSpawnName.Us + ".blueprint", false);
									}
									bool exists = file.Exists;
									if (exists)
									{
										// The request is recorded once the file exists, even if
										// Load then returns null.
										this.RecordSpawnRequest();
										Blueprint blueprint = file.Load(true);
										bool loaded = blueprint != null;
										if (loaded)
										{
											this.ThisConstructableHasJustBeenSpawned(blueprint);
										}
									}
								}
								else
								{
									bool isServer = Net.IsServer;
									if (isServer)
									{
										// An outgoing transfer whose blueprint name matches is
										// reused by ID, so the same blueprint is not sent again.
										TransferRequestOutgoing transferRequestOutgoing = BlueprintTransfer.Instance.Outgoing.Requests.FirstOrDefault((TransferRequestOutgoing t) => t.Blueprint.blueprintName == this.Data.DefaultSpawnName.Us);
										bool alreadyTransferring = transferRequestOutgoing != null;
										if (alreadyTransferring)
										{
											this.RecordSpawnRequest();
											SpawnRequest spawnRequest = SpawnRequest.CreateBlueprintRequest(transferRequestOutgoing.Id, coordOfGamePoint.UniversalPosition, coordOfGamePoint.UniversalRotation, this.MainConstruct.GetTeam(), this.SpawnInstructionToUse);
											this.LogMultiplayerRequest(spawnRequest);
										}
										else
										{
											Assets.Scripts.Persistence.BlueprintFile file;
											if (this.Data.SpawnFromBuiltInSelection)
											{
												file = GameFolders.GetBuiltInBlueprintFolder().GetFile(this.Data.DefaultSpawnName.Us + ".blueprint", false);
											}
											else
											{
												file = GameFolders.GetPlayerBlueprintFolder().GetFile(this.Data.DefaultSpawnName.Us + ".blueprint", false);
											}
											bool exists = file.Exists;
											if (exists)
											{
												this.RecordSpawnRequest();
												Blueprint blueprint = file.Load(true);
												// The blueprint goes to everyone, and the returned
												// transfer ID is what the spawn request refers to.
												int transferId = BlueprintTransfer.Instance.SendBlueprint(blueprint, Network.player, TransferUsage.Everyone, -1);
												SpawnRequest spawnRequest = SpawnRequest.CreateBlueprintRequest(transferId, coordOfGamePoint.UniversalPosition, coordOfGamePoint.UniversalRotation, base.GetTeam(), this.SpawnInstructionToUse);
												this.LogMultiplayerRequest(spawnRequest);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			tip.SetSpecial_Name(Spawner._locFile.Get("SpecialName", "Vehicle blueprint spawner", true), Spawner._locFile.Get("SpecialDescription", "Allows you to spawn in new blueprints which can then be repaired to full function", true));
			// A null held construct means nothing is being held, so Q opens the spawn UI instead
			// of releasing.
			bool holdingNothing = this.Data.HeldForce.Construct == null;
			if (holdingNothing)
			{
				bool spawningAllowed = InstanceSpecification.i.Header.CommonSettings.BlueprintSpawningOptions != BlueprintSpawningOptions.None && InstanceSpecification.i.Header.CommonSettings.BlueprintSpawningOptions != BlueprintSpawningOptions.NoNewVehicles;
				if (spawningAllowed)
				{
					tip.SetSpecial_Interaction(Spawner._locFile.Get("Return_PressQToSpawn", "Press <<Q>> to spawn new vehicles and fortresses!", true));
				}
				else
				{
					tip.Add(Position.Below, Spawner._locFile.Get("Return_ThisGameMode", "Blueprints cannot be spawned in this game mode!", true));
				}
			}
			else
			{
				// _timeLeftForDisplay is refreshed each frame by HoldThis and rounded here to
				// whole seconds.
				tip.Add(Position.Below, Spawner._locFile.Format("Return_HoldingVehicle", "Holding vehicle stationary for another {0}", new object[]
				{
					Mathf.Round(this._timeLeftForDisplay)
				}));
				tip.SetSpecial_Interaction(Spawner._locFile.Get("Return_PressQToRelease", "Press <<Q>> to release blueprint", true));
			}
			tip.Add(Position.Below, Spawner._locFile.Format("Return_LifetimeAutomaticSpawns", "Has had <<{0}/{1}>> lifetime automatic spawns and is currently the mother of <<{2}/{3}>> in play constructables", new object[]
			{
				this.Data.LifetimeSpawnCounter,
				this.Data.MaxNumberOfBlueprintsToSpawnInLifeTime,
				this.SpawnedBlueprintCount,
				this.Data.MaxNumberOfBlueprintsToPreserve
			}));
		}

		/// <summary>
		/// Loads a given blueprint without the cooldown, territory or limit checks and without
		/// recording a spawn. A non-negative alternativeSourceId is an existing transfer ID to
		/// reuse; a negative one sends the blueprint first.
		/// </summary>
		public void LoadThisBlueprint(Blueprint blueprint, int alternativeSourceId)
		{
			bool isDisconnected = Net.IsDisconnected;
			if (isDisconnected)
			{
				this.ThisConstructableHasJustBeenSpawned(blueprint);
			}
			else
			{
				UniversalTransform coordOfGamePoint = this.MainConstruct.GameObject.GlobalPosition.GetCoordOfGamePoint(this.SpawnPoint, base.GameWorldRotation);
				bool existingTransfer = alternativeSourceId >= 0;
				if (existingTransfer)
				{
					SpawnRequest spawnRequest = SpawnRequest.CreateBlueprintRequest(alternativeSourceId, coordOfGamePoint.UniversalPosition, coordOfGamePoint.UniversalRotation, base.GetTeam(), this.SpawnInstructionToUse);
					this.LogMultiplayerRequest(spawnRequest);
				}
				else
				{
					int transferId = BlueprintTransfer.Instance.SendBlueprint(blueprint, Network.player, TransferUsage.Everyone, -1);
					SpawnRequest spawnRequest = SpawnRequest.CreateBlueprintRequest(transferId, coordOfGamePoint.UniversalPosition, coordOfGamePoint.UniversalRotation, base.GetTeam(), this.SpawnInstructionToUse);
					this.LogMultiplayerRequest(spawnRequest);
				}
			}
		}

		/// <summary>
		/// Random.Next has an exclusive upper bound, so identifiers fall in 10001 to int.MaxValue -
		/// 1. Only the latest identifier is stored for MultiplayerChecker to match, so a newer
		/// request replaces an older one being watched.
		/// </summary>
		private void LogMultiplayerRequest(SpawnRequest request)
		{
			request.Identifier = Aux.Rnd.Next(10001, int.MaxValue);
			this.Data.MultiplayerRequestIdToLookOutFor.Us = request.Identifier;
			SpawnRequestManager.Instance.NewSpawnRequest(request);
		}

		/// <summary>
		/// Every spawn path, local or requested, uses these same flags.
		/// </summary>
		private SpawnInstructions SpawnInstructionToUse
		{
			get
			{
				return SpawnInstructions.ForceDamage | SpawnInstructions.WipeState;
			}
		}

		/// <summary>
		/// Builds the construct at the spawn point for the spawner's team and records it in the
		/// spawned list. For non-structures it also makes the construct the held force and starts
		/// holding it at its current position in the spawner's local frame.
		/// </summary>
		private MainConstruct ThisConstructableHasJustBeenSpawned(Blueprint BP)
		{
			UniversalTransform coordOfGamePoint = this.MainConstruct.GameObject.GlobalPosition.GetCoordOfGamePoint(this.SpawnPoint, base.GameWorldRotation);
			BlueprintPositioning pos = new BlueprintPositioning(coordOfGamePoint.UniversalPosition, coordOfGamePoint.UniversalRotation)
			{
				PositioningType = SpawnPositioning.OriginOrCentre
			};
			Blueprint2Construct blueprint2Construct = new Blueprint2Construct(BP, this.SpawnInstructionToUse);
			blueprint2Construct.AssignNameToForce = true;
			MainConstruct mainConstruct = new BlueprintInitialisation().Run(pos, blueprint2Construct, this.MainConstruct.GetTeam());
			bool notYetTracked = !this._spawnedBlueprints.Contains(mainConstruct);
			if (notYetTracked)
			{
				this._spawnedBlueprints.Add(mainConstruct);
			}
			bool notStructure = mainConstruct.GetConstructableType() != enumConstructableTypes.structure;
			if (notStructure)
			{
				this.Data.HeldForce.Force = mainConstruct.GetForce();
				CoroutineLaunch.StartThisCoroutine(this.HoldThis(base.GlobalPointToLocalPoint(mainConstruct.SafePosition)));
			}
			return mainConstruct;
		}

		/// <summary>
		/// Captures the held construct once, then waits a frame before merging its force into the
		/// spawner's fleet. The loop ends when the held construct changes, is destroyed or is
		/// cleared, or when the spawner dies.
		/// </summary>
		public IEnumerator HoldThis(Vector3 localP)
		{
			MainConstruct C_cache = this.Data.HeldForce.Construct;
			float startOfHold = Time.time;
			yield return null;
			Force mainForce = C_cache.GetForce();
			bool notClient = Net.NotClient;
			if (notClient)
			{
				FleetDistributionChangeSync.Instance.MergeForceIntoFleetAndTakeDrones(mainForce, base.MainConstruct.GetFleet());
			}
			while (this.Data.HeldForce.Construct != null && !this.Data.HeldForce.Construct.Destroyed && this.Data.HeldForce.IsConstruct(C_cache) && this.IsAlive)
			{
				// Example: a hold starting at time 100 with MaxHoldTime 20 gives -5 at time 125.
				// From then on the hold ends only when the alive fraction reaches
				// HoldUntilCompleteFraction; otherwise it keeps holding.
				float timeLeft = startOfHold + this.Data.MaxHoldTime.Us - Time.time;
				this._timeLeftForDisplay = timeLeft;
				bool holdTimeOver = timeLeft < 0f;
				if (holdTimeOver)
				{
					bool repairedEnough = C_cache.AllBasicsRestricted.GetFractionAliveBlocksIncludingSubConstructables() >= this.Data.HoldUntilCompleteFraction.Us;
					if (repairedEnough)
					{
						break;
					}
				}
				enumConstructableTypes constructableType = this.Data.HeldForce.Construct.GetConstructableType();
				// Fortresses are turned to the spawner's yaw with roll and pitch removed, and the
				// hold then ends at once without positioning them.
				bool isFortress = constructableType == enumConstructableTypes.fortress;
				if (isFortress)
				{
					C_cache.MainThreadRotation = GameWorldRotation.RemoveRollAndPitch();
					break;
				}
				C_cache.MainThreadRotation = base.GameWorldRotation;
				// A failed conversion is logged instead of thrown, so the coroutine keeps running
				// and still calls HoldStill this frame.
				try
				{
					C_cache.MainThreadPosition = this.LocalPointToGlobalPoint(localP);
				}
				catch (Exception ex)
				{
					Exception e = ex;
					AdvLogger.LogException("'LocalPointToGlobalPoint' exception in 'Spawner.HoldThis()'", e, LogOptions.LogToFileAndDebugAndToConsole);
				}
				C_cache.PlatformPhysics.HoldStill();
				yield return null;
			}
			// Clearing HeldForce ends the hold, so the tooltip and Secondary treat the spawner as
			// holding nothing again.
			this.Data.HeldForce.WipeForce();
			yield break;
		}

		/// <summary>
		/// Build-mode handlers and the text-block entry are added once at initiation and removed on
		/// permanent removal. The spawner store entry and the per-second checker follow the block's
		/// availability to the construct.
		/// </summary>
		public override void StateChanged(IBlockStateChange change)
		{
			base.StateChanged(change);
			bool initiatedOrInitiatedInUnrepairedState_OnlyCalledOnce = change.InitiatedOrInitiatedInUnrepairedState_OnlyCalledOnce;
			if (initiatedOrInitiatedInUnrepairedState_OnlyCalledOnce)
			{
				GameEvents.OnEnterBuildMode.RegWithEvent(new Action(this.EnableMarker), false);
				GameEvents.OnExitBuildMode.RegWithEvent(new Action(this.DisableMarker), false);
				bool isInBuildMode = this.IsInBuildMode;
				if (isInBuildMode)
				{
					this.EnableMarker();
				}
				else
				{
					this.DisableMarker();
				}
				this.MainConstruct.iBlocksWithText.BlocksWithText.Add(this);
			}
			bool isAvailableToConstruct = change.IsAvailableToConstruct;
			if (isAvailableToConstruct)
			{
				this.MainConstruct.iBlockTypeStorage.BlueprintSpawnerStore.Add(this);
				this.MainConstruct.SchedulerRestricted.RegisterFor1PerSecond(new Action<ITimeStep>(this.MultiplayerChecker));
			}
			bool isLostToConstructOrConstructLost = change.IsLostToConstructOrConstructLost;
			if (isLostToConstructOrConstructLost)
			{
				this.MainConstruct.iBlockTypeStorage.BlueprintSpawnerStore.Remove(this);
				// A new delegate of the same method and target compares equal, so this removes the
				// one registered above.
				this.MainConstruct.SchedulerRestricted.UnregisterFor1PerSecond(new Action<ITimeStep>(this.MultiplayerChecker));
			}
			bool isPermanentlyRemovedOrConstructDestroyed = change.IsPermanentlyRemovedOrConstructDestroyed;
			if (isPermanentlyRemovedOrConstructDestroyed)
			{
				this.MainConstruct.iBlocksWithText.BlocksWithText.Remove(this);
				GameEvents.OnEnterBuildMode.UnregWithEvent(new Action(this.EnableMarker));
				GameEvents.OnExitBuildMode.UnregWithEvent(new Action(this.DisableMarker));
			}
		}

		/// <summary>
		/// -1 means no request is pending. Once the force for the request exists, the ID is reset
		/// to -1, so it is only matched once. If the force is in play, its ID goes into HeldForce,
		/// whose change action starts the hold.
		/// </summary>
		private void MultiplayerChecker(ITimeStep obj)
		{
			bool awaitingRequest = Net.IsServer && this.Data.MultiplayerRequestIdToLookOutFor.Us != -1;
			if (awaitingRequest)
			{
				int forceId;
				bool foundForce = SpawnRequestManager.Instance.GetForceIdForSpawnId(this.Data.MultiplayerRequestIdToLookOutFor.Us, out forceId);
				if (foundForce)
				{
					Force forceByID = ForceManager.Instance.GetForceByID(new ObjectId(forceId));
					bool forceExists = forceByID != null;
					if (forceExists)
					{
						this.Data.MultiplayerRequestIdToLookOutFor.ControlSyncType(-1, ChangeResponseType.Default);
						bool isInPlay = forceByID.IsInPlay;
						if (isInPlay)
						{
							this.Data.HeldForce.Us = forceByID.Id.Id;
						}
					}
				}
			}
		}

		/// <summary>
		/// Packed fields: x is the hold-until fraction, y the max hold time, z the block ID
		/// (truncated to int), and w the spawn distance.
		/// </summary>
		public override void SetParameters1(Vector4 v)
		{
			this.Data.HoldUntilCompleteFraction.Us = v.x;
			this.Data.MaxHoldTime.Us = v.y;
			this.IdSet.Id.Us = (int)v.z;
			this.Data.SpawnPointDistance.Us = v.w;
		}

		public override void SetParameters2(Vector4 parameters)
		{
			// Only exactly 1 selects the built-in folder; any other value selects the player
			// folder.
			this.Data.SpawnFromBuiltInSelection.Us = (parameters.x == 1f);
			this.Data.LifetimeSpawnCounter.Us = (int)parameters.y;
			this.Data.MaxNumberOfBlueprintsToSpawnInLifeTime.Us = (int)parameters.z;
			this.Data.MaxNumberOfBlueprintsToPreserve.Us = (int)parameters.w;
		}

		/// <summary>
		/// Null or empty text leaves the stored name unchanged, but the input is still returned.
		/// </summary>
		public override string SetText(string text)
		{
			bool hasText = !string.IsNullOrEmpty(text);
			if (hasText)
			{
				this.Data.DefaultSpawnName.Us = text;
			}
			return text;
		}

		public override string GetText()
		{
			return this.Data.DefaultSpawnName.Us;
		}

		public override void BlockStart()
		{
			base.BlockStart();
			// Changes to HeldForce, including those synced from the server, go through
			// OnHeldForceChanged, which tracks and holds the new construct.
			this.Data.HeldForce.SetChangeAction(new Action<int, int, ChangeFunctionCallType>(this.OnHeldForceChanged), false, false);
			bool isUnitTesting = Constants.Get.IsUnitTesting;
			if (!isUnitTesting)
			{
				// The marker exists only outside unit tests, which is why EnableMarker and
				// DisableMarker check the same flag.
				this._spawnPointMarker = base.CarryThisWithUs(new ArrowMaker(base.GameWorldPosition, base.GameWorldRotation).MakeArrow(), LevelOfDetail.Half);
				this.Data.SpawnPointDistance.SetChangeAction(delegate(float d, float dold, ChangeFunctionCallType type)
				{
					// Moves the marker along its local z axis by the new distance, matching where
					// SpawnPoint lies.
					this._spawnPointMarker.SetLocalPosition(new Vector3(0f, 0f, d));
				}, false, false);
			}
		}

		/// <summary>
		/// Missing forces and forces not in play are ignored. Holding starts at the spawn point's
		/// local position rather than the construct's current position.
		/// </summary>
		private void OnHeldForceChanged(int newForce, int oldForce, ChangeFunctionCallType changeType)
		{
			Force forceByID = ForceManager.Instance.GetForceByID(new ObjectId(newForce));
			bool forceExists = forceByID != null;
			if (forceExists)
			{
				bool isInPlay = forceByID.IsInPlay;
				if (isInPlay)
				{
					bool notYetTracked = !this._spawnedBlueprints.Contains(forceByID.C);
					if (notYetTracked)
					{
						this._spawnedBlueprints.Add(forceByID.C);
					}
					bool notStructure = forceByID.C.GetConstructableType() != enumConstructableTypes.structure;
					if (notStructure)
					{
						CoroutineLaunch.StartThisCoroutine(this.HoldThis(base.GlobalPointToLocalPoint(this.SpawnPoint)));
					}
				}
			}
		}

		private void EnableMarker()
		{
			bool notUnitTesting = !Constants.Get.IsUnitTesting;
			if (notUnitTesting)
			{
				this._spawnPointMarker.SetActive(true);
			}
		}

		private void DisableMarker()
		{
			bool notUnitTesting = !Constants.Get.IsUnitTesting;
			if (notUnitTesting)
			{
				this._spawnPointMarker.SetActive(false);
			}
		}

		public override void LoadWithoutState(bool isAlive, SpawnInstructions spawnInstructions)
		{
			// Unless MaintainState is set, the lifetime counter restarts at 0 when the block is
			// loaded.
			bool resetLifetimeCounter = !spawnInstructions.HasAFlagNoGarbage(SpawnInstructions.MaintainState);
			if (resetLifetimeCounter)
			{
				this.Data.LifetimeSpawnCounter.Us = 0;
			}
		}

		public void Release()
		{
			this.Data.HeldForce.WipeForce();
		}

		/// <summary>
		/// The Q interaction releases a held construct. Otherwise it opens the spawner UI, but only
		/// when the game's spawning options allow new vehicles.
		/// </summary>
		public override void Secondary(Transform T)
		{
			bool holdingVehicle = this.Data.HeldForce.Construct != null;
			if (holdingVehicle)
			{
				this.Release();
			}
			else
			{
				bool spawningAllowed = InstanceSpecification.i.Header.CommonSettings.BlueprintSpawningOptions != BlueprintSpawningOptions.None && InstanceSpecification.i.Header.CommonSettings.BlueprintSpawningOptions != BlueprintSpawningOptions.NoNewVehicles;
				if (spawningAllowed)
				{
					new SpawnerUi(this).ActivateGui(GuiActivateType.Primary);
				}
			}
		}

		public override BlockTechInfo GetTechInfo()
		{
			BlockTechInfo techInfo = base.GetTechInfo();
			techInfo.AddSpec(Spawner._locFile.Get("TechInfo_MinTimeBetweenSpawns", "Minimum time between spawns [s]", true), this._timeBetweenDefaultSpawns);
			return techInfo;
		}

		public SpawnerData Data { get; set; } = new SpawnerData(1U);

		/// <summary>
		/// Constructs this spawner created; SpawnedBlueprintCount counts only those that still
		/// exist.
		/// </summary>
		public readonly List<MainConstruct> _spawnedBlueprints = new List<MainConstruct>();

		public static ILocFile _locFile = Loc.GetFile("Misc_VehicleSpawner");

		private ICarriedObjectReference _spawnPointMarker;

		private GameTime _lastSpawn = new GameTime();

		/// <summary>
		/// Cooldown in seconds for SpawnDefault, also shown in the tech info.
		/// </summary>
		private float _timeBetweenDefaultSpawns = 30f;

		private float _timeLeftForDisplay;
	}
}

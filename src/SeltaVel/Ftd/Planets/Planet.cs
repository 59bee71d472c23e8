/*
 * Holds one planet's content (factions, world, four instance collections and persistence storage)
 * and loads each part lazily from a PlanetFile. Load queues one task for each requested
 * ThingsToLoad flag not yet in LoadedAlready and hands them to a TaskThreadPool. It then stores
 * the results and runs PostLoadInitiate in dependency order: world and factions first, the
 * instance collections only once those are initiated, and persistence only after missions.
 * GetInstancesByType calls Load before returning a collection, so callers get populated data.
 * SetAsSingleton publishes this planet, its world and its factions to static fields, which
 * TearDown clears after tests.
 */
using System;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Events;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Profiling;
using Newtonsoft.Json;

namespace SeltaVel.Ftd.Planets
{
	public class Planet
	{
		/// <summary>
		/// Current planet; IsInUse compares against it. SetAsSingleton sets it and TearDown nulls
		/// it.
		/// </summary>
		public static Planet i
		{
			get;
			set;
		}

		public bool IsInUse
		{
			get
			{
				return Planet.i == this;
			}
		}

		public PlanetFile File
		{
			get;
			set;
		}

		public FactionSpecifications Factions
		{
			get;
			set;
		}

		public InstanceSpecifications Missions
		{
			get;
			set;
		}

		public InstanceSpecifications Campaigns
		{
			get;
			set;
		}

		public InstanceSpecifications Designers
		{
			get;
			set;
		}

		public InstanceSpecifications MultiplayerMaps
		{
			get;
			set;
		}

		public WorldSpecification World
		{
			get;
			set;
		}

		public InstancePersistenceStorage InstancePersistenceStorage
		{
			get;
			set;
		}

		/// <summary>
		/// A flag is added here as soon as its load task is created, before the task runs, so a
		/// second Load call never queues the same part twice.
		/// </summary>
		public ThingsToLoad LoadedAlready
		{
			get;
			private set;
		} = ThingsToLoad.None;


		/// <summary>
		/// Parts whose PostLoadInitiate has run. This can lag LoadedAlready: campaigns loaded
		/// before the world stay uninitiated until a later Load call that loads WorldAndFaction
		/// initiates them.
		/// </summary>
		public ThingsToLoad InitiatedAlready
		{
			get;
			private set;
		} = ThingsToLoad.None;


		/// <summary>
		/// Blank designer instance from SetupADefaultInstance. ModifyAllInstances visits it along
		/// with the stored collections.
		/// </summary>
		[JsonIgnore]
		private InstanceSpecification _defaultInstance = null;

		/// <summary>
		/// Starts with empty collections and a PlanetFile over a fake source, which Load treats the
		/// same as having no file.
		/// </summary>
		public Planet()
		{
			this.Factions = new FactionSpecifications();
			this.Missions = new InstanceSpecifications(InstanceType.Mission);
			this.Campaigns = new InstanceSpecifications(InstanceType.Campaign);
			this.Designers = new InstanceSpecifications(InstanceType.Designer);
			this.MultiplayerMaps = new InstanceSpecifications(InstanceType.Multiplayer);
			this.World = new WorldSpecification();
			this.InstancePersistenceStorage = new InstancePersistenceStorage();
			this.File = new PlanetFile(new FakeFileSource());
		}

		static Planet()
		{
			// Registers TearDown so the static singletons are cleared after each test.
			TestTearDown.RegisterForStaticReset(TeardownPhase.PostTest, new Action(TearDown));
		}

		private static void TearDown()
		{
			// Only acts when a planet is current, so WorldSpecification.i and
			// FactionSpecifications.i are left alone when Planet.i is already null.
			if (Planet.i != null)
			{
				Planet.i.Factions = null;
				Planet.i.Missions = null;
				Planet.i.Campaigns = null;
				Planet.i.Designers = null;
				Planet.i.MultiplayerMaps = null;
				Planet.i.World = null;
				Planet.i.InstancePersistenceStorage = null;
				Planet.i.File = null;
				Planet.i = null;
				WorldSpecification.i = null;
				FactionSpecifications.i = null;
			}
		}

		public void DownloadFromWorkshop()
		{
			this.Factions.Factions.ForEach((Factions.FactionSpecificationFaction t) => t.Designs.DownloadMissingWorkshopEntries());
		}

		public void SetupADefaultInstance()
		{
			// Builds a blank designer instance, makes it the current instance and initiates it as
			// new. World must already be set, because its BoardLayout is used for territory.
			this._defaultInstance = new InstanceSpecification();
			this._defaultInstance.Header.Type = InstanceType.Designer;
			this._defaultInstance.GenerateBlankInstance(this);

			// The reference frame comes from the file header only when a file exists; otherwise it
			// keeps what GenerateBlankInstance set.
			if (this.File != null)
			{
				this._defaultInstance.Header.CommonSettings.ReferenceFrame = File.Header.DefaultWorldPosition;
			}

			InstanceSpecification.i = this._defaultInstance;
			InstanceSpecification.i.PostLoadInitiate(this, PostLoadInitiateType.New);
			InstanceSpecification.i.Territory.AssignToMapBoardSection(World.BoardLayout);
			Instances.Factions.InstanceFaction firstActivePlayerFaction = InstanceSpecification.i.GetFirstActivePlayerFaction(true);

			// The first active player faction gets no controller.
			if (firstActivePlayerFaction != null)
				firstActivePlayerFaction.eController = Instances.Factions.FactionController.None;
		}

		public void SetAsSingleton()
		{
			Planet.i = this;
			WorldSpecification.i = this.World;
			FactionSpecifications.i = this.Factions;
		}

		public void FirstCreationInitiate()
		{
			World.FirstCreationInitiate();
			Campaigns.FirstCreationInitiate(this);
		}

		public InstanceSpecifications GetInstancesByType(InstanceType type)
		{
			// Stays null for any type the switch does not list, so callers get null back.
			InstanceSpecifications Instances = null;

			switch (type)
			{
				case InstanceType.Campaign:
					Load(ThingsToLoad.Campaigns);
					Instances = Campaigns;
					break;

				case InstanceType.Mission:
					Load(ThingsToLoad.Missions);
					Instances = Missions;
					break;

				case InstanceType.Multiplayer:
					Load(ThingsToLoad.MultiplayerMaps);
					Instances = MultiplayerMaps;
					break;

				// Designer maps come in with the Designers flag.
				case InstanceType.Designer:
					Load(ThingsToLoad.Designers);
					Instances = Designers;
					break;
			}

			return Instances;
		}

		public void Load(ThingsToLoad things)
		{
			// With no real file, a unit test returns at once; otherwise an error is logged and the
			// load carries on.
			if (this.File == null || File.FileSource.Fake)
			{
				if (Constants.Get.IsUnitTesting)
				{
					return;
				}

				AdvLogger.LogError("Why is the file null?");
			}

			var tasks = new System.Collections.Generic.List<System.Threading.Tasks.Task>();
			BootProfiler.Add("Create load tasks");
			// Each task stays null unless its part is queued below; the result handling further
			// down tests for null to know what was loaded in this call.
			System.Threading.Tasks.Task<WorldSpecification>       LoadWorldT               = null;
			System.Threading.Tasks.Task<FactionSpecifications>    LoadFactionsT            = null;
			System.Threading.Tasks.Task<InstanceSpecifications>   LoadCampaignsT           = null;
			System.Threading.Tasks.Task<InstanceSpecifications>   LoadMultiplayerT         = null;
			System.Threading.Tasks.Task<InstanceSpecifications>   LoadMissionsT            = null;
			System.Threading.Tasks.Task<InstanceSpecifications>   LoadDesignersT           = null;
			System.Threading.Tasks.Task<InstancePersistenceStorage> LoadInstPersistenceT  = null;

			// World and factions always load together under one flag. Each block adds its flag
			// before building the unstarted task.
			if (things.HasFlag(ThingsToLoad.WorldAndFaction) && !this.LoadedAlready.HasFlag(ThingsToLoad.WorldAndFaction))
			{
				this.LoadedAlready |= ThingsToLoad.WorldAndFaction;
				LoadWorldT = new System.Threading.Tasks.Task<WorldSpecification>(this.File.LoadWorld);
				tasks.Add(LoadWorldT);
                LoadFactionsT = new System.Threading.Tasks.Task<FactionSpecifications>(this.File.LoadFaction);
				tasks.Add(LoadFactionsT);
			}

			if (things.HasFlag(ThingsToLoad.Campaigns) && !this.LoadedAlready.HasFlag(ThingsToLoad.Campaigns))
			{
				this.LoadedAlready |= ThingsToLoad.Campaigns;
				LoadCampaignsT = new System.Threading.Tasks.Task<InstanceSpecifications>(File.LoadCampaign);
				tasks.Add(LoadCampaignsT);
			}

			if (things.HasFlag(ThingsToLoad.MultiplayerMaps) && !this.LoadedAlready.HasFlag(ThingsToLoad.MultiplayerMaps))
			{
				this.LoadedAlready |= ThingsToLoad.MultiplayerMaps;
				LoadMultiplayerT = new System.Threading.Tasks.Task<InstanceSpecifications>(File.LoadMultiplayer);
				tasks.Add(LoadMultiplayerT);
			}

			if (things.HasFlag(ThingsToLoad.Missions) && !this.LoadedAlready.HasFlag(ThingsToLoad.Missions))
			{
				this.LoadedAlready |= ThingsToLoad.Missions;
				LoadMissionsT = new System.Threading.Tasks.Task<InstanceSpecifications>(File.LoadMission);
				tasks.Add(LoadMissionsT);
			}

			if (things.HasFlag(ThingsToLoad.Designers) && !this.LoadedAlready.HasFlag(ThingsToLoad.Designers))
			{
				this.LoadedAlready |= ThingsToLoad.Designers;
				LoadDesignersT = new System.Threading.Tasks.Task<InstanceSpecifications>(File.LoadDesigner);
				tasks.Add(LoadDesignersT);
			}

			if (things.HasFlag(ThingsToLoad.Persistence) && !this.LoadedAlready.HasFlag(ThingsToLoad.Persistence))
			{
				this.LoadedAlready |= ThingsToLoad.Persistence;
				LoadInstPersistenceT = new System.Threading.Tasks.Task<InstancePersistenceStorage>(File.LoadInstancePersistence);
				tasks.Add(LoadInstPersistenceT);
			}

			if (tasks.Count > 0)
			{
				BootProfiler.Next("Start threadpool");
				// The unstarted tasks go to the pool; each .Result read below waits for its own
				// task.
				new TaskThreadPool(tasks);
				BootProfiler.Next("Complete tasks");

				if (LoadWorldT != null)
				{
					// The world is initiated before the factions, and both before any instance
					// collection.
					this.World = LoadWorldT.Result;
					BootProfiler.Next("Initiate world");
					World.PostLoadInitiate();

					this.Factions = LoadFactionsT.Result;
					BootProfiler.Next("Initiate factions");
					this.Factions.PostLoadInitiate();
					this.InitiatedAlready |= ThingsToLoad.WorldAndFaction;

					// Pathfinding distances are read on this thread, after the world has been
					// initiated.
					this.World.LoadDistances(File.LoadPathfindingData());
				}

				if (LoadCampaignsT != null)
				{
					Campaigns = LoadCampaignsT.Result;
				}

				if (LoadMultiplayerT != null)
				{
					MultiplayerMaps = LoadMultiplayerT.Result;
				}

				if (LoadDesignersT != null)
				{
					Designers = LoadDesignersT.Result;
				}

				if (LoadMissionsT != null)
				{
					Missions = LoadMissionsT.Result;
				}

				if (LoadInstPersistenceT != null)
				{
					InstancePersistenceStorage = LoadInstPersistenceT.Result;
				}

				// Collections are initiated only when the world and factions are initiated.
				// Calling Load(Campaigns) first and Load(WorldAndFaction) later therefore
				// initiates the campaigns during the second call.
				if (this.InitiatedAlready.HasFlag(ThingsToLoad.WorldAndFaction))
				{
					if (this.LoadedAlready.HasFlag(ThingsToLoad.Campaigns))
					{
						if (!this.InitiatedAlready.HasFlag(ThingsToLoad.Campaigns))
						{
							this.InitiatedAlready |= ThingsToLoad.Campaigns;
							BootProfiler.Next("Initiate campaigns");
							Campaigns.PostLoadInitiate(this);
						}
					}

					if (this.LoadedAlready.HasFlag(ThingsToLoad.Missions))
					{
						if (!this.InitiatedAlready.HasFlag(ThingsToLoad.Missions))
						{
							this.InitiatedAlready |= ThingsToLoad.Missions;
							BootProfiler.Next("Initiate missions");
							Missions.PostLoadInitiate(this);
						}
					}

					if (this.LoadedAlready.HasFlag(ThingsToLoad.MultiplayerMaps))
					{
						if (!this.InitiatedAlready.HasFlag(ThingsToLoad.MultiplayerMaps))
						{
							this.InitiatedAlready |= ThingsToLoad.MultiplayerMaps;
							BootProfiler.Next("Initiate multiplayer");
							MultiplayerMaps.PostLoadInitiate(this);
						}
					}

					if (this.LoadedAlready.HasFlag(ThingsToLoad.Designers))
					{
						if (!this.InitiatedAlready.HasFlag(ThingsToLoad.Designers))
						{
							this.InitiatedAlready |= ThingsToLoad.Designers;
							BootProfiler.Next("Initiate designers");
							Designers.PostLoadInitiate(this);
						}
					}

					if (this.LoadedAlready.HasFlag(ThingsToLoad.Persistence))
					{
						// Persistence also waits for missions to be initiated, so requesting it
						// without missions leaves it uninitiated.
						if (this.InitiatedAlready.HasFlag(ThingsToLoad.Missions))
						{
							if (!this.InitiatedAlready.HasFlag(ThingsToLoad.Persistence))
							{
								this.InitiatedAlready |= ThingsToLoad.Persistence;
								BootProfiler.Next("Initiate instance persistance");
								InstancePersistenceStorage.PostLoadInitiate(this);
							}
						}
					}
				}

				BootProfiler.Next("Untrigger events");
				// Every Load call that queued at least one task clears the Triggered state on all
				// events of every instance.
				ModifyAllInstances(t => t.EventSystem.Events.ForEach(tt => tt.Triggered = false));
			}
			// Runs even when nothing was queued.
			BootProfiler.StopLast();
		}

		public void SelectAnInstance(int i, InstanceType type, PostLoadInitiateType loadType)
		{
			InstanceSpecifications Instances = GetInstancesByType(type);
			// Index into the collection's list after GetInstancesByType has loaded it.
			SelectAnInstance(Instances.Instances[i], loadType);
		}

		public void SelectAnInstance(ObjectId i, InstanceType type, PostLoadInitiateType loadType)
		{
			InstanceSpecifications Instances = GetInstancesByType(type);
			SelectAnInstance(Instances.GetInstance(i), loadType);
		}

		public void SelectAnInstance(InstanceSpecification instance, PostLoadInitiateType loadType)
		{
			// The stored specification is deep copied, so the running instance can change without
			// altering it. The copy is then initiated and an instance-changed event is raised.
			InstanceSpecification.i = instance.DeepCopy();
			InstanceSpecification.i.PostLoadInitiate(this, loadType);
			new GameEvents().__InstanceChanged();
		}

		public void ModifyAllInstances(Action<InstanceSpecification> fn)
		{
			// Visits campaigns, missions, multiplayer maps, designers, then the default instance.
			// It does not call Load, so only collections already assigned are covered.
			this.Campaigns.Instances.ForEach(I => fn(I));
			this.Missions.Instances.ForEach(I => fn(I));
			this.MultiplayerMaps.Instances.ForEach(I => fn(I));
			this.Designers.Instances.ForEach(I => fn(I));

			if (this._defaultInstance != null)
			{
				fn(this._defaultInstance);
			}
		}

		public void RemoveInstance(InstanceSpecification i)
		{
			// Loads the collection for the instance's type before removing from it.
			InstanceSpecifications Instances = GetInstancesByType(i.Header.Type);
			Instances.RemoveInstance(i);
		}

		public void ForceReloadInstancePersistence()
		{
			// Marks persistence as loaded even when there is no file, so Load will not queue it
			// later. InitiatedAlready is not updated here.
			this.LoadedAlready |= ThingsToLoad.Persistence;

			if (this.File != null)
			{
				this.InstancePersistenceStorage = this.File.LoadInstancePersistence();
				this.InstancePersistenceStorage.PostLoadInitiate(this);
			}
		}

		public void SaveInstancePersistenceStorage()
		{
			File.Save(this.InstancePersistenceStorage);
		}

		public FactionSpecificationFaction AddNewFactionSpecification(FactionSpecificationFaction newFaction)
		{
			// Gives the faction a fresh id, adds it to the planet's list, then adds a faction
			// state and a relationship entry to every instance.
			newFaction.InsertIntoWorldSpecification(new ObjectId(true));
			this.Factions.Factions.Add(newFaction);
			ModifyAllInstances(I => I.Factions.AddFactionState(newFaction.Id));
			ModifyAllInstances(I => I.Factions.Relationships.AddEntry(newFaction.Id));
			return newFaction;
		}
	}
}

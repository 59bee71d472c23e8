/*
 * Base for a block construct, whether the main vehicle or one of its sub-constructs, which holds a
 * module dictionary and exposes each module through a lazily cached typed property. Setup runs in
 * a fixed order. CONSTRUCT spawns the game object, reads its NetworkView and fills the module
 * dictionary. InitialiseStage1 links modules and registers the per-frame callbacks.
 * InitialiseStage2 turns UninitialisedBlocks into live blocks, or hands them to the demo-mode
 * slow-build coroutine. Many operations, such as redraws, collider switches, AABB updates and
 * destruction, recurse through AllBasics' sub-construct list, while transform queries forward to
 * the game object.
 */
using SeltaVel.Common.Colliders;
using SeltaVel.Common.MovingParts.Axes;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Core.Id;
using System.Collections.Generic;
using System;
using System.Collections;
using System.Linq;
using System.Security;
using UnityEngine;
using Assets.Scripts;
using SeltaVel.Common.Overlaps;
using SeltaVel.Common.Lore;
using SeltaVel.Common.MovingParts;
using SeltaVel.Constructs.Modules.Main.ChunkControls;
using SeltaVel.Core;
using SeltaVel.Core.Types;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Constructs.Modules.All;
using SeltaVel.Ftd.Constructs.Modules.All.BlocksWithText;
using SeltaVel.Ftd.Constructs.Modules.All.Buoyancy;
using SeltaVel.Ftd.Constructs.Modules.All.Calculations;
using SeltaVel.Ftd.Constructs.Modules.All.Carrying;
using SeltaVel.Ftd.Constructs.Modules.All.Collisions;
using SeltaVel.Ftd.Constructs.Modules.All.Damage;
using SeltaVel.Ftd.Constructs.Modules.All.Decorations;
using SeltaVel.Ftd.Constructs.Modules.All.EMP;
using SeltaVel.Ftd.Constructs.Modules.All.MeshChoice;
using SeltaVel.Ftd.Constructs.Modules.All.PartPhysics;
using SeltaVel.Ftd.Constructs.Modules.All.RepairMarking;
using SeltaVel.Ftd.Constructs.Modules.All.Shell;
using SeltaVel.Ftd.Constructs.Modules.All.Water;
using SeltaVel.Ftd.Constructs.Modules.All.Weapons;
using SeltaVel.Ftd.Constructs.Modules.All.Wings;
using SeltaVel.Ftd.Constructs.Modules.Main.CounterMeasures;
using SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using SeltaVel.Blocks.Wheels;
using SeltaVel.Common.ChangeEvents;
using SeltaVel.Common.ChunkCreators;
using SeltaVel.Common.Modules;
using SeltaVel.Common.Vibrations;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Core.Serialisation.Parameters.Prototypes.Implementations;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Constructs.Modules.Main;

using SeltaVel.Ftd;
using SeltaVel.Ftd.Constructs;

	public abstract class AllConstruct : IAllConstruct, IAllConstructBlock, ICastableParent, ICastableEntity, IOverlapObject, IConstructForReturns, IRequiredToRender, IVibrationRequirements, IConstructForColliders
	{
		public CreatorDetails CreatorDetails { get; set; } = new CreatorDetails();

		public int PersistentSubConstructIndex { get; set; } = 0;

		/// <summary>
		/// Free-form per-construct storage keyed by string; nothing here reads or writes it.
		/// </summary>
		public readonly Dictionary<string, object> CustomVariables = new Dictionary<string, object>();

		public IAutoSyncProto VehicleSyncroniser { get; set; } = new AutoSyncroniserProto();

		/// <summary>
		/// Network interpolation state, created with its extrapolation index starting at 0.
		/// </summary>
		public NetworkInterp NI = new NetworkInterp
		{
			v_extrapIndex = 0
		};

		/// <summary>
		/// Blocks waiting to be placed: SpawnInitialBlock adds to it, and InitialiseStage2 hands it
		/// to AllBasics. It is then swapped for the result of Aux.DestroyList, either straight away
		/// or after the demo build has worked through it.
		/// </summary>
		public List<UninitialisedBlock> UninitialisedBlocks = new List<UninitialisedBlock>();

		/// <summary>
		/// Each module field below is filled on first read of its property from
		/// ModuleDictionary.GetInterface. A null result is not stored, so a missing module is
		/// looked up again on every read. All these properties need ModuleDictionary, which is only
		/// assigned in CONSTRUCT; reading one earlier throws a NullReferenceException.
		/// </summary>
		private IDecorations _decorations;

		/// <summary>
		/// Returns the same instance as Decorations, seen through the restricted interface; every
		/// Restricted property below follows this pattern.
		/// </summary>
		public IDecorationsRestricted DecorationsRestricted
		{
			get
			{
				return this.Decorations;
			}
		}

		public IDecorations Decorations
		{
			get
			{
				return this._decorations ?? (this._decorations = this.ModuleDictionary.GetInterface<IDecorations>());
			}
		}

		private ILore _lore;

		public ILoreRestricted LoreRestricted
		{
			get
			{
				return this.Lore;
			}
		}

		public ILore Lore
		{
			get
			{
				return this._lore ?? (this._lore = this.ModuleDictionary.GetInterface<ILore>());
			}
		}

		private IAutoSyncroniser _autoSyncroniser;

		public IAutoSyncroniserRestricted AutoSyncroniserRestricted
		{
			get
			{
				return this.AutoSyncroniser;
			}
		}

		public IAutoSyncroniser AutoSyncroniser
		{
			get
			{
				return this._autoSyncroniser ?? (this._autoSyncroniser = this.ModuleDictionary.GetInterface<IAutoSyncroniser>());
			}
		}

		private IMovingParts _movingParts;

		public IMovingPartsRestricted MovingPartsRestricted
		{
			get
			{
				return this.MovingParts;
			}
		}

		public IMovingParts MovingParts
		{
			get
			{
				return this._movingParts ?? (this._movingParts = this.ModuleDictionary.GetInterface<IMovingParts>());
			}
		}

		private IBlockTypeStorageSpecific _blockTypeStorageSpecific;

		public IBlockToConstructBlockTypeStorageSpecific iBlockTypeStorageSpecific
		{
			get
			{
				return this.BlockTypeStorageSpecific;
			}
		}

		public IBlockTypeStorageSpecific BlockTypeStorageSpecific
		{
			get
			{
				return this._blockTypeStorageSpecific ?? (this._blockTypeStorageSpecific = this.ModuleDictionary.GetInterface<IBlockTypeStorageSpecific>());
			}
		}

		private IChangeEvents _updates;

		public IChangeEventsRestricted UpdatesRestricted
		{
			get
			{
				return this.Updates;
			}
		}

		public IChangeEvents Updates
		{
			get
			{
				return this._updates ?? (this._updates = this.ModuleDictionary.GetInterface<IChangeEvents>());
			}
		}

		private ICollisions _collisions;

		public ICollisionsRestricted CollisionsRestricted
		{
			get
			{
				return this.Collisions;
			}
		}

		public ICollisions Collisions
		{
			get
			{
				return this._collisions ?? (this._collisions = this.ModuleDictionary.GetInterface<ICollisions>());
			}
		}

		private IShell _shell;

		public IShellRestricted ShellRestricted
		{
			get
			{
				return this.Shell;
			}
		}

		public IShell Shell
		{
			get
			{
				return this._shell ?? (this._shell = this.ModuleDictionary.GetInterface<IShell>());
			}
		}

		private IPartPhysics _partPhysics;

		public IPartPhysicsRestricted PartPhysicsRestricted
		{
			get
			{
				return this.PartPhysics;
			}
		}

		public IPartPhysics PartPhysics
		{
			get
			{
				return this._partPhysics ?? (this._partPhysics = this.ModuleDictionary.GetInterface<IPartPhysics>());
			}
		}

		private ICalculation _calculation;

		public ICalculationRestricted CalculationRestricted
		{
			get
			{
				return this.Calculation;
			}
		}

		public ICalculation Calculation
		{
			get
			{
				return this._calculation ?? (this._calculation = this.ModuleDictionary.GetInterface<ICalculation>());
			}
		}

		private IWarnings _warnings;

		public IWarningsRestricted WarningsRestricted
		{
			get
			{
				return this.Warnings;
			}
		}

		public IWarnings Warnings
		{
			get
			{
				return this._warnings ?? (this._warnings = this.ModuleDictionary.GetInterface<IWarnings>());
			}
		}

		private IWeaponry _weaponry;

		public IWeaponryRestricted WeaponryRestricted
		{
			get
			{
				return this.Weaponry;
			}
		}

		public IWeaponry Weaponry
		{
			get
			{
				return this._weaponry ?? (this._weaponry = this.ModuleDictionary.GetInterface<IWeaponry>());
			}
		}

		private IBuoyancy _buoyancy;

		public IBuoyancyRestricted BuoyancyRestricted
		{
			get
			{
				return this.Buoyancy;
			}
		}

		public IBuoyancy Buoyancy
		{
			get
			{
				return this._buoyancy ?? (this._buoyancy = this.ModuleDictionary.GetInterface<IBuoyancy>());
			}
		}

		private IWaterLevel _waterLevel;

		public IWaterLevelRestricted WaterLevelRestricted
		{
			get
			{
				return this.WaterLevel;
			}
		}

		public IWaterLevel WaterLevel
		{
			get
			{
				return this._waterLevel ?? (this._waterLevel = this.ModuleDictionary.GetInterface<IWaterLevel>());
			}
		}

		private IRepairMarking _repairMarking;

		public IRepairMarkingRestricted RepairMarkingRestricted
		{
			get
			{
				return this.RepairMarking;
			}
		}

		public IRepairMarking RepairMarking
		{
			get
			{
				return this._repairMarking ?? (this._repairMarking = this.ModuleDictionary.GetInterface<IRepairMarking>());
			}
		}

		private ILowLods _lowLodChunks;

		public ILowLodsRestricted LowLodChunksRestricted
		{
			get
			{
				return this.LowLodChunks;
			}
		}

		public ILowLods LowLodChunks
		{
			get
			{
				return this._lowLodChunks ?? (this._lowLodChunks = this.ModuleDictionary.GetInterface<ILowLods>());
			}
		}

		private IMeshChoice _meshChoice;

		public IMeshChoiceRestricted MeshChoiceRestricted
		{
			get
			{
				return this.MeshChoice;
			}
		}

		public IMeshChoice MeshChoice
		{
			get
			{
				return this._meshChoice ?? (this._meshChoice = this.ModuleDictionary.GetInterface<IMeshChoice>());
			}
		}

		private IColliders _colliders;

		public ICollidersRestricted CollidersRestricted
		{
			get
			{
				return this.Colliders;
			}
		}

		public IColliders Colliders
		{
			get
			{
				return this._colliders ?? (this._colliders = this.ModuleDictionary.GetInterface<IColliders>());
			}
		}

		private IVibration _vibration;

		public IVibrationRestricted VibrationRestricted
		{
			get
			{
				return this.Vibration;
			}
		}

		public IVibration Vibration
		{
			get
			{
				return this._vibration ?? (this._vibration = this.ModuleDictionary.GetInterface<IVibration>());
			}
		}

		private IDamage _damage;

		public IDamageRestricted DamageRestricted
		{
			get
			{
				return this.Damage;
			}
		}

		public IDamage Damage
		{
			get
			{
				return this._damage ?? (this._damage = this.ModuleDictionary.GetInterface<IDamage>());
			}
		}

		private IChunks _chunks;

		public IChunksRestricted ChunksRestricted
		{
			get
			{
				return this.Chunks;
			}
		}

		public IChunks Chunks
		{
			get
			{
				return this._chunks ?? (this._chunks = this.ModuleDictionary.GetInterface<IChunks>());
			}
		}

		private IEmp _emp;

		public IEmpRestricted EmpRestricted
		{
			get
			{
				return this.Emp;
			}
		}

		public IEmp Emp
		{
			get
			{
				return this._emp ?? (this._emp = this.ModuleDictionary.GetInterface<IEmp>());
			}
		}

		private ICarriedObjects _carriedObjects;

		public ICarriedObjectsRestricted CarriedObjectsRestricted
		{
			get
			{
				return this.CarriedObjects;
			}
		}

		public ICarriedObjects CarriedObjects
		{
			get
			{
				return this._carriedObjects ?? (this._carriedObjects = this.ModuleDictionary.GetInterface<ICarriedObjects>());
			}
		}

		private IWings _wings;

		public IWingsRestricted WingsRestricted
		{
			get
			{
				return this.Wings;
			}
		}

		public IWings Wings
		{
			get
			{
				return this._wings ?? (this._wings = this.ModuleDictionary.GetInterface<IWings>());
			}
		}

		private AllMultiplayer _mp;

		/// <summary>
		/// Same object as MP, through its restricted type; FixedUpdate reads its Linked flag to
		/// decide whether to sync over the network.
		/// </summary>
		public AllMultiplayerRestricted iMultiplayerSyncroniser
		{
			get
			{
				return this.MP;
			}
		}

		/// <summary>
		/// Filled from the ConstructableMP component that AddMpModule registers; stays null, and is
		/// looked up again on each read, if that registration never happened.
		/// </summary>
		public AllMultiplayer MP
		{
			get
			{
				return this._mp ?? (this._mp = this.ModuleDictionary.GetInterface<AllMultiplayer>());
			}
		}

		private IBlocksWithText _blocksWithText;

		public IBlocksWithTextRestricted iBlocksWithText
		{
			get
			{
				return this.BlocksWithText;
			}
		}

		public IBlocksWithText BlocksWithText
		{
			get
			{
				return this._blocksWithText ?? (this._blocksWithText = this.ModuleDictionary.GetInterface<IBlocksWithText>());
			}
		}

		private IExtraInfo _extraInfo;

		public IExtraInfoRestricted ExtraInfoRestricted
		{
			get
			{
				return this.ExtraInfo;
			}
		}

		public IExtraInfo ExtraInfo
		{
			get
			{
				return this._extraInfo ?? (this._extraInfo = this.ModuleDictionary.GetInterface<IExtraInfo>());
			}
		}

		private IAllBasics _allBasics;

		public IAllBasicsRestricted AllBasicsRestricted
		{
			get
			{
				return this.AllBasics;
			}
		}

		public IAllBasics AllBasics
		{
			get
			{
				return this._allBasics ?? (this._allBasics = this.ModuleDictionary.GetInterface<IAllBasics>());
			}
		}

		private IWheelModule _wheelModule;

		public IWheelModuleRestricted WheelModuleRestricted
		{
			get
			{
				return this.WheelModule;
			}
		}

		public IWheelModule WheelModule
		{
			get
			{
				return this._wheelModule ?? (this._wheelModule = this.ModuleDictionary.GetInterface<IWheelModule>());
			}
		}

		/// <summary>
		/// Public slot for a damage display; nothing in this class reads or writes it.
		/// </summary>
		public ConstructableDamageDisplay damageDisplay;

		public abstract Vector3i MinBoundingBoxInMainArray { get; }

		public abstract Vector3i MaxBoundingBoxInMainArray { get; }

		public abstract void SpawnGameObject(IGlobalPosition globalPosition);

		public abstract ObjectId GetTeam();

		public abstract bool GetTeamProtected();

		public abstract void InitialiseOptionalStage1p5SpawnDefaultBlocks();

		public abstract IDamageLogger GetGunnerReward();

		public abstract enumConstructableState State { get; set; }

		public abstract IMainConstructBlock iMain { get; }

		public abstract MainConstruct Main { get; }

		public abstract AllConstruct Parent { get; }

		public abstract IDamageLogger GetDamager();

		public abstract bool IsMain { get; }

		/// <summary>
		/// Set by the subclass's SpawnGameObject during CONSTRUCT; every Safe*, MainThread* and
		/// FastPosition member below reads through it, so none of them work before CONSTRUCT.
		/// </summary>
		public IAllConstructGameObject GameObject { get; protected set; }

		public Version GameVersion { get; set; }

		public Transform myTransform
		{
			get
			{
				return this.GameObject.myTransform;
			}
		}

		public Vector3 SafePosition
		{
			get
			{
				return this.GameObject.SafePosition;
			}
		}

		/// <summary>
		/// Comes from the mass module's GCOM, not from the game object's transform, so it moves
		/// when the block mass distribution changes.
		/// </summary>
		public Vector3 CentreOfMass
		{
			get
			{
				return this.PartPhysics.Mass.GCOM;
			}
		}

		public Quaternion SafeRotation
		{
			get
			{
				return this.GameObject.SafeRotation;
			}
		}

		public Vector3 SafeForward
		{
			get
			{
				return this.GameObject.SafeForward;
			}
		}

		public Vector3 SafeRight
		{
			get
			{
				return this.GameObject.SafeRight;
			}
		}

		public Vector3 SafeUp
		{
			get
			{
				return this.GameObject.SafeUp;
			}
		}

		public Vector3 SafeLocalToGlobal(Vector3 local)
		{
			return this.GameObject.SafeLocalToGlobal(local);
		}

		public Vector3 SafeGlobalToLocal(Vector3 global)
		{
			return this.GameObject.SafeGlobalToLocal(global);
		}

		public Quaternion SafeGlobalRotationToLocalRotation(Quaternion global)
		{
			return this.GameObject.SafeGlobalRotationToLocalRotation(global);
		}

		public void AnyThreadPositionSet(Vector3 p)
		{
			this.GameObject.AnyThreadPositionSet(p);
		}

		public void AnyThreadRotationSet(Quaternion q)
		{
			this.GameObject.AnyThreadRotationSet(q);
		}

		public Quaternion SafeLocalRotationToGlobalRotation(Quaternion r)
		{
			return this.GameObject.SafeLocalRotationToGlobalRotation(r);
		}

		public IGlobalPosition GlobalPosition
		{
			get
			{
				return this.GameObject.GlobalPosition;
			}
		}

		/// <summary>
		/// Roll, Pitch and Yaw read the z, x and y components of SafeEulerAngles respectively, each
		/// passed through Angles.FixRot180To180.
		/// </summary>
		public float Roll
		{
			get
			{
				return Angles.FixRot180To180(this.SafeEulerAngles.z);
			}
		}

		public float Pitch
		{
			get
			{
				return Angles.FixRot180To180(this.SafeEulerAngles.x);
			}
		}

		public float Yaw
		{
			get
			{
				return Angles.FixRot180To180(this.SafeEulerAngles.y);
			}
		}

		/// <summary>
		/// ICastableEntity bounds and element reads all forward to AllBasics, so casts use the
		/// construct's own block grid.
		/// </summary>
		Vector3i ICastableEntity.GetMin()
		{
			return this.AllBasicsRestricted.GetMin();
		}

		Vector3i ICastableEntity.GetMax()
		{
			return this.AllBasicsRestricted.GetMax();
		}

		IElement ICastableEntity.GetElement(Vector3i position)
		{
			return this.AllBasicsRestricted.ElementStorage.Read(position);
		}

		public Vector3 SafeGlobalDirectionToLocalDirection(Vector3 global)
		{
			return this.GameObject.SafeGlobalDirectionToLocalDirection(global);
		}

		public Vector3 SafeLocalDirectionToGlobalDirection(Vector3 local)
		{
			return this.GameObject.SafeLocalDirectionToGlobalDirection(local);
		}

		public Vector3 FastPosition
		{
			get
			{
				return this.GameObject.FastPosition;
			}
		}

		public Vector3 MainThreadPosition
		{
			get
			{
				return this.GameObject.MainThreadPosition;
			}
			set
			{
				this.GameObject.MainThreadPosition = value;
			}
		}

		/// <summary>
		/// MainThreadAltitude and SafeAltitude are both the height of the centre of mass, not of
		/// the transform origin.
		/// </summary>
		public float MainThreadAltitude
		{
			get
			{
				return this.CentreOfMass.y;
			}
		}

		public float SafeAltitude
		{
			get
			{
				return this.CentreOfMass.y;
			}
		}

		public Vector3 MainThreadForward
		{
			get
			{
				return this.GameObject.MainThreadForward;
			}
		}

		public Quaternion MainThreadRotation
		{
			get
			{
				return this.GameObject.MainThreadRotation;
			}
			set
			{
				this.GameObject.MainThreadRotation = value;
			}
		}

		public Vector3 SafeEulerAngles
		{
			get
			{
				return this.GameObject.SafeEulerAngles;
			}
		}

		public bool Exists
		{
			get
			{
				return !this.Destroyed;
			}
		}

		/// <summary>
		/// Only the direct sub-constructs; deeper descendants are reached through each child's own
		/// ChildEntities.
		/// </summary>
		public IEnumerable<ICastableParent> ChildEntities
		{
			get
			{
				return this.AllBasicsRestricted.SubConstructList;
			}
		}

		/// <summary>
		/// Set only by DestroyCompletely; FixedUpdate and the demo build coroutine stop once it is
		/// true.
		/// </summary>
		public bool Destroyed { get; private set; }

		public NetworkView NetworkView { get; private set; }

		/// <summary>
		/// Reads and writes go straight to the NetworkView component found by GetNetView, so this
		/// throws before CONSTRUCT has run.
		/// </summary>
		public NetworkViewID NetworkViewId
		{
			get
			{
				return this.NetworkView.viewID;
			}
			set
			{
				this.NetworkView.viewID = value;
			}
		}

		public ItemDefinition Item { get; set; }

		/// <summary>
		/// Needs Item to be assigned first; returns the runtime id of the item's component.
		/// </summary>
		public int ItemNumber
		{
			get
			{
				return this.Item.ComponentId.RuntimeId;
			}
		}

		public enumConstrutableInitialisationState InitialisationState { get; private set; }

		public AllConstructExtraTypes<AllConstruct, Block, BlockPart> ModuleDictionary { get; set; }

		/// <summary>
		/// Forwards to AllBasics, which owns block and sub-construct placement.
		/// </summary>
		public bool AddSubConstructable(SubConstruct B, Vector3i LP, Quaternion LR, int colorIndex)
		{
			return this.AllBasics.AddSubConstructable(B, LP, LR, colorIndex);
		}

		/// <summary>
		/// Looks the item up by guid in the configured component container. If it is found, a new
		/// block is queued at the grid origin with identity rotation, to be placed by
		/// InitialiseStage2. An unknown guid adds nothing and reports nothing.
		/// </summary>
		protected void SpawnInitialBlock(Guid guid)
		{
			ItemDefinition itemDefinition;
			if (Configured.i.Get<ModificationComponentContainerItem>().Find(guid, out itemDefinition))
			{
				Block block = itemDefinition.SpawnBlock();
				(this.UninitialisedBlocks as List<UninitialisedBlock>).Add(new UninitialisedBlock(block, Vector3i.zero, Quaternion.identity, true, SpawnInstructions.None));
			}
		}

		public virtual void ItemSet()
		{
		}

		/// <summary>
		/// Redraws this construct's chunks, then recurses so every nested sub-construct redraws
		/// too.
		/// </summary>
		public void ChunksNeedRedrawn()
		{
			this.Chunks.UpdateAll();
			foreach (SubConstruct subConstruct in this.AllBasicsRestricted.SubConstructList)
			{
				subConstruct.ChunksNeedRedrawn();
			}
		}

		/// <summary>
		/// Order is carried objects, then chunks, then each sub-construct, which repeats the same
		/// steps for its own children.
		/// </summary>
		public void VisibilityLimitsChanged(Limits x, Limits y, Limits z)
		{
			this.CarriedObjects.LimitsChanged(x, y, z);
			this.Chunks.UpdateAllLimits(x, y, z);
			foreach (SubConstruct subConstruct in this.AllBasicsRestricted.SubConstructList)
			{
				subConstruct.VisibilityLimitsChanged(x, y, z);
			}
		}

		public Vector3 Velocity
		{
			get
			{
				return this.PartPhysicsRestricted.iVelocities.VelocityVector;
			}
		}

		public enumTargetableType GetTargetableType()
		{
			return enumTargetableType.Constructable;
		}

		public virtual void Update(ITimeStep dt)
		{
		}

		public virtual void LateUpdate()
		{
		}

		/// <summary>
		/// Must run after SpawnGameObject, because it reads the component from GameObject.
		/// </summary>
		private void GetNetView()
		{
			this.NetworkView = this.GameObject.GetComponent<NetworkView>();
		}

		/// <summary>
		/// Order matters: SpawnGameObject creates GameObject, which GetNetView and AddMpModule both
		/// need. A fresh ModuleDictionary replaces any earlier one, and ModuleCreator fills it,
		/// told whether this machine is the network host.
		/// </summary>
		public virtual void CONSTRUCT(Force force, IGlobalPosition globalPosition, CreatorDetails details)
		{
			this.CreatorDetails = details;
			this.SpawnGameObject(globalPosition);
			this.GetNetView();
			this.ModuleDictionary = new AllConstructExtraTypes<AllConstruct, Block, BlockPart>();
			ModuleCreator.AddAllModules<AllConstruct, Block, BlockPart>(this.ModuleDictionary, this, Net.NetworkType == NetworkType.host);
			// A SecurityException from adding the multiplayer component is swallowed, so
			// construction goes on without that module and MP stays null.
			try
			{
				this.AddMpModule();
			}
			catch (SecurityException)
			{
			}
		}

		/// <summary>
		/// Setup runs before the component is registered as the AllMultiplayer module; if
		/// AddComponent returns null, nothing is registered.
		/// </summary>
		private void AddMpModule()
		{
			ConstructableMP constructableMP = this.GameObject.AddComponent<ConstructableMP>();
			if (constructableMP != null)
			{
				constructableMP.Setup(this);
				this.ModuleDictionary.Add<ConstructableMP, AllMultiplayer, AllMultiplayerRestricted>(constructableMP);
			}
		}

		/// <summary>
		/// Links modules before any blocks exist and only then registers the four game-event
		/// callbacks. DestroyCompletely removes them with new delegates over the same methods,
		/// which .NET delegate equality matches. The LateUpdate registration passes an extra false
		/// flag that the others do not.
		/// </summary>
		public virtual void InitialiseStage1(MiscDataSerialisation data, ConfigurationManagerComponentLinker linker)
		{
			this.ModuleDictionary.LinkUpExternallyPriorToBlocksInitialising();
			this.InitialisationState = enumConstrutableInitialisationState.stage1;
			GameEvents.PreFixedUpdateEvent.RegWithEvent(new Action<ITimeStep>(this.BeforeFixedUpdate));
			GameEvents.FixedUpdateEvent.RegWithEvent(new Action<ITimeStep>(this.FixedUpdate));
			GameEvents.UpdateEvent.RegWithEvent(new Action<ITimeStep>(this.Update));
			GameEvents.LateUpdate.RegWithEvent(new Action(this.LateUpdate), false);
		}

		public virtual void InitialiseStage2(MiscDataSerialisation data, ConfigurationManagerComponentLinker linker)
		{
			// In demo mode every queued block is marked to spawn dead. AllBasics therefore places
			// them all dead, and DemoModeBuild later repairs them one by one for the visible slow
			// build.
			if (AllConstruct.DemoMode)
			{
				using (List<UninitialisedBlock>.Enumerator enumerator = this.UninitialisedBlocks.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						UninitialisedBlock uninitialisedBlock = enumerator.Current;
						uninitialisedBlock.SpawnAlive = false;
					}
				}
			}
			this.AllBasics.InitialiseBlocksInConstructable(this.UninitialisedBlocks, this.ExtraInfo, linker);
			// In demo mode the list must outlive this method, because the coroutine reads it;
			// otherwise it is disposed immediately. The coroutine's first step is a yield, so the
			// module linking and text setup below always finish before it repairs anything.
			if (AllConstruct.DemoMode)
			{
				CoroutineLaunch.StartThisCoroutine(this.DemoModeBuild());
			}
			else
			{
				this.UninitialisedBlocks = Aux.DestroyList<UninitialisedBlock>(this.UninitialisedBlocks);
			}
			// Runs after the blocks exist so modules can link to them. Afterwards the packages are
			// hooked to VehicleSyncroniser, block text and identifiers are applied, and the state
			// becomes initialised.
			this.ModuleDictionary.LinkUpExternallyAfterBlocksInitialising();
			this.ModuleDictionary.HookUpPackages(this.VehicleSyncroniser);
			this.BlocksWithText.ApplyTextAndIdentifiers();
			this.InitialisationState = enumConstrutableInitialisationState.initialised;
		}

		/// <summary>
		/// Waits three frames and one second, then stops early if the construct was destroyed or is
		/// being scrapped; the same check is repeated after every later wait.
		/// </summary>
		private IEnumerator DemoModeBuild()
		{
			yield return null;
			yield return null;
			yield return null;
			yield return new WaitForSeconds(1f);
			MGraphicOptions_Ftd demoOptions = ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>();
			if (this.Destroyed || this.State == enumConstructableState.scrapping)
			{
				yield break;
			}
			// A sub-construct first waits for its parent. Every 0.1 s, up to 10000 tries, it
			// checks whether its spawn position can be placed on the parent or whether the parent
			// is at least 99.99% alive. After that it repairs its active block before any other
			// block, and logs a warning if none is found.
			if (!this.IsMain)
			{
				SubConstruct sc;
				if ((sc = (this as SubConstruct)) != null)
				{
					for (int ii = 0; ii < 10000; ii++)
					{
						if (this.Parent.AllBasics.CanIPlaceHere(sc.SpawnedLocalPosition, sc.SpawnedLocalRotation, null, false, true) == CanIPlaceResult.Yes)
						{
							break;
						}
						if (this.Parent.AllBasics.GetFractionAliveBlocks() >= 0.9999f)
						{
							break;
						}
						yield return new WaitForSeconds(0.1f);
						if (this.Destroyed || this.State == enumConstructableState.scrapping)
						{
							yield break;
						}
					}
					UninitialisedBlock activeBlock = this.UninitialisedBlocks.FirstOrDefault((UninitialisedBlock t) => t.B != null && t.B.item.ItemType == enumItemType.subconstructableActiveBlock);
					if (activeBlock != null && activeBlock.B != null && !activeBlock.B.IsAlive && activeBlock.B.IsNotDeleted)
					{
						activeBlock.B.RepairToBlock();
						this.BlockRepairedSoPerformAllActions(activeBlock.B);
					}
					else
					{
						AdvLogger.LogWarning("Could not find an active block of the subconstruct to repair first", LogOptions.OnlyCallOncePerClass);
					}
				}
			}
			// Sorting by SortDemoMode makes the build rise layer by layer from the lowest y.
			this.UninitialisedBlocks.Sort((UninitialisedBlock a, UninitialisedBlock b) => AllConstruct.SortDemoMode(a.LP, b.LP));
			for (int ii = 0; ii < this.UninitialisedBlocks.Count; ii++)
			{
				UninitialisedBlock bInfo = this.UninitialisedBlocks[ii];
				if (bInfo.B != null && !bInfo.B.IsAlive && bInfo.B.IsNotDeleted)
				{
					bInfo.B.RepairToBlock();
					this.BlockRepairedSoPerformAllActions(bInfo.B);
				}
				// Yields at index 0 and then every BlocksPerFrameInSlowBuild blocks; that option
				// is a modulo divisor, so a value of zero throws a DivideByZeroException. With a
				// zero time scale it waits 0.02 s instead of a single frame.
				if (ii % demoOptions.BlocksPerFrameInSlowBuild == 0)
				{
					if (Time.timeScale == 0f)
					{
						yield return new WaitForSeconds(0.02f);
					}
					else
					{
						yield return null;
					}
					if (this.Destroyed || this.State == enumConstructableState.scrapping)
					{
						yield break;
					}
				}
			}
			// The list is disposed only when the loop finishes; an early exit through yield break
			// leaves it in place.
			this.UninitialisedBlocks = Aux.DestroyList<UninitialisedBlock>(this.UninitialisedBlocks);
			yield break;
		}

		/// <summary>
		/// Score is y times 1000 plus the square root of |x| times |z|. For example, (3,2,12)
		/// scores 2000 + √36 = 2006 and (0,1,0) scores 1000, so the result 1006 puts the first
		/// after the second. Any lower layer sorts first, and within a layer positions near the x
		/// or z axis come first. The score difference is cast to int, so scores less than 1 apart
		/// compare as equal.
		/// </summary>
		private static int SortDemoMode(Vector3i A, Vector3i B)
		{
			double scoreA = (double)(A.y * 1000) + Math.Sqrt((double)(Math.Abs(A.x) * Math.Abs(A.z)));
			double scoreB = (double)(B.y * 1000) + Math.Sqrt((double)(Math.Abs(B.x) * Math.Abs(B.z)));
			return (int)(scoreA - scoreB);
		}

		public virtual enumConstructableTypes GetConstructableType()
		{
			return enumConstructableTypes.unknown;
		}

		/// <summary>
		/// A construct whose Parent returns itself counts as having no parent.
		/// </summary>
		public bool HasParent
		{
			get
			{
				return this.Parent != this;
			}
		}

		public virtual void SetParameters1(Vector4 p)
		{
		}

		public virtual void SetParameters2(Vector4 p)
		{
		}

		public bool IsPossiblyInWater
		{
			get
			{
				return this.WaterLevelRestricted.IsPossiblyInWater;
			}
		}

		public virtual Vector3 GetAngularVelocity()
		{
			return this.GameObject.GetComponent<Rigidbody>().angularVelocity;
		}

		/// <summary>
		/// Only forwards to the sub-constructs; this construct runs no check of its own here.
		/// </summary>
		public virtual void UpdateCollisionCheck()
		{
			this.AllBasicsRestricted.SubConstructList.ForEach(delegate(SubConstruct t)
			{
				t.UpdateCollisionCheck();
			});
		}

		/// <summary>
		/// worldForward, worldUp and worldRight are refreshed from the game object at the start of
		/// every FixedUpdate.
		/// </summary>
		public Vector3 worldForward;

		public Vector3 worldUp { get; private set; }

		public Vector3 worldRight { get; private set; }

		/// <summary>
		/// Returns at once after destruction. In client or server sessions, the auto-syncroniser
		/// and vehicle stream sync run only while the multiplayer module is linked; otherwise a
		/// warning is logged at most once per frame. Local sync and pushing local changes run in
		/// every session, networked or not.
		/// </summary>
		public virtual void FixedUpdate(ITimeStep dt)
		{
			if (this.Destroyed) return;
			worldUp = GameObject.SafeUp;
			worldRight = GameObject.SafeRight;
			worldForward = GameObject.SafeForward;
			if (Net.IsClient || Net.IsServer)
			{
				if (iMultiplayerSyncroniser.Linked)
				{
					AutoSyncroniser.RunTheSync();
					VehicleSyncroniser.RunTheSync(NetworkView, "SyncVehicleStream");
				}
				else
				{
					AdvLogger.LogWarning(string.Format("Cannot sync {0} {1} as linked state is {2}", IsMain ? "MainConstruct" : "SubConstruct", Main.GetForce().Name, iMultiplayerSyncroniser.Linked), LogOptions.OnlyCallOncePerFrame);
				}
			}
			AutoSyncroniser.RunLocalSync();
			VehicleSyncroniser.PushLocalChanges();
		}

		public virtual void BeforeFixedUpdate(ITimeStep dt)
		{
		}

		/// <summary>
		/// Takes debris from the pool, placed at the given pose and tied to this construct's
		/// NetworkView; FinaliseDebris must be called afterwards to activate it.
		/// </summary>
		public Debris CreateDebrisForMultipleBlocks(Vector3 position, Quaternion rotation, float lifeTime)
		{
			Debris debris = Pooler.GetPool<DebrisPool>().MoveIntoNewPosition(position, rotation, this.NetworkView, lifeTime);
			return debris;
		}

		/// <summary>
		/// Velocity comes from the main construct, not from this construct, so debris from a moving
		/// sub-construct inherits the whole vehicle's velocity.
		/// </summary>
		public void FinaliseDebris(Debris debris)
		{
			debris.Activate();
			Vector3 velocityVector = this.iMain.PartPhysicsRestricted.iVelocities.VelocityVector;
			debris.Rigidbody.velocity = velocityVector;
		}

		/// <summary>
		/// If build mode is editing this construct, it is stopped first. Players are detached
		/// except in unit tests, so they are not destroyed along with the game object.
		/// </summary>
		public virtual void DestroyCompletely(DestroyReason reason, bool clientsToDestroyAlso = true)
		{
			cBuild singleton = cBuild.GetSingleton();
			if (singleton && singleton.GetC() == this)
			{
				singleton.StopBuildMode(StopBuildModeType.VehicleBeingDestroyed, true);
			}
			if (!Constants.Get.IsUnitTesting)
			{
				this.TryRemovePlayers();
			}
			// An OutOfPlay reason uses the dismantled state changes; any other reason uses
			// destroyed. Alive and dead blocks each get their matching variant.
			BlockStateChange aliveBlockChange = new BlockStateChange((reason == DestroyReason.OutOfPlay) ? BlockStateChangeType.vehicleBeingDismantledAlive : BlockStateChangeType.vehicleBeingDestroyedAlive);
			BlockStateChange deadBlockChange = new BlockStateChange((reason == DestroyReason.OutOfPlay) ? BlockStateChangeType.vehicleBeingDismantledDead : BlockStateChangeType.vehicleBeingDestroyedDead);
			foreach (Block block in this.AllBasics.AliveAndDead.Blocks)
			{
				if (block.IsAlive)
				{
					block.StateChanged(aliveBlockChange);
				}
				else
				{
					block.StateChanged(deadBlockChange);
				}
				// Every block, alive or dead, ends up deleted and not alive before it is prepared
				// for deletion.
				block.IsDeleted = true;
				block.IsAlive = false;
				block.PrepForDelete();
			}
			// Iterating over a copy keeps the loop valid if a child's destruction changes
			// SubConstructList; each child recurses into its own children.
			List<SubConstruct> subConstructsCopy = new List<SubConstruct>(this.AllBasicsRestricted.SubConstructList);
			using (List<SubConstruct>.Enumerator subConstructEnumerator = subConstructsCopy.GetEnumerator())
			{
				while (subConstructEnumerator.MoveNext())
				{
					SubConstruct subConstruct = subConstructEnumerator.Current;
					subConstruct.DestroyCompletely(reason, clientsToDestroyAlso);
				}
			}
			if (this.GameObject != null)
			{
				this.GameObject.DestroyYourself();
			}
			// Set after the game object is destroyed; the callbacks are then removed and modules
			// are cleaned up last.
			this.Destroyed = true;
			GameEvents.PreFixedUpdateEvent.UnregWithEvent(new Action<ITimeStep>(this.BeforeFixedUpdate));
			GameEvents.FixedUpdateEvent.UnregWithEvent(new Action<ITimeStep>(this.FixedUpdate));
			GameEvents.UpdateEvent.UnregWithEvent(new Action<ITimeStep>(this.Update));
			GameEvents.LateUpdate.UnregWithEvent(new Action(this.LateUpdate));
			this.CleanUpOnDestroy();
		}

		/// <summary>
		/// Any player setup found under the construct's transform is unparented, so it stays in the
		/// scene when the game object goes.
		/// </summary>
		private void TryRemovePlayers()
		{
			if (this.GameObject != null && this.GameObject.myTransform != null)
			{
				PlayerSetupBase[] componentsInChildren = this.GameObject.myTransform.GetComponentsInChildren<PlayerSetupBase>();
				if (componentsInChildren.Length != 0)
				{
					for (int i = 0; i < componentsInChildren.Length; i++)
					{
						componentsInChildren[i].transform.parent = null;
					}
				}
			}
		}

		/// <summary>
		/// Main's platform physics is told about collider changes only when SetEnabled returns
		/// true; the setting then recurses to every sub-construct.
		/// </summary>
		public void SetCollidersOnOff(bool onOff)
		{
			if (this.Colliders.SetEnabled(onOff))
			{
				this.Main.PlatformPhysics.CollidersChanged();
			}
			foreach (SubConstruct subConstruct in this.AllBasicsRestricted.SubConstructList)
			{
				subConstruct.SetCollidersOnOff(onOff);
			}
		}

		/// <summary>
		/// Sets the layer on this construct and its direct sub-constructs only; grandchildren are
		/// not reached, because the children's own method is not called.
		/// </summary>
		public void UpdateLayersOfCollider(Layers newLayer)
		{
			this.CollidersRestricted.ColliderStorage.SetLayer(newLayer);
			foreach (SubConstruct subConstruct in this.AllBasicsRestricted.SubConstructList)
			{
				subConstruct.CollidersRestricted.ColliderStorage.SetLayer(newLayer);
			}
		}

		protected virtual void CleanUpOnDestroy()
		{
			this.ModuleDictionary.CleanUpOnDestroy();
		}

		public bool AddBlock(Block B, Vector3i LP, Quaternion LR, int colorIndex, bool isPlacedAsAPrefab = false)
		{
			return this.AllBasics.AddBlock(B, LP, LR, colorIndex, isPlacedAsAPrefab);
		}

		/// <summary>
		/// Sub-constructs first, then moving-part colours for every alive or dead block. The chunk
		/// redraw and LOD collider rerun happen only when both modules were found.
		/// </summary>
		public void ReapplyAllColours()
		{
			this.AllBasicsRestricted.SubConstructList.ForEach(delegate(SubConstruct t)
			{
				t.ReapplyAllColours();
			});
			foreach (Block block in this.AllBasicsRestricted.AliveAndDead.Blocks)
			{
				block.ReapplyColorForMovingParts();
			}
			if (this.Chunks != null && this.LowLodChunks != null)
			{
				this.Chunks.UpdateAll();
				this.LowLodChunks.RerunAllColliders();
			}
		}

		/// <summary>
		/// The repair sound plays only in game and only when the "Repair Sound" clip exists: normal
		/// priority, minimum distance 1, volume 0.5. Modules are notified and AllBasics is told in
		/// either case.
		/// </summary>
		public virtual void BlockRepairedSoPerformAllActions(Block B)
		{
			if (Constants.Get.IsInGame)
			{
				AudioClipDefinition audioClipDefinition;
				bool clipFound;
				audioClipDefinition = Configured.i.AudioClips.Find("Repair Sound", out clipFound);
				if (clipFound)
				{
					Pooler.GetPool<AdvSoundManager>().PlaySound(new SoundRequest(audioClipDefinition, B.GameWorldPosition)
					{
						Priority = SoundPriority.Normal,
						MinDistance = 1f,
						Volume = 0.5f
					});
				}
			}
			this.ChangeWhenBlockAddedOrRepaired(B, true);
			this.AllBasics.Repaired(B);
		}

		/// <summary>
		/// Modules get BlockRepaired or BlockAdded. Any added or repaired block brings a dead
		/// construct back to the normal state.
		/// </summary>
		public virtual void ChangeWhenBlockAddedOrRepaired(Block B, bool repaired)
		{
			this.ModuleDictionary.BlockAdded(B, repaired ? Added.BlockRepaired : Added.BlockAdded);
			if (this.State == enumConstructableState.dead)
			{
				this.State = enumConstructableState.normal;
			}
		}

		public virtual void ChangeWhenBlockDamagedOrRemoved(Block B, bool removed)
		{
			this.ModuleDictionary.BlockRemoved(B, removed ? Removed.BlockRemoved : Removed.BlockDamaged);
		}

		/// <summary>
		/// Starts as a box from -1 to 1 on each axis until UpdateAABB resizes it.
		/// </summary>
		public IAABB AABB { get; } = new AABB(-Vector3.one, Vector3.one);

		/// <summary>
		/// Size comes from the block-grid bounds and the pose from the main-thread transform. Each
		/// sub-construct updates its own box before being added as a child, so the whole tree is
		/// refreshed depth-first.
		/// </summary>
		public void UpdateAABB()
		{
			this.AABB.UpdateSize((Vector3)this.AllBasicsRestricted.GetMin(), (Vector3)this.AllBasicsRestricted.GetMax());
			this.AABB.UpdateTransform(this.MainThreadPosition, this.MainThreadRotation);
			foreach (SubConstruct subConstruct in this.AllBasicsRestricted.SubConstructList)
			{
				subConstruct.UpdateAABB();
				this.AABB.AddChild(subConstruct.AABB);
			}
		}

		/// <summary>
		/// Turns the direction into local space and weights one face per axis by the square of that
		/// component. Faces are indexed -z 0, +z 1, -x 2, +x 3, -y 4, +y 5. For example, local
		/// (0.6, 0, 0.8) gives 0.36 × area[3] + 0.64 × area[1]. A unit vector's weights add up to
		/// 1, a zero component adds nothing, and a longer vector scales the result by its squared
		/// length.
		/// </summary>
		public float AssessVisibleBandRangeForThisConstruct(Vector3 pointingVector)
		{
			pointingVector = this.SafeGlobalDirectionToLocalDirection(pointingVector);
			float weightedArea = 0f;
			if (pointingVector.z > 0f)
			{
				weightedArea += this.Shell.AboveWaterSurfaceArea[1] * Mathf.Pow(pointingVector.z, 2f);
			}
			else if (pointingVector.z < 0f)
			{
				weightedArea += this.Shell.AboveWaterSurfaceArea[0] * Mathf.Pow(pointingVector.z, 2f);
			}
			if (pointingVector.y > 0f)
			{
				weightedArea += this.Shell.AboveWaterSurfaceArea[5] * Mathf.Pow(pointingVector.y, 2f);
			}
			else if (pointingVector.y < 0f)
			{
				weightedArea += this.Shell.AboveWaterSurfaceArea[4] * Mathf.Pow(pointingVector.y, 2f);
			}
			if (pointingVector.x > 0f)
			{
				weightedArea += this.Shell.AboveWaterSurfaceArea[3] * Mathf.Pow(pointingVector.x, 2f);
			}
			else if (pointingVector.x < 0f)
			{
				weightedArea += this.Shell.AboveWaterSurfaceArea[2] * Mathf.Pow(pointingVector.x, 2f);
			}
			return weightedArea;
		}

		/// <summary>
		/// Uses the same face weighting as AssessVisibleBandRangeForThisConstruct. x is the
		/// weighted radar cross-section scaled by the radar range constant, and y is the weighted
		/// above-water area.
		/// </summary>
		public Vector2 AssessActiveRadarRangeForThisConstruct(Vector3 pointingVector)
		{
			pointingVector = this.SafeGlobalDirectionToLocalDirection(pointingVector);
			float crossSection = 0f;
			float weightedArea = 0f;
			if (pointingVector.z > 0f)
			{
				crossSection += this.Shell.RadarCrossSection[1] * Mathf.Pow(pointingVector.z, 2f);
				weightedArea += this.Shell.AboveWaterSurfaceArea[1] * Mathf.Pow(pointingVector.z, 2f);
			}
			else if (pointingVector.z < 0f)
			{
				crossSection += this.Shell.RadarCrossSection[0] * Mathf.Pow(pointingVector.z, 2f);
				weightedArea += this.Shell.AboveWaterSurfaceArea[0] * Mathf.Pow(pointingVector.z, 2f);
			}
			if (pointingVector.y > 0f)
			{
				crossSection += this.Shell.RadarCrossSection[5] * Mathf.Pow(pointingVector.y, 2f);
				weightedArea += this.Shell.AboveWaterSurfaceArea[5] * Mathf.Pow(pointingVector.y, 2f);
			}
			else if (pointingVector.y < 0f)
			{
				crossSection += this.Shell.RadarCrossSection[4] * Mathf.Pow(pointingVector.y, 2f);
				weightedArea += this.Shell.AboveWaterSurfaceArea[4] * Mathf.Pow(pointingVector.y, 2f);
			}
			if (pointingVector.x > 0f)
			{
				crossSection += this.Shell.RadarCrossSection[3] * Mathf.Pow(pointingVector.x, 2f);
				weightedArea += this.Shell.AboveWaterSurfaceArea[3] * Mathf.Pow(pointingVector.x, 2f);
			}
			else if (pointingVector.x < 0f)
			{
				crossSection += this.Shell.RadarCrossSection[2] * Mathf.Pow(pointingVector.x, 2f);
				weightedArea += this.Shell.AboveWaterSurfaceArea[2] * Mathf.Pow(pointingVector.x, 2f);
			}
			return new Vector2(crossSection * GameConstants.RadarDetectionRangePerCrossSectionUnit, weightedArea);
		}

		/// <summary>
		/// Same face weighting, with x as the weighted sonar cross-section times the sonar range
		/// constant. y uses each face's total area minus its above-water part, so only submerged
		/// area counts.
		/// </summary>
		public Vector2 AssessActiveSonarRangeForThisConstruct(Vector3 pointingVector)
		{
			pointingVector = this.SafeGlobalDirectionToLocalDirection(pointingVector);
			float crossSection = 0f;
			float weightedUnderwaterArea = 0f;
			if (pointingVector.z > 0f)
			{
				crossSection += this.Shell.SonarCrossSection[1] * Mathf.Pow(pointingVector.z, 2f);
				weightedUnderwaterArea += (this.Shell.SurfaceArea[1] - this.Shell.AboveWaterSurfaceArea[1]) * Mathf.Pow(pointingVector.z, 2f);
			}
			else if (pointingVector.z < 0f)
			{
				crossSection += this.Shell.SonarCrossSection[0] * Mathf.Pow(pointingVector.z, 2f);
				weightedUnderwaterArea += (this.Shell.SurfaceArea[0] - this.Shell.AboveWaterSurfaceArea[0]) * Mathf.Pow(pointingVector.z, 2f);
			}
			if (pointingVector.y > 0f)
			{
				crossSection += this.Shell.SonarCrossSection[5] * Mathf.Pow(pointingVector.y, 2f);
				weightedUnderwaterArea += (this.Shell.SurfaceArea[5] - this.Shell.AboveWaterSurfaceArea[5]) * Mathf.Pow(pointingVector.y, 2f);
			}
			else if (pointingVector.y < 0f)
			{
				crossSection += this.Shell.SonarCrossSection[4] * Mathf.Pow(pointingVector.y, 2f);
				weightedUnderwaterArea += (this.Shell.SurfaceArea[4] - this.Shell.AboveWaterSurfaceArea[4]) * Mathf.Pow(pointingVector.y, 2f);
			}
			if (pointingVector.x > 0f)
			{
				crossSection += this.Shell.SonarCrossSection[3] * Mathf.Pow(pointingVector.x, 2f);
				weightedUnderwaterArea += (this.Shell.SurfaceArea[3] - this.Shell.AboveWaterSurfaceArea[3]) * Mathf.Pow(pointingVector.x, 2f);
			}
			else if (pointingVector.x < 0f)
			{
				crossSection += this.Shell.SonarCrossSection[2] * Mathf.Pow(pointingVector.x, 2f);
				weightedUnderwaterArea += (this.Shell.SurfaceArea[2] - this.Shell.AboveWaterSurfaceArea[2]) * Mathf.Pow(pointingVector.x, 2f);
			}
			return new Vector2(crossSection * GameConstants.SonarDetectionRangePerCrossSectionUnit, weightedUnderwaterArea);
		}

		/// <summary>
		/// Modules save their miscellaneous data first, then their byte data, which moves the
		/// shared cursor forward.
		/// </summary>
		public virtual void Save(MiscDataSerialisation info, ref uint cursor)
		{
			this.ModuleDictionary.Save(info);
			this.ModuleDictionary.SaveByteData(ref cursor);
		}

		/// <summary>
		/// Only the byte data is loaded here, using the given version.
		/// </summary>
		public virtual void Load(byte[] data, Version version)
		{
			this.ModuleDictionary.LoadByteData(data, version);
		}

		public virtual int StackingLevel { get; protected set; } = 0;

		protected AllConstruct()
		{
		}

		/// <summary>
		/// One flag shared by all constructs; InitialiseStage2 reads it when deciding whether to
		/// slow-build.
		/// </summary>
		public static bool DemoMode = false;
	}

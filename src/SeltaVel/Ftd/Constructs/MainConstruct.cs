/*
 * Implements the top-level vehicle construct, which owns the blocks and subconstructs and is the
 * hub through which game systems reach the vehicle's per-vehicle modules. CONSTRUCT creates
 * MainModuleDictionary and fills it with modules. The paired properties fetch a module from it on
 * first use and cache it, offering a full and a restricted view of the same instance.
 * InitialiseStage1 and InitialiseStage2 load and link those modules around block initialisation.
 * BeforeFixedUpdate, FixedUpdate, Update and LateUpdate then drive the Scheduler and per-frame
 * upkeep such as resource buying, munition loading, level-of-detail switching, map-edge correction
 * and ECM jamming, and the Assess methods combine block stores, subconstructs and environment
 * values into detection ranges for each sensor band.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading;
using Assets.Scripts;
using SeltaVel.Pathfinding.Agents;
using SeltaVel.Pathfinding.Grids;
using SeltaVel.Ai.Targetting;
using SeltaVel.Common.ChunkControls;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Common.Forces;
using SeltaVel.Common.Modules;
using SeltaVel.Common.Overlaps;
using SeltaVel.Common.Scheduling;
using SeltaVel.Constructs;
using SeltaVel.Constructs.Modules.Main.Id;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Handy.Collisions;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Returns.Teams;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using static SeltaVel.Core.UniverseRepresentation.UniMath;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Environments;
using SeltaVel.Ftd;
using SeltaVel.Ftd.AchievementsAndStats;
using SeltaVel.Ftd.Avatar.Build.UndoRedo;
using SeltaVel.Ftd.Constructs.Connections;
using SeltaVel.Ftd.Constructs.Modules.All.Collisions;
using SeltaVel.Ftd.Constructs.Modules.All.PartPhysics;
using SeltaVel.Ftd.Constructs.Modules.All.Paths;
using SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion;
using SeltaVel.Ftd.Constructs.Modules.Main;
using SeltaVel.Ftd.Constructs.Modules.Main.AdvStimulii;
using SeltaVel.Ftd.Constructs.Modules.Main.Ai;
using SeltaVel.Ftd.Constructs.Modules.Main.BreadboardAndPid;
using SeltaVel.Ftd.Constructs.Modules.Main.Calculations;
using SeltaVel.Ftd.Constructs.Modules.Main.ColliderTriggers;
using SeltaVel.Ftd.Constructs.Modules.Main.Detection;
using SeltaVel.Ftd.Constructs.Modules.Main.Detection.Tracking;
using SeltaVel.Ftd.Constructs.Modules.Main.Docking;
using SeltaVel.Ftd.Constructs.Modules.Main.Events;
using SeltaVel.Ftd.Constructs.Modules.Main.Origins;
using SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics;
using SeltaVel.Ftd.Constructs.Modules.Main.Power;
using SeltaVel.Ftd.Constructs.Modules.Main.Repairs;
using SeltaVel.Ftd.Constructs.Modules.Main.Scrapping;
using SeltaVel.Ftd.Constructs.Modules.Main.Scuttling;
using SeltaVel.Ftd.Constructs.Modules.Main.Settings;
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;
using SeltaVel.Ftd.Constructs.Modules.Main.Weapons;
using SeltaVel.Ftd.Constructs.UI;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Terrain;
using SeltaVel.GridCasts.Collections;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using SeltaVel.Profiling;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Special.ButtonsAndBars;
using SeltaVel.Ui.Tips;
using UnityEngine;

using SeltaVel.Ftd.Constructs;
using Ftd.Constructs.Modules.Main.Rigidity;
using SeltaVel.Ftd.Factories;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using SeltaVel.Common.CarriedObjects;

    /// <summary>
    /// Abstract because ShiftToStayOnMap has no body here; concrete construct kinds supply it and
    /// may override GetVehicleForces, MoveFortress, SpinFortress and the initialisation hooks. The
    /// class is its own Parent, Main and iMain, so walks up the subconstruct hierarchy end here.
    /// </summary>
    public abstract class MainConstruct : AllConstruct, IMainConstructBlock, IAllConstructBlock, ICastableParent, ICastableEntity, IOverlapObject, ITrackable, IMainConstruct, IAllConstruct, I_Targetable, IMovingAabb, IChunkControlled
    {
        /// <summary>
        /// The backing fields from here down to _breadboardAndPidModule hold the modules returned
        /// by MainModuleDictionary.GetInterface. Each stays null until its property is first read.
        /// </summary>
        private IEvents _events;

        private IConnectionRules _connectionRules;

        private IStorage _storage;

        private ISuppression _supression;

        private IMainBasics _mainBasics;

        private MainMultiplayer _mainMultiplayer;

        private IScheduler _scheduler;

        private IConstructBlockTypeStorage _blockTypeStorage;

        private ISkinCalc _skinCalc;

        private IDetections _detections;

        private IJetBalancing _thrusters;

        private IUniqueIdentifierMaker _uniqueIds;

        private IDrones _drones;

        private IDocking _docking;

        private IMainInteractions _interaction;

        private IMainCalculations _mainCalculations;

        private IScaling _scaling;

        private IPowerUse _powerUsageCreationAndFuel;

        private IColors _colors;

        private IPlatformPhysics _platformPhysics;

        private IChaff _chaff;

        private IPassiveSignature _passiveSignature;

        private IControl _controls;

        private IAdvStimulii _advStimulii;

        private IMainWeapons _mainWeapons;

        private ILwcProcessing _lwcProcessing;

        private IOrigin _origin;

        private IAimPoints _aimPoints;

        private IAi _ai;

        private IRepairs _repairs;

        private IMainConstructSettings _settings;

        private IMainConstructScuttling _scuttling;

        private IScrapping _scrapping;

        private IHotObjects _hotObjects;

        private IConstructHeadlessSet _nodeSets;

        private IPartStatus _partStatus;

        private IOwner _owner;

        private IPaths _paths;

        private IColliderTriggers _triggers;

        private IAcbProcessing _acbProcessing;

        private IVideoProcessing _videoProcessing;

        private ITopSpeedAndAltitude _topSpeedAndAltitude;

        private IExplosions _explosions;

        private IChunkControls _chunkControls;

        private IBreadboardAndPidModule _breadboardAndPidModule;

        /// <summary>
        /// Progress of spawn-time resource buying. FixedUpdate keeps calling TryToBuyResources
        /// while this is not PurchaseState.Done, and stops calling it once it is.
        /// </summary>
        public PurchaseState PurchaseState;

        /// <summary>
        /// Process-wide counters. Collected counts finalised instances, and CreatedVsCollected
        /// counts CONSTRUCT calls minus finalisations, so it tracks instances built but not yet
        /// garbage collected. Example: five constructed and two finalised gives Collected 2 and
        /// CreatedVsCollected 3.
        /// </summary>
        public static int Collected;

        public static int CreatedVsCollected;

        /// <summary>
        /// Source of MyRigidbody.
        /// </summary>
        public IMainConstructGameObject MainGameObject;

        /// <summary>
        /// Weights for blending the velocity direction with the facing in
        /// GetTargetPositionInfoForThisPoint; velocity counts twice as much as bearing.
        /// </summary>
        private const float BearingWeight = 1f;

        private const float VelocityWeight = 2f;

        /// <summary>
        /// Last damage source set through SetDamager and returned by GetDamager; null until one is
        /// recorded or after it is cleared.
        /// </summary>
        private IDamageLogger damager;

        /// <summary>
        /// Marker dot sets built in InitialiseStage2. GetDots gives FriendlyDots to the local team
        /// and EnemyDots to everyone else. CleanUpOnDestroy replaces both with whatever their
        /// CleanUp returns.
        /// </summary>
        public DotSet<MainConstruct> FriendlyDots;

        public DotSet<MainConstruct> EnemyDots;

        /// <summary>
        /// Update calls this with a unit vector pointing back onto the board and the distance, in
        /// world units, that the universal position lies outside it. Concrete subclasses decide how
        /// to move.
        /// </summary>
        public abstract void ShiftToStayOnMap(Vector3 normalisedDirectionToStayOnMap, float magnitudeOfProblem);

        /// <summary>
        /// Each Restricted property returns the same cached module as its full counterpart, typed
        /// as the narrower interface, so callers given this view see only the limited API.
        /// </summary>
        public IEventsRestricted EventsRestricted
        {
            get
            {
                return this.Events;
            }
        }

        public IEvents Events
        {
            get
            {
                // Lazy lookup: the ?? stores only non-null results, so if no IEvents module is
                // registered the dictionary is queried again on every read. Every getter of this
                // shape depends on MainModuleDictionary, which CONSTRUCT creates.
                return this._events ?? (this._events = this.MainModuleDictionary.GetInterface<IEvents>());
            }
        }

        public IConnectionRulesRestricted ConnectionRulesRestricted
        {
            get
            {
                return this.ConnectionRules;
            }
        }

        public IConnectionRules ConnectionRules
        {
            get
            {
                return this._connectionRules ?? (this._connectionRules = this.MainModuleDictionary.GetInterface<IConnectionRules>());
            }
        }

        public IStorageRestricted StorageRestricted
        {
            get
            {
                return this.Storage;
            }
        }

        public IStorage Storage
        {
            get
            {
                return this._storage ?? (this._storage = this.MainModuleDictionary.GetInterface<IStorage>());
            }
        }

        public ISuppressionRestricted SupressionRestricted
        {
            get
            {
                return this.Supression;
            }
        }

        public ISuppression Supression
        {
            get
            {
                return this._supression ?? (this._supression = this.MainModuleDictionary.GetInterface<ISuppression>());
            }
        }

        /// <summary>
        /// Explicit I_Targetable member: targeting code that reads TrueVelocity gets the
        /// construct's Velocity.
        /// </summary>
        Vector3 I_Targetable.TrueVelocity
        {
            get => this.Velocity;
        }

        /// <summary>
        /// Localisation file loaded once in the static constructor and shared by ToString and by
        /// the dot labels and tooltips built in InitialiseStage2.
        /// </summary>
        public static ILocFile _locFile;

        /// <summary>
        /// Reads the name from the assigned force, so a force must be set; FixedUpdate passes this
        /// to JumpCheck.LookForJump.
        /// </summary>
        public string GetName()
        {
            return this._force.Name;
        }

        public IMainBasicsRestricted MainBasicsRestricted
        {
            get
            {
                return this.MainBasics;
            }
        }

        public IMainBasics MainBasics
        {
            get
            {
                return this._mainBasics ?? (this._mainBasics = this.MainModuleDictionary.GetInterface<IMainBasics>());
            }
        }

        public MainMultiplayerRestricted MainMultiplayerRestricted
        {
            get
            {
                return this.MainMultiplayer;
            }
        }

        public MainMultiplayer MainMultiplayer
        {
            get
            {
                // Looked up under the concrete MainMultiplayer type. AddMpModule registers a
                // ConstructableMpMain under this type during CONSTRUCT.
                return this._mainMultiplayer ?? (this._mainMultiplayer = this.MainModuleDictionary.GetInterface<MainMultiplayer>());
            }
        }

        public ISchedulerRestricted SchedulerRestricted
        {
            get
            {
                return this.Scheduler;
            }
        }

        public IScheduler Scheduler
        {
            get
            {
                return this._scheduler ?? (this._scheduler = this.MainModuleDictionary.GetInterface<IScheduler>());
            }
        }

        /// <summary>
        /// Alias of SchedulerRestricted that returns the same scheduler; the Obsolete attribute
        /// makes the compiler warn at every call site.
        /// </summary>
        [Obsolete("Use SchedulerRestricted please")]
        public ISchedulerRestricted iScheduler
        {
            get
            {
                return this.Scheduler;
            }
        }

        /// <summary>
        /// Narrower view of BlockTypeStorage. The detection methods below read retroreflectors,
        /// decoys, smoke dispensers, scramblers and buoy holders through it.
        /// </summary>
        public IBlockToConstructBlockTypeStorage iBlockTypeStorage
        {
            get
            {
                return this.BlockTypeStorage;
            }
        }

        public IConstructBlockTypeStorage BlockTypeStorage
        {
            get
            {
                return this._blockTypeStorage ?? (this._blockTypeStorage = this.MainModuleDictionary.GetInterface<IConstructBlockTypeStorage>());
            }
        }

        public ISkinCalcRestricted SkinCalcRestricted
        {
            get
            {
                return this.SkinCalc;
            }
        }

        public ISkinCalc SkinCalc
        {
            get
            {
                return this._skinCalc ?? (this._skinCalc = this.MainModuleDictionary.GetInterface<ISkinCalc>());
            }
        }

        public IDetectionsRestricted DetectionsRestricted
        {
            get
            {
                return this.Detections;
            }
        }

        public IDetections Detections
        {
            get
            {
                return this._detections ?? (this._detections = this.MainModuleDictionary.GetInterface<IDetections>());
            }
        }

        public IJetBalancingRestricted ThrustersRestricted
        {
            get
            {
                return this.Thrusters;
            }
        }

        public IJetBalancing Thrusters
        {
            get
            {
                return this._thrusters ?? (this._thrusters = this.MainModuleDictionary.GetInterface<IJetBalancing>());
            }
        }

        public IUniqueIdentifierMakerRestricted UniqueIdsRestricted
        {
            get
            {
                return this.UniqueIds;
            }
        }

        public IUniqueIdentifierMaker UniqueIds
        {
            get
            {
                return this._uniqueIds ?? (this._uniqueIds = this.MainModuleDictionary.GetInterface<IUniqueIdentifierMaker>());
            }
        }

        public IDronesRestricted DronesRestricted
        {
            get
            {
                return this.Drones;
            }
        }

        public IDrones Drones
        {
            get
            {
                return this._drones ?? (this._drones = this.MainModuleDictionary.GetInterface<IDrones>());
            }
        }

        public IDockingRestricted DockingRestricted
        {
            get
            {
                return this.Docking;
            }
        }

        public IDocking Docking
        {
            get
            {
                return this._docking ?? (this._docking = this.MainModuleDictionary.GetInterface<IDocking>());
            }
        }

        public IMainInteractionsRestricted InteractionRestricted
        {
            get
            {
                return this.Interaction;
            }
        }

        public IMainInteractions Interaction
        {
            get
            {
                return this._interaction ?? (this._interaction = this.MainModuleDictionary.GetInterface<IMainInteractions>());
            }
        }

        public IMainCalculationsRestricted MainCalculationsRestricted
        {
            get
            {
                return this.MainCalculations;
            }
        }

        public IMainCalculations MainCalculations
        {
            get
            {
                return this._mainCalculations ?? (this._mainCalculations = this.MainModuleDictionary.GetInterface<IMainCalculations>());
            }
        }

        public IScalingRestricted ScalingRestricted
        {
            get
            {
                return this.Scaling;
            }
        }

        public IScaling Scaling
        {
            get
            {
                return this._scaling ?? (this._scaling = this.MainModuleDictionary.GetInterface<IScaling>());
            }
        }

        public IPowerUseRestricted PowerUsageCreationAndFuelRestricted
        {
            get
            {
                return this.PowerUsageCreationAndFuel;
            }
        }

        public IPowerUse PowerUsageCreationAndFuel
        {
            get
            {
                return this._powerUsageCreationAndFuel ?? (this._powerUsageCreationAndFuel = this.MainModuleDictionary.GetInterface<IPowerUse>());
            }
        }

        public IColorsRestricted ColorsRestricted
        {
            get
            {
                return this.Colors;
            }
        }

        public IColors Colors
        {
            get
            {
                return this._colors ?? (this._colors = this.MainModuleDictionary.GetInterface<IColors>());
            }
        }

        public IPlatformPhysicsRestricted PlatformPhysicsRestricted
        {
            get
            {
                return this.PlatformPhysics;
            }
        }

        public IPlatformPhysics PlatformPhysics
        {
            get
            {
                return this._platformPhysics ?? (this._platformPhysics = this.MainModuleDictionary.GetInterface<IPlatformPhysics>());
            }
        }

        public IChaffRestricted ChaffRestricted
        {
            get
            {
                return this.Chaff;
            }
        }

        public IChaff Chaff
        {
            get
            {
                return this._chaff ?? (this._chaff = this.MainModuleDictionary.GetInterface<IChaff>());
            }
        }

        public IPassiveSignatureRestricted PassiveSignatureRestricted
        {
            get
            {
                return this.PassiveSignature;
            }
        }

        public IPassiveSignature PassiveSignature
        {
            get
            {
                return this._passiveSignature ?? (this._passiveSignature = this.MainModuleDictionary.GetInterface<IPassiveSignature>());
            }
        }

        public IControlRestricted ControlsRestricted
        {
            get
            {
                return this.Controls;
            }
        }

        public IControl Controls
        {
            get
            {
                return this._controls ?? (this._controls = this.MainModuleDictionary.GetInterface<IControl>());
            }
        }

        public IAdvStimuliiRestricted AdvStimuliiRestricted
        {
            get
            {
                return this.AdvStimulii;
            }
        }

        public IAdvStimulii AdvStimulii
        {
            get
            {
                return this._advStimulii ?? (this._advStimulii = this.MainModuleDictionary.GetInterface<IAdvStimulii>());
            }
        }

        public IMainWeaponsRestricted MainWeaponsRestricted
        {
            get
            {
                return this.MainWeapons;
            }
        }

        public IMainWeapons MainWeapons
        {
            get
            {
                return this._mainWeapons ?? (this._mainWeapons = this.MainModuleDictionary.GetInterface<IMainWeapons>());
            }
        }

        public ILwcProcessingRestricted LwcProcessingRestricted
        {
            get
            {
                return this.LwcProcessing;
            }
        }

        public ILwcProcessing LwcProcessing
        {
            get
            {
                return this._lwcProcessing ?? (this._lwcProcessing = this.MainModuleDictionary.GetInterface<ILwcProcessing>());
            }
        }

        public IOriginRestricted OriginRestricted
        {
            get
            {
                return this.Origin;
            }
        }

        public IOrigin Origin
        {
            get
            {
                return this._origin ?? (this._origin = this.MainModuleDictionary.GetInterface<IOrigin>());
            }
        }

        public IAimPointsRestricted AimPointsRestricted
        {
            get
            {
                return this.AimPoints;
            }
        }

        public IAimPoints AimPoints
        {
            get
            {
                return this._aimPoints ?? (this._aimPoints = this.MainModuleDictionary.GetInterface<IAimPoints>());
            }
        }

        public IAiRestricted AiRestricted
        {
            get
            {
                return this.Ai;
            }
        }

        public IAi Ai
        {
            get
            {
                return this._ai ?? (this._ai = this.MainModuleDictionary.GetInterface<IAi>());
            }
        }

        public IRepairsRestricted RepairsRestricted
        {
            get
            {
                return this.Repairs;
            }
        }

        public IRepairs Repairs
        {
            get
            {
                return this._repairs ?? (this._repairs = this.MainModuleDictionary.GetInterface<IRepairs>());
            }
        }

        public IMainConstructSettingsRestricted SettingsRestricted
        {
            get
            {
                return this.Settings;
            }
        }

        public IMainConstructSettings Settings
        {
            get
            {
                return this._settings ?? (this._settings = this.MainModuleDictionary.GetInterface<IMainConstructSettings>());
            }
        }

        public IMainConstructScuttlingRestricted ScuttlingRestricted
        {
            get
            {
                return this.Scuttling;
            }
        }

        public IMainConstructScuttling Scuttling
        {
            get
            {
                return this._scuttling ?? (this._scuttling = this.MainModuleDictionary.GetInterface<IMainConstructScuttling>());
            }
        }

        public IScrappingRestricted ScrappingRestricted
        {
            get
            {
                return this.Scrapping;
            }
        }

        public IScrapping Scrapping
        {
            get
            {
                return this._scrapping ?? (this._scrapping = this.MainModuleDictionary.GetInterface<IScrapping>());
            }
        }

        public IHotObjectsRestricted HotObjectsRestricted
        {
            get
            {
                return this.HotObjects;
            }
        }

        public IHotObjects HotObjects
        {
            get
            {
                return this._hotObjects ?? (this._hotObjects = this.MainModuleDictionary.GetInterface<IHotObjects>());
            }
        }

        public IConstructHeadlessSetRestricted NodeSetsRestricted
        {
            get
            {
                return this.NodeSets;
            }
        }

        public IConstructHeadlessSet NodeSets
        {
            get
            {
                return this._nodeSets ?? (this._nodeSets = this.MainModuleDictionary.GetInterface<IConstructHeadlessSet>());
            }
        }

        public IPartStatusRestricted PartStatusRestricted
        {
            get
            {
                return this.PartStatus;
            }
        }

        public IPartStatus PartStatus
        {
            get
            {
                return this._partStatus ?? (this._partStatus = this.MainModuleDictionary.GetInterface<IPartStatus>());
            }
        }

        public IOwnerRestricted OwnerRestricted
        {
            get
            {
                return this.Owner;
            }
        }

        public IOwner Owner
        {
            get
            {
                return this._owner ?? (this._owner = this.MainModuleDictionary.GetInterface<IOwner>());
            }
        }

        public IPathsRestricted PathsRestricted
        {
            get
            {
                return this.Paths;
            }
        }

        public IPaths Paths
        {
            get
            {
                return this._paths ?? (this._paths = this.MainModuleDictionary.GetInterface<IPaths>());
            }
        }

        public IColliderTriggersRestricted TriggersRestricted
        {
            get
            {
                return this.Triggers;
            }
        }

        public IColliderTriggers Triggers
        {
            get
            {
                return this._triggers ?? (this._triggers = this.MainModuleDictionary.GetInterface<IColliderTriggers>());
            }
        }

        public IAcbProcessingRestricted AcbProcessingRestricted
        {
            get
            {
                return this.AcbProcessing;
            }
        }

        public IAcbProcessing AcbProcessing
        {
            get
            {
                return this._acbProcessing ?? (this._acbProcessing = this.MainModuleDictionary.GetInterface<IAcbProcessing>());
            }
        }

        public IVideoProcessingRestricted VideoProcessingRestricted
        {
            get
            {
                return this.VideoProcessing;
            }
        }

        public IVideoProcessing VideoProcessing
        {
            get
            {
                return this._videoProcessing ?? (this._videoProcessing = this.MainModuleDictionary.GetInterface<IVideoProcessing>());
            }
        }

        public ITopSpeedAndAltitudeRestricted TopSpeedAndAltitudeRestricted
        {
            get
            {
                return this.TopSpeedAndAltitude;
            }
        }

        public ITopSpeedAndAltitude TopSpeedAndAltitude
        {
            get
            {
                return this._topSpeedAndAltitude ?? (this._topSpeedAndAltitude = this.MainModuleDictionary.GetInterface<ITopSpeedAndAltitude>());
            }
        }

        public IExplosionsRestricted ExplosionsRestricted
        {
            get
            {
                return this.Explosions;
            }
        }

        public IExplosions Explosions
        {
            get
            {
                return this._explosions ?? (this._explosions = this.MainModuleDictionary.GetInterface<IExplosions>());
            }
        }

        public IChunkControlsRestricted ChunkControlsRestricted
        {
            get
            {
                return this.ChunkControls;
            }
        }

        public IChunkControls ChunkControls
        {
            get
            {
                return this._chunkControls ?? (this._chunkControls = this.MainModuleDictionary.GetInterface<IChunkControls>());
            }
        }

        public IBreadboardAndPidModuleRestricted BreadboardAndPidModuleRestricted
        {
            get
            {
                return this.BreadboardAndPidModule;
            }
        }

        public IBreadboardAndPidModule BreadboardAndPidModule
        {
            get
            {
                return this._breadboardAndPidModule ?? (this._breadboardAndPidModule = this.MainModuleDictionary.GetInterface<IBreadboardAndPidModule>());
            }
        }

        #region Team Handling
        /// <summary>
        /// Expression-bodied shortcut to GetTeam, which reads the faction of the assigned force.
        /// </summary>
        public ObjectId Team => this.GetTeam();

        #endregion Team Handling 

        /// <summary>
        /// Collisions are ignored with ourselves and with any construct held by one of our
        /// switched-on tractor beams. The null-conditional on Force makes a beam with no target
        /// force fail the match instead of throwing. Any walks every tractor beam block on each
        /// call.
        /// </summary>
        public bool IsIgnoringCollisionsWith(IMovingAabb thisOtherOne)
        {
            return thisOtherOne == this || this.BlockTypeStorage.TractorBeamStore.Blocks.Any(d => d.IsOn() && d.Data.Target.Force?.C == thisOtherOne);
        }

        /// <summary>
        /// Runs once before the type is first used. It zeroes the counters and loads the shared
        /// localisation file, so _locFile is ready before any instance calls ToString or builds its
        /// dots.
        /// </summary>
        static MainConstruct()
        {
            MainConstruct.Collected = 0;
            MainConstruct.CreatedVsCollected = 0;
            MainConstruct._locFile = Loc.GetFile("Constructs_MainConstruct");
        }

        /// <summary>
        /// Fills the force name into the localised template, passing the English pattern as the
        /// default text for the key.
        /// </summary>
        public override string ToString()
        {
            return MainConstruct._locFile.Format("Return_MainConstruct", "MainConstruct: {0}", new object[]
            {
                this.GetForce().Name
            });
        }

        /// <summary>
        /// Created in CreateOrdersModule during CONSTRUCT. It stays null if that step threw, and
        /// CleanUpOnDestroy reaches it through ?. accordingly.
        /// </summary>
        public UniversalOrders<AiAuxPacket> Orders { get; private set; }

        /// <summary>
        /// Both bounds return the cached union box in main-array coordinates. Only
        /// FullMaxBoundingBoxUpdate refreshes it, and both corners start at zero.
        /// </summary>
        public override Vector3i MinBoundingBoxInMainArray
        {
            get
            {
                return m_MinBoundingBoxInMainArray;
            }
        }

        public override Vector3i MaxBoundingBoxInMainArray
        {
            get
            {
                return m_MaxBoundingBoxInMainArray;
            }
        }

        /// <summary>
        /// Starts true, so HandleMunitionLoadLogic keeps trying on each fixed update until a load
        /// attempt gets past the node-set check or WipeState skips loading. Only this class can
        /// clear it.
        /// </summary>
        public bool MunitionsWaitingToBeLoaded { get; private set; } = true;

        /// <summary>
        /// Flags read by HandleMunitionLoadLogic, TryToBuyResources and GetReloadType to choose
        /// between Creative, MaintainState, WipeState and PrepareForAction behaviour.
        /// </summary>
        public SpawnInstructions SpawnInstructions { get; set; }

        private Vector3i m_MinBoundingBoxInMainArray = Vector3i.zero;

        private Vector3i m_MaxBoundingBoxInMainArray = Vector3i.zero;

        /// <summary>
        /// Copies the main construct's own block extents, then widens each axis on its own to cover
        /// every subconstruct's box. Example: an own x range of 0..10 and a subconstruct spanning
        /// -3..4 give -3..10. The subconstruct boxes must already be current when this runs.
        /// </summary>
        public void FullMaxBoundingBoxUpdate()
        {
            this.m_MinBoundingBoxInMainArray.x = this.AllBasicsRestricted.minx_;
            this.m_MinBoundingBoxInMainArray.y = this.AllBasicsRestricted.miny_;
            this.m_MinBoundingBoxInMainArray.z = this.AllBasicsRestricted.minz_;
            this.m_MaxBoundingBoxInMainArray.x = this.AllBasicsRestricted.maxx_;
            this.m_MaxBoundingBoxInMainArray.y = this.AllBasicsRestricted.maxy_;
            this.m_MaxBoundingBoxInMainArray.z = this.AllBasicsRestricted.maxz_;
            foreach (SubConstruct subConstruct in this.AllBasics.AllSubconstructsBelowUs)
            {
                if (this.m_MinBoundingBoxInMainArray.x > subConstruct.MinBoundingBoxInMainArray.x) this.m_MinBoundingBoxInMainArray.x = subConstruct.MinBoundingBoxInMainArray.x;
                if (this.m_MinBoundingBoxInMainArray.y > subConstruct.MinBoundingBoxInMainArray.y) this.m_MinBoundingBoxInMainArray.y = subConstruct.MinBoundingBoxInMainArray.y;
                if (this.m_MinBoundingBoxInMainArray.z > subConstruct.MinBoundingBoxInMainArray.z) this.m_MinBoundingBoxInMainArray.z = subConstruct.MinBoundingBoxInMainArray.z;
                if (this.m_MaxBoundingBoxInMainArray.x < subConstruct.MaxBoundingBoxInMainArray.x) this.m_MaxBoundingBoxInMainArray.x = subConstruct.MaxBoundingBoxInMainArray.x;
                if (this.m_MaxBoundingBoxInMainArray.y < subConstruct.MaxBoundingBoxInMainArray.y) this.m_MaxBoundingBoxInMainArray.y = subConstruct.MaxBoundingBoxInMainArray.y;
                if (this.m_MaxBoundingBoxInMainArray.z < subConstruct.MaxBoundingBoxInMainArray.z) this.m_MaxBoundingBoxInMainArray.z = subConstruct.MaxBoundingBoxInMainArray.z;
            }
        }

        /// <summary>
        /// Inclusive at both ends on every axis, tested against the box from the last
        /// FullMaxBoundingBoxUpdate, so a point exactly on the max corner counts as inside.
        /// </summary>
        public bool IsInFullBoundsIncludingSCs(Vector3i LP)
        {
            return LP.x >= this.m_MinBoundingBoxInMainArray.x && LP.x <= this.m_MaxBoundingBoxInMainArray.x && LP.y >= this.m_MinBoundingBoxInMainArray.y && LP.y <= this.m_MaxBoundingBoxInMainArray.y && LP.z >= this.m_MinBoundingBoxInMainArray.z && LP.z <= this.m_MaxBoundingBoxInMainArray.z;
        }

        /// <summary>
        /// A main construct is its own parent; code climbing the hierarchy stops once it sees
        /// IsMain.
        /// </summary>
        public override AllConstruct Parent
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// The base version reports no vehicle forces; subclasses that have them override it.
        /// </summary>
        public virtual IVehicleForces GetVehicleForces()
        {
            return null;
        }

        /// <summary>
        /// Runs on the garbage collector's finalizer thread, so these counter changes happen
        /// outside the game loop.
        /// </summary>
        ~MainConstruct()
        {
            MainConstruct.CreatedVsCollected--;
            MainConstruct.Collected++;
        }

        /// <summary>
        /// Starts from the main construct's angular velocity and adds each subconstruct's own
        /// angular velocity while climbing parents up to the main. A block on a turret mounted on
        /// another turret therefore gets the main's value plus both turrets' values. A null, dead
        /// or deleted block gives zero.
        /// </summary>
        public static Vector3 GetWorldAngularVelocity(Block TheBlock)
        {
            if (TheBlock == null || !TheBlock.IsAlive || TheBlock.IsDeleted)
                return Vector3.zero;
            IMainConstructBlock mainConstruct = TheBlock.MainConstruct;
            ISubConstructBlock subConstruct = TheBlock.GetSubConstruct();
            Vector3 angularVelocity = mainConstruct.PartPhysicsRestricted.iVelocities.AngularVelocity;
            while (subConstruct != null && !subConstruct.IsMain)
            {
                angularVelocity += subConstruct.GetAngularVelocity();
                // The as cast yields null for a parent that is not a subconstruct, which ends the
                // loop.
                subConstruct = (subConstruct.Parent as ISubConstructBlock);
            }
            return angularVelocity;
        }

        public float GetHeatMetric(Vector3 positionOfSensor)
        {
            return this.HotObjectsRestricted.GetHeatMetric(positionOfSensor);
        }

        /// <summary>
        /// Height of the centre of mass above the wave surface at that point at this moment, so it
        /// rises and falls with the waves. The mean-sea-level version below returns frame y
        /// unchanged.
        /// </summary>
        public float AltitudeOfComAboveSeaWaveLevel
        {
            get
            {
                return this.CentreOfMass.y - MainFrame.GetWaterHeightAtFramePoint(FtdEnvironmentManager.Instance.GetCurrentWaveSettings(), this.CentreOfMass, QueryType.QueryOnTheFly);
            }
        }

        public float AltitudeOfComAboveMeanSeaLevel
        {
            get
            {
                return this.CentreOfMass.y;
            }
        }

        /// <summary>
        /// This and the next three properties pass the centre of mass to StaticTerrainAltitude.
        /// They differ only in whether terrain, calm sea level or the wave surface is the
        /// reference.
        /// </summary>
        public float AltitudeOfComAboveMeanSeaOrGroundLevel
        {
            get
            {
                return StaticTerrainAltitude.HeightAboveTerrainOrSeaLevel(this.CentreOfMass);
            }
        }

        public float AltitudeOfComAboveSeaWaveOrGroundLevel
        {
            get
            {
                return StaticTerrainAltitude.HeightAboveTerrainOrSeaWaveLevel(this.CentreOfMass);
            }
        }

        public float AltitudeOfComAboveSeaWave
        {
            get
            {
                return StaticTerrainAltitude.HeightAboveSeaWaveLevel(this.CentreOfMass);
            }
        }

        public float AltitudeOfComAboveTerrain
        {
            get
            {
                return StaticTerrainAltitude.HeightAboveTerrain(this.CentreOfMass);
            }
        }

        /// <summary>
        /// The explicit I_Targetable rotation reports SafeRotation.
        /// </summary>
        Quaternion I_Targetable.Rotation
        {
            get
            {
                return this.SafeRotation;
            }
        }

        /// <summary>
        /// Converts the local centre of mass from the total-mass interface into world space through
        /// SafeLocalToGlobal. The altitude properties, targeting info and inert nav updates all
        /// read it.
        /// </summary>
        public Vector3 CentreOfMass
        {
            get
            {
                return this.SafeLocalToGlobal(this.PartPhysics.TotalMassInterface.LCOM);
            }
        }

        /// <summary>
        /// True when the given transform is in this construct's hierarchy, judged by comparing its
        /// root with our game object's transform.
        /// </summary>
        public bool IsTransformPartOfUs(Transform transform)
        {
            return this.GameObject.myTransform == transform.root;
        }

        public Rigidbody MyRigidbody
        {
            get
            {
                return this.MainGameObject.Rigidbody;
            }
        }

        public bool IsScrapping
        {
            get
            {
                return this.State == enumConstructableState.scrapping;
            }
        }

        public IMainConsturctBlockForceAdditions iForceAddition
        {
            get
            {
                return this.ForceAddition;
            }
        }

        /// <summary>
        /// Registry of per-vehicle modules, created in CONSTRUCT. Every module getter, save, load
        /// and block-change notification goes through it.
        /// </summary>
        public MainConstructExtraTypes<MainConstruct, Block, BlockPart> MainModuleDictionary { get; set; }

        public override enumConstructableState State { get; set; }

        /// <summary>
        /// Both nav agents are created on first read over the same _navObject and a team-return
        /// wrapper of this construct. DestroyCompletely calls CleanUp on both, which first creates
        /// an agent that was never read.
        /// </summary>
        public NavAgent NavAgent
        {
            get
            {
                return this._navAgent ?? (this._navAgent = new NavAgent(this._navObject, new TeamReturnConstruct(this)));
            }
        }

        public NavAgent InertNavAgent
        {
            get
            {
                return this._inertNavAgent ?? (this._inertNavAgent = new NavAgent(this._navObject, new TeamReturnConstruct(this)));
            }
        }

        public Vector3 VelocityVector
        {
            get => this.PartPhysics.Velocities.VelocityVector;
        }

        /// <summary>
        /// Builds targeting info from the world point, the centre of mass, a forward vector and the
        /// right vector. When asked, forward is (2 × velocity direction + 1 × facing) / 3,
        /// renormalised. Example: velocity along +x and facing +z give (2,0,1)/3, which normalises
        /// to about (0.89,0,0.45). A zero velocity normalises to zero, which leaves the facing
        /// alone.
        /// </summary>
        public TargetPositionInfo GetTargetPositionInfoForThisPoint(Vector3 gameworldposition, Vector3 velocity, bool IsUsingVelocityInsteadOfForward = false)
        {
            Vector3 forward;
            if (IsUsingVelocityInsteadOfForward)
            {
                forward = (VelocityWeight * this.Velocity.normalized + BearingWeight * this.SafeForward) / (VelocityWeight + BearingWeight);
                forward.Normalize();
            }
            else
            {
                forward = this.SafeForward;
            }
            return new TargetPositionInfo(gameworldposition, this.CentreOfMass, forward, this.SafeRight, velocity);
        }

        /// <summary>
        /// Created on first read with this force, its team and its resource store. Later reads
        /// return the same logger, and CleanUpOnDestroy cleans it up if it exists.
        /// </summary>
        public IDamageLogger GunnerReward
        {
            get
            {
                if (this._gunnerReward != null)
                {
                    return this._gunnerReward;
                }
                this._gunnerReward = new ConstructDamageLogger(this.GetForce());
                this._gunnerReward.Setup(this.GetTeam(), this.GetForce().ResourceStore);
                return this._gunnerReward;
            }
        }

        public override IDamageLogger GetGunnerReward()
        {
            return this.GunnerReward;
        }

        /// <summary>
        /// Schedules destruction after t seconds and passes the same timer to every in-play drone
        /// force on our drone ports. Drones that have ports of their own repeat the cascade.
        /// </summary>
        public void BeginDestructionTimer(float t)
        {
            CoroutineLaunch.StartThisCoroutine(this.DestroyAfterDelay(t));
            foreach (Force force in this.GetForce().MothershipAndDrone.DronePorts.Where(tt => tt.Force != null).Select(tt => tt.Force))
            {
                if (force.IsInPlay)
                {
                    force.C.BeginDestructionTimer(t);
                }
            }
        }

        /// <summary>
        /// Waits t seconds of Unity time, then destroys only if nothing else has destroyed the
        /// construct in the meantime, so the teardown does not run twice.
        /// </summary>
        private IEnumerator DestroyAfterDelay(float t)
        {
            yield return new WaitForSeconds(t);
            if (!this.Destroyed)
            {
                this.DestroyCompletely(DestroyReason.Wiped, true);
            }
        }

        public override bool IsMain
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Hook called at the end of InformOfFullyInitiated, after every block in the main
        /// construct and its subconstructs has had its final initialisation.
        /// </summary>
        public virtual void OnFullyInitialised()
        {
        }

        /// <summary>
        /// Works on local copies of position and rotation. PlaceOnLand adjusts them from the block
        /// extents, the positions of all alive and dead blocks and the first origin block's
        /// position if there is one, and it lists blocks to remove. Those blocks are removed before
        /// the copies are written back, and the entrance music plays last.
        /// </summary>
        public virtual void BeforeDronesLoadedOutOfBlueprintFileAndIntoWorldAndEverythingInitialisedFully()
        {
            Vector3 mainThreadPosition = this.MainThreadPosition;
            Quaternion mainThreadRotation = this.MainThreadRotation;
            AdjustToTerrainHeight adjustToTerrainHeight = new AdjustToTerrainHeight(new LandHeights());
            adjustToTerrainHeight.PlaceOnLand(ref mainThreadPosition, ref mainThreadRotation, this.AllBasics.GetMin(), this.AllBasics.GetMax(), this.GetConstructableType(), from t in this.AllBasics.AliveAndDead.Blocks
                                                                                                                                                                                                        select t.LocalPosition, this.Origin.OriginBlocks.FirstOrDefault<OriginBlock>()?.LocalPosition);
            using (IEnumerator<Vector3i> enumerator = adjustToTerrainHeight.BlocksToRemove.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Vector3i blockPosition = enumerator.Current;
                    Block blockViaLocalPosition = this.AllBasics.GetBlockViaLocalPosition(blockPosition);
                    // A listed position may hold no block, so empty positions are skipped.
                    if (blockViaLocalPosition != null)
                    {
                        this.AllBasics.PermanentlyRemoveBlock(blockViaLocalPosition, true);
                    }
                }
            }
            this.MainThreadPosition = mainThreadPosition;
            this.MainThreadRotation = mainThreadRotation;
            this.Settings.PlayEntranceMusic();
        }

        /// <summary>
        /// A save bumps blueprintVersion only if the design changed since the previous save, so
        /// repeated saves with no edits keep the version. Example: version 99, then an edit, then a
        /// save gives 100, which sets the achievement when CreatorDetails.IsMine.
        /// </summary>
        public void NotifySaved(string newBlueprintName)
        {
            if (this.designChanged)
            {
                this.designChanged = false;
                this.blueprintVersion++;
                if (this.blueprintVersion >= 100 && this.CreatorDetails.IsMine)
                {
                    AchievementLogger.TrySetAchievement("PEAK_PERFORMANCE");
                }
            }
            // The name is updated independently of the version, so saving under a new name renames
            // the blueprint even when nothing was edited.
            if (newBlueprintName != this.blueprintName)
            {
                this.blueprintName = newBlueprintName;
            }
        }

        /// <summary>
        /// Stamps the change time, marks the design dirty for the next NotifySaved, bumps
        /// DesignChangeCounter, refreshes collision checking and resets top-speed and altitude
        /// tracking for this change type.
        /// </summary>
        public void DesignChanged(DesignChangeType changeType)
        {
            this.designChangeTime.Now();
            this.designChanged = true;
            this.DesignChangeCounter += 1UL;
            this.UpdateCollisionCheck();
            this.TopSpeedAndAltitude.ResetTopSpeedAndAltitude(changeType);
            try
            {
                // For a drone, scans every construct in play and that construct's drone list. Any
                // construct listing this one gets DesignChanged with DroneChanged, and that call
                // repeats the search if it is itself a drone. Exceptions are logged and not
                // rethrown, so the bookkeeping above stays in place.
                if (this.GetForce().MothershipAndDrone.IsDrone)
                {
                    foreach (MainConstruct mc in StaticConstructablesManager.constructables)
                    {
                        foreach (MainConstruct mothership in mc.GetForce().MothershipAndDrone.AllDronesConstructs())
                        {
                            if (mothership == this)
                            {
                                mc.DesignChanged(DesignChangeType.DroneChanged);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AdvLogger.LogException("Error trying to call DesignChanged on our mothership", ex, LogOptions.None);
            }
        }

        public Vector3 GetPositionForForce()
        {
            return this.SafePosition;
        }

        /// <summary>
        /// Order matters here. The force is set before base.CONSTRUCT, and the module dictionary is
        /// built after it, so base code runs before any module exists. The sequences for AI
        /// propulsion physics and skin calculation are registered last and destroyed in
        /// DestroyCompletely.
        /// </summary>
        public override void CONSTRUCT(Force force, IGlobalPosition globalPosition, CreatorDetails details)
        {
            // Random id from 1 to 999999 inclusive, because Random.Next excludes its upper bound;
            // floats hold these integers exactly, so the rounding leaves them unchanged. The dot
            // ids in InitialiseStage2 are built from it.
            this.UniqueId = Mathf.RoundToInt((float)Aux.Rnd.Next(1, 1000000));
            this.SetForce(force);
            this.PersistentSubConstructIndex = -1;
            base.CONSTRUCT(force, globalPosition, details);
            MainConstruct.CreatedVsCollected++;
            this.MainModuleDictionary = new MainConstructExtraTypes<MainConstruct, Block, BlockPart>();
            // The last argument tells module creation whether this process runs as a dedicated
            // server.
            ModuleCreator.AddMainModules<MainConstruct, Block, BlockPart>(this.MainModuleDictionary, this, Net.NetworkType == NetworkType.Dedicated);
            // A SecurityException from either setup step is swallowed, which leaves
            // MainMultiplayer or Orders unregistered while construction continues. A null
            // reference while creating orders is logged instead.
            try
            {
                this.AddMpModule();
            }
            catch (SecurityException)
            {
            }
            try
            {
                this.CreateOrdersModule();
            }
            catch (SecurityException)
            {
            }
            catch (NullReferenceException ex)
            {
                AdvLogger.LogException("caught a null reference exception - only expected during unit testing", ex, LogOptions.None);
            }
            SequentialTaskStore.GenerateSequence(SeltaVel.Core.Timing.GameEvents.Pool.Phases[0], this.AiPropulsionPhysicsSequence, true);
            SequentialTaskStore.GenerateSequence(SeltaVel.Core.Timing.GameEvents.Pool.Phases[0], this.SkinCalculationSequence, false);
        }

        private void CreateOrdersModule()
        {
            this.Orders = new UniversalOrders<AiAuxPacket>(new UniversalTransformReturnThreadedGameObject(this.GameObject));
        }

        /// <summary>
        /// AddComponent attaches the multiplayer component to the game object. It is set up with
        /// this construct and then registered under both its full and restricted interfaces.
        /// </summary>
        private void AddMpModule()
        {
            ConstructableMpMain constructableMpMain = this.GameObject.AddComponent<ConstructableMpMain>();
            if (constructableMpMain != null)
            {
                constructableMpMain.Setup(this);
                this.MainModuleDictionary.Add<ConstructableMpMain, MainMultiplayer, MainMultiplayerRestricted>(constructableMpMain);
            }
        }

        /// <summary>
        /// Stamps SpawnTime, which TryToBuyResources and top-speed measurement count from, and lets
        /// modules link to outside systems before any block initialises.
        /// </summary>
        public override void InitialiseStage1(MiscDataSerialisation data, ConfigurationManagerComponentLinker linker)
        {
            base.InitialiseStage1(data, linker);
            this.SpawnTime.Now();
            this.MainModuleDictionary.LinkUpExternallyPriorToBlocksInitialising();
        }

        public GullAimPoint GullAimPoint { get; private set; }

        /// <summary>
        /// Module data loads in two halves around the base initialisation of blocks: private and
        /// public data before it, further public data after it. External linking and network
        /// package hookup follow. Only then does InformOfFullyInitiated finish the blocks, so
        /// modules are populated before blocks complete.
        /// </summary>
        public override void InitialiseStage2(MiscDataSerialisation data, ConfigurationManagerComponentLinker linker)
        {
            this.MainModuleDictionary.LoadPrivatePriorToBlocks(data, linker);
            this.MainModuleDictionary.LoadPublicPriorToBlocks(data, linker);
            base.InitialiseStage2(data, linker);
            this.MainModuleDictionary.LoadPublicAfterBlocks(data, linker);
            this.MainModuleDictionary.LinkUpExternallyAfterBlocksInitialising();
            this.MainModuleDictionary.HookUpPackages(this.VehicleSyncroniser);
            this.InformOfFullyInitiated();
            // Registers TransformShifted so that frame origin shifts reach the velocity and
            // top-speed trackers; DestroyCompletely removes the same handler.
            if (this.GameObject != null)
            {
                this.GameObject.GlobalPosition.RegisterForOnShiftedEvent(new Action(this.TransformShifted));
            }
            // Friendly dots: options, warp, info and pull. Each dot id is prefixed with UniqueId
            // so different constructs' dots stay distinct, and the options dot does nothing on
            // click.
            this.FriendlyDots = new DotSet<MainConstruct>(new Dot<MainConstruct>(this.UniqueId + "sm", M.m<MainConstruct>(MainConstruct._locFile.Get("String_OptionsChar", "o", true)), M.m<MainConstruct>(new ToolTip(MainConstruct._locFile.Get("String_OptionsChar_Tip", "Show more options", true), 200f)))
            {
                OnLeftClick = delegate (MainConstruct I) { },
                Colors = ColorScheme.Green
            })
            {
                Range = DotRanges.VehicleTypicalRange
            };
            this.FriendlyDots.Add(new Dot<MainConstruct>(this.UniqueId + "tp", M.m<MainConstruct>(MainConstruct._locFile.Get("String_Warp", "WARP", true)), M.m<MainConstruct>(new ToolTip(MainConstruct._locFile.Get("String_Warp_Tip", "Warp your character into the chair of the vehicle", true), 200f)))
            {
                // Warp is offered only while the force's warp options are not none, and pull only
                // while the force manager answers OK.
                OnLeftClick = delegate (MainConstruct I) { this.GetForce().TeleportingToThisForce(); },
                Colors = ColorScheme.Green,
                IsOkayToDisplay = M.m<MainConstruct>(delegate (MainConstruct I)
                {
                    enumWarpOptions permissionToWarpToForceReturns = I.GetForce().GetWarpOptions();
                    return permissionToWarpToForceReturns != enumWarpOptions.none;
                })
            });
            this.FriendlyDots.Add(new Dot<MainConstruct>(this.UniqueId + "inf", M.m<MainConstruct>(MainConstruct._locFile.Get("String_QuestionMark", "?", true)), M.m<MainConstruct>(new ToolTip(MainConstruct._locFile.Get("String_QuestionMark_Tip", "Open the information interface for this vehicle", true), 200f)))
            {
                OnLeftClick = delegate (MainConstruct I)
                {
                    new ConstructableInfoUi(new ConstructInfo(I)).ActivateGui(GuiActivateType.ActivateAsNewGui);
                },
                Colors = ColorScheme.White
            });
            this.FriendlyDots.Add(new Dot<MainConstruct>(this.UniqueId + "pul", M.m<MainConstruct>(MainConstruct._locFile.Get("String_PullChar", "P", true)), M.m<MainConstruct>(new ToolTip(MainConstruct._locFile.Get("String_PullChar_Tip", "Pull this vehicle out of play", true), 200f)))
            {
                OnLeftClick = delegate (MainConstruct I)
                {
                    ForcePlayingAndPulling.PullForce(I.GetForce(), PlayPullRequestSource.Player);
                },
                Colors = ColorScheme.Red,
                IsOkayToDisplay = M.m<MainConstruct>(delegate (MainConstruct I)
                {
                    enumForcePullPermission enumForcePullPermission = ForceManager.Instance.CanIPullForce(I.GetForce());
                    return enumForcePullPermission == enumForcePullPermission.OK;
                })
            });
            this.EnemyDots = new DotSet<MainConstruct>(new Dot<MainConstruct>(this.UniqueId + "sm", M.m<MainConstruct>(MainConstruct._locFile.Get("String_OptionsChar", "o", true)), M.m<MainConstruct>(new ToolTip(MainConstruct._locFile.Get("String_OptionsChar_Tip", "Show more options", true), 200f)))
            {
                OnLeftClick = delegate (MainConstruct I) { },
                Colors = ColorScheme.Red
            })
            {
                Range = DotRanges.VehicleTypicalRange
            };
            // Clicking target makes every construct on the local player's team prioritise this
            // one.
            this.EnemyDots.Add(new Dot<MainConstruct>(this.UniqueId + "trg", M.m<MainConstruct>(MainConstruct._locFile.Get("String_TargetChar", "T", true)), M.m<MainConstruct>(new ToolTip(MainConstruct._locFile.Get("String_TargetChar_Tip", "Target this vehicle", true), 200f)))
            {
                OnLeftClick = delegate (MainConstruct I)
                {
                    foreach (MainConstruct mainConstruct in from t in StaticConstructablesManager.constructables
                                                            where t.GetTeam() == GAME_STATE.MyTeam
                                                            select t)
                    {
                        AITargetControl.Instance.MakePrioritisedTarget(mainConstruct, I);
                    }
                },
                Colors = ColorScheme.Red
            });
            this.EnemyDots.Add(new Dot<MainConstruct>(this.UniqueId + "inf", M.m<MainConstruct>(MainConstruct._locFile.Get("String_QuestionMark", "?", true)), M.m<MainConstruct>(new ToolTip(MainConstruct._locFile.Get("String_QuestionMark_Tip2", "Open the information interface for this vehicle", true), 200f)))
            {
                OnLeftClick = delegate (MainConstruct I)
                {
                    new ConstructableInfoUi(new ConstructInfo(I)).ActivateGui(GuiActivateType.ActivateAsNewGui);
                },
                Colors = ColorScheme.White
            });
            // GullAimPoint follows this construct's transform and stays null when there is no game
            // object.
            if (this.GameObject != null)
            {
                this.GullAimPoint = new GullAimPoint
                {
                    Transform = this.myTransform
                };
            }
            // First munition load attempt; FixedUpdate retries while MunitionsWaitingToBeLoaded
            // stays true.
            this.HandleMunitionLoadLogic();
        }

        /// <summary>
        /// Chooses the dot set by comparing our team with the local player's team.
        /// </summary>
        public DotSet<MainConstruct> GetDots()
        {
            if (this.GetTeam() == GAME_STATE.MyTeam)
            {
                return this.FriendlyDots;
            }
            return this.EnemyDots;
        }

        /// <summary>
        /// Runs after the position frame shifts. It notifies top-speed tracking and the scheduler,
        /// updates every subconstruct's velocity tracker and then the main one, and resets the jump
        /// logger through its manual-shift hook.
        /// </summary>
        public virtual void TransformShifted()
        {
            this.TopSpeedAndAltitude.FrameShifted();
            this.Scheduler.TransformShifted();
            foreach (SubConstruct subConstruct in this.AllBasics.AllSubconstructsBelowUs)
            {
                subConstruct.PartPhysics.iVelocities.Shifted();
            }
            this.PartPhysics.iVelocities.Shifted();
            this.JumpCheck.ResetOnManualShift();
        }

        public virtual void EverythingLinkedUp()
        {
            this.MainModuleDictionary.EverythingLinkedUp();
            this.MainModuleDictionary.AfterEverythingLinkedUp();
        }

        /// <summary>
        /// Runs final block initialisation for the main construct first, then for each subconstruct
        /// gathered into a fresh list, then calls the OnFullyInitialised hook.
        /// </summary>
        protected void InformOfFullyInitiated()
        {
            this.AllBasics.FinalInitalisationOfBlocks();
            List<SubConstruct> subConstructs = new List<SubConstruct>();
            this.AllBasicsRestricted.GetSubConstructsBelowUs(subConstructs);
            foreach (SubConstruct subConstruct in subConstructs)
            {
                subConstruct.AllBasics.FinalInitalisationOfBlocks();
            }
            this.OnFullyInitialised();
        }

        /// <summary>
        /// Does its work only when the ticker fires. The iteration count always advances on a tick,
        /// but inert nav data is refreshed only for constructs possibly in water and not being
        /// tractored. It is keyed at the universal centre of mass with the AABB's x and z extents,
        /// truncated to int for the solution.
        /// </summary>
        public void UpdateInertNavMesh()
        {
            if (this._navMeshTicker.CheckAndReset())
            {
                if (P.Active) AbstractModule<MiscProfile>.Instance.InertNavUpdate.Start();
                this.InertNavAgent.IncreaseIteration();
                if (this.IsPossiblyInWater)
                {
                    if (!this.DockingRestricted.AmIBeingTractored())
                    {
                        NavSolution navSolution = new NavSolution(this.InertNavAgent, (int)this.AABB.size.x, (int)this.AABB.size.z);
                        Vector3d vector3d = PlanetList.MainFrame.FramePositionToUniversalPosition(this.CentreOfMass);
                        PathfindingGridManager.Instance.GetData(null).SetNavSolutionForInert(vector3d.ToSingle(), navSolution, this.AABB.size.x, this.AABB.size.z, GameTimer.Instance.TimeCache);
                    }
                }
                if (P.Active) AbstractModule<MiscProfile>.Instance.InertNavUpdate.Finish(-1f);
            }
        }

        /// <summary>
        /// The team comes from the assigned force's faction, so a force must be set.
        /// </summary>
        public override ObjectId GetTeam()
        {
            return this.GetForce().FactionId;
        }

        public override bool GetTeamProtected()
        {
            return this.Owner.TeamProtected;
        }

        public List<SubConstruct> AllSubConstructsPerIndex
        {
            get
            {
                return this.m_AllSubConstructsPerIndex;
            }
        }

        /// <summary>
        /// Interlocked.Increment returns the new value atomically, so concurrent callers each get a
        /// distinct index. Starting from 0, the first index handed out is 1.
        /// </summary>
        public int GetNewSubConstructIndex()
        {
            return Interlocked.Increment(ref this.PersistentSubConstructIndexToHandOut);
        }

        public int GetNewBlockIndex()
        {
            return Interlocked.Increment(ref this.PersistentBlockIndex);
        }

        /// <summary>
        /// Only frozen goes back to normal, and any other state is left alone. Freeze mirrors this
        /// and acts only from normal.
        /// </summary>
        public void Release()
        {
            if (this.State == enumConstructableState.frozen)
                this.State = enumConstructableState.normal;
        }

        public void Freeze()
        {
            if (this.State == enumConstructableState.normal)
                this.State = enumConstructableState.frozen;
        }

        /// <summary>
        /// Skips everything once destroyed. The scheduler runs only after initialisation completes,
        /// but the base update runs before that too.
        /// </summary>
        public override void LateUpdate()
        {
            if (Destroyed)
                return;
            if (this.InitialisationState == enumConstrutableInitialisationState.initialised)
            {
                this.Scheduler.LateUpdate();
            }
            base.LateUpdate();
        }

        /// <summary>
        /// Per-frame order: scheduler once initialised, base update, level-of-detail switching for
        /// both cameras, the destruction check off clients, then map-edge correction.
        /// </summary>
        public override void Update(ITimeStep dt)
        {
            if (!this.Destroyed)
            {
                if (P.Active) AbstractModule<SchedulerProfile>.Instance.VehicleUpdate.Start();
                if (this.InitialisationState == enumConstrutableInitialisationState.initialised)
                {
                    this.Scheduler.Update(dt, dt.GetSectorTimeStep(new TimeAdjuster(true)));
                }
                base.Update(dt);
                // Update returns true when a level change needs applying. At Low the main
                // construct's normal chunks are hidden and low-detail chunks are shown for it and
                // for every subconstruct; Standard and Outer reverse that. Only the subconstructs'
                // low-detail chunks are toggled here.
                if (this.CameraDistance.Update(this.AABB))
                {
                    if (this.CameraDistance.CurrentLevelOfDetail == LevelOfDetail.Low)
                    {
                        this.ChunkControls.SetLodEnabled(false);
                        this.LowLodChunks.SetLodEnabled(true);
                        foreach (SubConstruct subConstruct in this.AllBasics.AllSubconstructsBelowUs)
                        {
                            subConstruct.LowLodChunks.SetLodEnabled(true);
                        }
                    }
                    else if (this.CameraDistance.CurrentLevelOfDetail == LevelOfDetail.Standard || this.CameraDistance.CurrentLevelOfDetail == LevelOfDetail.Outer)
                    {
                        this.LowLodChunks.SetLodEnabled(false);
                        this.ChunkControls.SetLodEnabled(true);
                        foreach (SubConstruct subConstruct in this.AllBasics.AllSubconstructsBelowUs)
                        {
                            subConstruct.LowLodChunks.SetLodEnabled(false);
                        }
                    }
                    else
                    {
                        AdvLogger.LogError(string.Format("Unknown LOD type in primary camera {0}", this.CameraDistance.CurrentLevelOfDetail), LogOptions.None);
                    }
                }
                // The same switching for the second camera, through the separate second-camera
                // flags.
                if (this.SecondCameraDistance.Update(this.AABB))
                {
                    if (this.SecondCameraDistance.CurrentLevelOfDetail == LevelOfDetail.Low)
                    {
                        this.ChunkControls.SetSecondCamLodEnabled(false);
                        this.LowLodChunks.SetSecondCamLodEnabled(true);
                        foreach (SubConstruct subConstruct in this.AllBasics.AllSubconstructsBelowUs)
                        {
                            subConstruct.LowLodChunks.SetSecondCamLodEnabled(true);
                        }
                    }
                    else if (this.SecondCameraDistance.CurrentLevelOfDetail == LevelOfDetail.Standard || this.SecondCameraDistance.CurrentLevelOfDetail == LevelOfDetail.Outer)
                    {
                        this.LowLodChunks.SetSecondCamLodEnabled(false);
                        this.ChunkControls.SetSecondCamLodEnabled(true);
                        foreach (SubConstruct subConstruct in this.AllBasics.AllSubconstructsBelowUs)
                        {
                            subConstruct.LowLodChunks.SetSecondCamLodEnabled(false);
                        }
                    }
                    else
                    {
                        AdvLogger.LogError(string.Format("Unknown LOD type in second camera {0}", this.SecondCameraDistance.CurrentLevelOfDetail), LogOptions.None);
                    }
                }
                if (this.InitialisationState == enumConstrutableInitialisationState.initialised)
                {
                    if (!Net.IsClient)
                    {
                        this.AssessDestroy();
                    }
                }
                // Checked again because AssessDestroy may have just destroyed the construct.
                if (!this.Destroyed)
                {
                    // Outside adventure and custom battle, and with no battle orchestrator, the
                    // universal position is clamped onto the board. If the clamp moved it more
                    // than 10 units, the construct is pushed back. Example: 25 units past an edge
                    // gives an inward unit vector and magnitude 25, while 8 units past is ignored.
                    if (!InstanceSpecification.i.Header.IsAdventure && !InstanceSpecification.i.Header.IsCustomBattle)
                    {
                        if (!BattleOrchestrator.Active && this.GlobalPosition != null)
                        {
                            Vector3d vector3d = this.GlobalPosition.GetCoord().UniversalPosition;
                            Vector3d vector3d2 = WorldSpecification.i.BoardLayout.KeepOnBoard(vector3d);
                            Vector3d vector3d3 = vector3d2 - vector3d;
                            double metric = vector3d3.magnitude;
                            if (metric > 10.0)
                            {
                                this.ShiftToStayOnMap((vector3d3 / metric).ToSingle(), (float)metric);
                            }
                        }
                    }
                }
                if (P.Active) AbstractModule<SchedulerProfile>.Instance.VehicleUpdate.Finish(-1f);
            }
        }

        /// <summary>
        /// Destroys only off clients, only when the tutorial allows vehicle destruction, and only
        /// when no block of the main construct itself is alive. Constructs already dead or
        /// scrapping are skipped, and the return value says whether destruction was triggered.
        /// </summary>
        private bool AssessDestroy()
        {
            if (!Net.IsClient && TutorialSettings.AvailabilityOf.This(Operation.VehicleDestroy))
            {
                if (this.AllBasicsRestricted.GetNumberAliveBlocks() == 0)
                {
                    if (this.State != enumConstructableState.dead && this.State != enumConstructableState.scrapping)
                    {
                        this.DestroyCompletely(DestroyReason.Wiped, true);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Fixed-step order: base, scheduler, mothership check, resource buying until done,
        /// munition retry, top-speed and altitude measurement, drive cut while tractored,
        /// force-addition cleanup, ECM decay, missile-warning culling, mesh and view-limit refresh,
        /// inert nav, proximity check and jump check.
        /// </summary>
        public override void FixedUpdate(ITimeStep dt)
        {
            if (this.Destroyed)
                return;

            if (P.Active) AbstractModule<SchedulerProfile>.Instance.VehicleFixedUpdate.Start();
            base.FixedUpdate(dt);
            this.Scheduler.FixedUpdate(dt, dt.GetSectorTimeStep(new TimeAdjuster(true)));
            this.Docking.ConsiderWhetherMothershipOrStandard();
            // Fraction of blocks alive including subconstructs; it is one of the inputs to
            // top-speed and altitude measurement.
            float fractionAliveBlocksIncludingSubConstructables = this.AllBasics.GetFractionAliveBlocksIncludingSubConstructables();
            if (this.PurchaseState != PurchaseState.Done)
            {
                this.PurchaseState = this.TryToBuyResources();
            }
            this.HandleMunitionLoadLogic();
            this.TopSpeedAndAltitude.MeasureVelocityAndAltitude(this.DockingRestricted.AmIBeingTractored(), this.State == enumConstructableState.normal, (this.Collisions != null) && this.Collisions.RecentlyHit, this.SpawnTime.Since, this.LastDamageTime.Since, fractionAliveBlocksIncludingSubConstructables, this.GetConstructableType(), PlanetList.MainFrame.FramePositionToUniversalPosition(this.PartPhysics.TotalMassInterface.GCOM), this.PowerUsageCreationAndFuel.Users);
            if (this.DockingRestricted.AmIBeingTractored())
            {
                this.Controls.SetDrivesToZero();
            }
            this.ForceAddition.CleanOut();
            // frameCount is the clock for ECM: AddECMInterference and ClearOldECMInterference both
            // compare against it.
            this.frameCount++;
            this.ClearOldECMInterference();
            this.MWM.RunCulling();
            // UpdateMeshesOncePerFrame reports whether chunks need redrawing. Changed view limits
            // are passed on as three per-axis ranges.
            if (this.ChunkControls.UpdateMeshesOncePerFrame())
            {
                this.ChunksNeedRedrawn();
            }
            if (this.ChunkControls.AreLimitsChanged())
            {
                this.VisibilityLimitsChanged(this.ChunkControls.XViewLimits, this.ChunkControls.YViewLimits, this.ChunkControls.ZViewLimits);
            }
            this.UpdateInertNavMesh();
            this.CheckCloseConstructs();
            this.JumpCheck.LookForJump(PlanetList.MainFrame.FramePositionToUniversalPosition(this.SafePosition), this.GetName());
            if (P.Active) AbstractModule<SchedulerProfile>.Instance.VehicleFixedUpdate.Finish(-1f);
        }

        public bool ConstructsClose { get; protected set; }

        /// <summary>
        /// Scans every construct in play on each call. ConstructsClose is reset first and ends true
        /// if any other construct's AABB intersects ours within the 5-unit margin.
        /// </summary>
        protected void CheckCloseConstructs()
        {
            this.ConstructsClose = false;
            foreach (MainConstruct mainConstruct in StaticConstructablesManager.constructables)
            {
                if (!(this == mainConstruct) && this.AABB.Intersection(mainConstruct.AABB, 5f))
                {
                    this.ConstructsClose = true;
                }
            }
        }

        /// <summary>
        /// WipeState stops waiting without loading anything. MaintainState and the default case
        /// both attempt a load and keep waiting if it returns false. This runs from
        /// InitialiseStage2 and from every FixedUpdate until the flag clears.
        /// </summary>
        public void HandleMunitionLoadLogic()
        {
            if (this.MunitionsWaitingToBeLoaded)
            {
                if (SpawnInstructions.HasAFlagNoGarbage(Assets.Scripts.SpawnInstructions.MaintainState))
                {
                    this.MunitionsWaitingToBeLoaded = !this.TryToLoadMunitions();
                }
                else if (SpawnInstructions.HasAFlagNoGarbage(Assets.Scripts.SpawnInstructions.WipeState))
                {
                    this.MunitionsWaitingToBeLoaded = false;
                }
                else
                {
                    this.MunitionsWaitingToBeLoaded = !this.TryToLoadMunitions();
                }
            }
        }

        /// <summary>
        /// Skipped after destruction; base work runs before the scheduler's pre-step.
        /// </summary>
        public override void BeforeFixedUpdate(ITimeStep dt)
        {
            if (this.Destroyed)
                return;
            base.BeforeFixedUpdate(dt);
            this.Scheduler.BeforeFixedUpdate(dt);
        }

        /// <summary>
        /// Writes base data first, then module data; Load reads module byte data back after the
        /// base in the same order.
        /// </summary>
        public override void Save(MiscDataSerialisation info, ref uint cursor)
        {
            base.Save(info, ref cursor);
            this.MainModuleDictionary.Save(info);
            this.MainModuleDictionary.SaveByteData(ref cursor);
        }

        public override void Load(byte[] info, Version version)
        {
            base.Load(info, version);
            this.MainModuleDictionary.LoadByteData(info, version);
        }

        public void SetDead()
        {
            this.State = enumConstructableState.dead;
        }

        /// <summary>
        /// Passing null leaves LastDamageTime alone. A non-null damager restamps it unless
        /// logDamageTime is false, and LastDamageTime feeds top-speed and altitude measurement.
        /// </summary>
        public void SetDamager(IDamageLogger newDamager, bool logDamageTime = true)
        {
            this.damager = newDamager;
            if (this.damager != null && logDamageTime)
            {
                this.LastDamageTime.Now();
            }
        }

        public override IDamageLogger GetDamager()
        {
            return this.damager;
        }

        /// <summary>
        /// On a server the destroy is mirrored to other peers first when requested. A new Action
        /// over TransformShifted equals the one registered in InitialiseStage2, because delegates
        /// compare by target and method. After the base teardown, the construct leaves the manager
        /// and the target list, both nav agents are cleaned up, and both sequences from CONSTRUCT
        /// are destroyed.
        /// </summary>
        public override void DestroyCompletely(DestroyReason reason, bool clientsToDestroyAlso = true)
        {
            // Off the main thread this only logs, and the teardown still goes ahead.
            if (!Aux.IsMainThread)
            {
                AdvLogger.LogError("DestroyCompletely has been called from a background thread- not ideal, investigate", LogOptions.None);
            }
            if (Net.IsServer && clientsToDestroyAlso)
            {
                this.NetworkView.RPC("Client_DestroyCompletely", RPCMode.Others, Array.Empty<object>());
            }
            if (this.GameObject != null)
            {
                this.GameObject.GlobalPosition?.UnregisterForOnShiftedEvent(new Action(this.TransformShifted));
            }
            base.DestroyCompletely(reason, clientsToDestroyAlso);
            StaticConstructablesManager.ConstructableDestroyed(this);
            this.NavAgent.CleanUp();
            this.InertNavAgent.CleanUp();
            Objects.Instance.UniversalTargets.Remove(this);
            SequentialTaskStore.DestroySequence(this.AiPropulsionPhysicsSequence);
            SequentialTaskStore.DestroySequence(this.SkinCalculationSequence);
        }

        /// <summary>
        /// Cleans the modules, the dots, the gunner logger if it was created, the orders if they
        /// exist, and undo/redo. It drops the force reference last, after which GetForce returns
        /// null and GetForceID falls back to _forceId.
        /// </summary>
        protected override void CleanUpOnDestroy()
        {
            base.CleanUpOnDestroy();
            this.MainModuleDictionary.CleanUpOnDestroy();
            this.FriendlyDots = this.FriendlyDots?.CleanUp();
            this.EnemyDots = this.EnemyDots?.CleanUp();
            this._gunnerReward?.CleanUp();
            this.Orders?.CleanUp();
            this.undoRedo.CleanUp();
            this._force = null;
        }

        /// <summary>
        /// After base handling, block changes go to every module as Repaired or Placed here and as
        /// Deleted or Damaged in the removal case below.
        /// </summary>
        public override void ChangeWhenBlockAddedOrRepaired(Block B, bool repaired)
        {
            base.ChangeWhenBlockAddedOrRepaired(B, repaired);
            this.MainModuleDictionary.BlockAdded(B, repaired ? Added.Repaired : Added.Placed);
        }

        public override void ChangeWhenBlockDamagedOrRemoved(Block B, bool removed)
        {
            base.ChangeWhenBlockDamagedOrRemoved(B, removed);
            this.MainModuleDictionary.BlockRemoved(B, removed ? Removed.Deleted : Removed.Damaged);
        }

        public void SetForce(Force f)
        {
            this._force = f;
        }

        public Force GetForce()
        {
            return this._force;
        }

        /// <summary>
        /// Returns the force's id while a force is set, otherwise the stored _forceId, which starts
        /// as NoLinkage.
        /// </summary>
        public ObjectId GetForceID()
        {
            return this._force == null ? this._forceId : this._force.Id;
        }

        public Fleet GetFleet()
        {
            return this._force != null ? this._force.Fleet : null;
        }

        /// <summary>
        /// The map board section is derived from the game object's universal position.
        /// </summary>
        public MapBoardSection GetBoardSection()
        {
            return StaticWorld.GetBoardSection(this.GetBoardSectionCoords());
        }

        public BoardCoord GetBoardSectionCoords()
        {
            return StaticCoordTransforms.UniversalPositionToMapBoardSectionCoord(this.GameObject.GlobalPosition.GetCoord().UniversalPosition);
        }

        /// <summary>
        /// Warp arrival point 20 units above the construct's position.
        /// </summary>
        public Vector3 GetWarpPosition()
        {
            return this.SafePosition + Vector3.up * 20f;
        }

        /// <summary>
        /// Tells the paths module which spawned local position changed; skipped when no paths
        /// module is registered.
        /// </summary>
        public void ChangeWhenSubConstructableAddedOrRepaired(SubConstruct SC)
        {
            if (this.Paths != null)
                this.Paths.BlockChanged(SC.SpawnedLocalPosition);
        }

        /// <summary>
        /// Falls back to the force name when the stored name is null or empty. The field starts as
        /// "vehicle", so the fallback applies only after it has been set empty or null.
        /// </summary>
        public string GetBlueprintName()
        {
            if (string.IsNullOrEmpty(this.blueprintName))
            {
                return this.GetForce().Name;
            }
            return this.blueprintName;
        }

        public void SetBlueprintName(string newName)
        {
            this.blueprintName = newName;
        }

        public int GetBlueprintVersion()
        {
            return this.blueprintVersion;
        }

        public void SetBlueprintVersion(int version)
        {
            this.blueprintVersion = version;
        }

        /// <summary>
        /// Each fire-power total sums GetFirePower over one weapon store, or two for simple
        /// cannons, and is 0 when the stores are empty.
        /// </summary>
        public float GetMissileFirePower()
        {
            float firePower = 0f;
            foreach (MissileControl missileController in this.BlockTypeStorage.MissileControlStore.Blocks)
            {
                firePower += missileController.GetFirePower();
            }
            return firePower;
        }

        public float GetApsFirePower()
        {
            float firePower = 0f;
            foreach (AdvCannonFiringPiece advCannonFiringPiece in this.BlockTypeStorage.ApsFiringPieceStore.Blocks)
            {
                firePower += advCannonFiringPiece.GetFirePower();
            }
            return firePower;
        }

        public float GetCramFirePower()
        {
            float firePower = 0f;
            foreach (CannonFiringPiece cannonFiringPiece in this.BlockTypeStorage.CRAMFiringPieceStore.Blocks)
            {
                firePower += cannonFiringPiece.GetFirePower();
            }
            return firePower;
        }

        public float GetLaserFirePower()
        {
            float firePower = 0f;
            foreach (LaserMultipurpose laserCavity in this.BlockTypeStorage.LaserMultipurposeStore.Blocks)
            {
                firePower += laserCavity.GetFirePower();
            }
            return firePower;
        }

        public float GetPacFirePower()
        {
            float firePower = 0f;
            foreach (ParticleCannon particleCannon in this.BlockTypeStorage.ParticleCannonStore.Blocks)
            {
                firePower += particleCannon.GetFirePower();
            }
            return firePower;
        }

        public float GetSimpleLaserFirePower()
        {
            float firePower = 0f;
            foreach (Laser laser in this.BlockTypeStorage.SimpleLaserStore.Blocks)
            {
                firePower += laser.GetFirePower();
            }
            return firePower;
        }

        /// <summary>
        /// The simple-cannon total covers both plain simple cannons and those firing custom shells.
        /// </summary>
        public float GetSimpleCannonFirePower()
        {
            float firePower = 0f;
            foreach (WorldWarCannon worldWarCannon in this.BlockTypeStorage.SimpleCannonStore.Blocks)
            {
                firePower += worldWarCannon.GetFirePower();
            }
            foreach (WorldWarCannonCustomShells worldWarCannonCustomShells in this.BlockTypeStorage.SimpleWeaponsWithApsShellsStore.Blocks)
            {
                firePower += worldWarCannonCustomShells.GetFirePower();
            }
            return firePower;
        }

        public float GetMeleeFirePower()
        {
            float firePower = 0f;
            foreach (Block meleeWeapon in this.BlockTypeStorage.MeleeWeaponsStore.Blocks)
            {
                firePower += meleeWeapon.GetFirePower();
            }
            return firePower;
        }

        /// <summary>
        /// Destroys every in-play drone force's construct with the same reason and tells clients
        /// too; drones not in play are skipped.
        /// </summary>
        public void DestroyAllSubVehiclesCompletely(DestroyReason reason)
        {
            foreach (Force drone in this.GetForce().MothershipAndDrone.AllDrones())
            {
                if (drone.IsInPlay)
                {
                    drone.C.DestroyCompletely(reason, true);
                }
            }
        }

        /// <summary>
        /// Repairing any block revives a dead construct to normal; other states are unchanged.
        /// </summary>
        public override void BlockRepairedSoPerformAllActions(Block B)
        {
            base.BlockRepairedSoPerformAllActions(B);
            if (this.State == enumConstructableState.dead)
            {
                this.State = enumConstructableState.normal;
            }
        }

        /// <summary>
        /// In Creative the force's material is topped up to headroom and energy is bought from no
        /// store collection. Otherwise it draws from the sorted nearby stores. Buying finishes
        /// after 5 seconds when no blocks are dead, after 300 seconds when some are, or earlier
        /// once no purchase requests remain. Example: 40 seconds after spawn with one dead block
        /// and requests outstanding returns Working.
        /// </summary>
        public PurchaseState TryToBuyResources()
        {
            IResourceStore resourceStore = this.GetForce().ResourceStore;
            ResourceStoreCollection resourceStoresToLoadFrom;
            if (SpawnInstructions.HasAFlagNoGarbage(Assets.Scripts.SpawnInstructions.Creative))
            {
                resourceStore.iMaterial.Give(resourceStore.iMaterial.HeadRoom);
                resourceStoresToLoadFrom = null;
            }
            else
            {
                resourceStoresToLoadFrom = this.GetResourceStoresToLoadFrom();
            }
            LoadEnergy(resourceStore, resourceStoresToLoadFrom);
            int numberDeadBlocksIncludingSubConstructables = this.AllBasics.GetNumberDeadBlocksIncludingSubConstructables();
            if (numberDeadBlocksIncludingSubConstructables > 0 && this.SpawnTime.Since > 300f)
            {
                return PurchaseState.Done;
            }
            if (numberDeadBlocksIncludingSubConstructables == 0 && this.SpawnTime.Since > 5f)
            {
                return PurchaseState.Done;
            }
            if (this.PurchaseRequests.AnyRemaining)
            {
                return PurchaseState.Working;
            }
            return PurchaseState.Done;
        }

        /// <summary>
        /// Free when MaintainState or Creative is set. Every other case, PrepareForAction included,
        /// pays with material.
        /// </summary>
        public ReloadType GetReloadType()
        {
            ReloadType result = ReloadType.UseMaterial;
            if (SpawnInstructions.HasAFlagNoGarbage(Assets.Scripts.SpawnInstructions.MaintainState) ||
                SpawnInstructions.HasAFlagNoGarbage(Assets.Scripts.SpawnInstructions.Creative))
            {
                result = ReloadType.Free;
            }
            else if (SpawnInstructions.HasAFlagNoGarbage(Assets.Scripts.SpawnInstructions.PrepareForAction))
            {
                result = ReloadType.UseMaterial;
            }
            return result;
        }

        /// <summary>
        /// Returns false until all four node sets have reconnected at least once. It then asks each
        /// weapon family to load in turn, and after the first weapon that reports failure the later
        /// ones are not asked. Past the node-set check it always clears MunitionsWaitingToBeLoaded
        /// and returns true.
        /// </summary>
        public bool TryToLoadMunitions()
        {
            if (!this.AreLoadingFeelersDone())
            {
                return false;
            }
            ResourceStoreCollection resourceStoresToLoadFrom = this.GetResourceStoresToLoadFrom();
            ReloadType reloadType = this.GetReloadType();
            bool allLoaded = true;
            foreach (AdvCannonFiringPiece advCannonFiringPiece in this.BlockTypeStorage.ApsFiringPieceStore.Blocks)
            {
                if (allLoaded && !advCannonFiringPiece.LoadAllSavedShells(reloadType, resourceStoresToLoadFrom))
                {
                    allLoaded = false;
                }
            }
            foreach (CannonFiringPiece cannonFiringPiece in this.BlockTypeStorage.CRAMFiringPieceStore.Blocks)
            {
                if (allLoaded && !cannonFiringPiece.PackPayloads(reloadType, resourceStoresToLoadFrom))
                {
                    allLoaded = false;
                }
            }
            foreach (LaserMultipurpose laserCavity in this.BlockTypeStorage.LaserMultipurposeStore.Blocks)
            {
                if (allLoaded && !laserCavity.ChargeCavities(reloadType, resourceStoresToLoadFrom))
                {
                    allLoaded = false;
                }
            }
            foreach (MissileControl missileController in this.BlockTypeStorage.MissileControlStore.Blocks)
            {
                if (allLoaded && !missileController.LoadInitialMissiles(reloadType, resourceStoresToLoadFrom))
                {
                    allLoaded = false;
                }
            }
            foreach (WorldWarCannon worldWarCannon in this.BlockTypeStorage.SimpleCannonStore.Blocks)
            {
                if (allLoaded && !worldWarCannon.LoadInitialShells(reloadType, resourceStoresToLoadFrom))
                {
                    allLoaded = false;
                }
            }
            foreach (WorldWarCannonCustomShells worldWarCannonCustomShells in this.BlockTypeStorage.SimpleWeaponsWithApsShellsStore.Blocks)
            {
                if (allLoaded && !worldWarCannonCustomShells.LoadInitialShells(reloadType, resourceStoresToLoadFrom))
                {
                    allLoaded = false;
                }
            }
            this.MunitionsWaitingToBeLoaded = false;
            return true;
        }

        protected bool AreLoadingFeelersDone()
        {
            return this.NodeSets.AdvCannonNodeSet.ReconnectionCompletedAtLeastOnce && this.NodeSets.AdvAmmoNodes.ReconnectionCompletedAtLeastOnce && this.NodeSets.LaserNodes.ReconnectionCompletedAtLeastOnce && this.NodeSets.MissileNodes.ReconnectionCompletedAtLeastOnce;
        }
        /// <summary>
        /// Converts the wanted resource into material, takes that from the stores and credits what
        /// was obtained. Example with a divisor of 10: headroom 100 and 50 still to buy ask 5
        /// material; if the stores give 3, then 30 is bought and given, and false is returned
        /// because 3 differs from 5. With no store collection the whole ask counts as taken and
        /// true is returned.
        /// </summary>
        private static bool PurchaseLogic(PurchaseType request, IResourcePacket packet, ResourceStoreCollection resourceStoresToLoadFrom, float divideByToGetMaterialCost)
        {
            float materialAsked = Math.Min(packet.HeadRoom, request.StillToBuy) / divideByToGetMaterialCost;
            float materialTaken = ((resourceStoresToLoadFrom != null) ? resourceStoresToLoadFrom.TakeMaterialsWithTotalCheck(materialAsked, false) : materialAsked);
            float resourceBought = materialTaken * divideByToGetMaterialCost;
            request.Bought += resourceBought;
            packet.Give(resourceBought);
            return Mathf.Abs(materialAsked - materialTaken) < 0.001f;
        }

        /// <summary>
        /// Buys energy through PurchaseLogic with FuelConstants.EnergyPerMaterial as the divisor;
        /// returns true when the stores covered the full ask.
        /// </summary>
        protected bool LoadEnergy(IResourceStore rz, ResourceStoreCollection resourceStores)
        {
            return PurchaseLogic(this.PurchaseRequests.Energy, rz.iEnergy, resourceStores, FuelConstants.EnergyPerMaterial);
        }

        /// <summary>
        /// Priority keys: the team store gets 0, this force's own store 1, and each other same-team
        /// force within BuildMaterialShareRadius its distance plus 2, so those keys never tie with
        /// the first two. Example: an allied force 300 units away gets key 302. The sorted result
        /// becomes the ResourceStoreCollection.
        /// </summary>
        public ResourceStoreCollection GetResourceStoresToLoadFrom()
        {
            Sorter<IResourceStore, double> sorter = new Sorter<IResourceStore, double>(16);
            Vector3d universalPosition = this.GlobalPosition.GetCoord().UniversalPosition;
            sorter.Add(ResourceManager.GetResourceStore(this.GetTeam()), 0.0);

            for (int i = 0; i < ForceManager.Instance.forces.Count; i++)
            {
                Force force = ForceManager.Instance.forces[i];
                if (force.FactionId.Id == this.GetTeam().Id)
                {
                    if (force.Id == this.GetForceID())
                    {
                        sorter.Add(force.ResourceStore, 1.0);
                    }
                    else
                    {
                        double distance = (force.GetUniversalPositionOfForce(false) - universalPosition).magnitude;
                        if (distance < GameConstants.BuildMaterialShareRadius)
                        {
                            sorter.Add(force.ResourceStore, distance + 2.0);
                        }
                    }
                }
            }

            return new ResourceStoreCollection(sorter.Sort());
        }

        /// <summary>
        /// True when tractored, when force additions hold external forces, when recently hit
        /// (checked only off clients), or when frozen.
        /// </summary>
        public bool AreAnyExternalForcesActingOnUs()
        {
            if (this.DockingRestricted.AmIBeingTractored())
            {
                return true;
            }
            if (this.ForceAddition.HasExternalForces)
            {
                return true;
            }
            if (!Net.IsClient && this.CollisionsRestricted.RecentlyHit)
            {
                return true;
            }
            if (this.State == enumConstructableState.frozen)
            {
                return true;
            }
            return false;
        }

        public readonly object SaveLock = new object();

        private readonly object LOCK = new object();

        /// <summary>
        /// Per-step force additions. FixedUpdate clears them on each step, and
        /// AreAnyExternalForcesActingOnUs reads HasExternalForces from them.
        /// </summary>
        public IMainConstructForceAdditions ForceAddition = new MainConstructForceAdditions();

        private Force _force = null;

        private ObjectId _forceId = ObjectId.NoLinkage;

        /// <summary>
        /// Level-of-detail trackers for the primary and second cameras; each reads its camera data
        /// through the delegate given here.
        /// </summary>
        public CamDistance CameraDistance { get; } = new CamDistance(() => Get.CamData);

        public CamDistance SecondCameraDistance { get; } = new CamDistance(() => Get.SecondCamData);

        public GameTime SpawnTime { get; } = new GameTime();

        public SoundEventRegulator WarningEventRegulator { get; } 
            = new SoundEventRegulator(4);

        public SoundEventRegulator MissileLaunchEventRegulator { get; } 
            = new SoundEventRegulator(4);

        public SoundEventRegulator MissileReloadEventRegulator { get; } 
            = new SoundEventRegulator(4);

        /// <summary>
        /// Shared key object for both nav agents.
        /// </summary>
        private object _navObject = new object();

        /// <summary>
        /// Identity objects for the two sequences registered in CONSTRUCT and destroyed in
        /// DestroyCompletely.
        /// </summary>
        public object AiPropulsionPhysicsSequence = new object();

        public object SkinCalculationSequence = new object();

        private NavAgent _navAgent = null;

        private NavAgent _inertNavAgent = null;

        /// <summary>
        /// Dirty flag set by DesignChanged and cleared by NotifySaved when it bumps
        /// blueprintVersion.
        /// </summary>
        public bool designChanged = false;

        public int blueprintVersion = 0;

        public string blueprintName = "vehicle";

        private ConstructDamageLogger _gunnerReward = null;

        public StateCheckReturn Warning { get; } = new StateCheckReturn();

        private GameTime designChangeTime = new GameTime();

        /// <summary>
        /// Incremented by every DesignChanged call; no shown code resets it.
        /// </summary>
        public ulong DesignChangeCounter = 0UL;

        /// <summary>
        /// Gate for UpdateInertNavMesh, built with an interval of 1f in game time.
        /// </summary>
        private ITicker _navMeshTicker = new Ticker_GameTime(1f);

        private readonly List<SubConstruct> m_AllSubConstructsPerIndex = new List<SubConstruct>();

        /// <summary>
        /// Counters behind GetNewSubConstructIndex and GetNewBlockIndex; public fields, advanced
        /// through Interlocked by those getters.
        /// </summary>
        public int PersistentSubConstructIndexToHandOut = 0;

        public int PersistentBlockIndex = 0;

        private int frameCount = 0;

        public JumpLogger JumpCheck = new JumpLogger();

        public readonly GameTime LastDamageTime = new GameTime();

        public GameTimeUntil TimeSinceFirePowerCalc = new GameTimeUntil();

        /// <summary>
        /// Scratch list reused by GetRandomChildPositionGetter and cleared before each use, so no
        /// new list is allocated per call.
        /// </summary>
        private List<SubConstruct> _allSubConstructsTemp = new List<SubConstruct>();

        /// <summary>
        /// ECM bookkeeping: InterferenceStrength accumulates the current frame's input,
        /// ECMLastUpdateFrame is the frame of the last AddECMInterference call, and
        /// NextECMSeedChange is when the jam roll may next change. Starting it at negative infinity
        /// makes the first publish roll straight away.
        /// </summary>
        protected float InterferenceStrength = 0f;

        protected int ECMLastUpdateFrame = 0;

        protected float NextECMSeedChange = float.NegativeInfinity;

        public readonly GameTime LastWarpTime = new GameTime();

        public ObjectId ForceIdWeWereSavedWith { get; set; } = ObjectId.NoLinkage;

        public MissileWarningManager MWM { get; } = new MissileWarningManager();

        public ResourcePurchaseRequests PurchaseRequests { get; } = new ResourcePurchaseRequests();

        /// <summary>
        /// Chooses the client or host undo/redo implementation from the network role at
        /// construction time.
        /// </summary>
        public MainConstruct()
        {
            if (Net.IsClient)
                this.undoRedo = new UndoRedoModuleClient(this);
            else
                this.undoRedo = new UndoRedoModuleHost(this);

        }

        public readonly IUndoRedoModule undoRedo;

        public override IMainConstructBlock iMain
        {
            get
            {
                return this;
            }
        }

        public override MainConstruct Main
        {
            get
            {
                return this;
            }
        }

        public virtual void MoveFortress(Vector3 shift)
        {
        }

        public virtual void SpinFortress(float direction)
        {
        }

        int I_Targetable.GetNumberAliveBlocks()
        {
            return this.AllBasicsRestricted.GetNumberAliveBlocks();
        }

        /// <summary>
        /// Picks a random alive block across the whole hierarchy and returns a position getter for
        /// it. Destroyed constructs, and those with no alive blocks, get an invalid getter.
        /// </summary>
        public IPositionReturn GetRandomChildPositionGetter()
        {
            if (!this.Destroyed)
            {
                int numberAliveBlocksIncludingSubConstructables = this.AllBasicsRestricted.GetNumberAliveBlocksIncludingSubConstructables();
                if (numberAliveBlocksIncludingSubConstructables > 0)
                {
                    // blockIndex lies in [0, total alive). An index below the main construct's own
                    // alive count keeps the main construct.
                    int blockIndex = Aux.Rnd.Next(numberAliveBlocksIncludingSubConstructables);
                    int aliveCountSoFar = this.AllBasicsRestricted.GetNumberAliveBlocks();
                    AllConstruct allConstruct = this;
                    // Otherwise it walks the list from GetSubConstructsBelowUsAndIncludingUs,
                    // adding each construct's alive count to the running total, and stops at the
                    // first construct whose total passes blockIndex.
                    if (blockIndex >= aliveCountSoFar)
                    {
                        this._allSubConstructsTemp.Clear();
                        this.AllBasicsRestricted.GetSubConstructsBelowUsAndIncludingUs(this._allSubConstructsTemp);
                        for (int i = 0; i < this._allSubConstructsTemp.Count; i++)
                        {
                            allConstruct = this._allSubConstructsTemp[i];
                            aliveCountSoFar += allConstruct.AllBasicsRestricted.GetNumberAliveBlocks();
                            if (blockIndex < aliveCountSoFar)
                            {
                                break;
                            }
                        }
                    }
                    // The index only chooses the construct. The block itself is a random alive
                    // block from that construct's store, returned as a centre-only position, and a
                    // missing or deleted block gives an invalid getter.
                    Block randomBlock = allConstruct.AllBasicsRestricted.AliveAndDead.GetRandomBlock((Block t) => t.IsAlive);
                    if (randomBlock != null && randomBlock.IsNotDeleted)
                    {
                        return new PositionReturnBlock(randomBlock, PositionReturnBlockValidRequirement.CentreOnly);
                    }
                    return new PositionReturnInvalid();
                }
                else
                {
                    return new PositionReturnInvalid();
                }
            }
            else
            {
                return new PositionReturnInvalid();
            }
        }

        bool I_Targetable.InBoundsGlobal(Vector3 p)
        {
            return this.AllBasicsRestricted.InBoundsGlobal(p);
        }

        public int UniqueId { get; set; }

        public void ShieldsChanged()
        {
        }

        /// <summary>
        /// Each active retroreflective part whose field of regard contains the test point, and
        /// whose detector is above water, adds exp(-attenuation × range / 1000). Example:
        /// attenuation 0.5 at 2000 units adds about 0.37 per part. The test point lies range units
        /// back along pointingVector from the centre of mass.
        /// </summary>
        public Pdet AssessRetroReflection(Vector3 pointingVector, float range, float factor)
        {
            float reflection = 0f;
            float atmosphericAttenuation = WorldSpecification.i.Physics.GetAtmosphericAttenuation();
            float reflectionPerReflector = 1f * Mathf.Exp(-atmosphericAttenuation * (range / 1000f));
            Vector3 testPoint = this.PartPhysics.TotalMassInterface.GCOM - pointingVector * range;
            foreach (IRetroReflectable retroReflectable in this.iBlockTypeStorage.RetrorelectableParts.Objects)
            {
                bool reflects;
                if (retroReflectable.IsActive && retroReflectable.GetFieldOfRegardInfo().IsInFieldOfView(testPoint))
                {
                    reflects = retroReflectable.IsDetectorAbovewater();
                }
                else
                {
                    reflects = false;
                }
                if (reflects)
                {
                    reflection += reflectionPerReflector;
                }
            }
            return new Pdet(reflection);
        }

        public Pdet AssessVisibleBand(Vector3 pointingVector, float range, float factor)
        {
            float visibleRange = this.AssessVisibleBandRange(pointingVector, true);
            return new Pdet(visibleRange, range, factor);
        }

        /// <summary>
        /// The visible cross-section comes from the main construct plus each subconstruct scaled by
        /// SubconstructDetectionFactor. It is converted to range with
        /// VisualDetectionRangePerCrossSectionUnit, optionally extended by smoke, and finally
        /// scaled by the sky values.
        /// </summary>
        public float AssessVisibleBandRange(Vector3 pointingVector, bool considerSmoke)
        {
            float crossSection = this.AssessVisibleBandRangeForThisConstruct(pointingVector);
            foreach (SubConstruct subConstruct in this.AllBasicsRestricted.AllSubconstructsBelowUs)
            {
                crossSection += subConstruct.AssessVisibleBandRangeForThisConstruct(pointingVector) * GameConstants.SubconstructDetectionFactor;
            }
            float visibleRange = crossSection * GameConstants.VisualDetectionRangePerCrossSectionUnit;
            if (considerSmoke)
            {
                float smokeAmount = 0f;
                foreach (SmokeDispenser smokeDispenser in this.iBlockTypeStorage.SmokeDispenserStore.Blocks)
                {
                    // Each dispenser's amount is weighted by clamp01((y + 20) / 20) to the fourth
                    // power: 1 at y 0 or above, 0.0625 at y -10, and 0 at y -20 or below.
                    smokeAmount += smokeDispenser.Amount * Mathf.Pow(Clamping.Clamp01((smokeDispenser.GameWorldPosition.y + 20f) / 20f), 4f);
                }
                visibleRange += DetectionParametersAndMaths.SmokeDetectionRange(smokeAmount);
            }
            // Multiplied by sun intensity and divided by the fog density, but never by less than
            // 0.2. Example: fog 0.1 is treated as 0.2, which multiplies the range by 5.
            return visibleRange * FtdEnvironmentManager.Instance.Sky.SunIntensity.GetNow() / Mathf.Max(0.2f, FtdEnvironmentManager.Instance.Sky.FogDensity.GetNow());
        }

        public Pdet AssessIrBand(Vector3 pointingVector, float range, float factor)
        {
            float irRange = this.AssessIrBandRange(pointingVector);
            return new Pdet(irRange, range, factor);
        }

        /// <summary>
        /// Returns 0 when the visible-band range without smoke is zero or less. Otherwise it
        /// converts the pointing vector into local space and reads the heat profile seen from that
        /// direction.
        /// </summary>
        public float AssessIrBandRange(Vector3 pointingVector)
        {
            if (this.AssessVisibleBandRange(pointingVector, false) <= 0f)
            {
                return 0f;
            }
            Vector3 direction = this.SafeGlobalDirectionToLocalDirection(pointingVector);
            return this.HotObjectsRestricted.HeatProfile.HeatSeenFromThisLocalDirection(direction);
        }

        public Pdet AssessActiveRadar(Vector3 pointingVector, float range, float factor)
        {
            float activeRadarRange = this.AssessActiveRadarRange(pointingVector);
            return new Pdet(activeRadarRange, range, factor);
        }

        public Pdet AssessWirelessSnooping(Vector3 pointingVector, float range, float factor)
        {
            float snoopingRange = this.AssessWirelessSnoopingRange(pointingVector);
            return new Pdet(snoopingRange, range, factor);
        }

        /// <summary>
        /// Sums the AI nodes' wireless distances times the snoop factor, each sensor scrambler's
        /// sqrt(power) × sqrt(1000), the buoy holders' wireless signatures, and the passive
        /// wireless signature times its constant. Example: a scrambler at power 10 adds sqrt(10000)
        /// = 100.
        /// </summary>
        public float AssessWirelessSnoopingRange(Vector3 pointingVector)
        {
            float signature = 0f;
            AiNodeSet aiNodeSet = ((IConstructHeadlessSetRestricted)this.NodeSetsRestricted).DictionaryOfAllSets.Get<AiNodeSet>();
            signature += aiNodeSet.Nodes.Sum((AiNode t) => t.WirelessDistance * GameConstants.WirelessTransmitRangeToSnoopRange);
            foreach (AISensorScrambler aisensorScrambler in this.iBlockTypeStorage.SensorScramblers.Blocks)
            {
                signature += Mathf.Sqrt(aisensorScrambler.CurrentPower) * Mathf.Sqrt(1000f);
            }
            foreach (SonarBuoyHolder sonarBuoyHolder in this.iBlockTypeStorage.SonarBuoyHolders.Blocks)
            {
                signature += sonarBuoyHolder.WirelessSignature();
            }
            foreach (RadarBuoyHolder radarBuoyHolder in this.iBlockTypeStorage.RadarBuoyHolders.Blocks)
            {
                signature += radarBuoyHolder.WirelessSignature();
            }
            signature += this.PassiveSignatureRestricted.GetWirelessSignature() * DetectionConstants.WirelessSignaturePerSharingDistance;
            return signature;
        }

        /// <summary>
        /// Sums the radar vectors of the main construct and its scaled subconstructs, but only x is
        /// used as range. Decoy and chaff increases are added before the altitude factor is
        /// applied, and the result is clamped at zero.
        /// </summary>
        public float AssessActiveRadarRange(Vector3 pointingVector)
        {
            Vector2 radarVector = this.AssessActiveRadarRangeForThisConstruct(pointingVector);
            foreach (SubConstruct subConstruct in this.AllBasicsRestricted.AllSubconstructsBelowUs)
            {
                radarVector += subConstruct.AssessActiveRadarRangeForThisConstruct(pointingVector) * GameConstants.SubconstructDetectionFactor;
            }
            float radarRange = radarVector.x;
            foreach (RadarDecoy radarDecoy in this.iBlockTypeStorage.RadarDecoyStore.Blocks)
            {
                radarRange += radarDecoy.DetectionRangeIncrease;
            }
            radarRange += this.ChaffRestricted.GetChaffRangeIncrease();
            radarRange *= this.RadarDetectionRangeAltitudeFactor();
            return Mathf.Max(0f, radarRange);
        }

        public Pdet AssessPassiveRadar(Vector3 pointingVector, float range, float factor)
        {
            float passiveRadarRange = this.AssessPassiveRadarRange(pointingVector);
            return new Pdet(passiveRadarRange, range, factor);
        }

        /// <summary>
        /// Decoys add their increase, and each active radar whose field of regard includes the
        /// point 1000 units back along pointingVector adds 750.
        /// </summary>
        public float AssessPassiveRadarRange(Vector3 pointingVector)
        {
            float passiveRange = 0f;
            foreach (RadarDecoy radarDecoy in this.iBlockTypeStorage.RadarDecoyStore.Blocks)
            {
                passiveRange += radarDecoy.DetectionRangeIncrease;
            }
            Vector3 testPoint = this.PartPhysics.TotalMassInterface.GCOM - pointingVector * 1000f;
            foreach (IRetroReflectable retroReflectable in this.iBlockTypeStorage.Radars.Objects)
            {
                if (retroReflectable.IsActive && retroReflectable.GetFieldOfRegardInfo().IsInFieldOfView(testPoint))
                {
                    passiveRange += 750f;
                }
            }
            return passiveRange;
        }

        public Pdet AssessActiveSonar(Vector3 pointingVector, float range, float factor)
        {
            float activeSonarRange = this.AssessActiveSonarRange(pointingVector);
            return new Pdet(activeSonarRange, range, factor);
        }

        /// <summary>
        /// Subconstruct sonar is scaled by SubconstructDetectionFactor and only x is used. Decoys
        /// and warp drive controllers add to the result, with no clamp.
        /// </summary>
        public float AssessActiveSonarRange(Vector3 pointingVector)
        {
            Vector2 sonarVector = this.AssessActiveSonarRangeForThisConstruct(pointingVector);
            foreach (SubConstruct subConstruct in this.AllBasicsRestricted.AllSubconstructsBelowUs)
            {
                sonarVector += subConstruct.AssessActiveSonarRangeForThisConstruct(pointingVector) * GameConstants.SubconstructDetectionFactor;
            }
            float sonarRange = sonarVector.x;
            foreach (SonarDecoy sonarDecoy in this.iBlockTypeStorage.SonarDecoyStore.Blocks)
            {
                sonarRange += sonarDecoy.DetectionRangeIncrease;
            }
            foreach (WarpDriveController warpDriveController in this.iBlockTypeStorage.WarpControllerStore.Blocks)
            {
                sonarRange += warpDriveController.DetectionSignature;
            }
            return sonarRange;
        }

        public Pdet AssessPassiveSonar(Vector3 pointingVector, float range, float factor)
        {
            float passiveSonarRange = this.AssessPassiveSonarRange(pointingVector);
            return new Pdet(passiveSonarRange, range, factor);
        }

        /// <summary>
        /// Warp drives and decoys add their values, each active sonar covering the point 1000 units
        /// back adds 750, and the passive sonar signature is added scaled by
        /// SonarSignaturePerForce.
        /// </summary>
        public float AssessPassiveSonarRange(Vector3 pointingVector)
        {
            float passiveRange = 0f;
            foreach (WarpDriveController warpDriveController in this.iBlockTypeStorage.WarpControllerStore.Blocks)
            {
                passiveRange += warpDriveController.DetectionSignature;
            }
            foreach (SonarDecoy sonarDecoy in this.iBlockTypeStorage.SonarDecoyStore.Blocks)
            {
                passiveRange += sonarDecoy.DetectionRangeIncrease;
            }
            Vector3 testPoint = this.PartPhysics.TotalMassInterface.GCOM - pointingVector * 1000f;
            foreach (IRetroReflectable retroReflectable in this.iBlockTypeStorage.Sonars.Objects)
            {
                if (retroReflectable.IsActive && retroReflectable.GetFieldOfRegardInfo().IsInFieldOfView(testPoint))
                {
                    passiveRange += 750f;
                }
            }
            passiveRange += this.PassiveSignatureRestricted.GetSonarSignature() * DetectionConstants.SonarSignaturePerForce;
            return passiveRange;
        }

        /// <summary>
        /// Uses altitude above terrain, floored at 0. At 50 or below the factor is 0.75 + altitude
        /// / 200, so 0 gives 0.75 and 50 gives 1.0. Above 50 it is 1 + (altitude - 50) / 1000,
        /// capped at 1.35, so 150 gives 1.1 and 400 or more gives 1.35.
        /// </summary>
        protected float RadarDetectionRangeAltitudeFactor()
        {
            float altitude = Mathf.Max(0f, this.AltitudeOfComAboveTerrain);
            if (altitude <= 50f)
            {
                return 0.75f + Mathf.Max(altitude, 0f) / 200f;
            }
            return Mathf.Min(1.35f, 1f + (altitude - 50f) / 1000f);
        }

        public float ECMStrength { get; protected set; }

        public float ECMJamChance { get; protected set; }

        public bool ECMJammed { get; protected set; }

        /// <summary>
        /// The first call in a new frame publishes the previous frame's total as ECMStrength,
        /// recomputes the jam chance and resets the total. The jammed state is re-rolled only once
        /// the random interval of 1 to MaxECMSeedChangeInterval seconds has passed. Example: calls
        /// of 3 and 2 in one frame make ECMStrength 5 on the next frame's first call.
        /// </summary>
        public void AddECMInterference(float interferenceStrength)
        {
            if (this.ECMLastUpdateFrame != this.frameCount)
            {
                this.ECMStrength = this.InterferenceStrength;
                this.ECMJamChance = AISensorScrambler.JamChanceForStrength(this.ECMStrength);
                if (GameTimer.Instance.TimeCache > this.NextECMSeedChange)
                {
                    this.ECMJammed = Aux.Rnd.NextFloat(0f, 1f) < this.ECMJamChance;
                    this.NextECMSeedChange = GameTimer.Instance.TimeCache + 1f + Aux.Rnd.NextFloat(0f, 1f) * (DetectionConstants.MaxECMSeedChangeInterval - 1f);
                }
                this.ECMLastUpdateFrame = this.frameCount;
                this.InterferenceStrength = 0f;
            }
            this.InterferenceStrength += interferenceStrength;
        }

        /// <summary>
        /// Clears all ECM state once no interference has arrived for more than two frames. Example:
        /// with the last call at frame 10, the state survives frame 12 and clears at frame 13.
        /// </summary>
        public void ClearOldECMInterference()
        {
            if (this.ECMLastUpdateFrame < this.frameCount - 2)
            {
                this.InterferenceStrength = 0f;
                this.ECMStrength = 0f;
                this.ECMJamChance = 0f;
                this.ECMJammed = false;
            }
        }
    }

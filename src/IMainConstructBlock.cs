/*
 * Declares what a main construct offers to the rest of the game. It is a construct block that can
 * also be cast against, tested for overlaps and tracked. Most of its subsystems are reached
 * through narrowed "Restricted" module interfaces rather than the full modules. Callers read state
 * such as destruction, team, the centre of mass and its altitude, and attitude, and they reach
 * power, storage, repairs, docking, weapons and other subsystems through those properties. They
 * also ask for detection assessments one sensor band at a time. Design and shield changes are
 * pushed in through DesignChanged and ShieldsChanged, and damage attribution goes through
 * SetDamager and GetDamager.
 */
using System.Collections.Generic;
using Assets.Scripts;
using SeltaVel.Blocks.Ai.WeaponControl;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Common.Modules;
using SeltaVel.Common.Overlaps;
using SeltaVel.Common.Scheduling;
using SeltaVel.Constructs;
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.Constructs;
using SeltaVel.Ftd.Constructs.Connections;
using SeltaVel.Ftd.Constructs.Modules.All.Paths;
using SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion;
using SeltaVel.Ftd.Constructs.Modules.Main.AdvStimulii;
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
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Modding;
using UnityEngine;

/// <summary>
/// Adds casting, overlap and tracking roles to the shared construct-block contract, so a main
/// construct can be passed wherever any of those interfaces is expected.
/// </summary>
public interface IMainConstructBlock : IAllConstructBlock, ICastableParent, ICastableEntity, IOverlapObject, ITrackable
{
	SpawnInstructions SpawnInstructions { get; }

	bool Destroyed { get; }

	global::SeltaVel.Core.Geometry.IAABB AABB { get; }

	bool MunitionsWaitingToBeLoaded { get; }

	ResourcePurchaseRequests PurchaseRequests { get; }

	SoundEventRegulator WarningEventRegulator { get; }

	SoundEventRegulator MissileLaunchEventRegulator { get; }

	SoundEventRegulator MissileReloadEventRegulator { get; }

	IExplosionsRestricted ExplosionsRestricted { get; }

	/// <summary>
	/// Sub-constructs are held in a List, so callers can reach one by its index in this list.
	/// </summary>
	List<SubConstruct> AllSubConstructsPerIndex { get; }

	/// <summary>
	/// Takes the kind of design change as a DesignChangeType value and returns nothing, so any
	/// reaction happens inside the implementation.
	/// </summary>
	void DesignChanged(DesignChangeType type);

	/// <summary>
	/// Lets code that holds only a Unity Transform test whether that transform belongs to this
	/// construct.
	/// </summary>
	bool IsTransformPartOfUs(Transform transform);

	/// <summary>
	/// The generic arguments tie the module dictionary to the concrete MainConstruct, Block and
	/// BlockPart types.
	/// </summary>
	MainConstructExtraTypes<MainConstruct, Block, BlockPart> MainModuleDictionary { get; }

	IConstructHeadlessSetRestricted NodeSetsRestricted { get; }

	/// <summary>
	/// The five altitudes of the centre of mass differ only by reference surface: mean sea level,
	/// sea or ground level, sea wave or ground, terrain, and sea wave. Pick the one whose reference
	/// matches the check being made.
	/// </summary>
	float AltitudeOfComAboveMeanSeaLevel { get; }

	float AltitudeOfComAboveMeanSeaOrGroundLevel { get; }

	float AltitudeOfComAboveSeaWaveOrGroundLevel { get; }

	float AltitudeOfComAboveTerrain { get; }

	float AltitudeOfComAboveSeaWave { get; }

	Vector3 CentreOfMass { get; }

	IDetectionsRestricted DetectionsRestricted { get; }

	void ShieldsChanged();

	IScalingRestricted ScalingRestricted { get; }

	bool IsScrapping { get; }

	IPowerUseRestricted PowerUsageCreationAndFuelRestricted { get; }

	/// <summary>
	/// Team identity and team protection are methods here, while the owner module at
	/// OwnerRestricted exposes protection as a TeamProtected property.
	/// </summary>
	ObjectId GetTeam();

	bool GetTeamProtected();

	enumConstructableState State { get; }

	IColorsRestricted ColorsRestricted { get; }

	CamDistance CameraDistance { get; }

	ILwcProcessingRestricted LwcProcessingRestricted { get; }

	MainMultiplayerRestricted MainMultiplayerRestricted { get; }

	UniversalOrders<AiAuxPacket> Orders { get; }

	/// <summary>
	/// Pairs with GetDamager, which returns the same IDamageLogger type; logDamageTime takes the
	/// value true when a caller leaves it out.
	/// </summary>
	void SetDamager(IDamageLogger gunner, bool logDamageTime = true);

	IDamageLogger GetDamager();

	IBlockToConstructBlockTypeStorage iBlockTypeStorage { get; }

	IPlatformPhysicsRestricted PlatformPhysicsRestricted { get; }

	IControlRestricted ControlsRestricted { get; }

	/// <summary>
	/// The restricted and the full basics interfaces are both exposed, so code holding this
	/// interface also gets the unrestricted basics module.
	/// </summary>
	IMainBasicsRestricted MainBasicsRestricted { get; }

	IMainBasics MainBasics { get; }

	IChaffRestricted ChaffRestricted { get; }

	IPassiveSignatureRestricted PassiveSignatureRestricted { get; }

	SeltaVel.Constructs.Modules.Main.Id.IUniqueIdentifierMakerRestricted UniqueIdsRestricted { get; }

	IStorageRestricted StorageRestricted { get; }

	SeltaVel.Common.Controls.Thrusters.IJetBalancingRestricted ThrustersRestricted { get; }

	IHotObjectsRestricted HotObjectsRestricted { get; }

	IAdvStimuliiRestricted AdvStimuliiRestricted { get; }

	IDamageLogger GunnerReward { get; }

	IMainWeaponsRestricted MainWeaponsRestricted { get; }

	IEventsRestricted EventsRestricted { get; }

	IPartStatusRestricted PartStatusRestricted { get; }

	SeltaVel.Core.Widgets.GameTime SpawnTime { get; }

	IRepairsRestricted RepairsRestricted { get; }

	IColliderTriggersRestricted TriggersRestricted { get; }

	IAcbProcessing AcbProcessing { get; }

	IVideoProcessing VideoProcessing { get; }

	SeltaVel.Common.ChunkControls.IChunkControlsRestricted ChunkControlsRestricted { get; }

	IOriginRestricted OriginRestricted { get; }

	/// <summary>
	/// Whole-construct repositioning: MoveFortress takes a Vector3 shift, and SpinFortress takes a
	/// float direction.
	/// </summary>
	void MoveFortress(Vector3 shift);

	void SpinFortress(float direction);

	IMainConstructScuttlingRestricted ScuttlingRestricted { get; }

	IScrappingRestricted ScrappingRestricted { get; }

	IDronesRestricted DronesRestricted { get; }

	IDockingRestricted DockingRestricted { get; }

	IAimPointsRestricted AimPointsRestricted { get; }

	IPathsRestricted PathsRestricted { get; }

	IMainInteractionsRestricted InteractionRestricted { get; }

	IMainCalculationsRestricted MainCalculationsRestricted { get; }

	IOwnerRestricted OwnerRestricted { get; }

	IConnectionRulesRestricted ConnectionRulesRestricted { get; }

	/// <summary>
	/// This integer identifier is separate from the ObjectId that GetTeam returns.
	/// </summary>
	int UniqueId { get; }

	Fleet GetFleet();

	bool IsPossiblyInWater { get; }

	Force GetForce();

	/// <summary>
	/// Exposes only AddForce, BeingWinched and HasExternalForces; the wider
	/// IMainConstructForceAdditions adds CleanOut and ApplyTo.
	/// </summary>
	IMainConsturctBlockForceAdditions iForceAddition { get; }

	IMainConstructSettingsRestricted SettingsRestricted { get; }

	ISchedulerRestricted SchedulerRestricted { get; }

	IBreadboardAndPidModule BreadboardAndPidModule { get; }

	bool ConstructsClose { get; }

	float Roll { get; }

	float Pitch { get; }

	float Yaw { get; }

	/// <summary>
	/// Every sensor assessment has the same shape: a direction, a range and a factor go in, and a
	/// Pdet comes out. There is one method per band: active and passive radar, active and passive
	/// sonar, retro-reflection, visible, wireless snooping and infrared.
	/// </summary>
	Pdet AssessActiveRadar(Vector3 pointingVector, float range, float factor);

	Pdet AssessPassiveRadar(Vector3 pointingVector, float range, float factor);

	Pdet AssessActiveSonar(Vector3 pointingVector, float range, float factor);

	Pdet AssessPassiveSonar(Vector3 pointingVector, float range, float factor);

	Pdet AssessRetroReflection(Vector3 dirNorm, float range, float factor);

	/// <summary>
	/// The visible and wireless-snooping methods name their inputs as the direction and range to
	/// the enemy centre of mass. The other methods take a pointing vector or a normalised
	/// direction.
	/// </summary>
	Pdet AssessVisibleBand(Vector3 directionToEnemyCom, float rangeToEnemyCom, float factor);

	Pdet AssessWirelessSnooping(Vector3 directionToEnemyCom, float rangeToEnemyCom, float factor);

	Pdet AssessIrBand(Vector3 pointingVector, float range, float factor);

	MissileWarningManager MWM { get; }
}

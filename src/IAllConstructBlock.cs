/*
 * Declares what a block can reach on the construct or sub-construct that holds it. That includes
 * its pose, read through Safe-prefixed members and conversions, and a settable main-thread pose.
 * It also includes the transform and module dictionary, restricted views of many construct
 * modules, networking identity, and the IsMain, Exists and Destroyed flags. IAllConstruct extends
 * this interface, and IBlock returns it from GetConstructableOrSubConstructable.
 */
using System;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Common.Overlaps;
using UnityEngine;
using SeltaVel.Modding;
using SeltaVel.Common.Modules;
using SeltaVel.Common.Vibrations;
using SeltaVel.Common.MovingParts;
using SeltaVel.Common.ChangeEvents;
using SeltaVel.Common.Colliders;
using SeltaVel.Blocks.Wheels;
using SeltaVel.Ftd.Constructs.Modules.Main.CounterMeasures;
using SeltaVel.Ftd.Constructs.Modules.All.Wings;
using SeltaVel.Ftd.Constructs.Modules.All.Calculations;
using SeltaVel.Ftd.Constructs.Modules.All.Decorations;
using SeltaVel.Ftd.Constructs.Modules.All.PartPhysics;
using SeltaVel.Ftd.Constructs.Modules.All.Water;
using SeltaVel.Ftd.Constructs.Modules.All.Buoyancy;
using SeltaVel.Ftd.Constructs.Modules.All.Weapons;
using SeltaVel.Ftd.Constructs.Modules.All.Collisions;
using SeltaVel.Ftd.Constructs.Modules.All.EMP;
using SeltaVel.Ftd.Constructs.Modules.All.Carrying;
using SeltaVel.Ftd.Constructs.Modules.All.BlocksWithText;

public interface IAllConstructBlock : ICastableParent, ICastableEntity, IOverlapObject
{
	/// <summary>
	/// Both readable and writable, unlike the pose members below, which are read-only except for
	/// the MainThread pair.
	/// </summary>
	int PersistentSubConstructIndex { get; set; }

	Vector3 SafePosition { get; }

	Vector3 SafeForward { get; }

	Vector3 SafeRight { get; }

	Vector3 SafeUp { get; }

	Vector3 SafeEulerAngles { get; }

	Quaternion SafeRotation { get; }

	/// <summary>
	/// The conversions come in inverse pairs for points, directions and rotations, each with a
	/// global-to-local and a local-to-global form.
	/// </summary>
	Vector3 SafeLocalToGlobal(Vector3 local);

	Vector3 SafeGlobalToLocal(Vector3 global);

	Vector3 SafeGlobalDirectionToLocalDirection(Vector3 global);

	Quaternion SafeGlobalRotationToLocalRotation(Quaternion global);

	Quaternion SafeLocalRotationToGlobalRotation(Quaternion local);

	Vector3 SafeLocalDirectionToGlobalDirection(Vector3 local);

	/// <summary>
	/// Every Safe member is read-only, so within this interface the position and rotation can be
	/// written only through this MainThread pair.
	/// </summary>
	Vector3 MainThreadPosition { get; set; }

	Quaternion MainThreadRotation { get; set; }

	Transform myTransform { get; }

	AllConstructExtraTypes<AllConstruct, Block, BlockPart> ModuleDictionary { get; }

	/// <summary>
	/// Typed as the restricted multiplayer interface with its RPCRequest overloads; IAllConstruct
	/// adds an MP property typed as AllMultiplayer.
	/// </summary>
	AllMultiplayerRestricted iMultiplayerSyncroniser { get; }

	IWarningsRestricted WarningsRestricted { get; }

	IAutoSyncroniserRestricted AutoSyncroniserRestricted { get; }

	IVibrationRestricted VibrationRestricted { get; }

	IMovingPartsRestricted MovingPartsRestricted { get; }

	IWingsRestricted WingsRestricted { get; }

	IChangeEventsRestricted UpdatesRestricted { get; }

	ICalculationRestricted CalculationRestricted { get; }

	IDecorationsRestricted DecorationsRestricted { get; }

	Vector3 worldUp { get; }

	Vector3 worldRight { get; }

	IPartPhysicsRestricted PartPhysicsRestricted { get; }

	/// <summary>
	/// Only the restricted block-grid view is exposed here; IAllConstruct adds AllBasics, typed as
	/// IAllBasics, which extends this view with placement calls.
	/// </summary>
	IAllBasicsRestricted AllBasicsRestricted { get; }

	IWaterLevelRestricted WaterLevelRestricted { get; }

	IBuoyancy Buoyancy { get; }

	IBlockToConstructBlockTypeStorageSpecific iBlockTypeStorageSpecific { get; }

	IWeaponryRestricted WeaponryRestricted { get; }

	ICollisionsRestricted CollisionsRestricted { get; }

	IEmpRestricted EmpRestricted { get; }

	ICollidersRestricted CollidersRestricted { get; }

	enumConstructableTypes GetConstructableType();

	NetworkView NetworkView { get; }

	NetworkViewID NetworkViewId { get; }

	IMainConstructBlock iMain { get; }

	ICarriedObjectsRestricted CarriedObjectsRestricted { get; }

	IBlocksWithTextRestricted iBlocksWithText { get; }

	IWheelModule WheelModule { get; }

	bool IsMain { get; }

	bool Exists { get; }

	bool Destroyed { get; }

	IAllConstructGameObject GameObject { get; }

	Version GameVersion { get; set; }
}

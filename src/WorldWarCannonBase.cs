/*
 * Implements the shared behaviour of a turreted cannon block. It reads tuning values from the
 * item's code variables and builds gun, barrel, gatling and shield sub-objects from the item's
 * named sub-objects. Each fixed update it steers toward the target, poses flashers, animates
 * barrel recoil and gatling spin, and requests reloads. A shot passes from WeaponFire, which
 * checks aim, reload and sync state and queues a FireCallback, to ReallyFire and FireFromPoint,
 * which hand each shell to the subclass's SpecificFireShell and then run recoil, flash and sound
 * effects. Loaded shells sit in a queue that firing and the SyncroniseUpdate overloads drain and
 * that TryReload refills.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Forces;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects;
using SeltaVel.Effects.Creators;
using SeltaVel.Effects.Creators.FancyFlashes;
using SeltaVel.Effects.Creators.SimpleFlashes;
using SeltaVel.Effects.Pools.Distortions;
using SeltaVel.Effects.Regulation;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Localisation;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Weapons;

/// <summary>
/// Subclasses supply the shell-specific parts: SpecificFireShell fires one queued shell and reports
/// success, TryReload refills m_LoadedShells, and the cost, power and accuracy getters feed the
/// tooltip, fire-rate and blueprint cost figures.
/// </summary>
public abstract class WorldWarCannonBase : ConstructableWeapon
{
	// Used to reset the turret to its initial position if no enemy is detected for a while
	private const float TIME_RESET_TO_INITIAL_POSITION = 1f;

	/// <summary>
	/// WeaponStart points SWData.Cannon back at this block. Its idle angles drive
	/// ResetGunToInitialState, and its LoadedShellCount sets how many shells a free reload
	/// requests.
	/// </summary>
	public SimpleWeaponData SWData { get; set; } = new SimpleWeaponData(3u);

	private float m_OriginalReloadTime = 0f;

	/// <summary>
	/// Turn rate in degrees per second given to Quaternion.RotateTowards; ItemSet defaults it to
	/// 30.
	/// </summary>
	private float m_RotationSpeed = 0f;

	/// <summary>
	/// Block-relative orientation the guns steer toward. WeaponCheckDirection sets it from the
	/// target direction and ResetGunToInitialState sets it to the idle pose.
	/// </summary>
	protected Quaternion m_AimQuat = Quaternion.identity;

	/// <summary>
	/// Orientation actually applied to the guns this step. It moves toward m_AimQuat, and firing
	/// needs the two within RequiredAccuracy.
	/// </summary>
	protected Quaternion m_CurrentAimQuat = Quaternion.identity;

	/// <summary>
	/// Gun sub-objects in asset order; the list index is the GunNo used for fire points, flasher
	/// slots and sync messages.
	/// </summary>
	protected List<GunSubObject> m_GunObjects = new List<GunSubObject>();

	private List<GatlingSubObject> m_GatlingBarrelObjects = new List<GatlingSubObject>();

	private List<ShieldSubObject> m_ShieldObjects = new List<ShieldSubObject>();


	private bool m_NoDynamicPitch = false;

	protected float m_Caliber = 0f;


	protected int m_MaxNbShells = 0;

	/// <summary>
	/// True only when Capacity is above 1; switches reload timing, capacity and tooltip text
	/// between magazine and per-shot modes.
	/// </summary>
	protected bool HasMagazine = false;

	private float m_MagazineReloadTime = 0f;


	private int m_BarrelsPerObject = 1;

	private float m_BarrelSpacing = 0f;

	/// <summary>
	/// When true, each shot fires one barrel per gun and cycles through them; when false, every
	/// barrel fires at once.
	/// </summary>
	private bool m_IsAlternateBarrels = false;

	/// <summary>
	/// Barrel to fire next in alternating mode; m_PreviousBarrelNo keeps the one just fired so
	/// FixedUpdate can hold its flasher there.
	/// </summary>
	private int m_NextBarrelNo = 0;

	private int m_PreviousBarrelNo = 0;


	/// <summary>
	/// Both elevation limits are stored negated from the item variables, so the defaults 75 and -20
	/// become -75 and 20; WeaponCheckDirection and the idle ranges depend on this sign flip.
	/// </summary>
	private float m_MinElevation = 0f;

	private float m_MaxElevation = 0f;

	private float m_MaxAzimuth = 0f;


	protected float m_RecoilForce = 0f;


	/// <summary>
	/// Flasher grids indexed [gun, barrel]; the barrel dimension has a single slot in alternating
	/// mode.
	/// </summary>
	private FancyMuzzleFlasher[,] m_AllMuzzleFancyFlashers = null;

	private MuzzleFlasher[,] m_AllMuzzleFlashers = null;

	private float m_FlashSizeOverride = 0f;


	protected int m_ShotsPerBarrel = 1;


	/// <summary>
	/// Time of the latest shot; reload checks, gatling spin and the tooltip countdown all measure
	/// from it.
	/// </summary>
	private GameTime m_LastShellFiredTime = new GameTime();

	private Vector3 m_BarrelRecoilPos = Vector3.zero;


	/// <summary>
	/// Shells ready to fire, oldest first; FireFromPoint removes a shell only after it fires, and
	/// SyncroniseUpdate(int, int, int, int) removes the count a message reports.
	/// </summary>
	protected ConcurrentQueue<ShellModel> m_LoadedShells = new ConcurrentQueue<ShellModel>();


	protected LaserTargetterModule m_LaserTargeter = null;


	/// <summary>
	/// Last GameTimer time an enemy was seen or a valid aim found; FixedUpdate uses it to fall back
	/// to the idle pose.
	/// </summary>
	private float m_LastTimeEnemyDetected = 0f;


	/// <summary>
	/// Shells one full salvo consumes: guns times barrels per gun times shots per barrel.
	/// </summary>
	private int m_TotalNbShellsPerShots = 0;

	private List<BarrelSubObject> m_BarrelsTemp = new List<BarrelSubObject>();


	private int m_TotalShellsCapacity = 0;


	/// <summary>
	/// While true, firing waits m_TimeToWaitAfterReachingAiming seconds after the aim first
	/// settles; cleared when the queue runs empty or the wait ends.
	/// </summary>
	protected bool m_IsJustReloaded = false;

	protected float m_TimeToWaitAfterReachingAiming = 0f;

	/// <summary>
	/// -1 means the post-reload wait has not started; otherwise the GameTimer time when aim first
	/// settled after a reload.
	/// </summary>
	private float m_TimeWhenJustReloadedAndAimed = -1f;


	public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = Loc.GetFile("ACGuns_WorldWarCannon_Base");

	private FireCallback _fireCallback = null;

	private Quaternion m_InitialRotation = Quaternion.identity;

	public override bool IsAA => true;


	public virtual int MagazineExtension => 0;


	public virtual float ReloadTimeBonus => 1f; // Used when operating as a part in a larger gun


	/// <summary>
	/// Example: with a magazine, BurstReload 4 and ReloadTimeBonus 0.5 give 2 seconds; without a
	/// magazine this is the plain ReloadTime.
	/// </summary>
	public float ReloadTimeToUse => HasMagazine ? m_MagazineReloadTime * ReloadTimeBonus : ReloadTime;


	public float OriginalReloadTime => m_OriginalReloadTime;


	public float Caliber => m_Caliber;


	protected virtual float BonusElevation => 0f;


	protected bool IsFullyLoaded => LoadedShellCount == TotalShellsCapacity;


	/// <summary>
	/// MagazineExtension adds to capacity only in magazine mode.
	/// </summary>
	protected int TotalShellsCapacity => (HasMagazine ? (m_TotalShellsCapacity + MagazineExtension) : m_TotalShellsCapacity);


	public override enumWeaponType WeaponType => enumWeaponType.cannon;


	public int LoadedShellCount => m_LoadedShells.Count;


	/// <summary>
	/// Uses the barrel, shot and Capacity values that ItemSet reads. Sub-objects and flashers are
	/// only built in game. Outside the game the gun list stays empty, so a cannon without a
	/// magazine gets a capacity of 0.
	/// </summary>
	public override void WeaponStart()
	{
		base.WeaponStart();

		SWData.Cannon = this;

		_fireCallback = new FireCallback(this);

		if (Constants.Get.IsInGame)
		{
			LoadSubObjects();
			CreateFlashers();
		}

		// Example: 2 guns with 2 barrels and 1 shot each give 4 shells per salvo, which is the
		// capacity unless a magazine replaces it with m_MaxNbShells.
		m_TotalNbShellsPerShots = m_GunObjects.Count * m_BarrelsPerObject * m_ShotsPerBarrel;
		m_TotalShellsCapacity = (HasMagazine ? m_MaxNbShells : m_TotalNbShellsPerShots);

		if (m_LaserTargeter != null)
		{
			// Lets the optional laser targeter check this block's liveness and position and know
			// its construct.
			m_LaserTargeter.fnIsAlive = () => IsAlive;
			m_LaserTargeter.fnPosition = new PositionReturnBlock(this);
			m_LaserTargeter.OurC = MainConstruct;
		}
	}

	/// <summary>
	/// Builds one simple and one fancy flasher per gun and barrel slot, all placed first at gun 0's
	/// fire point; FixedUpdate moves them each step. Type and size follow m_FlashSizeOverride, and
	/// values above 30 pick the larger types. Example: 40 gives a simple flash of 0.08 by 0.08 by
	/// 0.2 and a fancy flash scaled to 0.2. Flash length is ReloadTime/25 capped at 0.1 s.
	/// </summary>
	private void CreateFlashers()
	{
		int barrelCount = m_IsAlternateBarrels ? 1 : m_BarrelsPerObject;

		m_AllMuzzleFancyFlashers = new FancyMuzzleFlasher[m_GunObjects.Count, barrelCount];
		m_AllMuzzleFlashers = new MuzzleFlasher[m_GunObjects.Count, barrelCount];

		for (int gunIndex = 0; gunIndex < m_GunObjects.Count; ++gunIndex)
		{
			for (int barrelIndex = 0; barrelIndex < barrelCount; ++barrelIndex)
			{
				m_AllMuzzleFlashers[gunIndex, barrelIndex] = new MuzzleFlashMaker(GetFirePoint(), Quaternion.identity)
				{
					NumberOfInstances = 5,
					Type = m_FlashSizeOverride > 30f ? MuzzleFlashType.View30 : MuzzleFlashType.View20,
					Size = new Vector3(m_FlashSizeOverride / 500f, m_FlashSizeOverride / 500f, m_FlashSizeOverride / 200f),
					FlashTime = Math.Min(ReloadTime / 25f, .1f)
				}.CreateMuzzleFlash();

				m_AllMuzzleFancyFlashers[gunIndex, barrelIndex] = new FancyMuzzleFlashMaker(GetFirePoint(), Quaternion.identity)
				{
					Type = m_FlashSizeOverride > 30f ? FancyMuzzleFlashType.Heavy :
								m_FlashSizeOverride > 20f ? FancyMuzzleFlashType.Medium : FancyMuzzleFlashType.Light,
					Size = Vector3.one
				}.CreateMuzzleFlash();

				m_AllMuzzleFancyFlashers[gunIndex, barrelIndex].transform.localScale = Vector3.one * m_FlashSizeOverride / 200f;
			}
		}
	}

	/// <summary>
	/// Classifies one sub-object by the prefix of its variable string. It stores the sub-object's
	/// pose in the block's own frame by subtracting LocalPosition and undoing LocalRotation.
	/// Returns false for unknown prefixes so the caller can log them.
	/// </summary>
	protected virtual bool LoadSubObject(string SubObjectName, string StringWithVariables, int SubObjectNo, Dictionary<char, float> args)
	{
		// Registers the object to be carried before the type check, so unrecognised entries are
		// carried too.
		ICarriedObjectReference cor = CarryThisWithUs(SubObjectNo, LevelOfDetail.HighRestricted);

		if (StringWithVariables.StartsWith("SHIELD"))
		{
			m_ShieldObjects.Add(new ShieldSubObject(cor,
														   Quaternion.Inverse(LocalRotation) * (cor.ObjectItself.transform.localPosition - (Vector3)LocalPosition),
														   Quaternion.Inverse(LocalRotation) * cor.ObjectItself.transform.localRotation));
		}
		else if (StringWithVariables.StartsWith("GUN"))
		{
			m_GunObjects.Add(new GunSubObject(cor,
											  Quaternion.Inverse(LocalRotation) * (cor.ObjectItself.transform.localPosition - (Vector3)LocalPosition),
											  Quaternion.Inverse(LocalRotation) * cor.ObjectItself.transform.localRotation,
											  args.ContainsKey('D') ? args['D'] : 0f,
											  args.ContainsKey('H') ? args['H'] : 0f,
											  args.ContainsKey('F') ? args['F'] : (args.ContainsKey('D') ? args['D'] : 0f),
											  args.ContainsKey('S') ? args['S'] : m_BarrelSpacing,
											  args.ContainsKey('I') ? (int)args['I'] : 0));
		}
		else if (StringWithVariables.StartsWith("GATLING"))
		{
			// B is rounded to a whole barrel count, default 1, which later divides 360 degrees of
			// spin.
			m_GatlingBarrelObjects.Add(new GatlingSubObject(cor,
															Quaternion.Inverse(LocalRotation) * (cor.ObjectItself.transform.localPosition - (Vector3)LocalPosition),
															Quaternion.Inverse(LocalRotation) * cor.ObjectItself.transform.localRotation,
															SubObjectName,
															Mathf.RoundToInt(args.ContainsKey('B') ? args['B'] : 1f),
															args.ContainsKey('R') ? args['R'] : 1f,
															args.ContainsKey('I') ? (int)args['I'] : 0));
		}
		else if (StringWithVariables.StartsWith("BARREL"))
		{
			// A missing D stores -1001 as a marker that LoadSubObjects replaces using the matching
			// gun; T is the recoil return time, default 0.5 s.
			m_BarrelsTemp.Add(new BarrelSubObject(cor,
											  Quaternion.Inverse(LocalRotation) * (cor.ObjectItself.transform.localPosition - (Vector3)LocalPosition),
											  Quaternion.Inverse(LocalRotation) * cor.ObjectItself.transform.localRotation,
											  SubObjectName,
											  args.ContainsKey('D') ? args['D'] : -1001f,
											  args.ContainsKey('T') ? args['T'] : .5f,
											  args.ContainsKey('I') ? (int)args['I'] : 0));
		}
		else
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Splits each asset sub-object's name into a variable string and a letter-to-number map and
	/// lets LoadSubObject classify it. Barrels and gatlings are matched to guns by Index only after
	/// the loop, so every gun exists whatever the asset order.
	/// </summary>
	private void LoadSubObjects()
	{
		for (int i = 0; i < item.SubObjects.SubObjectCount; i++)
		{
			string stringWithoutVariables;
			string StringWithVariables = ACTools.GetStringWithVariables(item.SubObjects.SubObjects[i], out stringWithoutVariables);

			Dictionary<char, float> args = ACTools.GetVariables(StringWithVariables);

			if (!LoadSubObject(stringWithoutVariables, StringWithVariables, i, args))
			{
				AdvLogger.LogWarning("'" + item.SubObjects.SubObjects[i].ObjectReference.Reference.Name + "' object type not recognized");
			}
		}

		// BarrelSubObjects come from the asset, they're not linked to GunSubObjects, we need to link them afterwards
		foreach (BarrelSubObject barrel in m_BarrelsTemp)
		{
			bool bIsIndexFound = false;

			foreach (GunSubObject gun in m_GunObjects)
			{
				if (barrel.Index == gun.Index) // The barrel must be linked to the right gun
				{
					// Example: with no D given and a gun FlashDistance of 3, the barrel recoils
					// 0.3.
					if (barrel.RecoilDistance < -1000f)
						barrel.RecoilDistance = gun.FlashDistance / 10f;

					barrel.objectReference.VirtualParentLocalPositionInConstruct = Vector3.zero;
					barrel.objectReference.VirtualParentLocalRotationInConstruct = Quaternion.identity;
					// Clearing the virtual parent offsets and reparenting under the gun's
					// transform makes the barrel move with the gun as it aims.
					barrel.objectReference.ObjectItself.transform.parent = gun.objectReference.ObjectItself.transform;

					// A barrel whose Index matches several guns is added to each list and ends up
					// parented to the last one.
					gun.BarrelsWithRecoil.Add(barrel);
					bIsIndexFound = true;
				}
			}

			if (!bIsIndexFound)
				AdvLogger.LogError("Impossible to find the associated gun for the '" + barrel.Name + "' barrel");
		}

		// Sorting by DefaultPosition.x makes list positions line up with barrel numbers, so the
		// BarrelNo from firing picks the matching recoiling barrel.
		foreach (GunSubObject gun in m_GunObjects)
			gun.BarrelsWithRecoil.Sort();


		foreach (GatlingSubObject gatlinggun in m_GatlingBarrelObjects)
		{
			bool bIsIndexFound = false;

			foreach (GunSubObject gun in m_GunObjects)
			{
				if (gatlinggun.Index == gun.Index)
				{
					gatlinggun.objectReference.VirtualParentLocalPositionInConstruct = Vector3.zero;
					gatlinggun.objectReference.VirtualParentLocalRotationInConstruct = Quaternion.identity;
					gatlinggun.objectReference.ObjectItself.transform.parent = gun.objectReference.ObjectItself.transform;

					bIsIndexFound = true;
				}
			}

			if (!bIsIndexFound)
				AdvLogger.LogError("Impossible to find the associated gun for the '" + gatlinggun.Name + "' gatling");
		}
	}

	/// <summary>
	/// Ignores the margin argument and reports gun 0's launch point; like GetFireDirection, it
	/// indexes gun 0, which throws when no guns were loaded.
	/// </summary>
	public override Vector3 GetFirePoint(float TheExtraMargin = 0f)
	{
		return MyGetFirePoint(0);
	}

	public Vector3 MyGetFirePoint(int GunNo)
	{
		ICarriedObjectReference cor = m_GunObjects[GunNo].objectReference;

		// Example: LaunchDistance 2 and LaunchHeight 0.5 give a point 2 ahead of and 0.5 above the
		// gun's origin.
		return cor.SafePosition + cor.SafeForward * m_GunObjects[GunNo].LaunchDistance + cor.SafeUp * m_GunObjects[GunNo].LaunchHeight;
	}

	/// <summary>
	/// Built the same way as MyGetFirePoint but from the live transform and with FlashDistance, so
	/// flashes can sit apart from where shells spawn.
	/// </summary>
	public Vector3 GetFlashPoint(int GunNo)
	{
		Transform gunTransform = m_GunObjects[GunNo].objectReference.ObjectItself.transform;
		return gunTransform.position + gunTransform.forward * m_GunObjects[GunNo].FlashDistance + gunTransform.up * m_GunObjects[GunNo].LaunchHeight;
	}

	public override Vector3 GetFireDirection()
	{
		return m_GunObjects[0].objectReference.SafeForward;
	}

	/// <summary>
	/// Blocks aiming and firing and points the target orientation at the idle pose. The elevation
	/// is negated because a positive X Euler angle tilts forward downward, so a positive idle
	/// elevation becomes an upward pitch.
	/// </summary>
	protected virtual void ResetGunToInitialState()
	{
		canAim = false;
		canFire = false;

		m_AimQuat = m_InitialRotation * Quaternion.Euler(-SWData.IdleElevation.Us, SWData.IdleAzimuth.Us, 0.0f);
	}

	/// <summary>
	/// Hook called every fixed update while no shells are loaded; empty here.
	/// </summary>
	protected virtual void WaitForShellLoading()
	{
	}

	/// <summary>
	/// Runs each physics step while registered by StateChanged. The idle reset and reload request
	/// come first, then the aim advances and sub-objects and flashers are posed from it, and
	/// canFire is worked out last from the new aim.
	/// </summary>
	private void FixedUpdate(ITimeStep dt)
	{
		bool IsEnemyCurrentlyDetected = ACTools.IsEnemyDetected(MainConstruct);
		
		if (IsEnemyCurrentlyDetected)
			m_LastTimeEnemyDetected = GameTimer.Instance.TimeCache;
		else if (GameTimer.Instance.TimeCache - m_LastTimeEnemyDetected > TIME_RESET_TO_INITIAL_POSITION)
			ResetGunToInitialState();

		if (LoadedShellCount == 0)
		{
			m_IsJustReloaded = false;

			WaitForShellLoading();
		}

		// Skipped on clients, which follow the server's shell counts through the sync overloads.
		if (!Net.IsClient)
		{
			// Example: stored material at 30% gives 100 × 0.3 = 30; with
			// MinResorucePercentBeforeFiring at 50, no reload is requested.
			if (IsAmmoRestriction && (100f * MainConstruct.GetForce().Material.GetFraction(0f)) < WeaponData.MinResorucePercentBeforeFiring)
			{
				return;
			}

			if (IsEnergyRestriction && (100f * MainConstruct.GetForce().Energy.GetFraction(0f)) < WeaponData.MinResorucePercentBeforeFiring)
			{
				return;
			}

			// Reloads only while below capacity. In magazine mode more than the burst reload time
			// must have passed since the last shot; without one, ReloadTime must have passed. The
			// block is synced to peers, and SyncroniseUpdate calls TryReload.
			if ((HasMagazine && (m_LastShellFiredTime.Since > ReloadTimeToUse) && (LoadedShellCount < TotalShellsCapacity)) ||
				 (!HasMagazine && (LoadedShellCount < TotalShellsCapacity) && ReloadTimeToUse <= m_LastShellFiredTime.Since))
			{
				GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock(this);

				SyncroniseUpdate();
			}
		}

		// Example: 30 degrees per second over a 0.02 s step turns at most 0.6 degrees.
		m_CurrentAimQuat = Quaternion.RotateTowards(m_CurrentAimQuat, m_AimQuat, m_RotationSpeed * dt.DeltaTime);
		// Rebuilding from the forward vector with Vector3.up as up drops any roll that built up.
		m_CurrentAimQuat.SetLookRotation(m_CurrentAimQuat * Vector3.forward, Vector3.up);

		// Yaw-only part of the aim, used to swing gun positions and shields about the vertical
		// axis without pitching them.
		Quaternion BaseRot = Quaternion.Euler(0f, m_CurrentAimQuat.eulerAngles.y, 0f);

		for (int i = 0; i < m_GunObjects.Count; i++)
		{
			GunSubObject gun = m_GunObjects[i];
			ICarriedObjectReference cor = gun.objectReference;
			Transform geo = cor.ObjectItself.transform;

			// The gun's position orbits with yaw alone, while its rotation takes the full aim on
			// top of its default rotation.
			cor.SetLocalPosition(BaseRot * gun.DefaultPosition);
			cor.SetLocalRotation(gun.DefaultRotation * m_CurrentAimQuat);

			Vector3 fire_point = GetFlashPoint(i);
			// Shifts left by half the barrel span so barrels sit centred on the flash point.
			// Example: 3 barrels 0.2 apart shift by 0.2, giving barrels at -0.2, 0 and +0.2.
			if (m_BarrelsPerObject > 1)
			{
				float spacing = gun.BarrelSpacing * (m_BarrelsPerObject - 1) / 2;
				fire_point -= spacing * geo.right;
			}


			// The one alternating-mode flasher stays at the barrel that fired last, so a flash
			// still playing follows that barrel as the gun turns.
			if (m_IsAlternateBarrels)
			{
				{
					FancyMuzzleFlasher flasher = m_AllMuzzleFancyFlashers[i, 0];
					flasher.transform.position = fire_point + m_PreviousBarrelNo * gun.BarrelSpacing * geo.right;
					flasher.transform.rotation = geo.rotation;

					MuzzleFlasher flasherSimple = m_AllMuzzleFlashers[i, 0];
					flasherSimple.transform.position = fire_point + m_PreviousBarrelNo * gun.BarrelSpacing * geo.right;
					flasherSimple.transform.rotation = geo.rotation;
				}
			}
			else
			{
				for (int j = 0; j < m_BarrelsPerObject; j++)
				{
					{
						FancyMuzzleFlasher flasher = m_AllMuzzleFancyFlashers[i, j];
						flasher.transform.position = fire_point + j * gun.BarrelSpacing * geo.right;
						flasher.transform.rotation = geo.rotation;

						MuzzleFlasher flasherSimple = m_AllMuzzleFlashers[i, j];
						flasherSimple.transform.position = fire_point + j * gun.BarrelSpacing * geo.right;
						flasherSimple.transform.rotation = geo.rotation;
					}
				}
			}

			if (gun.BarrelsWithRecoil != null)
			{
				for (int j = 0; j < gun.BarrelsWithRecoil.Count; j++)
				{
					ManageBarrelRecoil(gun.BarrelsWithRecoil[j]);
				}
			}
		}

		// Spin angle is (next plus the fraction of reload elapsed) times 360/NbBarrels times
		// RotationCoef. Example: 6 barrels, next 2 and half the reload gone give 2.5 × 60 = 150
		// degrees. The fraction caps at 1, matching the pose after a shot bumps next and resets
		// the timer, so the spin has no jump.
		foreach (GatlingSubObject gatling in m_GatlingBarrelObjects)
		{
			ICarriedObjectReference cor = gatling.objectReference;
			Transform geo = cor.ObjectItself.transform;
			float part = 360f / gatling.NbBarrels;
			float percentage_rof = Math.Min(m_LastShellFiredTime.Since / ReloadTime, 1.0f);
			Quaternion angleRot = gatling.DefaultRotation * Quaternion.Euler(0f, 0f, (gatling.next + percentage_rof) * part * gatling.RotationCoef);

			cor.SetLocalRotation(angleRot);
		}

		foreach (ShieldSubObject shield in m_ShieldObjects)
			shield.objectReference.SetLocalRotation(shield.DefaultRotation * BaseRot);

		// Firing needs the current aim within RequiredAccuracy degrees of the target and a valid
		// aim from WeaponCheckDirection.
		canFire = Quaternion.Angle(m_CurrentAimQuat, m_AimQuat) < WeaponData.RequiredAccuracy.Us;
		if (canFire)
		{
			canFire = canAim;

			// After a reload the gun holds fire until it has stayed on target for
			// m_TimeToWaitAfterReachingAiming seconds from the first aimed step. Example: a 1 s
			// wait first aimed at t=10 releases after t=11.
			if (m_IsJustReloaded)
			{
				canFire = false;

				if (m_TimeWhenJustReloadedAndAimed < 0)
					m_TimeWhenJustReloadedAndAimed = GameTimer.Instance.TimeCache;

				if (GameTimer.Instance.TimeCache - m_TimeWhenJustReloadedAndAimed > m_TimeToWaitAfterReachingAiming)
				{
					m_IsJustReloaded = false;
					m_TimeWhenJustReloadedAndAimed = -1f;
				}
			}
		}
	}

	public override void SyncroniseUpdate()
	{
		base.SyncroniseUpdate();

		TryReload();
	}

	/// <summary>
	/// Pulls the barrel back along local -z by RecoilDistance at the shot and eases it back
	/// linearly over RecoilTime. Example: distance 0.4 and time 0.5 s put it 0.2 back 0.25 s after
	/// the shot. A zero RecoilTime keeps it at its default position.
	/// </summary>
	private void ManageBarrelRecoil(BarrelSubObject TheBarrel)
	{
		if (TheBarrel == null)
			return;

		ICarriedObjectReference cor = TheBarrel.objectReference;
		Transform geo = cor.ObjectItself.transform;

		float recoil = 0f;
		if (TheBarrel.RecoilTime > 0)
			recoil = (1f - (Mathf.Max(0f, Mathf.Min(GameTimer.Instance.TimeCache - TheBarrel.LastShellFiredTime, TheBarrel.RecoilTime)) / TheBarrel.RecoilTime)) * TheBarrel.RecoilDistance;

		m_BarrelRecoilPos.z = -recoil;
		cor.SetLocalPosition(TheBarrel.DefaultPosition + m_BarrelRecoilPos);
	}

	/// <summary>
	/// Turns the target direction into block-local space and derives its absolute azimuth in
	/// degrees from forward, so a direction straight to the right gives 90. Only directions inside
	/// the traverse and elevation limits set canAim and a new target orientation. Otherwise canAim
	/// stays false and the old target orientation is kept.
	/// </summary>
	public override void WeaponCheckDirection(WeaponStatusReturn WSR)
	{
		Vector3 direction = GlobalDirectionToLocalDirection(WSR.GetDirectionNotFromAimPoint());
		float azimuth = Mathf.Abs(Mathf.Atan2(Vector3.Dot(Vector3.up, Vector3.Cross(Vector3.forward, direction)), Vector3.Dot(Vector3.forward, direction)) * 57.29578f);
		float elevation = ACTools.Elevation(Vector3.forward, new Vector3(0f, direction.y, Mathf.Sqrt(direction.x * direction.x + direction.z * direction.z)));

		canAim = false;

		// With default limits, azimuth must be under 180 and elevation strictly between -75 minus
		// BonusElevation and 20, because ItemSet stored both limits negated.
		if (azimuth < m_MaxAzimuth &&
			elevation < m_MinElevation &&
			elevation > (m_MaxElevation - BonusElevation))
		{
			canAim = true;
			m_LastTimeEnemyDetected = GameTimer.Instance.TimeCache;
			m_AimQuat = Quaternion.LookRotation(direction);
		}

		// The laser targeter follows the direction even when it is outside the gun's limits.
		if (m_LaserTargeter != null && m_LaserTargeter.fnIsAlive())
			m_LaserTargeter.PointInThisDirection(direction);
	}

	/// <summary>
	/// Warns at the same material and energy thresholds that stop reloads in FixedUpdate; a
	/// material warning takes precedence over an energy one.
	/// </summary>
	public override void CheckStatus(IStatusUpdate updater)
	{
		base.CheckStatus(updater);

		if (IsAmmoRestriction && (100f * MainConstruct.GetForce().Material.GetFraction(0f)) < WeaponData.MinResorucePercentBeforeFiring)
		{
			updater.FlagWarning(this, _locFile.Get("Warning_NotEnoughMaterialToReload", "Not enough material to reload"));
		}
		else if (IsEnergyRestriction && (100f * MainConstruct.GetForce().Energy.GetFraction(0f)) < WeaponData.MinResorucePercentBeforeFiring)
		{
			updater.FlagWarning(this, _locFile.Get("Warning_NotEnoughEnergyToReload", "Not enough energy to reload"));
		}
	}

	/// <summary>
	/// Ties FixedUpdate to the construct's scheduler: registered when the block becomes available,
	/// removed when the block or construct is lost.
	/// </summary>
	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);

		if (change.IsAvailableToConstruct)
		{
			MainConstruct.SchedulerRestricted.RegisterForFixedUpdate(FixedUpdate);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.SchedulerRestricted.UnregisterForFixedUpdate(FixedUpdate);
		}
	}

	public override bool CheckMaterialFiringLimiation(FiredMunitionReturn FMR)
	{
		return true;
	}

	/// <summary>
	/// Server-side gate for a fire request, checked in order: aim, on-target and post-reload wait,
	/// a loaded shell, then synced weapons. ForceFire skips the aim and on-target checks but not
	/// the shell or sync checks. On success the shot is only queued and reported fired; shells
	/// leave the queue later in ReallyFire.
	/// </summary>
	public override void WeaponFire(FiredMunitionReturn FMR)
	{
		if (Net.IsClient)
		{
			return;
		}

		if (!canAim && !FMR.ForceFire)
		{
			FMR.CantFire(CantFireReason.CantAim);

			return;
		}

		if (canFire || FMR.ForceFire)
		{
			// Repeats the post-reload wait from FixedUpdate; when the wait ends here, firing
			// follows canAim directly.
			if (m_IsJustReloaded)
			{
				canFire = false;

				if (m_TimeWhenJustReloadedAndAimed < 0)
					m_TimeWhenJustReloadedAndAimed = GameTimer.Instance.TimeCache;

				if (GameTimer.Instance.TimeCache - m_TimeWhenJustReloadedAndAimed > m_TimeToWaitAfterReachingAiming)
				{
					m_IsJustReloaded = false;
					m_TimeWhenJustReloadedAndAimed = -1f;

					canFire = canAim;
				}
			}
		}

		if (!canFire && !FMR.ForceFire)
		{
			FMR.CantFire(CantFireReason.NotOnTarget);

			return;
		}

		if (LoadedShellCount == 0)
		{
			FMR.CantFire(CantFireReason.NotReloaded);

			return;
		}

		if (!WeaponSyncData.SyncFireReady(this, _lastFireTime))
		{
			FMR.CantFire(CantFireReason.WaitingForSyncedWeapon);

			return;
		}

		_fireCallback.Enqueue(FMR, FMR.Gunner);

		FMR.Fired();
	}

	/// <summary>
	/// Fires each gun in turn. A single barrel fires directly; with several barrels, either the
	/// next barrel in the alternating cycle fires or all barrels fire. Each gun requests one
	/// backward impulse of m_RecoilForce, plus one per extra barrel in simultaneous mode, so 3
	/// barrels give 3 impulses. Recoil is requested whether or not a shell left, but peers are
	/// synced and PostEffects run only if something fired.
	/// </summary>
	[MainThread("Always done as a dispatch to main thread")]
	protected virtual void ReallyFire(FiredMunitionReturn FMR, IDamageLogger gunner)
	{
		bool atLeastOneFired = false;
		
		for (int gunIndex = 0; gunIndex < m_GunObjects.Count; gunIndex++)
		{
			GunSubObject gun = m_GunObjects[gunIndex];
			Transform geo = gun.objectReference.ObjectItself.transform;
			Vector3 firePoint = MyGetFirePoint(gunIndex);

			// Single barrel = no changes
			if (m_BarrelsPerObject == 1)
			{
				atLeastOneFired |= FireFromPoint(firePoint, gunIndex, 0, FMR, gunner, m_ShotsPerBarrel);
			}
			else
			{
				// Multibarrel
				float spacing = gun.BarrelSpacing * (m_BarrelsPerObject - 1) / 2;
				// We want to place our barrels so they are centered on the fire point
				firePoint -= spacing * geo.right;
				Vector3 offset;

				if (m_IsAlternateBarrels)
				{
					// The next barrel to be fired is not the one closest to the gun
					// Instead alternate between first and second barrel in an object
					offset = m_NextBarrelNo * gun.BarrelSpacing * geo.right;
					atLeastOneFired |= FireFromPoint(firePoint + offset, gunIndex, m_NextBarrelNo, FMR, gunner, m_ShotsPerBarrel);
				}
				else
				{
					// Fire all barrels simultaneously
					for (int barrelIndex = 0; barrelIndex < m_BarrelsPerObject; barrelIndex++)
					{
						offset = barrelIndex * gun.BarrelSpacing * geo.right;
						atLeastOneFired |= FireFromPoint(firePoint + offset, gunIndex, barrelIndex, FMR, gunner, m_ShotsPerBarrel);

						// Add recoil on all barrels
						if (barrelIndex > 0)
							MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.Global.Acquire().Initialise(
																	  -geo.forward * m_RecoilForce, geo.position, enumForceType.Impulse));
					}
				}
			}

			// Add recoil
			MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.Global.Acquire().Initialise(
																  -geo.forward * m_RecoilForce, geo.position, enumForceType.Impulse));
		}

		if (atLeastOneFired)
		{
			if (Net.IsServer)
				GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock(this, true);

			SyncroniseUpdate(true);
		}
	}

	public override void SyncroniseUpdate(bool b1)
	{
		base.SyncroniseUpdate(b1);

		PostEffects();
	}

	// This is the 'stuff that happens after firing' - split off so client doesn't need to try and refire the weapopn.
	private void PostEffects()
	{
		// Example: with 2 barrels, next runs 0, 1, 0, 1 and previous trails one step behind.
		if (m_IsAlternateBarrels)
		{
			m_PreviousBarrelNo = m_NextBarrelNo;
			m_NextBarrelNo = (m_NextBarrelNo + 1) % m_BarrelsPerObject;
		}

		foreach (GatlingSubObject gobj in m_GatlingBarrelObjects)
		{
			gobj.next++;
			gobj.next %= gobj.NbBarrels;
		}

		SoundRequest soundRequest = item.Sounds.CreateSoundRequest(0, GameWorldPosition);
		if (soundRequest != null)
		{
			// Pitch down proportionally to recoil force (as heavier barrels will pitch down a bit)
			if (!m_NoDynamicPitch)
			{
				// Example: caliber 250 gives 0.25 × 4 = 1 and a pitch of 0.85; smaller calibers
				// raise the pitch, larger ones lower it.
				soundRequest.Pitch = 0.85f / Mathf.Pow(m_Caliber / 1000f * 4f, 0.8f);
			}

			Pooler.GetPool<AdvSoundManager>().PlaySound(soundRequest);
		}
	}

	/// <summary>
	/// Tries ShotCount shells from one point, always taking the queue head. A shell leaves only
	/// when SpecificFireShell succeeds, so a failure retries the same shell next iteration. If any
	/// fired, peers get the gun, barrel and count, and flash and recoil effects start.
	/// </summary>
	private bool FireFromPoint(Vector3 TheFirePoint, int GunNo, int BarrelNo, FiredMunitionReturn FMR, IDamageLogger gunner, int ShotCount = 1)
	{
		int shellFiredCount = 0;

		for (int i = 0; i < ShotCount; i++)
		{
			ShellModel shellToFire;
			if (!m_LoadedShells.TryPeek(out shellToFire))
				return false;

			if (SpecificFireShell(TheFirePoint, FMR, gunner, shellToFire))
			{
				++shellFiredCount;
				m_LoadedShells.TryDequeue(out _);
			}
		}

		if (shellFiredCount > 0)
		{
			if (Net.IsServer)
			{
				GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock(this, GunNo, BarrelNo, shellFiredCount, 0);
			}

			SpecialEffectAfterFiring(GunNo, BarrelNo);

			return true;
		}

		return false;
	}
	
	protected abstract bool SpecificFireShell(Vector3 TheFirePoint, FiredMunitionReturn FMR, IDamageLogger gunner, ShellModel CustomShellToFire);
	protected abstract bool TryReload(int alreadyPaidCount = 0);

	// arg 3 = count of shells fired
	public override void SyncroniseUpdate(int i1, int i2, int i3, int i4)
	{
		base.SyncroniseUpdate(i1, i2, i3, i4);

		try
		{
			// TryDequeue on an empty queue returns false, so a count larger than the queue just
			// empties it.
			for (int i = 0; i < i3; i++)
			{
				m_LoadedShells.TryDequeue(out _);
			}
		}
		catch (Exception e)
		{
			AdvLogger.LogException("Unhandled exception in WorldWarCannonBase.Syncroniseupdate", e);
		}

		SpecialEffectAfterFiring(i1, i2);
	}

	/// <summary>
	/// Restarts the last-fired timer, which drives reload timing and gatling spin. Plays the flash
	/// at the fired barrel's offset from the centred flash point: a fancy flash in full processing
	/// mode, otherwise simple flashes and a distortion. Alternating mode reuses slot 0 but moves it
	/// to the fired barrel. Finally stamps the barrel with the same BarrelNo in the gun's sorted
	/// recoil list, if present.
	/// </summary>
	private void SpecialEffectAfterFiring(int GunNo, int BarrelNo)
	{
		GunSubObject gun = m_GunObjects[GunNo];

		m_LastShellFiredTime.Now();

		Vector3 flashPoint = GetFlashPoint(GunNo);
		Transform geo = gun.objectReference.ObjectItself.transform;

		if (m_BarrelsPerObject > 1)
		{
			float spacing = gun.BarrelSpacing * (m_BarrelsPerObject - 1) / 2;
			flashPoint -= spacing * geo.right;
		}

		if (ProcessorLoading.Instance.FullMode)
		{
			FancyMuzzleFlasher flasher = m_AllMuzzleFancyFlashers[GunNo, m_IsAlternateBarrels ? 0 : BarrelNo];
			flasher.transform.position = flashPoint + BarrelNo * gun.BarrelSpacing * geo.right;
			flasher.transform.rotation = geo.rotation;
			flasher.Fire();
		}
		else
		{
			MuzzleFlasher flasher = m_AllMuzzleFlashers[GunNo, m_IsAlternateBarrels ? 0 : BarrelNo];
			flasher.transform.position = flashPoint + BarrelNo * gun.BarrelSpacing * geo.right;
			flasher.transform.rotation = geo.rotation;
			flasher.FireSeveral(5);

			// Distortion lasts 15 flash times capped at 0.1 s.
			Pooler.GetPool<DistortPool>().ActivateHere(flasher.transform.position, flasher.transform.rotation, Mathf.Min(flasher.flashTime * 15f, .1f), flasher.nominalScale * 5f);
		}
		
		if (GunNo >= 0 && GunNo < m_GunObjects.Count)
		{
			GunSubObject gunObj = m_GunObjects[GunNo];
			if (gunObj != null)
			{
				if (gunObj.BarrelsWithRecoil != null && BarrelNo >= 0 && BarrelNo < gunObj.BarrelsWithRecoil.Count)
				{
					BarrelSubObject barrelObj = gunObj.BarrelsWithRecoil[BarrelNo];
					if (barrelObj != null)
					{
						barrelObj.LastShellFiredTime = GameTimer.Instance.TimeCache;
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads per-item tuning from the code variables, using the listed defaults when one is absent,
	/// then derives the magazine flag and idle aim ranges.
	/// </summary>
	public override void ItemSet()
	{
		base.ItemSet();

		m_OriginalReloadTime = ReloadTime;

		m_NoDynamicPitch = item.Code.Variables.GetBool("NoDynamicPitch", false);
		m_Caliber = item.Code.Variables.GetFloat("Caliber", 20f);
		m_RotationSpeed = item.Code.Variables.GetFloat("RotationSpeed", 30f);

		m_BarrelsPerObject = item.Code.Variables.GetInt("BarrelsPerObject", 1);
		m_BarrelSpacing = item.Code.Variables.GetFloat("BarrelSpacing", 0f);
		m_IsAlternateBarrels = item.Code.Variables.GetBool("AlternateBarrels", false);

		m_MaxNbShells = item.Code.Variables.GetInt("Capacity", 1);
		m_MagazineReloadTime = item.Code.Variables.GetFloat("BurstReload", 0f);

		m_MaxElevation = -item.Code.Variables.GetFloat("MaxElevation", 75f);
		m_MinElevation = -item.Code.Variables.GetFloat("MinElevation", -20f);
		m_MaxAzimuth = item.Code.Variables.GetFloat("MaxAzimuth", 180f);

		m_FlashSizeOverride = item.Code.Variables.GetFloat("FlashOverride",m_Caliber);

		m_ShotsPerBarrel = item.Code.Variables.GetInt("ShotsPerBarrel", 1);

		if (item.Code.Variables.GetBool("HasLaserTargeter", false))
			m_LaserTargeter = new LaserTargetterModule(37132);

		// A magazine exists only when Capacity is above 1, and its Capacity counts shots. Example:
		// Capacity 10 with 2 shots per barrel holds 20 shells.
		HasMagazine = (m_MaxNbShells > 1);
		if (HasMagazine && m_ShotsPerBarrel > 1)
			m_MaxNbShells *= m_ShotsPerBarrel;

		// Undoing the elevation negation puts idle ranges back in positive-up degrees; with
		// defaults, azimuth spans -180 to 180 and elevation -20 to 75.
		SWData.IdleAzimuth.Min = -m_MaxAzimuth;
		SWData.IdleAzimuth.Max = m_MaxAzimuth;
		SWData.IdleElevation.Min = -m_MinElevation;
		SWData.IdleElevation.Max = -m_MaxElevation;
	}

	public override void Secondary(Transform T)
	{
		new WorldWarCannonUi<WorldWarCannonBase>(this).ActivateGui();
	}

	protected virtual bool AddSpecificLoadingInfo(ProTip TheInteractionReturn)
	{
		return false;
	}

	/// <summary>
	/// Elevation limits are shown with the sign flip undone, and traverse only when limited below
	/// 180.
	/// </summary>
	public override BlockTechInfo GetTechInfo()
	{
		BlockTechInfo refs = base.GetTechInfo();

		refs.AddSpec(_locFile.Get("TechInfo_ReloadTime", "Reload time [s]"), ReloadTime);

		if (HasMagazine)
		{
			refs.AddSpec(_locFile.Get("TechInfo_MagazineCapacity", "Magazine Capacity"), m_MaxNbShells);


			refs.AddSpec(_locFile.Get("TechInfo_MagazineReloadTime", "Magazine Reload time [s]"), m_MagazineReloadTime);
		}
		else
		{
			refs.AddStatement(_locFile.Get("TechInfo_NoMagazine", "No magazine"));
		}

		if (m_BarrelsPerObject > 1)
		{
			refs.AddSpec(_locFile.Get("TechInfo_NumberOfBarrels", "Number of Barrels"), m_BarrelsPerObject);
			refs.AddSpec(_locFile.Get("TechInfo_FiringPattern", "Firing Pattern"), (m_IsAlternateBarrels ? _locFile.Get("TechInfo_FiringPattern_Alternating", "Alternating") : _locFile.Get("TechInfo_FiringPattern_Simultaneous", "Simultaneous")));
		}

		if (m_ShotsPerBarrel > 1)
			refs.AddSpec(_locFile.Get("TechInfo_NbShellsFiredPerShot", "Nb shells fired per shot"), m_ShotsPerBarrel);

		refs.AddSpec(_locFile.Get("TechInfo_MaxElevation", "Max Elevation"), -m_MaxElevation);
		refs.AddSpec(_locFile.Get("TechInfo_MinElevation", "Min Elevation"), -m_MinElevation);

		if (m_MaxAzimuth < 180f)
			refs.AddSpec(_locFile.Get("TechInfo_MaxTraverse", "Max Traverse"), m_MaxAzimuth);

		return refs;
	}

	/// <summary>
	/// Stops after the title and base entries when shell power is 0. The countdown is
	/// ReloadTimeToUse minus the time since the last shot, floored at 0. The rate line adds the
	/// sustained figure only when it differs from the burst rate.
	/// </summary>
	protected override void AppendToolTip(ProTip tip)
	{
		int width = 400;
		tip.Add(Position.Title, new ProTipSegment_TitleSubTitle(item.GetInventoryName() + GetIdForName(), string.Format("{0}mm", Rounding.R0(Caliber))));
		base.AppendToolTip(tip);

		if (GetShellPower() == 0f)
		{
			tip.Add(Position.Main, new ProTipSegment_Text(width, _locFile.Get("Tip_NoAmmoControllerSelected", "<!No ammo controller selected!>")));
			return;
		}

		float shellPower = GetShellPower();
		float rateOfFire = GetFireRate();

		float firepower = GetFirepowerForRof(rateOfFire);
		float ammoUseRatio = GetAmmoUse() / GameConstants.MaterialToAmmoRatio;
		float maxRateOfFire = GetFireRate(false);
		string sustainExtra = rateOfFire == maxRateOfFire ? "" : _locFile.Format("String_Sustained", " (<<{0}>> sustained)", Rounding.R1(rateOfFire));

		ExtraToolTip(tip, width);

		float timeUntilFireable = Mathf.Max(0, ReloadTimeToUse - m_LastShellFiredTime.Since);
		if (HasMagazine)
		{
			tip.Add(Position.Main, new ProTipSegment_Text(width, _locFile.Format("Tip_Shells", "Shells:              <<{0}/{1}>>", Mathf.Max(LoadedShellCount, 0), m_MaxNbShells)));
			if (Mathf.Max(LoadedShellCount, 0) < m_MaxNbShells)
			{
				tip.Add(Position.Main, new ProTipSegment_Text(width, _locFile.Format("Tip_ReloadingIn", "Reloading in:  <<{0}s>> (<<{1}s>> reload time)", Rounding.R1(timeUntilFireable), Rounding.R1(m_MagazineReloadTime))));
			}
		}
		else
		{
			// No magazine
			if (timeUntilFireable > 0)
			{
				tip.Add(Position.Main, new ProTipSegment_Text(width, _locFile.Format("Tip_FireIn", "Can fire in:      <<{0}s>>", Rounding.R1(timeUntilFireable))));
			}
			else
			{
				tip.Add(Position.Main, new ProTipSegment_Text(width, _locFile.Get("Tip_ReadyToFire", "<<Ready to fire>>")));
			}
		}
		
		tip.Add(Position.Main, new ProTipSegment_Text(width, _locFile.Format("Tip_Firepower", "Firepower:      <<{0}>>", Rounding.R2(firepower))));
		tip.Add(Position.Main, new ProTipSegment_Text(width, _locFile.Format("Tip_ShellPower", "Shell power:   <<{0}>>", Rounding.R2(shellPower))));

		tip.Add(Position.Main, new ProTipSegment_Text(width, _locFile.Format("Tip_Inaccuracy", "Inaccuracy:     <<{0}°>>", Rounding.R2(GetAccuracy()))));
		// Material use shows the cost of a full load, and per second the sustained-fire rate.
		tip.Add(Position.Main, new ProTipSegment_Text(width, _locFile.Format("Tip_AmmoUse", "Material use:     <<{0} ({1}/s)>>", Rounding.R1(GetShellAmmoCost() * TotalShellsCapacity / GameConstants.MaterialToAmmoRatio), Rounding.R2(ammoUseRatio))));
		tip.Add(Position.Main, new ProTipSegment_Text(width, _locFile.Format("Tip_RateOfFire", "Rate of fire:    <<{0} RPM>>{1}", Rounding.R1(maxRateOfFire), sustainExtra)));
	}

	protected virtual void ExtraToolTip(ProTip tip, int width)
	{

	}

	public override float GetFirePower()
	{
		return GetFirepowerForRof(GetFireRate());
	}

	public override float GetAmmoPerSec()
	{
		return GetAmmoUse();
	}

	protected abstract float GetShellAmmoCost();
	protected abstract float GetShellPower();
	protected abstract float GetAccuracy();

	/// <summary>
	/// rof is in rounds per minute, so dividing by 60 gives power per second.
	/// </summary>
	protected float GetFirepowerForRof(float rof)
	{
		return rof * GetShellPower() / 60f;
	}

	/// <summary>
	/// Returns rounds per minute; shortReload is shells per reload cycle, halved in alternating
	/// mode. Example: 1 gun with 2 alternating barrels, 1 shot and ReloadTime 0.5 gives 120 RPM.
	/// Sustained with a magazine, 10 shells take 10 × 0.5 / 1 = 5 s plus a 5 s burst reload, so 60
	/// × 10 / 10 = 60 RPM.
	/// </summary>
	protected float GetFireRate(bool sustained = true)
	{
		float shortReload = m_GunObjects.Count * m_BarrelsPerObject * m_ShotsPerBarrel * (m_IsAlternateBarrels ? .5f : 1f);

		if (!sustained || !HasMagazine)
		{
			return 60 /*Seconds*/* shortReload / ReloadTime;
		}

		float longReload = m_MaxNbShells * ReloadTime / shortReload;
		float magCyleTime = longReload + m_MagazineReloadTime;
		return 60 /*Seconds*/* m_MaxNbShells / magCyleTime;
	}

	protected float GetAmmoUse(bool sustained = true)
	{
		float rof = GetFireRate(sustained);
		return (rof * GetShellAmmoCost() / 60f);
	}

	/// <summary>
	/// Material needed to fill the weapon to full capacity, including any magazine extension.
	/// </summary>
	public override float GetContentMaterialCostForBlueprint()
	{
		return (GetShellAmmoCost() * TotalShellsCapacity / GameConstants.MaterialToAmmoRatio);
	}

	/// <summary>
	/// Material modes pay for a full load up front and fail without loading if the stores give back
	/// a different amount. Free takes the count stored in SWData, and any other mode requests 0.
	/// The count goes to TryReload as alreadyPaidCount.
	/// </summary>
	public bool LoadInitialShells(ReloadType reloadType, ResourceStoreCollection resourceStores)
	{
		int requestedCount = 0;

		switch (reloadType)
		{
			case ReloadType.UseRefined:
			case ReloadType.UseMaterial:
				{
					float cost = GetContentMaterialCostForBlueprint();

					if (cost != resourceStores.TakeMaterialsWithTotalCheck(cost))
						return false;

					requestedCount = TotalShellsCapacity;
					break;
				}

			case ReloadType.Free:
				{
					requestedCount = (int)SWData.LoadedShellCount;
					break;
				}
		}

		return TryReload(requestedCount);
	}

	/// <summary>
	/// A carried object plus the block-local pose it is posed from each step.
	/// </summary>
	public abstract class StandardSubObject
	{
		public ICarriedObjectReference objectReference;
		public Vector3 DefaultPosition = Vector3.zero;
		public Quaternion DefaultRotation = Quaternion.identity;

		protected StandardSubObject(ICarriedObjectReference InitObjectReference, Vector3 InitDefaultPosition, Quaternion InitDefaultRotation)
		{
			objectReference = InitObjectReference;
			DefaultPosition = InitDefaultPosition;
			DefaultRotation = InitDefaultRotation;
		}
	}

	private class ShieldSubObject : StandardSubObject
	{
		public ShieldSubObject(ICarriedObjectReference InitObjectReference, Vector3 InitDefaultPosition, Quaternion InitDefaultRotation)
			: base(InitObjectReference, InitDefaultPosition, InitDefaultRotation)
		{
		}
	}

	public class GunSubObject : StandardSubObject
	{
		public List<BarrelSubObject> BarrelsWithRecoil = new List<BarrelSubObject>();
		public float LaunchDistance = 0f;
		public float LaunchHeight = 0f;
		public float FlashDistance = 0f;
		public float BarrelSpacing = 0f;
		public int Index = 0;

		public GunSubObject(ICarriedObjectReference InitObjectReference, Vector3 InitDefaultPosition, Quaternion InitDefaultRotation, float InitLaunchDistance, float InitLaunchHeight, float InitFlashDistance, float InitBarrelSpacing, int InitIndex = 0)
			: base(InitObjectReference, InitDefaultPosition, InitDefaultRotation)
		{
			LaunchDistance = InitLaunchDistance;
			LaunchHeight = InitLaunchHeight;
			FlashDistance = InitFlashDistance;
			BarrelSpacing = InitBarrelSpacing;
			Index = InitIndex;
		}
	}

	/// <summary>
	/// next is the barrel step the spin has reached, advanced modulo NbBarrels after each volley.
	/// </summary>
	private class GatlingSubObject : StandardSubObject
	{
		public string Name = string.Empty;
		public int NbBarrels = 1;
		public float RotationCoef = 1f;
		public int next = 0;
		public int Index = 0;

		public GatlingSubObject(ICarriedObjectReference InitObjectReference, Vector3 InitDefaultPosition, Quaternion InitDefaultRotation, string InitName, int InitNbBarrels = 1, float InitRotationCoef = 1f, int InitIndex = 0)
			: base(InitObjectReference, InitDefaultPosition, InitDefaultRotation)
		{
			Name = InitName;
			NbBarrels = InitNbBarrels;
			RotationCoef = InitRotationCoef;
			Index = InitIndex;
		}
	}

	/// <summary>
	/// LastShellFiredTime is a GameTimer time set by SpecialEffectAfterFiring and read by
	/// ManageBarrelRecoil.
	/// </summary>
	public class BarrelSubObject : StandardSubObject, IComparable<BarrelSubObject>
	{
		public string Name = string.Empty;
		public float RecoilDistance = 0f;
		public float RecoilTime = 0f;
		public float LastShellFiredTime = 0f;
		public int Index = 0;

		public BarrelSubObject(ICarriedObjectReference InitObjectReference, Vector3 InitDefaultPosition, Quaternion InitDefaultRotation, string InitName, float InitRecoilDistance, float InitRecoilTime, int InitIndex = 0)
			: base(InitObjectReference, InitDefaultPosition, InitDefaultRotation)
		{
			Name = InitName;
			RecoilDistance = InitRecoilDistance;
			RecoilTime = InitRecoilTime;
			Index = InitIndex;
		}

		/// <summary>
		/// Orders barrels by DefaultPosition.x ascending, so sorting puts the lowest x at index 0;
		/// equal x compares as 0.
		/// </summary>
		public int CompareTo(BarrelSubObject OtherBarrel)
		{

			if (OtherBarrel.DefaultPosition.x < DefaultPosition.x)
				return 1;
			else if (OtherBarrel.DefaultPosition.x > DefaultPosition.x)
				return -1;

			return 0;
		}
	}
	/// <summary>
	/// Carries a queued shot's FiredMunitionReturn and damage logger to ReallyFire when the
	/// callback is applied, so the actual firing runs after WeaponFire returns.
	/// </summary>
	public class FireCallback : CallbackWithObjects<WorldWarCannonBase, FiredMunitionReturn, IDamageLogger>
	{
		public FireCallback(WorldWarCannonBase obj) : base(obj)
		{
		}

		protected override void ApplyTo(WorldWarCannonBase obj, FiredMunitionReturn firedMunitionReturn, IDamageLogger damageLogger)
		{
			obj.ReallyFire(firedMunitionReturn, damageLogger);
		}
	}
}

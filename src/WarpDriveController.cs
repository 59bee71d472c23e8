/*
 * A warp drive controller that charges stored energy from the construct and then moves the whole
 * construct along its forward axis. Rods, stabilizers and terminators found by the node's feeler
 * pass set RodLength and per-axis stabilizer counts, which UpdateAfterFeelers and UpdateLengths
 * turn into capacity, charge rate, efficiency and stabilization time. A warp can be requested
 * through control input, the governed variable or RequestWarp, and is carried out in the fixed
 * update by TriggerWarp. TriggerWarp pools energy from every controller facing the same way, clips
 * the distance for terrain and other constructs, and queues DoWarpCallback to move the construct;
 * servers also send the distance to clients.
 */
using System.Collections.Generic;
using SeltaVel.Blocks.WarpDrive;
using SeltaVel.Blocks.WarpDrive.Ui;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Forces;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.GridCasts;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Weapons;


public class WarpDriveController : BlockWithControlAndGovernedVariable, IGoverningBlock<WarpDriveNode>
{
	private Transform _warpTrans;
	private SizeChanger _sizeChanger;
	private DoWarpCallback _callbackForWarp;
	private ParticleSystem _warpDriveJump;
	private BlockModule_Hot _hot;

	public WarpDriveData Data { get; protected set; } = new WarpDriveData(1u);

	public WarpDriveNode Node { get; set; }
	public INode NodeInterface => Node;

	public float MaxEnergyPerSec { get; set; }
	public float MaxEnergy { get; set; }
	public float EnergyPerSec { get; set; }
	public float Energy { get; set; }

	public float Efficiency { get; protected set; }
	public float StabilizationTime { get; protected set; }

	/// <summary>
	/// LastWarpTime gates this drive by StabilizationTime; LastGlobalWarpTime is reset on every
	/// controller of the construct at each warp, so drives facing other ways also wait out the
	/// global cooldown.
	/// </summary>
	public readonly GameTime LastGlobalWarpTime = new GameTime();
	public readonly GameTime LastWarpTime = new GameTime();
	/// <summary>
	/// WarpRequest holds a pending distance; above zero it is acted on in the next fixed update,
	/// and it is zeroed when the drive is not ready or a warp is carried out.
	/// </summary>
	protected float WarpRequest;
	protected float LastWarpEnergy;

	public float TotalMass { get; set; }
	public float XLength { get; set; }
	public float YLength { get; set; }
	public float ZLength { get; set; }

	public int RodLength { get; set; }
	public int XStabilizers { get; set; }
	public int YStabilizers { get; set; }
	public int ZStabilizers { get; set; }
	/// <summary>
	/// WasLoaded lets UpdateAfterFeelers restore the saved energy only on its first run.
	/// </summary>
	public bool WasLoaded;
	protected float SpawnTime;

	/// <summary>
	/// maximum possible distance this warpdrive can go, assuming all the energy it can theoretically go stored up
	/// </summary>
	public float MaxDistance => WarpDriveConstants.DistancePerEnergy * MaxEnergy / TotalMass;
	public float CurrentMaxDistance => WarpDriveConstants.DistancePerEnergy * Energy / TotalMass;
	public float DetectionSignature => _hot.Temperature;
	/// <summary>
	/// Ready needs this drive's stabilization time to have passed, and also the larger of the
	/// global cooldown and the data's minimum warp delay.
	/// </summary>
	public bool IsReady => LastWarpTime.Since >= StabilizationTime
						&& LastGlobalWarpTime.Since >= Mathf.Max (WarpDriveConstants.GlobalWarpCooldown, Data.MinWarpDelay.Us);

	public override void BlockStart ()
	{
		base.BlockStart ();

		Data.ChargeRate.SetChangeAction (new System.Action<float, float, ChangeFunctionCallType> (UpdateChargeRate));
		Data.Controller = this;
		_sizeChanger = new SizeChanger (() => IsAlive);
		_warpTrans = MainConstruct.GameObject.myTransform;
		_callbackForWarp = new DoWarpCallback (this);
		// DetectionSignature reads this heat module; each warp adds heat in proportion to the
		// energy spent, and the module is given a CoolingFractionPerSecond of 0.15.
		_hot = new BlockModule_Hot (this)
		{
			CoolingFractionPerSecond = 0.15f,
			TotalTemperatureWeighting = 0.9f,
			LeftDownBackWeighting = new Vector3 (1, 1, 1),
			RightUpFrontWeighting = new Vector3 (1, 1, 1)
		};

		Control.Configure (this, RunControl);

		SpawnTime = GameTimer.Instance.GameTime;
		UpdateLengths ();
	}

	protected override void AssessResponse (ISectorTimeStep dt, float f)
	{
		if (f == 0)
		{

		}
		else if (f > 0)
		{
			// A positive response warps the target distance scaled by f, capped at the pooled
			// range, and forces that exact distance; for example a target of 1000, f of 0.5 and an
			// 800 cap give a forced 500, which is accepted because 800 is at least 500.
			RequestWarp (Mathf.Min (Data.TargetDistance.Us * f, MaxTotalDistance ()), true);
		}
		else if (f < 0)
		{
			// A negative response asks for that fraction of the full pooled range without forcing
			// it, so TriggerWarp clips it later to what is possible.
			RequestWarp (MaxTotalDistance () * -f, false);
		}
	}

	public void UpdateChargeRate ()
	{
		// ChargeRate scales the rod-derived maximum, so a ChargeRate of 0.5 halves
		// MaxEnergyPerSec.
		EnergyPerSec = MaxEnergyPerSec * Data.ChargeRate.Us;
	}

	private void UpdateChargeRate (float newValue, float oldValue, ChangeFunctionCallType changeType)
	{
		UpdateChargeRate ();
	}

	public override void TagFeelerConnectRules (IConnectionTypes feeler)
	{
		// Connections are wiped first so each call leaves exactly one. The feeler pointing along
		// local forward accepts type 0, which rods declare, and every other direction accepts type
		// 2, which stabilizers declare.
		feeler.WipeConnections ();

		if (feeler.LocalOutDirection == Vector3i.forward)
			feeler.SetConnection (0);
		else
			feeler.SetConnection (2);
	}

	public override void StateChanged (IBlockStateChange change)
	{
		base.StateChanged (change);

		// Registration and removal mirror each other across the node set, heat, controller store,
		// scaling and fixed update, so a block lost to the construct stops charging and drops out
		// of the pooled warp.
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<WarpDriveNodeSet> ().AddSender (this);
			MainConstruct.HotObjectsRestricted.AddHotObject (_hot);
			MainConstruct.iBlockTypeStorage.WarpControllerStore.Add (this);
			MainConstruct.ScalingRestricted.AddSizeChanger (_sizeChanger);
			MainConstruct.SchedulerRestricted.RegisterForFixedUpdate (RunFixedUpdate);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<WarpDriveNodeSet> ().RemoveSender (this);
			MainConstruct.HotObjectsRestricted.RemoveHotObject (_hot);
			MainConstruct.iBlockTypeStorage.WarpControllerStore.Remove (this);
			MainConstruct.ScalingRestricted.RemoveSizeChanger (_sizeChanger);
			MainConstruct.SchedulerRestricted.UnregisterForFixedUpdate (RunFixedUpdate);
		}
	}

	public void UpdateLengths ()
	{
		// TotalMass
		if (SpawnTime < GameTimer.Instance.GameTime - 2)
		{
			// Mass is used only once more than two seconds have passed since spawn. Until then, or
			// when the mass is missing or zero, TotalMass is float.MaxValue, which makes
			// RequestWarp and MaxTotalDistance refuse.
			double? massKg = MainConstruct.PartPhysicsRestricted?.TotalMassInterface?.TotalMass.Kg;
			// Otherwise the mass in kg is divided by ten, so 20000 kg gives a TotalMass of 2000.
			TotalMass = massKg.HasValue && massKg.Value != 0 ? (float)(massKg.Value / 10) : float.MaxValue;
		}
		else
			TotalMass = float.MaxValue;

		// dimensions
		XLength = MainConstruct.AllBasicsRestricted.GetActualWidth ();
		YLength = MainConstruct.AllBasicsRestricted.GetActualHeight ();
		ZLength = MainConstruct.AllBasicsRestricted.GetActualLength ();

		if (LocalForward.x != 0)
		{
			// Each stabilizer term is the count over its axis length, capped at 1, so the sum runs
			// from 0 to 2. For example, 3 Y stabilizers on a 6 long hull give 0.5 and 10 Z
			// stabilizers on a 5 long hull give 1, a total of 1.5 that takes 1.5 times
			// StabilizationTimeDiff off the maximum time.
			float stabTime = Mathf.Min (1, YStabilizers / YLength) + Mathf.Min (1, ZStabilizers / ZLength);

			// Efficiency is rod length over the hull's extent along the drive's forward axis, so a
			// rod of 10 in a hull 20 long gives 0.5.
			Efficiency = RodLength / XLength;
			StabilizationTime = WarpDriveConstants.MaxStabilizationTime - WarpDriveConstants.StabilizationTimeDiff * stabTime;
		}
		else if (LocalForward.y != 0)
		{
			float stabTime = Mathf.Min (1, XStabilizers / XLength) + Mathf.Min (1, ZStabilizers / ZLength);

			Efficiency = RodLength / YLength;
			StabilizationTime = WarpDriveConstants.MaxStabilizationTime - WarpDriveConstants.StabilizationTimeDiff * stabTime;
		}
		else
		{
			float stabTime = Mathf.Min (1, XStabilizers / XLength) + Mathf.Min (1, YStabilizers / YLength);
			Efficiency = RodLength / ZLength;
			StabilizationTime = WarpDriveConstants.MaxStabilizationTime - WarpDriveConstants.StabilizationTimeDiff * stabTime;
		}
	}

	public void ResetForFeelers ()
	{
		// Counters start at 1 before the feelers add to them, so each ends at least 1.
		RodLength = 1;
		XStabilizers = YStabilizers = ZStabilizers = 1;
		MaxEnergyPerSec = 0;
	}

	public void UpdateAfterFeelers ()
	{
		MaxEnergyPerSec = RodLength * WarpDriveConstants.RodEnergyPerSec;
		MaxEnergy = RodLength * WarpDriveConstants.RodCapacity;

		Energy = Mathf.Min (Energy, MaxEnergy);

		UpdateChargeRate ();

		// On the first pass the saved energy is restored, capped at capacity, replacing the value
		// just clamped.
		if (!WasLoaded)
		{
			Energy = Mathf.Min (Data.SavedWarpEnergy, MaxEnergy);
			WasLoaded = true;
		}
	}

	protected override void RunControl (StimulusDirection stimulusDirection)
	{
		// Positive input warps the target distance unforced, so it is clipped later; negative
		// input forces it, so the request fails if the pooled range is shorter.
		if (stimulusDirection == StimulusDirection.Positive)
			RequestWarp (Data.TargetDistance, false);
		else if (stimulusDirection == StimulusDirection.Negative)
			RequestWarp (Data.TargetDistance, true);
	}

	protected void RunFixedUpdate (ISectorTimeStep dt)
	{
		if (Node == null)
			return;

		ulong frame = GameTimer.Instance.FrameCounter;

		// update the lengths
		if (frame % 40 == 0)
		{
			// Lengths, mass and efficiency are refreshed only every 40th frame.
			UpdateLengths ();
		}

		// feed energy to power storage
		float demand = Efficiency * (MaxEnergy - Energy);
		// Charging is limited both by the room left and by this step's rate, each scaled by
		// Efficiency. The construct is asked for amount/Efficiency, and any shortfall it reports
		// is scaled back and removed. For example, Efficiency 0.5, capacity 100, stored 90, 40 per
		// second and a 0.02 step give a supply of 0.4 and a request of 0.8. If the construct gives
		// only 0.3, the 0.5 shortfall costs 0.25, so 0.15 is stored.
		float supply = Efficiency * EnergyPerSec * dt.DeltaTime;
		float amount = Mathf.Min (demand, supply);
		// The Efficiency check keeps the division by it away from zero.
		if (amount > 0 && Efficiency > 0)
		{
			float lost = MainConstruct.GetForce ().Energy.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed (amount / Efficiency);
			Energy = Mathf.Clamp (Energy + amount - lost * Efficiency, 0f, MaxEnergy);
		}

		// size annimation
		if (LastWarpTime.Since <= 0.5f)
			_sizeChanger.SizeToChangeTo = Mathf.Clamp01 (LastWarpTime.Since * 2);
		else
			_sizeChanger.SizeToChangeTo = 1f;

		// perform warp
		if (WarpRequest > 0)
		{
			// Readiness is checked again because it can lapse between the request and this update,
			// for example when a warp has just reset the global time. The request is then dropped,
			// not kept.
			if (!IsReady)
				WarpRequest = 0;
			else
				TriggerWarp ();
		}
	}

	public bool RequestWarp (float distance = 5000f, bool forceDistance = false)
	{
		// A request is stored only when the drive is ready and a real mass is known. Unforced
		// requests are accepted at any distance, and forced ones only within the pooled range.
		if (IsReady && TotalMass > 0 && TotalMass != float.MaxValue)
		{
			if (!forceDistance || MaxTotalDistance () >= distance)
			{
				WarpRequest = distance;
				return true;
			}
		}

		return false;
	}

	protected void TriggerWarp ()
	{
		// Clients do not run the warp themselves; they receive the distance through
		// SyncroniseUpdate.
		if (Net.IsClient)
			return;

		// get all drives on the construct that are available
		float maxPossibleDistance = MaxTotalDistance ();
		// A zero range, caused by a not-ready same-facing drive or an unknown mass, cancels the
		// request.
		if (maxPossibleDistance == 0)
		{
			WarpRequest = 0;
			return;
		}

		// hold fire after the warp
		List<ConstructableWeapon> weapons = MainConstruct.WeaponryRestricted.Weapons;
		for (int i = 0; i < weapons.Count; i++)
			weapons [i].HoldFireFor = WarpDriveConstants.HoldFireSecsAfterWarp;

		// distance depending on energy
		float distance = Mathf.Min (WarpRequest, maxPossibleDistance);

		// distance depending on construct and terrain
		distance = MaxDistanceForTerrain (distance);
		distance = MaxDistanceForConstructs (distance);

		// energy used by the drivers
		float usedFraction = Mathf.Clamp01 (distance / maxPossibleDistance);

		// warp
		var allControllers = MainConstruct.iBlockTypeStorage.WarpControllerStore.Blocks;
		int count = allControllers.Count;
		float totalEnergyUsed = 0;
		for (int i = 0; i < count; i++)
		{
			var warpController = allControllers [i];
			// Drives facing another way spend nothing but restart their global cooldown.
			if (warpController.LocalForward != LocalForward)
			{
				warpController.LastGlobalWarpTime.Now ();
				continue;
			}

			warpController.LastWarpEnergy = warpController.Energy * usedFraction;
			warpController.Energy = Mathf.Max (0, warpController.Energy - warpController.LastWarpEnergy);
			warpController.WarpRequest = 0;
			totalEnergyUsed += warpController.LastWarpEnergy;
			warpController._hot.Temperature += warpController.LastWarpEnergy * WarpDriveConstants.DetectionPerWarpEnergy;

			warpController.LastWarpTime.Now ();
			warpController.LastGlobalWarpTime.Now ();
		}

		// predict real distance
		distance = totalEnergyUsed * WarpDriveConstants.DistancePerEnergy / TotalMass;

		// On a server, the final distance is recomputed from the energy actually spent and sent to
		// clients, and then the local callback is queued.
		if (Net.IsServer)
		{
			GetConstructableOrSubConstructable ().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock (this, distance);
		}

		_callbackForWarp.Enqueue (distance);
	}

	public override void SyncroniseUpdate (float distance)
	{
		// Clients queue the server's distance through the same callback, so both sides move by the
		// same amount.
		_callbackForWarp.Enqueue (distance);
	}

	public float MaxTotalDistance (bool returnForNonReadyDrives = false)
	{
		// The range is zero unless readiness is waived or this drive is ready, and also zero
		// unless a real mass is known.
		if (!(returnForNonReadyDrives || IsReady) || TotalMass == 0 || TotalMass == float.MaxValue)
			return 0f;

		float totalEnergy = 0;
		var allControllers = MainConstruct.iBlockTypeStorage.WarpControllerStore.Blocks;
		int count = allControllers.Count;
		for (int i = 0; i < count; i++)
		{
			var warpController = allControllers [i];
			if (warpController.LocalForward != LocalForward)
				continue;

			// One same-facing drive that is not ready makes the whole range zero, so a pooled warp
			// needs every drive facing that way to be ready.
			if (!(returnForNonReadyDrives || warpController.IsReady))
				return 0;

			totalEnergy += warpController.Energy;
		}

		// The summed energy is divided by this controller's mass figure; for example, 200 energy
		// over a mass of 2000 gives 0.1 times DistancePerEnergy.
		return totalEnergy * WarpDriveConstants.DistancePerEnergy / TotalMass;
	}

	private float MaxDistanceForTerrain (float distance)
	{
		IAABB aabb = MainConstruct.AABB;
		Vector3 direction = GameWorldForwards;
		// Paths are cast a safety distance beyond the wanted distance, from five points at height
		// m.y: the four m/M combinations in x and z, plus their centre.
		float range = distance + WarpDriveConstants.TerrainSafetyDistance;
		float returnDistance = float.MaxValue;

		TerrainHit hit = TerrainCast.CheckPath (new Vector3 (aabb.m.x, aabb.m.y, aabb.m.z), direction, range, true);
		// A miss leaves returnDistance unchanged, so with no hit at all it stays float.MaxValue
		// and the distance passes through.
		returnDistance = Mathf.Min (returnDistance, hit.Hit ? hit.Distance : returnDistance);

		hit = TerrainCast.CheckPath (new Vector3 (aabb.m.x, aabb.m.y, aabb.M.z), direction, range, true);
		returnDistance = Mathf.Min (returnDistance, hit.Hit ? hit.Distance : returnDistance);

		hit = TerrainCast.CheckPath (new Vector3 (aabb.M.x, aabb.m.y, aabb.m.z), direction, range, true);
		returnDistance = Mathf.Min (returnDistance, hit.Hit ? hit.Distance : returnDistance);

		hit = TerrainCast.CheckPath (new Vector3 (aabb.M.x, aabb.m.y, aabb.M.z), direction, range, true);
		returnDistance = Mathf.Min (returnDistance, hit.Hit ? hit.Distance : returnDistance);

		hit = TerrainCast.CheckPath (new Vector3 ((aabb.m.x + aabb.M.x) / 2, aabb.m.y, (aabb.m.z + aabb.M.z) / 2), direction, range, true);
		returnDistance = Mathf.Min (returnDistance, hit.Hit ? hit.Distance : returnDistance);

		// The nearest hit, less the safety margin, caps the distance. A hit closer than the margin
		// gives a negative result, which leads to no warp.
		return Mathf.Min (distance, returnDistance - WarpDriveConstants.TerrainSafetyDistance);
	}

	private float MaxDistanceForConstructs (float targetDistance)
	{
		List<MainConstruct> constructables = StaticConstructablesManager.constructables;
		// Other constructs must stay at least boundBoxLimit from the shifted box: a share of the
		// jump length, but never below the minimum safety distance.
		float boundBoxLimit = Mathf.Max (WarpDriveConstants.MinVehicleSafetyDistance, targetDistance * WarpDriveConstants.VehicleSafetyDistance);

		float steps = WarpDriveConstants.VehicleSafetyStep;
		// Candidate distances step back from the full distance by VehicleSafetyStep; 1000 with a
		// step of 100 tries 1000, 900 and so on down to 100. A distance below one step tries
		// nothing and returns 0.
		int iterations = (int)(targetDistance / steps);
		for (int i = 0; i < iterations; ++i)
		{
			float distance = targetDistance - (i * steps);
			bool blocked = false;
			var direction = GameWorldForwards * distance;
			// The construct's box is copied, shifted by the candidate jump, and tested against
			// every other construct's box.
			var aabb = MainConstruct.AABB.Duplicate (direction);

			for (int j = 0; j < constructables.Count; j++)
			{
				MainConstruct construct = constructables [j];
				if (construct == MainConstruct)
					continue;

				var other = construct.AABB;
				if (aabb.Intersection (other, boundBoxLimit))
				{
					blocked = true;
					break;
				}
			}

			if (!blocked)
			{
				return distance;
			}
		}

		return 0;
	}


	private void WarpEffectLocation (Vector3 location, bool leave)
	{
		// _warpTrans is the construct's own transform, so this also sets the construct's position
		// to the effect location.
		_warpTrans.position = location;
		// The particle start size is half the largest of the construct's used-space dimensions.
		float maxSize = Mathf.Max (new [] { MainConstruct.AllBasicsRestricted.GetSizeOfUsedSpace ().z, MainConstruct.AllBasicsRestricted.GetSizeOfUsedSpace ().y, MainConstruct.AllBasicsRestricted.GetSizeOfUsedSpace ().x });
		Vector3 effectScale = new Vector3 (1, 1, 1);

		if (leave)
		{
			_warpDriveJump = R_Gameplay.WarpDriveDepartEffect.InstantiateACopy (_warpTrans).GetComponent<ParticleSystem> ();
			WarpSound ();
		}
		else
			_warpDriveJump = R_Gameplay.WarpDriveArriveEffect.InstantiateACopy (_warpTrans).GetComponent<ParticleSystem> ();

		ParticleSystem particleSystem = _warpDriveJump.GetComponent<ParticleSystem> ();
		ParticleSystem.MainModule main = particleSystem.main;
		main.startSize = maxSize / 2;
		particleSystem.transform.localScale = effectScale;
		particleSystem.Emit (1);
	}

	public void WarpSound ()
	{
		// The first of the item's sounds is played at the block; nothing plays when no request is
		// built.
		SoundRequest request = SoundExtensions.CreateSoundRequest (item.Sounds, 0, GameWorldPosition);
		if (request != null)
			Pooler.GetPool <AdvSoundManager> ().PlaySound (request);
	}

	public override void Secondary (Transform T)
	{
		new WarpControllerUi (this).ActivateGui (GuiActivateType.Default);
	}

	protected override void AppendToolTip (ProTip tip)
	{
		base.AppendToolTip (tip);

		tip.SetSpecial_Name (item.DisplayName.ToString (), item.Description.ToString ());

		if (Node == null)
			tip.InfoOnly = true;
		else
			WarpSharedUiHelper.AppendRodTip (tip, this);
	}

	/// <summary>
	/// Queued action that applies a warp distance: it resets the warp timers, pushes a force, plays
	/// the depart and arrive effects and moves the construct.
	/// </summary>
	public class DoWarpCallback : CallbackWithObject <WarpDriveController, float>
	{
		public DoWarpCallback (WarpDriveController obj) : base (obj)
		{
		}

		protected override void ApplyTo (WarpDriveController obj, float distance)
		{
			WarpDriveNode node = obj.Node;
			if (node == null)
				return;

			if (!(obj.MainConstruct is MainConstruct molecule))
				return;

			// Timers are reset before the frozen check, so a frozen construct still starts its
			// cooldown without moving.
			obj.LastWarpTime.Now ();
			molecule.LastWarpTime.Now ();

			if (molecule.State == enumConstructableState.frozen)
				return;

			// size annimation
			obj._sizeChanger.SizeToChangeTo = 0;

			// create a force in the direction we are going
			Vector3 forward = obj.GameWorldForwards.normalized;
			float mass = obj.TotalMass;
			// The force scales with distance and mass, using 1 when the mass is float.MaxValue.
			float baseForce = distance * (mass == float.MaxValue ? 1 : mass) * WarpDriveConstants.ForcePerMassAndDistance;
			molecule.PlatformPhysicsRestricted.RequestForce (ForcePools.Global.Acquire ().Initialise (forward * baseForce, obj.GameWorldPosition, enumForceType.WARP));

			// warp effect at the old location
			obj.WarpEffectLocation (molecule.SafePosition, true);

			// warp
			molecule.MainThreadPosition += forward * distance;

			// warp effect at the new location
			obj.WarpEffectLocation (molecule.MainThreadPosition, false);

			// register a transformshifted event
			molecule.TransformShifted ();
			molecule.TopSpeedAndAltitude.ExternalTriggerTimeToStopMeasurement.Now ();
		}
	}
}

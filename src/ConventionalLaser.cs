/*
 * Runs a laser weapon block that takes energy from a connected laser node on every scheduled fixed
 * update and fires a continuous-wave part, a pulsed part, or both, through a damage helper.
 * WeaponStart builds the beam object and caches its light, lens flare and particle systems.
 * WeaponFire opens a short firing window and records the gunner. StateChanged adds
 * FixedUpdate_Fire to the construct's fixed-update scheduler; that method checks each firing gate,
 * spends the energy, applies damage and drives the visuals. WeaponCheckDirection sets the aim
 * direction and the canFire flag that the fire path reads, and ColorBeamCallback recolours every
 * cached effect.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.Profiling;
using SeltaVel.Effects.Creators;
using SeltaVel.Effects.Creators.Lasers;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Effects.Pools.Lasers;
using SeltaVel.Effects.SpecialSounds;
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Core;
using SeltaVel.Blocks.Lasers;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Blocks.Lasers.Weaponry;

public abstract class ConventionalLaser : LaserWeaponBase
{
	protected ConventionalLaser()
	{
	}

	/// <summary>
	/// Networked weapon state. The server writes IsFiring.Us, and the fire path reads
	/// HoldFireEnergyPercentage as the energy floor.
	/// </summary>
	public ConventionalLaserData Data
	{
		get;
		set;
	} = new ConventionalLaserData(6124);

	/// <summary>
	/// Holds the tooltip strings used by the Append methods; the static constructor loads it once
	/// for the type.
	/// </summary>
	public static ILocFile _locFile;

	static ConventionalLaser()
	{
		_locFile = Loc.GetFile("Laser_Conventional");
	}

	/// <summary>
	/// _lastFireTime is set in FixedUpdate_Fire only when a shot actually goes out, not when
	/// WeaponFire accepts a request.
	/// </summary>
	protected override bool WeaponFireSetsLastFired
	{
		get => false;
	}

	protected abstract Vector3 GetLaserExitPoint();
	protected abstract void DrawBeam(LineRenderer LR, Vector3 exitPoint, Vector3 direction, Vector3 hitPoint);
	/// <summary>
	/// Blue continuous and green pulse are the defaults that ColorBeamCallback restores when black
	/// is applied.
	/// </summary>
	private Color _continuousColor = Color.blue;
	protected Color _pulseColor = Color.green;

	/// <summary>
	/// Each WeaponFire moves this deadline 0.25 s ahead, and the server derives IsFiring from
	/// whether the deadline has passed. Firing therefore stops about a quarter second after the
	/// last fire request.
	/// </summary>
	private readonly GameTimeUntil _fireUntil = new GameTimeUntil();
	private float _audioPitch = 1;
	protected Light cwLight;
	private LensFlare cwLensEffect;
	private ParticleSystem.MainModule cwFireParticle;
	private ParticleSystem cwFirePS;
	private ParticleSystem.MainModule pulseFireParticle;
	private ParticleSystem pulseFirePS;

	protected LaserBeams _continuousWaveBeam;
	/// <summary>
	/// Counts consecutive fixed updates spent below the hold-fire energy floor. Effects are hidden
	/// only once the count reaches 5, so a brief dip does not make the beam flicker; the count
	/// resets when energy is above the floor again.
	/// </summary>
	private int _framesSinceLimited = 0;

	/// <summary>
	/// Starts as null so that the first EnableOrDisableEffects call always applies. After that,
	/// calls with an unchanged state return early.
	/// </summary>
	private bool? _effectState = null;

	/// <summary>
	/// Set from FMR.ForceFire and cleared after one fixed update. It lets that update skip the
	/// canFire and IsFiring gate.
	/// </summary>
	private bool _forceFire = false;
	private IDamageLogger _cachedDamageLogger = null;

	/// <summary>
	/// Taken from the latest WeaponFire and passed to the damage helper's SetTypes before each
	/// shot.
	/// </summary>
	private bool _hitMissiles;

	public override void WeaponStart()
	{
		_damageHelper = new LaserDamageHelper ();

		// The beam is created at the block's current world pose in the continuous colour. Its
		// first child carries the muzzle light, flare and particles, and the root's particle
		// system emits pulse flashes.
		_continuousWaveBeam = new LaserBeamMaker (GameWorldPosition, GameWorldRotation){Color = _continuousColor}
			.MakeBeam<LaserBeams> ()
			.GetComponent<LaserBeams> ();

		Transform firePos = _continuousWaveBeam.transform.GetChild (0);

		cwLight = firePos.GetComponent<Light>(); 
		cwLensEffect = firePos.GetComponent<LensFlare>();
		cwFireParticle = firePos.GetComponent<ParticleSystem> ().main;
		cwFirePS = firePos.GetComponent<ParticleSystem> ();

		pulseFireParticle = _continuousWaveBeam.GetComponent<ParticleSystem> ().main;
		pulseFirePS = _continuousWaveBeam.GetComponent<ParticleSystem> ();
		// With world simulation space, emitted pulse particles stay where they were emitted
		// instead of moving with the beam object.
		pulseFireParticle.simulationSpace = ParticleSystemSimulationSpace.World;

		// Effects start hidden; this call also sets _effectState to false.
		EnableOrDisableEffects (false);

		// Carry the beams with us to other constructs
		GetConstructableOrSubConstructable ()
			.CarriedObjectsRestricted.AddObject (new CarriedObjectReference (this, _continuousWaveBeam.gameObject, LocalPosition, LocalRotation));

		ReloadTime = 0;

		// Created after the effect components are cached, because ApplyTo writes to cwLight,
		// cwLensEffect and both particle modules.
		ColorCallback = new ColorBeamCallback(this);
	}

	public ColorBeamCallback ColorCallback { get; private set; }

	/// <summary>
	/// Switches effects only when the state actually changes. Enabling sizes the light range to 3 ×
	/// width and the particle start size to width; for example, width 0.5 gives range 1.5. Width is
	/// read only at the moment of enabling.
	/// </summary>
	protected void EnableOrDisableEffects(bool newState)
	{
		if (_effectState.HasValue && _effectState.Value == newState)
		{
			return;
		}
		_effectState = newState;
		_continuousWaveBeam.LineRenderer.enabled = newState;

		_continuousWaveBeam.transform.GetChild (0).gameObject.SetActive (newState);

		if (!newState) {
			cwFirePS.Stop ();
		} else {
			cwFirePS.Play ();
			float width = GetWidth ();

			cwLight.range = 3 * width;
			cwFireParticle.startSize = width;
		}
	}




	public class ColorBeamCallback : CallbackWithObject<ConventionalLaser, Color>
	{
		public ColorBeamCallback(ConventionalLaser obj) : base(obj)
		{
		}

		/// <summary>
		/// Black resets the colours to the defaults: blue beam, light, flare and muzzle particles,
		/// and green pulse. Any other colour applies to the continuous and pulse effects alike.
		/// </summary>
		protected override void ApplyTo(ConventionalLaser obj, Color toApply)
		{
			if (toApply != Color.black)
			{
				obj._continuousColor = toApply;
				obj._pulseColor = toApply;
				obj._continuousWaveBeam.ChangeColor(toApply);

				obj.cwLight.color = toApply;
				obj.cwLensEffect.color = toApply;
				obj.cwFireParticle.startColor = toApply;
				obj.pulseFireParticle.startColor = toApply;
			}
			else
			{
				Color original = Color.blue;
				Color originalP = Color.green;
				obj._continuousColor = original;
				obj._pulseColor = originalP;
				obj._continuousWaveBeam.ChangeColor (original);

				obj.cwLight.color = original;
				obj.cwLensEffect.color = original;
				obj.cwFireParticle.startColor = original;
				obj.pulseFireParticle.startColor = originalP; 
			}
		}
	}

	/// <summary>
	/// The gates run in this order. No node, or no force flag while aiming fails or not firing, or
	/// waiting for charge: hide the effects and stop. Below the energy floor: stop, and hide the
	/// effects after 5 frames. Otherwise check weapon sync, spend energy and fire whichever part is
	/// worth firing.
	/// </summary>
	private void FixedUpdate_Fire(ITimeStep dt)
	{
		if ( Net.NotClient )
		{
			// Only the server or host derives IsFiring from the fire window; clients use the value
			// synchronised through Data.
			Data.IsFiring.Us = !_fireUntil.Happened;
		}

		if (LaserPromisedTo == null)
		{
			EnableOrDisableEffects(false);
			return;
		}

		if(SeltaVel.Profiling.P.Active) AbstractModule<LaserProfiler>.Instance.LaserFire.Start();
		if (!_forceFire && (!canFire || !Data.IsFiring))
		{
			EnableOrDisableEffects (false);
			AbstractModule<LaserProfiler>.Instance.LaserFire.Finish(-1f);
			return;
		}
		// The force flag lasts for one update only.
		_forceFire = false;

		if (LaserPromisedTo.HasToWaitForCharge()) {
			EnableOrDisableEffects (false);
			return;
		}


		// For example, a HoldFireEnergyPercentage of 30 gives a floor of 0.3, so a total energy
		// fraction of 0.25 holds fire.
		if (LaserPromisedTo.TotalEnergyFraction () < (float)Data.HoldFireEnergyPercentage / 100) {
			_framesSinceLimited++;
			if (_framesSinceLimited >= 5) {
				EnableOrDisableEffects (false);
			}
			return;
		}
		_framesSinceLimited = 0;

		bool syncAllowsFiring = true;
		LaserRequestReturn cwReturnValue = null;
		LaserRequestReturn pulseReturnValue = null;

		// If we are in a weapons group, check that the group is firing
		if ( WeaponSyncData.SyncedWeaponId > 0 && SyncedWeapon != null )
		{
			// Grab the energy available of both the CW and Pulse parts (without consuming the energy).
			// If neither of them is worth firing, disallow firing.
			cwReturnValue = LaserPromisedTo.GetCWEnergyAvailable (false);
			if ( !cwReturnValue.WorthFiring && !LaserPromisedTo.GetPulsedEnergyAvailable(false).WorthFiring) {
				syncAllowsFiring = false;
			} else {
				// If either is worth firing, synchronisation allows firing if we, on a timing basis, can fire
				syncAllowsFiring = WeaponSyncData.SyncFireReady (this, _lastFireTime);
			}
		}


		// Do we have anything to fire?
		if ( syncAllowsFiring )
		{
			// Passing true draws the energy. Both parts are drawn whenever sync allows, and this
			// replaces the peeked cwReturnValue.
			cwReturnValue = LaserPromisedTo.GetCWEnergyAvailable(true);
			pulseReturnValue = LaserPromisedTo.GetPulsedEnergyAvailable(true);

			// Energy use is logged only where Net.NotClient holds, to the gunner cached by the
			// last WeaponFire.
			if (Net.NotClient) {
				_cachedDamageLogger.EnergyUsage (cwReturnValue.Energy);
				_cachedDamageLogger.EnergyUsage (pulseReturnValue.Energy);
			}

			// Attenuation and the helper's damage and AP multipliers are applied to both parts
			// before either one is fired.
			cwReturnValue.SetAttenuation(Attenuation);
			cwReturnValue.Damage *= _damageHelper.DamageMultiplier;
			cwReturnValue.AP *= _damageHelper.ApMultiplier;

			pulseReturnValue.SetAttenuation(Attenuation);
			pulseReturnValue.Damage *= _damageHelper.DamageMultiplier;
			pulseReturnValue.AP *= _damageHelper.ApMultiplier;
		}




		// If we are firing the CW part, or the Pulsed part...
		if(syncAllowsFiring && ( cwReturnValue.WorthFiring || pulseReturnValue.WorthFiring) )
		{
			Vector3 exitPointWorldspace = GetLaserExitPoint();
			Vector3 directionWorldSpace = BoresightErrors.AdjustForAccuracy (GetLaserDirection (), Accuracy);

			// A near-zero direction, such as the Vector3.zero that _direction holds before any
			// WeaponCheckDirection, falls back to the block's forward direction.
			if(directionWorldSpace.sqrMagnitude<.1f)
				directionWorldSpace=GameWorldForwards;
			
			_damageHelper.SetTypes (true, _hitMissiles, true);

			// if CW, then perform the CW logic
			if ( cwReturnValue.WorthFiring )
			{
				// The hit point returned by the damage pass becomes the visible end of the beam.
				Vector3 hitPointWorldSpace = _damageHelper.Fire(exitPointWorldspace, directionWorldSpace, cwReturnValue, _cachedDamageLogger);

				EnableOrDisableEffects(true);
				LaserSound.me.NoiseHere(GameWorldPosition, 30.0f, _audioPitch);

				_continuousWaveBeam.SetRange(cwReturnValue.Range);

				// We have to do this to allow RPG implementations to work correctly
				cwLight.transform.SetPositionAndRotation (exitPointWorldspace, GameWorldRotation);
				// A ShortRangeLaser's beam object is anchored at the exit point; other lasers
				// anchor it at the block position.
				if ( this is ShortRangeLaser )
				{
					_continuousWaveBeam.transform.SetPositionAndRotation (exitPointWorldspace, GameWorldRotation);
				}
				else
				{
					_continuousWaveBeam.transform.SetPositionAndRotation (GameWorldPosition, GameWorldRotation);
				}


				_continuousWaveBeam.SetWidth(cwReturnValue.Width * GetWidth());
				DrawBeam(_continuousWaveBeam.LineRenderer, exitPointWorldspace, directionWorldSpace, hitPointWorldSpace);

				// In qualification games, each damaging beam is also reported to the test
				// projectile manager.
				if ( GAME_STATE.GetGameType() == enumGameType.qualification )
				{
					QualificationMain.i.TestManager.ProjectileManager.NewInstantaneousDamagingBeam(cwReturnValue, exitPointWorldspace, directionWorldSpace);
				}
			}
			else if ( pulseReturnValue.WorthFiring )
			{
				_continuousWaveBeam.transform.SetPositionAndRotation (GameWorldPosition, GameWorldRotation);
				var emitParams = new ParticleSystem.EmitParams
				{
					position = exitPointWorldspace
				};
				pulseFirePS.Emit (emitParams, 1);

				EnableOrDisableEffects(false);
			}

			// if Pulse, then perform the pulse logic
			if ( pulseReturnValue.WorthFiring )
			{
				Vector3 hitPointWorldSpace = _damageHelper.Fire(exitPointWorldspace, directionWorldSpace, pulseReturnValue, _cachedDamageLogger);

				if ( GAME_STATE.GetGameType() == enumGameType.qualification )
				{
					QualificationMain.i.TestManager.ProjectileManager.NewInstantaneousDamagingBeam (pulseReturnValue, exitPointWorldspace, directionWorldSpace);
				}

				float width = pulseReturnValue.Width * GetWidth();
				// The pulse visual is skipped when the hit point equals the exit point, which
				// would give a zero-length pulse.
				if (hitPointWorldSpace != exitPointWorldspace)
				{
					Pooler.GetPool<LaserPulsePool>().ActivateHere(new LaserPulseSpecification(exitPointWorldspace, hitPointWorldSpace)
						{
							StartingWidth = width, FadeTime = 0.2f, Color = _pulseColor
						});
				}
					
				PulseSound();
			}
				
			// Stamped for any shot. SyncFireReady reads this time on later updates.
			_lastFireTime.Now();
		}
		else
		{
			EnableOrDisableEffects(false);
		}

		if(SeltaVel.Profiling.P.Active) AbstractModule<LaserProfiler>.Instance.LaserFire.Finish(-1f);
	}

	/// <summary>
	/// Plays a random clip from the "Laser Fire" collection at a pitch between 0.7 and 0.9. If no
	/// clip is found, nothing plays.
	/// </summary>
	private void PulseSound() {
		AudioClipDefinition clip = Configured.i.AudioCollections.GetRandomClipByCollectionName ("Laser Fire");
		if (clip != null) {
			Pooler.GetPool<AdvSoundManager>().PlaySound (new SoundRequest (clip, GameWorldPosition){ 
				Priority = SoundPriority.high,
				Pitch = Random.Range (0.7f, 0.9f),
				MinDistance = 3,
				Volume = 0.6f
			});
		}
	}

	/// <summary>
	/// Only accepts or refuses the request; the shot itself happens in FixedUpdate_Fire. The
	/// missile flag is recorded even when the request is refused, and a forced request is accepted
	/// even when aiming failed.
	/// </summary>
	public override void WeaponFire(FiredMunitionReturn FMR)
	{
		_hitMissiles = FMR.InteractWithMissiles;
		if (!canFire && !FMR.ForceFire)
		{
			FMR.CantFire(CantFireReason.CantAim);
			return;
		}
		_forceFire = FMR.ForceFire;
		_fireUntil.Now(0.25f);
		Data.IsFiring.Us = true;

		FMR.Fired();
		_cachedDamageLogger = FMR.Gunner;
	}

	/// <summary>
	/// Adds the fire loop while the block belongs to a construct and removes it when the block is
	/// lost; base.StateChanged does the same for laser searching.
	/// </summary>
	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.SchedulerRestricted.RegisterForFixedUpdate(FixedUpdate_Fire);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.SchedulerRestricted.UnregisterForFixedUpdate(FixedUpdate_Fire);
		}
	}

	// The maximum number of degrees we can deviate from a direct heading for us to allow the weapon to fire.
	public abstract float FieldOfFire { get; }

	// The size of our beam dispersion once it is unfocused
	public abstract float Attenuation { get; }

	// The maximum number of degrees the beam will deviate from the firing direction.
	public abstract float Accuracy { get; }

	public override enumWeaponType WeaponType
	{
		get { return enumWeaponType.laser; }
	}

	/// <summary>
	/// The angle is measured from the exit point toward the target, against the block's forward
	/// direction. With FieldOfFire 30, an angle of 20 aims at the target and allows fire, while 40
	/// points forward and blocks fire.
	/// </summary>
	public override void WeaponCheckDirection (WeaponStatusReturn WSR)
	{
		Vector3 directionWorldspace = WSR.GetDirectionFromHere(GetLaserExitPoint());
		var angle = Vector3.Angle(directionWorldspace, GameWorldForwards);

		if (angle < FieldOfFire)
		{
			_direction = directionWorldspace;
			canFire = true;
		}
		else
		{
			_direction = GameWorldForwards;
			canFire = false;
		}
	}

	protected Vector3 _direction = Vector3.zero;
	protected Vector3 GetLaserDirection()
	{
		return _direction;
	}

	/// <summary>
	/// Passes this weapon's multipliers to the governing block's cavity stats; it adds nothing when
	/// no node is connected.
	/// </summary>
	public void AppendCavityStats(ProTip tip, int width)
	{
		if (LaserPromisedTo != null)
		{
			LaserPromisedTo.GoverningBlock.AppendCavityStats(tip, width, _damageHelper.DamageMultiplier, _damageHelper.ApMultiplier);
		}
	}

	/// <summary>
	/// Either line, both, or neither can appear, matching the charge gate and the energy-floor gate
	/// in FixedUpdate_Fire.
	/// </summary>
	protected void AppendFireControlInfo(ProTip tip, int width)
	{
		if (LaserPromisedTo == null)
		{
			return;
		}
		if (LaserPromisedTo.HasToWaitForCharge())
		{
			tip.Add(Position.Bottom, new ProTipSegment_Text(width, _locFile.Get("Tip_WaitingForBurstEnergy", "<<Waiting for burst energy>>", true)));
		}

		if (LaserPromisedTo.TotalEnergyFraction() < ((float) Data.HoldFireEnergyPercentage / 100f))
		{
			tip.Add(Position.Bottom, new ProTipSegment_Text(width, _locFile.Format("Tip_HoldingFire", "Below <color=red>{0}%</color> total cavity energy, holding fire", Rounding.R1(Data.HoldFireEnergyPercentage))));
		}
	}

	protected void AppendBasicConnectionInfo(ProTip tip, int width)
	{
		if (LaserPromisedTo == null)
		{
			return;
		}
		float firePower = LaserPromisedTo.GetFirePower();
		// For example, firepower 100 × damage 1.2 × AP 1 gives 120, so the extra combiner line
		// appears. When both multipliers are 1, it is omitted.
		float adjustedDamage = firePower * _damageHelper.DamageMultiplier * _damageHelper.ApMultiplier;
		tip.Add(Position.Bottom, new ProTipSegment_Text(width, _locFile.Format("Tip_FiringArc", "Firing arc: <<{0}{1}>>", Rounding.R2(FieldOfFire), "°")));
		tip.Add(Position.Bottom, new ProTipSegment_Text(width, _locFile.Format("Tip_Inaccuracy", "Inaccuracy: <<{0}{1}>>", Rounding.R2(Accuracy), "°")));
		tip.Add(Position.Bottom, new ProTipSegment_Text(width, _locFile.Format("Tip_MultipurposeFirepower", "Multipurpose laser firepower: <<{0}>>" , Rounding.R2(firePower))));
		if (firePower != adjustedDamage)
		{
			tip.Add(Position.Bottom, new ProTipSegment_Text(width, _locFile.Format("Tip_FirepowerForCombiner", "Firepower for this combiner: <<{0}>>", Rounding.R2(adjustedDamage))));
		}
	}
}

/*
 * Manages one missile slot on a launchpad: loading, positioning, firing and clearing a single
 * carried Missile. Reload pays ammo or materials, creates the missile through the launchpad,
 * attaches it as a carried object, and enqueues the positioning and reload-sound callbacks.
 * TryFiring runs the firing checks and enqueues FireCallback, which later calls FireMissile.
 * FireMissile launches the missile, sets the next reload time, records a detection signature and
 * drops the tube's references. Work that touches scene objects goes through the nested Callback
 * classes, which are queued with Enqueue.
 */
using System.Linq;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.ImageFinder;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.Constructs;
using SeltaVel.Ftd.Constructs.Modules.Main;
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Planets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class MissileTube
{
	/// <summary>
	/// Plays the load sound at the pad through the construct's missile reload regulator. Large pads
	/// get half pitch and a 10 minimum distance, small pads 1.3 times pitch and 2.5.
	/// </summary>
	public class ReloadSoundCallback : Callback<MissileTube>
	{
		public ReloadSoundCallback(MissileTube obj)
			: base(obj)
		{
		}

		public override void Do()
		{
			SoundRequest request = new SoundFinder().GetRequest(_obj._launchPad.GameWorldPosition, "#missileload");
			if (request != null)
			{
				request.Regulator = _obj._launchPad.MainConstruct.MissileReloadEventRegulator;
				request.TimeBeforeRestartCanBePerformed = 0.1f;
				request.MinDistance = 5;

				if (_obj._launchPad.Size == MissileSize.L)
				{
					request.Pitch *= 0.5f;
					request.MinDistance = 10;
				}
				else if (_obj._launchPad.Size == MissileSize.S)
				{
					request.Pitch *= 1.3f;
					request.MinDistance = 2.5f;
				}

				Pooler.GetPool<AdvSoundManager>().PlaySound(request);
			}

		}
	}

	/// <summary>
	/// Places the loaded missile midway between the pad's nose and tail positions, plus the tube
	/// offset rotated by the pad. Inverted pads turn it 180 degrees about their up axis.
	/// </summary>
	public class PositioningCallback : Callback<MissileTube>
    {
        public PositioningCallback(MissileTube obj)
            : base(obj)
        {
        }

        public override void Do()
        {
            // Unity's bool conversion also treats a destroyed missile as absent.
            if (!_obj._loadedMissile)
                return;

            Vector3 position = 0.5f * (_obj._launchPad.NosePosition + _obj._launchPad.TailPosition) + _obj._launchPad.LocalRotation * _obj.Offset;
            Quaternion rotation = _obj._launchPad.IsInverted ? Quaternion.AngleAxis(180f, (Vector3)_obj._launchPad.LocalUp) * _obj._launchPad.LocalRotation : _obj._launchPad.LocalRotation;

            _obj._loadedMissile.transform.localPosition = position;
            _obj._loadedMissile.transform.localRotation = rotation;
        }
    }

    /// <summary>
    /// Unloads without firing. It releases the carried-object link, destroys the missile GameObject
    /// and nulls both references, so Loaded becomes false.
    /// </summary>
    public class ClearingCallback : Callback<MissileTube>
    {
        public ClearingCallback(MissileTube obj)
            : base(obj)
        {
        }

        public override void Do()
        {
            if (!_obj._loadedMissile)
                return;

            _obj._launchPad.ReleaseCarriedObject(_obj._carriedMissileRef);
            UnityEngine.Object.Destroy(_obj._loadedMissile.gameObject);
            _obj._loadedMissile = null;
            _obj._carriedMissileRef = null;
        }
    }

    /// <summary>
    /// The deferred half of TryFiring. The server allocates a new network view ID; other sides pass
    /// an empty one. When a FiredMunitionReturn was given, it receives the projectile and its
    /// gunner is charged the missile's material cost.
    /// </summary>
    public class FireCallback : CallbackWithObjects<MissileTube, FiredMunitionReturn, IDamageLogger>
    {
        public FireCallback(MissileTube obj)
            : base(obj)
        {
        }

        protected override void ApplyTo(MissileTube obj, FiredMunitionReturn FMR, IDamageLogger damageLogger)
        {
            IProjectileFollow missile = obj.FireMissile(damageLogger, Net.IsServer ? Network.AllocateViewID() : new NetworkViewID(), false);

            // FireMissile returns null when no missile is loaded by the time this runs.
            if (missile == null)
                return;

            FMR?.SetProjectileFired(missile);

			Missile firedMissile;
			if ((firedMissile = missile as Missile) != null)
			{
				FMR?.Gunner.AmmoUsed(firedMissile.Blueprint.MaterialCost);
			}
            
        }
    }

    public static ILocFile _locFile = Loc.GetFile("Missile_Tube");
    /// <summary>
    /// Set together with _carriedMissileRef in Reload, and cleared together when firing or
    /// clearing.
    /// </summary>
    public Missile _loadedMissile;
    private ICarriedObjectReference _carriedMissileRef;
    protected Vector3 Offset { get; }
    public LaunchpadAbstract _launchPad;
    private int _index;


    private FireCallback _fireCallback;
    public bool Loaded => (bool)_loadedMissile;
    /// <summary>
    /// Measured in Time.fixedTime and set when a missile is fired.
    /// </summary>
    public float NextReloadTime { get; private set; }
    public float LastFireTime { get; private set; }
    public PositioningCallback PositionSetCallback { get; private set; }
    public ClearingCallback ClearMissileCallback { get; private set; }
    public ReloadSoundCallback ReloadNoiseCallback { get; private set; }
	/// <summary>
	/// When set, the next launch is marked as dropped from this missile, leaves no detection
	/// signature, and passes this missile to the pad. It is cleared after that launch.
	/// </summary>
	public Missile MirvHolderForNextLaunch { get; set; }

    public MissileTube(LaunchpadAbstract launchPad, Vector3 offset, int index = 0)
    {
        _launchPad = launchPad;
        _index = index;
        Offset = offset;
        PositionSetCallback = new PositioningCallback(this);
        ClearMissileCallback = new ClearingCallback(this);
        _fireCallback = new FireCallback(this);
        ReloadNoiseCallback = new ReloadSoundCallback(this);
    }

    /// <summary>
    /// Returns true without loading when a gantry is missing, unless clientForced. Returns false
    /// when payment fails. UseRefined takes AmmoCost from construct ammo storage; a forced reload
    /// still loads if storage cannot supply it, but not if the pad, construct or storage is
    /// missing. UseMaterial needs resourceStores and charges AmmoCost divided by
    /// MaterialToAmmoRatio. Any other reload type skips payment.
    /// </summary>
    public bool Reload(ReloadType reloadType = ReloadType.UseRefined, bool clientForced = false, ResourceStoreCollection resourceStores = null)
    {
        if (_launchPad.HasMissingGantry && !clientForced)
        {
            return true;
        }

        switch (reloadType)
        {
            case ReloadType.UseRefined:
                float ammoCost = _launchPad.MissileBlueprint.AmmoCost;

                if (!((Block)null != (Block)_launchPad
                    && _launchPad.MainConstruct != null
                    && _launchPad.MainConstruct.StorageRestricted != null
                    && _launchPad.MainConstruct.StorageRestricted.Ammo != null)
                    || (_launchPad.MainConstruct.StorageRestricted.Ammo.TakeIfPossible(ammoCost) != StoresAvailability.Yes && !clientForced))
                {
                    return false;
                }
                break;
            case ReloadType.UseMaterial:
                if (resourceStores == null)
                {
                    return false;
                }

                float matCost = _launchPad.MissileBlueprint.AmmoCost / GameConstants.MaterialToAmmoRatio;
                // Loading goes ahead only when the returned amount equals matCost exactly.
                if (matCost != resourceStores.TakeMaterialsWithTotalCheck(matCost))
                {
                    return false;
                }
                break;
        }

        _loadedMissile = _launchPad.CreateMissile();
        _carriedMissileRef = _launchPad.CarryThisWithUs(_loadedMissile.gameObject);
        // Construct colliders are refreshed after attaching the missile. Its placement is queued
        // as a callback rather than done here.
        _launchPad.MainConstruct.PlatformPhysicsRestricted.CollidersChanged();
        PositionSetCallback.Enqueue();
		if (Net.IsServer)
		{
			// On the server the block is synchronised with this tube's index.
			_launchPad.GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock(_launchPad, _index);
		}
		ReloadNoiseCallback.Enqueue();
        _launchPad.MainConstruct.EventsRestricted.MissileReloaded.Happened(_launchPad.MissileBlueprint.Volume);
        return true;
    }

    /// <summary>
    /// Checks run in order and the first failure returns false. No components or a MIRV-only
    /// blueprint fail silently. Then come: not loaded (NoAmmo when storage holds less than
    /// AmmoCost, otherwise NotReloaded), hatch closed, harpoon without a free winch, unable to aim
    /// unless ForceFire, and too few available sonar or radar buoy holders. On success the launch
    /// is only queued.
    /// </summary>
    public bool TryFiring(FiredMunitionReturn FMR, IDamageLogger loggerFallback)
    {
		// Clients never decide to fire.
		if (Net.NetworkType == NetworkType.Client) return false;

        MissileBlueprint missileBlueprint = _launchPad.MissileBlueprint;
        if (missileBlueprint.Components.Count == 0)
            return false;

        if (missileBlueprint.IsForMirvLaunch)
        {
			return false;
        }

        IMainConstructBlock mainConstruct = _launchPad.MainConstruct;

        if (!Loaded)
        {
            FMR?.CantFire((missileBlueprint.AmmoCost > mainConstruct.StorageRestricted.Ammo.CheckQuantity()) ? CantFireReason.NoAmmo : CantFireReason.NotReloaded);
            return false;
        }
        if (!_launchPad.HatchOpen)
        {
            FMR?.CantFire(CantFireReason.HatchInTheWay);
            return false;
        }
        if (missileBlueprint.IsHarpoon && !_launchPad.HasFreeWinch)
        {
            FMR?.CantFire(CantFireReason.NoFreeWinch);
            return false;
        }
        if (!_launchPad.CanFire && (FMR == null || !FMR.ForceFire))
        {
            FMR?.CantFire(CantFireReason.CantAim);
            return false;
        }
        int sonarBuoyCount = missileBlueprint.SonarBuoyCount;
        if (sonarBuoyCount > 0)
        {
            int availableSonarBuoys = mainConstruct.iBlockTypeStorage.SonarBuoyHolders.Blocks.Count((SonarBuoyHolder t) => t.IsAvailable);
            if (sonarBuoyCount > availableSonarBuoys)
            {
                FMR?.CantFire(CantFireReason.MissingImportantComponent);
                return false;
            }
        }
        int radarBuoyCount = missileBlueprint.RadarBuoyCount;
        if (radarBuoyCount > 0)
        {
            int availableRadarBuoys = mainConstruct.iBlockTypeStorage.RadarBuoyHolders.Blocks.Count((RadarBuoyHolder t) => t.IsAvailable);
            if (radarBuoyCount > availableRadarBuoys)
            {
                FMR?.CantFire(CantFireReason.MissingImportantComponent);
                return false;
            }
        }

        // The gunner is the damage logger when an FMR exists; otherwise loggerFallback is used.
        _fireCallback.Enqueue(FMR, FMR?.Gunner ?? loggerFallback);
        FMR?.Fired();
        // LastFireTime uses GameTimer's cached time, a different clock from NextReloadTime's
        // Time.fixedTime.
        LastFireTime = GameTimer.Instance.TimeCache;
        _launchPad.MainConstruct.EventsRestricted.MissileFired.Happened(missileBlueprint.Volume);
        return true;
    }

    /// <summary>
    /// Launches the loaded missile, or returns null if none is loaded. The network ID and MIRV flag
    /// are set and the block synced before the carried object is activated and handed to the pad.
    /// The carry link is released after launch, and the tube's references are cleared last.
    /// calledFromClient only skips qualification tracking.
    /// </summary>
    public IProjectileFollow FireMissile(IDamageLogger damageLogger, NetworkViewID nvid, bool calledFromClient = false)
    {

        if (_loadedMissile != null)
        {
            _loadedMissile.PrepareForMultiplayerSynconisation(nvid);
			_loadedMissile.DroppedFromMirv = MirvHolderForNextLaunch != null;
			if (Net.IsServer)
			{
				_launchPad.GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock(_launchPad, _index, nvid);
			}

			_carriedMissileRef.ObjectItself.SetActive(true);
            _launchPad.PrepareAndFireMissile(damageLogger, _loadedMissile, MirvHolderForNextLaunch);
            // The reload countdown starts now, using the pad's current reload time.
            NextReloadTime = Time.fixedTime + _launchPad.GetReloadTime();

			if (MirvHolderForNextLaunch == null)
			{
				// Only launches not dropped from a MIRV leave a signature, with magnitude =
				// detection range × ejection speed × coefficient. A nose above y = 0 adds a hot
				// event; otherwise a sound event is added.
				float detectionRange = _loadedMissile.Blueprint.ActiveDetectionRange();
				float magnitude = detectionRange * _launchPad.EjectionSpeed() * DetectionConstants.MissilePassiveSignatureCoefficient;
				if (_launchPad.NosePosition.y > 0.0)
				{
					_launchPad.MainConstruct.HotObjectsRestricted.AddHotEvent(new HotEvent(magnitude, 2f, 5f, _launchPad.LocalForwardInMainConstruct, 0.1f));
				}
				else
				{
					_launchPad.MainConstruct.PassiveSignatureRestricted.AddSoundEvent(magnitude);
				}
			}
            _launchPad.ReleaseCarriedObject(_carriedMissileRef);
            _launchPad.MainConstruct.PlatformPhysicsRestricted.CollidersChanged();
            TransformOrganiser.Instance.Organise(_loadedMissile.transform, "Missiles");
            
            if (!calledFromClient)
            {
                if (GAME_STATE.GetGameType() == enumGameType.qualification)
                {
                    QualificationMain.i.TestManager.ProjectileManager.NewTrackableDamagingObject(_loadedMissile);
                }
            }

            // The missile is kept here because the field is nulled before returning.
            var returnVal = _loadedMissile;

            _loadedMissile.transform.localScale = Vector3.one;
            _loadedMissile = null;
            _carriedMissileRef = null;
            MirvHolderForNextLaunch = null;

            return returnVal;
        }
        return null;
    }

    /// <summary>
    /// Returns null when the pad isn't linked up, and a text-only bar when a gantry is missing.
    /// Otherwise the bar is full when loaded and fills as the reload runs down: with a 10 s reload
    /// time and 4 s left it shows 0.6.
    /// </summary>
    public IProTipSegment GetReloadBar(int width = 400)
    {
        if (!_launchPad.LinkedUp)
        {
            return null;
        }

        if (_launchPad.HasMissingGantry)
        {
            return new ProTipSegment_BarWithTextOnIt(width, _locFile.Get("Tip_MissingGantry", "Missing gantry, can't reload", true), hideBar: true);
        }

        // Clamped at 0 so an overdue reload shows 0 s, not a negative time.
        float timeUntilReload = Mathf.Max(NextReloadTime - Time.fixedTime, 0f);
        string name = Loaded ? _locFile.Get("Tip_ReadyToFire", "Ready to fire", true) : _locFile.Format("Tip_TimeUntilReload", "Time until reload: {0}s", Rounding.R1(timeUntilReload));
        float percentage = Loaded ? 1f : (1f - timeUntilReload / _launchPad.GetReloadTime());
        return new ProTipSegment_BarWithTextOnIt(width, name, percentage, true);
    }
}

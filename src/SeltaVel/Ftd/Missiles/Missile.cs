/*
 * Runs one pooled missile, torpedo or bomb body from launch to destruction. Initiate copies a
 * blueprint, builds the per-flight helpers (movement, triggering, physics, targeting, explosions,
 * decoys) and registers the missile in the shared Objects list and a static job. Each physics step
 * FixedUpdate resets Thrust, derives velocity components and runs BodyOfFixedUpdate in a fixed
 * order, then applies sound and network smoothing. Collisions and damage feed the triggering
 * helper and the explosion handler. OnDestroy undoes what Initiate registered, and the _active
 * flag keeps that cleanup from running on an instance that was never initiated.
 */
using System;
using System.Globalization;
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Core;
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.Regulation.Trails;
using SeltaVel.Effects.SpecialSounds;
using SeltaVel.Ftd.AchievementsAndStats;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.Profiling;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles
{
    /// <summary>
    /// The missile game-object class.
    /// THIS CLASS IS ACTIVATED FROM AN OBJECT POOL
    /// INITATE sets this up from a blueprint
    /// </summary>
    public class Missile : Projectile, I_QualificationTrackedDamagingObject
    {
        /// <summary>
        /// Starts sized to the decoy count, but Initiate replaces it with the blueprint's own
        /// multiplier array.
        /// </summary>
        public float[] SignalProcessorStrengths = new float[MissileConstants.UsefulDecoyCount];
        /// <summary>
        /// Shared by every missile. It is created on the first Initiate, each initiated missile is
        /// added to it, and OnDestroy removes only missiles whose _active flag is set.
        /// </summary>
        private static MissilesJob Job;
        public MissileMovementControl _movementControl;

        /// <summary>
        /// Null until Initiate. The collision handlers reach it through ?., so a collision before
        /// Initiate updates only the collision time.
        /// </summary>
        private MissileImpactAndTriggering _triggering;

        /// <summary>
        /// Set only at the end of Initiate. It gates FixedUpdate, PreDestroy, the job removal and
        /// the component Destroy calls.
        /// </summary>
        private bool _active;
        /// <summary>
        /// Starting at -10 makes TimeSinceCollision read 10 seconds more than Time.time until the
        /// first contact; at Time.time 2 it reads 12.
        /// </summary>
        private float _collisionTime = -10f;
        private MissileDecoySystem _decoys;
        private MeshFilter _meshFilter;
        /// <summary>
        /// A value of -1 means no volume has been computed yet, so the first ThrusterSound call
        /// takes the target volume directly instead of lerping toward it.
        /// </summary>
        private float _soundVolume = -1f;
        /// <summary>
        /// ApplyDamage restarts this one-second window on each laser hit. IsLaserDamaged stays true
        /// until the window has passed.
        /// </summary>
        private readonly GameTimeUntil _laserDamageUntil = new GameTimeUntil();

        public bool HasLuaReceiver;
        public bool ThrusterWantsGravityDisabled;

        public static ILocFile _locFile = Loc.GetFile("Missile_Missile");
        public override bool MustUpdateCacheEachFrame => true;

        public override enumProjectileType ProjectileType => enumProjectileType.missile;

        public override bool CreateGlobalPositioner => false;

        /// <summary>
        /// True only when a live node has at least one IFF entry.
        /// </summary>
        public bool HasIFF =>
            this.MissileNode != null && this.MissileNode.IsAlive && this.MissileNode.IFF.Count > 0;

        /// <summary>
        /// Falls back to NoLinkage when there is no live node. ApplyDamage compares this value with
        /// the player's team before granting the kill stat.
        /// </summary>
        public ObjectId Team
            => this.MissileNode != null && this.MissileNode.IsAlive
            ? this.MissileNode.GetTeam()
            : ObjectId.NoLinkage;

        public MissilePhysics MissilePhysics { get; private set; }

        public MissileBlueprint Blueprint { get; private set; }

        public MissileExplosionHandler ExplosionHandler { get; private set; }

        public MissileTargetingManager TargetManager { get; private set; }
        public LifeCycleTracker LifeCycleTracker { get; private set; }

        public NetworkView OurNetView { get; private set; }

        public MissileNode MissileNode { get; set; }

        public LaunchpadAbstract LaunchPad { get; set; }

        public float Fuel { get; set; }

        public float Speed { get; private set; }

        public float VelocityForward { get; private set; }

        public float VelocityNormal { get; private set; }

        public Vector3 VelocityNormalV { get; private set; }

        public Vector3 LaunchPosition { get; private set;}

        public bool IsForwardLaunched { get; private set; }

        public float LastTurnRate { get; set; }

        public bool HasClearedLP { get; set; }

        public bool HasClearedVehicle { get; set; }

        public float TimeSinceLaunch => this.TimeOfFiring.Since;

        /// <summary>
        /// Both ends lie half the Length from Position along Forward. With Length 4, the nose is 2
        /// units ahead of Position and the tail 2 units behind.
        /// </summary>
        public Vector3 NosePosition => this.Position + this.Forward * this.Length * 0.5f;

        public Vector3 TailPosition => this.Position - this.Forward * this.Length * 0.5f;

        /// <summary>
        /// Searches the component list on every access, so callers in loops should keep the result.
        /// </summary>
        public MissileInterceptor Interceptor =>
            (MissileInterceptor) this.Blueprint.Components.Find(I =>
                I.componentType == enumMissileComponentType.interceptor);

        public float Thrust { get; set;}

        /// <summary>
        /// Needs a child named "mesh". It sets that child's layer and shared material and caches
        /// its MeshFilter, which InitMesh later writes to.
        /// </summary>
        protected override void StartFlowDown()
        {
            var missileMesh = this.transform.Find("mesh");
            missileMesh.gameObject.SetLayer(Layers.GefNoScatter);
            missileMesh.GetComponent<MeshRenderer>().sharedMaterial = Configured.i.Materials.Find("Missile Mat", out var _)
                .Material;
            this._meshFilter = missileMesh.GetComponent<MeshFilter>();
        }

        /// <summary>
        /// Depends on StartFlowDown having cached _meshFilter.
        /// </summary>
        public void InitMesh(ISafeMesh sharedMesh)
        {
            this._meshFilter.mesh = sharedMesh.GetMesh();
        }

        /// <summary>
        /// LaunchPad must be set before this call because its IsForwardLaunched is read here.
        /// MissileNode may be null. The blueprint is copied, so per-flight changes stay off the
        /// caller's blueprint.
        /// </summary>
        public void Initiate(MissileBlueprint blueprint, Vector3 initialAimDirection)
        {
            this.SetFrame(new GlobalPositionFromTransform(PlanetList.MainFrame, this.myTransform));
            this.GlobalPosition.RegisterForOnShiftedEvent(this.OnFrameShift);
            this.Blueprint = blueprint.Copy();

            this.Health = this.Blueprint.GetHealth();
            this.MaxHealth = this.Health;
            this.Diameter = this.Blueprint.Size.Diameter;
            this.Length = this.Blueprint.Length;
            this.Fuel = this.Blueprint.Fuel;
            // Must come after Length is set, because NosePosition is derived from Length.
            this.LaunchPosition = this.NosePosition;
            this.HasClearedLP = false;
            this.HasClearedVehicle = false;
            this.LastTurnRate = 0f;
            this.IsForwardLaunched = this.LaunchPad.IsForwardLaunched;
            this.TimeOfFiring.Now();
            this.InterceptorDamageTaken = this.Blueprint.Size.IntercDamageTaken;
            // The blueprint's GPPUsed is added to the node here and taken back off in OnDestroy.
            if (this.MissileNode != null)
                this.MissileNode.GPPUsed += this.Blueprint.GPPUsed;
            // Each helper receives this missile, so all of them are built after health, size and
            // fuel are filled in.
            this._movementControl = new MissileMovementControl(this);
            this._triggering = new MissileImpactAndTriggering(this);
            this.Rigidbody = ExtensionMethods.EnsureComponent<Rigidbody>(this.gameObject);
            this.MissilePhysics = new MissilePhysics(this);
            this.TargetManager = new MissileTargetingManager(this);
            this.ExplosionHandler = new MissileExplosionHandler(this);
            this.LifeCycleTracker = new LifeCycleTracker(this);
            // Stays null when the blueprint has no decoys. BodyOfFixedUpdate, GetInfo and
            // OnDestroy all check for that.
            this._decoys = MissileDecoySystem.HasDecoys(this) ? new MissileDecoySystem(this) : (MissileDecoySystem) null;
            this.SignalProcessorStrengths = this.Blueprint.Detection.GetDecoyStrengthMultipliers();
            this.TargetManager.InitialAimDirection = initialAimDirection;
            // Captures the launch direction and altitude at the moment of Initiate.
            this.TargetManager.GantryFiringDirection = this.SafeForward;
            this.TargetManager.LaunchAltitude = this.SafePosition.y;
            this.TrailWrapper.On = blueprint.IsMissile;
            // Places the trail at the tail; with Length 4 its local position is (0, 0, -2).
            this.transform.Find("trail").localPosition = Vector3.back * this.Length * 0.5f;
            // Wipes any line left from an earlier use of this pooled object, so no streak is drawn
            // to the new launch point.
            this.TrailWrapper.ClearLine();
            // Each component receives its own index, and this runs only after every helper exists.
            for (int index = 0; index < this.Blueprint.Components.Count; ++index)
                this.Blueprint.Components[index].AffectMissile(this, index);
            // Set only after setup is complete, so FixedUpdate never runs on a partly built
            // missile.
            this._active = true;
            Objects.Instance.Missiles.Add(this);
            this.MainThreadRotation = Angles.RemoveRoll(this.transform.rotation);
            // The job is created lazily and shared by all later missiles.
            if (Job == null)
                Job = new MissilesJob(GameEvents.Pool, 0);
            Job.Add(this);
        }

        public float MaxHealth { get; set; }

        public float FractionOfHealth => Clamping.Clamp01(this.Health / this.MaxHealth);

        /// <summary>
        /// At 40% health, Manoeuvre gives 0.1 + 0.36 = 0.46, Thrust gives 0.05 + 0.38 = 0.43 and
        /// ReturnDamageNotHealth gives 0.6. The floors keep 10% manoeuvre and 5% thrust even at
        /// zero health.
        /// </summary>
        public float GetHealthDependency(HealthDependency dependencyType)
        {
            float fractionOfHealth = this.FractionOfHealth;
            switch (dependencyType)
            {
                case HealthDependency.RawFraction:
                    return fractionOfHealth;
                case HealthDependency.ReturnDamageNotHealth:
                    return 1f - fractionOfHealth;
                case HealthDependency.Damage:
                    return fractionOfHealth;
                case HealthDependency.Manoeuvre:
                    return 0.1f + 0.9f * fractionOfHealth;
                case HealthDependency.Thrust:
                    return 0.05f + 0.95f * fractionOfHealth;
                default:
                    throw new ArgumentOutOfRangeException(nameof(dependencyType), dependencyType, (string) null);
            }
        }

        public void FixedUpdate()
        {
            if(!_active) return;
            if (P.Active) AbstractModule<MissileProfiler>.Instance.FixedUpdate.Start();
            // Zeroed each step, so only thrust set during this step's BodyOfFixedUpdate counts
            // when ThrusterSound and the passive range read it.
            this.Thrust = 0.0f;
            this.Speed = this.Rigidbody.velocity.magnitude;
            // The cross product's magnitude is speed times the sine of the angle to the nose. A
            // velocity of (100, 0, 0) with forward (0, 0, 1) gives 100; a velocity along the nose
            // gives 0.
            this.VelocityNormalV = Vector3.Cross(this.Rigidbody.velocity, transform.forward);
            this.VelocityForward = Vector3.Dot(this.Rigidbody.velocity, transform.forward);
            this.VelocityNormal = this.VelocityNormalV.magnitude;
            this.ActiveDetectionRange = this.Blueprint.ActiveDetectionRange();
            // Cleared here and rebuilt in BodyOfFixedUpdate from this step's Thrust and decoy
            // signals.
            this.PassiveDetectionRange = 0.0f;
            this.BodyOfFixedUpdate();
            this.ThrusterSound();
            // Only clients smooth toward states received from the host.
            if (Net.IsClient)
                this.InterpolateExtrapolate();
            // Once the missile is older than the syncing age, state sync is switched off for good.
            // The != Off check avoids reassigning it every step. This relies on OurNetView having
            // been set by PrepareForMultiplayerSynconisation.
            if (Net.IsConnected && this.TimeSinceLaunch > (double) MissileSyncManager.Instance.GetSyncingAge() &&
                this.OurNetView.stateSynchronization != NetworkStateSynchronization.Off)
                this.OurNetView.stateSynchronization = NetworkStateSynchronization.Off;
            if (P.Active) AbstractModule<MissileProfiler>.Instance.FixedUpdate.Finish(-1f);
        }

        /// <summary>
        /// Triggers and fuses are checked first. Thrust and manoeuvre then set Thrust before
        /// physics runs, and the passive range is computed last from that Thrust.
        /// </summary>
        public void BodyOfFixedUpdate()
        {
            this._triggering.CheckSelfDestructTimer();
            this._triggering.InterceptorDistanceTrigger();
            this._triggering.GridCastTrigger();
            this._triggering.CheckFuse();
            this._movementControl.ThrustAndManoeuvre();
            this.MissilePhysics.Run();
            this._movementControl.Magnets();
            this._movementControl.Mirvs();
            this._movementControl.SlideOnLaunchPad();
            this.ExplosionHandler.RunFlares();
            this.PassiveDetectionRange = this.Blueprint.PassiveDetectionRange(Thrust);
            if (_decoys != null) // if decoys
            {
                _decoys.CalculateSignalStrengths();
                // Below y = 0.75 only the sonar signal adds to the range; otherwise heat and radar
                // both do. Heat 200 and radar 50 add 25.
                if (this.transform.position.y < 0.75) // is it underwater?
                {
                    PassiveDetectionRange += _decoys.Signals.SonarSignalStrength / 10.0f;
                }
                else
                {
                    PassiveDetectionRange += _decoys.Signals.HeatSignalStrength / 10.0f;
                    PassiveDetectionRange += _decoys.Signals.RadarSignalStrength / 10.0f;
                }
            }
        }

        public float TimeSinceCollision => Time.time - this._collisionTime;

        public bool DroppedFromMirv { get; set; }

        /// <summary>
        /// Enter and Stay both forward the contact, so a missile resting against something is
        /// reported every physics step.
        /// </summary>
        public void OnCollisionEnter(Collision collision)
        {
            this._triggering?.OnCollision(collision);
            this._collisionTime = Time.time;
        }

        public void OnCollisionStay(Collision collision)
        {
            this._triggering?.OnCollision(collision);
            this._collisionTime = Time.time;
        }

        /// <summary>
        /// Inverse of NosePosition: the centre is placed half a Length behind the given nose point.
        /// </summary>
        public void MoveNoseIntoPosition(Vector3 position)
        {
            this.transform.position = position - this.Forward * this.Length * 0.5f;
        }

        /// <summary>
        /// Component i sits at fraction (i + 0.5) / count. With 4 components, index 0 is at 0.125,
        /// near the tail, and index 3 is at 0.875, near the nose.
        /// </summary>
        public Vector3 ComponentPosition(int componentIndex)
        {
            return this.LengthToGlobalPosition((componentIndex + 0.5f) / this.Blueprint.Components.Count);
        }

        /// <summary>
        /// Linear between tail (fraction 0) and nose (fraction 1). With the tail at -1 and the nose
        /// at 3, fraction 0.5 gives 1.
        /// </summary>
        public float HeightAboveWater(float lengthFraction)
        {
            return this.MissilePhysics.TailHeightAboveWater + lengthFraction * (this.MissilePhysics.NoseHeightAboveWater - this.MissilePhysics.TailHeightAboveWater);
        }

        public bool IsUnderWater(int componentIndex)
        {
            // Index 0 is taken as the tail. Other indices use the
            // interpolated height along the body.
            switch (componentIndex)
            {
                case 0:
                    return this.MissilePhysics.TailHeightAboveWater < 0f;
                case 1:
                    return this.HeightAboveWater((componentIndex + 0.5f) / this.Blueprint.Components.Count) < 0f;
                default:
                    // With 4 components, index 2 samples fraction 0.625.
                    float lengthFraction = (componentIndex + 0.5f) / this.Blueprint.Components.Count;
                    return this.HeightAboveWater(lengthFraction) < 0f;
            }
        }

        /// <summary>
        /// Fraction 1 returns the nose and fraction 0 returns the tail, one Length behind.
        /// </summary>
        public Vector3 LengthToGlobalPosition(float lengthFraction)
        {
            return this.NosePosition - this.Forward * this.Length * (1f - lengthFraction);
        }

        public void PreDestroy()
        {
            //Only look in it if it's active otherwise it will do everything in there multiple times 
            // if it gets reused.
            if(this._active)
                this.Blueprint?.Components?.ForEach(I => I.PreDestroy());
        }


        public override void OnDestroy()
        {
            // Job is created and filled only in Initiate, so this check also keeps an uninitiated
            // instance away from a null Job.
            if (_active)
            {
                Job.Remove(this);
            }
            // Uses ?. because GlobalPosition is only set up in Initiate.
            this.GlobalPosition?.UnregisterForOnShiftedEvent(this.OnFrameShift);
            base.OnDestroy();
            this.IsActive = false;
            if (this.MissileNode != null)
            {
                this.MissileNode.GPPUsed -= this.Blueprint.GPPUsed;
                // Snaps totals below 0.01 to zero, so remainders left by repeated adds and
                // subtracts do not linger.
                this.MissileNode.GPPUsed = this.MissileNode.GPPUsed < 0.0099999997764825821 ? 0.0f : this.MissileNode.GPPUsed;
            }
            this._decoys?.Destroy();
            if (_active)
            {
                this.Blueprint?.Components?.ForEach(I => I.Destroy());
            }
            Objects.Instance.Missiles.Remove(this);
            // The trail is handed to the organiser under "Missile Trails" and given a timed
            // destructor with a 5-second timeout.
            Transform child = this.transform.Find("trail");
            if (!(child != null))
                return;
            TransformOrganiser.Instance.Organise(child, "Missile Trails");
            ((Component) child).gameObject.AddComponent<TimedObjectTrailDestructor>().TimeOut = 5f;
        }

        public bool IsAlive() => (double) this.Health > 1.0;

        public override void ApplyDamage(IDamageDescription DD)
        {
            // Health changes only on a host or single player; clients return without touching
            // Health.
            if (Net.NetworkType != NetworkType.Client)
            {
                // A missile already below 1 ignores further hits, so the explosion is dispatched
                // only once, on the hit that crosses 1. Going from 5 to 0.5 triggers it; a further
                // hit at 0.5 does nothing.
                if ((double) this.Health >= 1.0)
                {
                    if (DD.DamageType == DamageType.Laser)
                        this._laserDamageUntil.Now(1f);
                    this.ReduceHealth(DD);
                    if ((double) this.Health < 1.0)
                    {
                        // The trail and explosion work is queued to the main thread rather than
                        // run inside ApplyDamage.
                        GameEvents.Callbacks.DispatchToMainThread((Action)(() =>
                        {
                            this.TrailWrapper.On = false;
                            this.ExplosionHandler.ExplodeNow();
                        }));
                        // The kill stat counts only when the damage came from the player's faction
                        // and the missile is not on the player's team.
                        if (DD.DamageLogger.FactionId == GAME_STATE.MyTeam && this.Team != GAME_STATE.MyTeam)
                            FtdAchievementAndStatListener.Instance.WeKilledAMissile();
                    }
                }
            }
        }

        public bool IsLaserDamaged() => !this._laserDamageUntil.Happened;

        /// <summary>
        /// The wrapper starts off; Initiate turns it on only for blueprints that are missiles.
        /// </summary>
        protected override void WrapTrail()
        {
            TrailRenderer trail = ((Component) this.transform.Find("trail")).GetComponent<TrailRenderer>();
            if (!(trail != null))
                return;
            this.TrailWrapper = new TrailWrapperAlwaysOn(trail);
            this.TrailWrapper.On = false;
        }

        public override void OnFrameShift()
        {
            base.OnFrameShift();
            // Clearing the line keeps the trail from drawing a streak across the frame shift.
            this.TrailWrapper?.ClearLine();
        }

        public void ThrusterSound()
        {
            float targetVolume = 0.0f;
            if (this.Thrust > 0.0)
            {
                // Volume grows with the square root of thrust: thrust 2500 gives 0.5, and 10000 or
                // more clamps to 1.
                targetVolume = Mathf.Sqrt(this.Thrust) * 0.01f;
                targetVolume = Clamping.Clamp01(targetVolume);
            }
            // Moves 5% of the way to the target per call at time scale 1, so the volume fades in
            // and out rather than jumping.
            this._soundVolume = this._soundVolume != -1f
                ? Mathf.Lerp(this._soundVolume, targetVolume, Time.timeScale * 0.05f)
                : targetVolume;
            if (this._soundVolume <= 0.01f)
                return;
            // The audible range scales with volume, 90 units at full volume. The source velocity
            // is set only when NoiseHere returns true.
            if (!MissileSound.me.NoiseHere(this.transform.position, 90f * this._soundVolume, 1f))
                return;
            MissileSound.me.VelocityOfSource = this.Rigidbody.velocity;
        }

        public override IToolTip GetInfo()
        {
            int barWidth = 450;
            int textWidth = 350;
            ProTip proTip = new ProTip();
            Vector3 positionOfTarget = this.TargetManager.GetPositionOfTarget();
            Vector3 toolTipTarget = positionOfTarget - this.NosePosition;
            float travelled = Rounding.R0(Vector3.Distance(this.NosePosition, this.LaunchPosition));
            float distanceToTarget = Rounding.R0(Vector3.Distance(this.NosePosition, positionOfTarget));
            // The bar shows the travelled share of the whole path: 300 m travelled with 700 m left
            // gives 0.3.
            float travelledFraction = travelled / (distanceToTarget + travelled);
            string empty = string.Empty;
            proTip.Add(SeltaVel.Ui.Tips.Position.Left, new ProTipSegment_TitleSubTitle(_locFile.Format("Tip_NameTarget", "{0} {1}", empty, this.TargetManager.Target.TargetingSourceName), _locFile.Format("Tip_XYZ", "X: <color=white>{0}</color>, Y: <color=white>{1}</color>, Z: <color=white>{2}</color>", 
                Rounding.R0(toolTipTarget.x).ToString((IFormatProvider) CultureInfo.InvariantCulture).PadLeft(6), Rounding.R0(toolTipTarget.y).ToString((IFormatProvider) CultureInfo.InvariantCulture).PadLeft(6), 
                Rounding.R0(toolTipTarget.z).ToString((IFormatProvider) CultureInfo.InvariantCulture).PadLeft(6))));
            proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_BarWithTextOnIt(barWidth, _locFile.Format("Tip_TargetDistanceTravelled", "Target distance: {0}m, travelled: {1}m", distanceToTarget, travelled), travelledFraction));
            // Speed, fuel and thrust bars appear only for a missile above the surface or a torpedo
            // at or below it. The air speed bar's fraction uses VelocityForward against the
            // altitude-dependent estimate, while its text shows the full velocity magnitude.
            if (this.Position.y > 0.0 && this.Blueprint.IsMissile)
            {
                float speedFraction = this.VelocityForward / this.Blueprint.MovementInfo.MaxSpeedEstimate(this.Position.y);
                float thrustFraction = this.Thrust / this.Blueprint.Thrust;
                proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_BarWithTextOnIt(barWidth, _locFile.Format("Tip_Speed", "Speed:      {0}m/s", Rounding.R1(this.Velocity.magnitude)), speedFraction));
                proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_BarWithTextOnIt(barWidth, _locFile.Format("Tip_Fuel", "Fuel:          {0}", Rounding.R0(this.Fuel)), this.Fuel / this.Blueprint.Fuel));
                proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_BarWithTextOnIt(barWidth, _locFile.Format("Tip_Thrust", "Thrust:      {0}", Rounding.R0(this.Thrust)), thrustFraction));
            }
            else if (this.Position.y <= 0.0 && this.Blueprint.IsTorpedo)
            {
                float waterSpeedFraction = this.VelocityForward / this.Blueprint.MovementInfo.MaxWaterSpeedEstimate;
                float waterThrustFraction = this.Thrust / this.Blueprint.ThrustWater;
                proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_BarWithTextOnIt(barWidth, _locFile.Format("Tip_Speed_Torpedo", "Speed:      {0}m/s", Rounding.R1(this.VelocityForward)), waterSpeedFraction));
                proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_BarWithTextOnIt(barWidth, _locFile.Format("Tip_Fuel_Torpedo", "Fuel:          {0}", Rounding.R0(this.Fuel)), this.Fuel / this.Blueprint.Fuel));
                proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_BarWithTextOnIt(barWidth, _locFile.Format("Tip_Thrust_Torpedo", "Thrust:      {0}", Rounding.R0(this.Thrust)), waterThrustFraction));
            }
            proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_BarWithTextOnIt(barWidth, _locFile.Format("Tip_Health", "Health:     {0} ({1} armor)", Rounding.R0(this.Health), this.Armor), this.Health / this.Blueprint.GetHealth()));
            if (this.Blueprint.IsBomb)
            {
                proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_Text(textWidth, _locFile.Format("Tip_Speed_Bomb", "Speed:         {0}m/s", Rounding.R1(this.Velocity.magnitude))));
            }
            proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_Text(textWidth, _locFile.Format("Tip_Turnrate", "Turning rate:        {0}°/s", Rounding.R1(this.LastTurnRate))));
            proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_Text(textWidth, _locFile.Format("Tip_Alt", "Altitude:               {0}m", Rounding.R1(this.Position.y))));
            proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_Text(textWidth, _locFile.Format("Tip_DetectAtActive", "Detectable by active sensors at:  {0}m", Rounding.R1(this.ActiveDetectionRange))));
            proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_Text(textWidth, _locFile.Format("Tip_DetectAtPassive", "Detectable by passive sensors at: {0}m", Rounding.R1(this.PassiveDetectionRange))));
            MissileRemoteGuidance remoteGuidance = this.Blueprint.RemoteGuidance;
            if (remoteGuidance != null)
            {
                proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_Text(textWidth, _locFile.Format("Tip_RemoteFinalError", "Max guidance error:             {0}m", Rounding.R1(remoteGuidance.FinalError))));
                // A cable replaces the jamming line; the jamming error is listed only without a
                // cable and with nonzero interference.
                if (remoteGuidance.HasCable())
                    proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_Text(textWidth, _locFile.Get("Tip_CableConnection", "Has a cable connection, immune to ECM", true)));
                else if ((double) remoteGuidance.Interference != 0.0)
                    proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_Text(textWidth, _locFile.Format("Tip_RemoteJammerError", "Being jammed, max error:        {0}m", Rounding.R1(remoteGuidance.InterferenceError))));
                if ((double) remoteGuidance.GPPError != 0.0)
                    proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_Text(textWidth, _locFile.Format("Error_NotEnoughGPP", "Not enough GPP, max error:     <color=red>{0}m</color>", Rounding.R1(remoteGuidance.GPPError))));
            }
            MissileDesignatorReceiver laserReceiver = this.Blueprint.LaserReceiver;
            if (laserReceiver != null && (double) laserReceiver.ErrorMagnitude > 0.0)
                proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_Text(textWidth, _locFile.Format("Tip_InaccBySmoke", "Inaccuracy added by smoke:       {0}m", Rounding.R1(laserReceiver.ErrorMagnitude))));
            if (this._decoys != null)
            {
                if ((double) this._decoys.Signals.HeatSignalStrength > 0.0)
                    proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_Text(textWidth, _locFile.Format("Tip_DecoyHeatSigStrength", "Heat signal strength:               {0}", Rounding.R0(this._decoys.Signals.HeatSignalStrength))));
                if ((double) this._decoys.Signals.RadarSignalStrength > 0.0)
                    proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_Text(textWidth, _locFile.Format("Tip_DecoyRadarSigStrength", "Radar signal strength:             {0}", Rounding.R0(this._decoys.Signals.RadarSignalStrength))));
                if ((double) this._decoys.Signals.SonarSignalStrength > 0.0)
                    proTip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_Text(textWidth, _locFile.Format("Tip_DecoySonarSigStrength", "Sonar signal strength:              {0}", Rounding.R0(this._decoys.Signals.SonarSignalStrength))));
            }
            return (IToolTip) proTip;
        }

        public void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
        {
            Vector3 position = new Vector3();
            Vector3 velocity = new Vector3();
            Quaternion rotation = new Quaternion();
            // The writer and reader must serialize position, rotation and velocity in the same
            // order, or the fields would be read into each other.
            if (stream.isWriting)
            {
                position = this.transform.position;
                rotation = this.transform.rotation;
                velocity = this.Rigidbody.velocity;
                stream.Serialize(ref position);
                stream.Serialize(ref rotation);
                stream.Serialize(ref velocity);
            }
            else
            {
                stream.Serialize(ref position);
                stream.Serialize(ref rotation);
                stream.Serialize(ref velocity);
                // Received data is packed with position in v[0], velocity in v[1] and rotation in
                // r[0], stamped with the sender's timestamp.
                State receivedState = new State(new []{position, velocity}, new []{rotation}, new float[0], (double)(float) info.timestamp);
                this.NI.NewState(receivedState);
            }
        }

        public void InterpolateExtrapolate()
        {
            // Skipped when the interpolator reports it is not worth running.
            if (!this.NI.WorthRunning)
                return;
            // Uses the same state layout as OnSerializeNetworkView. The estimate then overwrites
            // the rigidbody's position, velocity and rotation directly.
            State currentState = new State(new[]{this.Position, this.GetComponent<Rigidbody>().velocity},
                new[] { this.transform.rotation}, Network.time);
            State estimatedState = this.NI.CalculateStateNow(currentState);
            this.Rigidbody.position = estimatedState.v[0];
            this.Rigidbody.velocity = estimatedState.v[1];
            this.Rigidbody.rotation = estimatedState.r[0];
        }

        [RPC]
        public void RPC_CustomMissile_Explode()
        {
            // Forwards the network call to the explosion handler.
            this.ExplosionHandler.RPC_CustomMissile_Explode();
        }

        public void PrepareForMultiplayerSynconisation(NetworkViewID nvid)
        {
            this.OurNetView = ExtensionMethods.EnsureComponent<NetworkView>(this.gameObject);
            this.OurNetView.viewID = nvid;
            this.OurNetView.stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;
            // Observing this component is what makes the network view call OnSerializeNetworkView.
            // Reliable delta-compressed sync lasts until FixedUpdate switches it off after the
            // syncing age.
            this.OurNetView.observed = (Component) this;
        }
    }
}

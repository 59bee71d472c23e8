/*
 * Manages a smoke cloud. On creation it joins a static list and count shared by all clouds and
 * sets its physics, lifetime and size; on destruction it leaves both. Once linked to a deploying
 * construct, it takes that construct's team and velocity. Unless it came from a dispenser, it
 * keeps easing toward the construct's velocity while inside the construct's bounds.
 */
using System.Collections.Generic;
using SeltaVel.Common.Obscuration;
using SeltaVel.Core.Id;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Unity;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Constructs.Modules.Main;
using UnityEngine;

namespace SeltaVel.Ftd.Obscuration_System
{
    public class SmokeVolume : ThreadedGameObject, ISmoke
    {
        public ParticleSystem PS { get; private set; }

        public ObjectId DeployingTeam { get; set; }
        public Vector3 Position => myTransform.position;

        public float Radius { get; private set; }

        public float Amount { get; set; }

        public float Density { get; set; }

        public bool FromDispenser { get; set; }

        public static List<SmokeVolume> Smokes = new List<SmokeVolume>();

        public const int SmokeRadius = 20;

        private GameTime _creationTime = new GameTime();

        private static int _smokesInPlay = 0;

        /// <summary>
        /// Both lifetime and radius start at SmokeRadius, so each cloud lasts 20 seconds and gets a
        /// scale of 20.
        /// </summary>
        private static int _lifeTime = SmokeRadius;
        private static int _radius = SmokeRadius;

        private IMainConstructBlock _C;
        private Rigidbody _C_RB;

        public override void Awake()
        {
            base.Awake();
            SetFrame(new GlobalPositionFromTransform(PlanetList.MainFrame, transform));
            gameObject.SetLayer(Layers.Smoke);
            DeployingTeam = ObjectId.NoLinkage;
            Rigidbody = GetComponent<Rigidbody>();
            Rigidbody.drag = 0.1f;
            _creationTime.Now();
            PS = GetComponent<ParticleSystem>();
            // Radius is overwritten by SetSize below; the count is raised before that so this
            // cloud counts toward its own emission rate.
            Radius = 0.001f;
            _smokesInPlay++;
            Smokes.Add(this);
            SetParticleSystemDuration(_lifeTime);
            SetLifetime(_lifeTime);
            SetSize(_radius);
        }

        public void SetLifetime(float time)
        {
            // Unity destroys the object after this many seconds, which runs OnDestroy and removes
            // the cloud from the list.
            Object.Destroy(gameObject, time);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            _smokesInPlay--;
            Smokes.Remove(this);
        }

        public void SetConstructableDeployedFrom(IMainConstructBlock C)
        {
            // A null construct leaves the team unlinked and gives the cloud nothing to follow.
            if (C == null)
                return;
            DeployingTeam = C.GetTeam();
            _C = C;
            _C_RB = _C.PlatformPhysicsRestricted.GetRigidbody();
            Rigidbody.velocity = _C_RB.velocity;
        }

        public void FixedUpdate()
        {
            if (FromDispenser || _C == null || !_C.Exists || !_C.AllBasicsRestricted.InBoundsGlobal(myTransform.position))
                return;
            var force = _C_RB.velocity - Rigidbody.velocity;
            // Closes half the velocity gap per second as a velocity change: a gap of 10 at a 0.02
            // step changes velocity by 0.1.
            Rigidbody.AddForce(force * 0.5f * Time.deltaTime, ForceMode.VelocityChange);
        }

        protected void SetSize(float size)
        {
            Radius = size;
            myTransform.localScale = Vector3.one * size;
            ParticleSystem.MainModule main = PS.main;
            main.startSize = size / 3f;
            // With two or fewer clouds the rate stays at 40; four clouds give 20 and ten give 8.
            // The rate is fixed when SetSize runs.
            float rateScale = 1f / (Mathf.Max(2f, (float) _smokesInPlay) / 2f);
            ParticleSystem.EmissionModule emission = PS.emission;
            emission.rateOverTimeMultiplier = 40f * rateScale;
        }

        protected void SetParticleSystemDuration(float duration)
        {
            // The system is stopped first because Unity does not allow changing its duration while
            // it plays.
            PS.Stop();
            ParticleSystem.MainModule main = PS.main;
            main.duration = duration;
            PS.Play();
        }
    }
}

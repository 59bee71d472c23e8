/*
 * Drives a respawn drop pod from its fall to its landing. Each physics step, FixedUpdate pushes
 * the pod down, can slide it sideways toward a guidance point chosen by SetGuidance, and measures
 * its height. The state moves from Falling to ShieldLost when the shield halves are blown off,
 * then to HitGround when the hull halves are blown off and the pod is destroyed. On landing, the
 * pod's position and owner go to RespawnManager, and only the owner's machine gets an orbit camera
 * parented to the pod.
 */
using System.Linq;
using SeltaVel.Core.Returns.PositionAndRotation;
using SeltaVel.Effects.Cameras;
using SeltaVel.Effects.Explosions;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.Avatar.Respawning;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.SpawnPoints;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.UniversePositions;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.GridCasts;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
    public class PodAnimations : MonoBehaviour
    {
        private Transform _leftShield;
        private Transform _rightShield;
        private Transform _leftHull;
        private Transform _rightHull;

        /// <summary>
        /// Only moves forward in the shown code: ExplodeShields sets ShieldLost and GroundHit sets
        /// HitGround, and their callers here test it so that each stage runs once.
        /// </summary>
        private EnumPodState _state = EnumPodState.Falling;
        private readonly GridCasting _ourCaster = new GridCasting();

        private Rigidbody _rigidbody;

        public NetworkPlayer Np;
        public GameObject TempCam;
        public MouseOrbit Orbit;

        public void SetNetworkPlayer(NetworkPlayer np)
        {
            Np = np;

            // Only the local player's own pod spawns the orbit camera; pods belonging to other
            // players get none.
            if (Network.player == np)
            {
                SpawnOrbitCamera();
            }
        }

        private void SpawnOrbitCamera()
        {
            TempCam = R_Avatars.JustOrbitCamera.InstantiateACopy().gameObject;

            Orbit = TempCam.GetComponent<MouseOrbit>();
            Orbit.OperateRegardlessOfUiOptions = false;
            Orbit.distance = 30;

            Orbit.OrbitTarget = new PositionAndRotationReturnTransform(transform);

            // The camera is parented to the pod, so destroying the pod in GroundHit also destroys
            // the camera.
            Orbit.transform.parent = transform;
        }

        public void Awake()
        {
            _rigidbody = GetComponent<Rigidbody>();

            // These four children must exist under these exact names; ExplodeShields and GroundHit
            // use them without null checks.
            _leftShield = transform.Find("left shield");
            _rightShield = transform.Find("right shield");
            _leftHull = transform.Find("left hull");
            _rightHull = transform.Find("right hull");

            GameEvents.SceneChange.RegWithEvent(SceneChanged);
        }

        private void SceneChanged()
        {
            DestroyImmediate(gameObject);
        }

        public void OnDestroy()
        {
            // Pairs with the registration in Awake, so a later scene change no longer calls into a
            // destroyed pod.
            GameEvents.SceneChange.UnregWithEvent(SceneChanged);
        }

        /// <summary>
        /// Order matters: shields must go before the ground check, so a pod that lands at once
        /// still sheds them first.
        /// </summary>
        public void FixedUpdate()
        {
            // Inside FixedUpdate, Time.deltaTime equals the fixed step, so at 0.02 s this adds a
            // downward force of 20 each step.
            _rigidbody.AddForce(Vector3.down * 1000 * Time.deltaTime);

            // Height is measured from the water level unless a valid guidance point replaces it
            // below.
            var altToWater = transform.position.y - WorldSpecification.i.Physics.WaterLevel;

            if (_guidance != null && _guidance.Valid)
            {
                var guidancePos = PlanetList.MainFrame.UniversalPositionToFramePosition(_guidance.Position);

                var pos = transform.position;

                // Only x and z move toward the guidance point, by at most 60 units per second (1.2
                // per 0.02 s step); y is left to physics.
                pos.x = Mathf.MoveTowards(pos.x, guidancePos.x, 60 * Time.deltaTime);
                pos.z = Mathf.MoveTowards(pos.z, guidancePos.z, 60 * Time.deltaTime);

                transform.position = pos;

                // With guidance, the guidance point's height becomes the reference, so landing is
                // judged against the spawn point, beacon or force rather than the sea.
                altToWater = transform.position.y - guidancePos.y;
            }

            // The shields go once the pod is below 100 units; a pod already past Falling skips
            // this.
            if (altToWater < 100)
            {
                if (_state == EnumPodState.Falling)
                {
                    ExplodeShields();
                }
            }

            // A landing is either being within 2 units of the reference height or a downward grid
            // cast that touches a construct.
            if (altToWater < 2 || CheckHit())
            {
                if (_state != EnumPodState.HitGround)
                {
                    GroundHit();
                }
            }
        }

        /// <summary>
        /// Casts downward from the pod against every construct in
        /// StaticConstructablesManager.constructables; HitSomething is read into a local before
        /// FinishedWithForNow is called on the result.
        /// </summary>
        private bool CheckHit()
        {
            _ourCaster.Setup(transform.position, Vector3.down, 3, 1, false);

            var result = _ourCaster.AllConstructs(StaticConstructablesManager.constructables, null);

            var hitSomething = result.HitSomething;

            result.FinishedWithForNow();

            return hitSomething;
        }

        /// <summary>
        /// Detaches both shield halves and gives each its own Rigidbody. Pushes them apart along
        /// the pod's right axis with force 100, shows size-2 explosions, and schedules the halves
        /// for destruction after 10 seconds.
        /// </summary>
        public void ExplodeShields()
        {
            _state = EnumPodState.ShieldLost;

            _leftShield.parent = null;
            _rightShield.parent = null;

            var leftRigidbody = _leftShield.gameObject.AddComponent<Rigidbody>();
            var rightRigidbody = _rightShield.gameObject.AddComponent<Rigidbody>();

            leftRigidbody.AddForce(-transform.right*100);
            rightRigidbody.AddForce(transform.right*100);

            ExplosionVisualiser.Instance.MakeExplosion(2, _leftShield.position);
            ExplosionVisualiser.Instance.MakeExplosion(2, _rightShield.position);

            Destroy(_leftShield.gameObject, 10);
            Destroy(_rightShield.gameObject, 10);

            // Each shield ignores both hull halves, so the separating shields cannot collide with
            // the hull that is still on the pod.
            UnityEngine.Physics.IgnoreCollision(_leftShield.GetComponent<Collider>(), _leftHull.GetComponent<Collider>());
            UnityEngine.Physics.IgnoreCollision(_rightShield.GetComponent<Collider>(), _rightHull.GetComponent<Collider>());

            UnityEngine.Physics.IgnoreCollision(_leftShield.GetComponent<Collider>(), _rightHull.GetComponent<Collider>());
            UnityEngine.Physics.IgnoreCollision(_rightShield.GetComponent<Collider>(), _leftHull.GetComponent<Collider>());
        }

        /// <summary>
        /// Same separation as ExplodeShields but for the hull halves, plus a size-3 explosion at
        /// the pod's centre; the pod itself is then destroyed.
        /// </summary>
        public void GroundHit()
        {
            _state = EnumPodState.HitGround;

            _leftHull.parent = null;
            _rightHull.parent = null;

            var leftRigidbody = _leftHull.gameObject.AddComponent<Rigidbody>();
            var rightRigidbody = _rightHull.gameObject.AddComponent<Rigidbody>();

            leftRigidbody.AddForce(-transform.right*100);
            rightRigidbody.AddForce(transform.right*100);

            ExplosionVisualiser.Instance.MakeExplosion(2, _leftHull.position);
            ExplosionVisualiser.Instance.MakeExplosion(2, _rightHull.position);

            Destroy(_leftHull.gameObject, 10);
            Destroy(_rightHull.gameObject, 10);

            ExplosionVisualiser.Instance.MakeExplosion(3, transform.position);

            // Unity defers Destroy to the end of the frame, so transform.position below still
            // reads the pod's landing position.
            Destroy(gameObject);

            RespawnManager.PodHasHitGround(transform.position, Quaternion.identity, Np);
        }

        public void OnCollisionEnter(Collision collision)
        {
            // Contacts with the pod's own shield halves are ignored, so they cannot drive the
            // state changes below.
            if (collision.transform == _leftShield
                || collision.transform == _rightShield)
                return;

            // A Falling pod that touches anything runs both stages in this one call:
            // ExplodeShields sets ShieldLost, so the next test is true and GroundHit follows at
            // once.
            if (_state == EnumPodState.Falling)
            {
                ExplodeShields();
            }

            if (_state == EnumPodState.ShieldLost)
            {
                GroundHit();
            }
        }

        /// <summary>
        /// Null until SetGuidance finds a target; FixedUpdate also skips guidance while the
        /// position reports itself as not Valid.
        /// </summary>
        private IUniversePositionReturn _guidance = null;

        /// <summary>
        /// Picks a landing target in priority order: a spawn point whose Id equals linkedId1, else
        /// respawner block linkedId2 on the force with ObjectId linkedId1, else that force itself.
        /// Guidance stays unset when linkedId1 is -1, or when no spawn point matched and the force
        /// is missing, out of play, or linkedId2 is -1.
        /// </summary>
        public void SetGuidance(int linkedId1, int linkedId2)
        {
            if (linkedId1 == -1)
            {
                return;
            }

            // Searches the spawn points of every player group in every faction; the first match
            // wins.
            var point = InstanceSpecification.i.Factions.Factions.SelectMany(t => t.Players.SpawnPoints)
                .FirstOrDefault(t => t.Id.Id == linkedId1);

            if (point != null)
            {
                _guidance = new UniversePositionReturnRespawnPoint(point);
                return;
            }

            var force = ForceManager.Instance.GetForceByID(new ObjectId(linkedId1));

            if (force == null || !force.IsInPlay || linkedId2 == -1)
                return;

            var beacon = force.C.BlockTypeStorage.AvatarRespawnerStore.GetBlock(linkedId2);

            if (beacon != null)
            {
                _guidance = new UniversePositionReturnBlockInMainFrame(beacon);
                return;
            }

            _guidance = new UniversePositionReturnForce(force);
        }

        public enum EnumPodState
        {
            Falling,
            ShieldLost,
            HitGround
        }
    }
}

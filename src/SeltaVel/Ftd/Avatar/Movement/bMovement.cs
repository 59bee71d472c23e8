/*
 * Drives a player avatar each frame and keeps its animator in step with input and physics. Awake
 * stores the head, root, rigidbody and a velocity measurer in ClientServerModule, finds the
 * optional engine particle systems and the animator, then calls the AwakeFlowDown hook.
 * UpdateControlAnimation does the per-frame work in order: water check, engine tint, motor input,
 * then either motor run or platform removal. After that it sets animator parameters, turns the
 * root toward the head's yaw, casts downward for ground, and steps a jump/fall/landing state
 * machine. That state machine lives in fields that persist between calls.
 */
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.ImageFinder;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.UniversePositions;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Environments;
using SeltaVel.GridCasts;
using SeltaVel.GridCasts.Interfaces;
using JetBrains.Annotations;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
    public class bMovement : bbMovement, I_All_Movement
    {
        /// <summary>
        /// Refreshed from animator layer 0 on every animated update and compared with
        /// hitTheGroundState.
        /// </summary>
        private AnimatorStateInfo currentBaseState;
        [SerializeField] private float directionDampTime = 0.25f;

        [CanBeNull] [SerializeField] private Animator _animator;

        /// <summary>
        /// Stays -1 until the first jump; the 0.5 second landing fallback measures elapsed time
        /// from this value.
        /// </summary>
        private float jumpTime = -1;

        private ParticleSystem _leftEngine;
        private ParticleSystem _rightEngine;
        private Material _leftEngineMaterial;
        private Material _rightEngineMaterial;

        /// <summary>
        /// Depends only on the left engine being found, yet the emission code then toggles both
        /// engines.
        /// </summary>
        private bool _usingEngines => _leftEngine != null;
        private bool _usingMaterials => _leftEngineMaterial != null;

        /// <summary>
        /// Hash of the full state path, so it is compared against fullPathHash rather than
        /// shortNameHash.
        /// </summary>
        private static int hitTheGroundState = Animator.StringToHash("Base Layer.Hittheground");

        public void Awake()
        {
            // These are filled before AwakeFlowDown runs, so a subclass overriding that hook can
            // rely on them.
            ClientServerModule.Head = Aux.SearchInHierarchy(transform, "headcam");
            ClientServerModule.Root = transform;
            ClientServerModule.Rigidbody = GetComponent<Rigidbody>();
            ClientServerModule.VelocityMeasurer =
                new VelocityMeasurement(new UniversePositionReturnTransformInMainFrame(transform));
            motor = gameObject.GetInterface<I_Motor>();


            // The null-conditional leaves an engine null when no object of that name exists.
            _leftEngine = Aux.SearchInHierarchy(transform, "EngineLeft")?.GetComponent<ParticleSystem>();
            _rightEngine = Aux.SearchInHierarchy(transform, "EngineRight")?.GetComponent<ParticleSystem>();

            if (_leftEngine != null)
            {
                // Reading Renderer.material gives this renderer its own material instance, which
                // is why OnDestroy destroys it.
                _leftEngineMaterial = _leftEngine.gameObject.GetComponent<ParticleSystemRenderer>().material;
            }

            if (_rightEngine != null)
            {
                _rightEngineMaterial = _rightEngine.gameObject.GetComponent<ParticleSystemRenderer>().material;
            }

            _animator = transform.Find("model").GetComponent<Animator>();

            // Layer 1 is set to full weight only when the animator has at least two layers.
            if (_animator != null)
                if (!(_animator.layerCount < 2))
                    _animator.SetLayerWeight(1, 1);

            AwakeFlowDown();
        }

        public virtual void AwakeFlowDown()
        {
        }

        public override void OnDestroy()
        {
            base.OnDestroy();


            // Both material instances are destroyed under a check of the left one only.
            if (_usingMaterials)
            {
                Destroy(_leftEngineMaterial);
                Destroy(_rightEngineMaterial);
            }
        }

        /// <summary>
        /// Samples the water height at the avatar's position. Swimming applies when the motor's
        /// reference point at 0.6 is below that height and no vehicle was found.
        /// </summary>
        public void SwimmingEtc()
        {
            var vehicle = CheckForVehicle();

            var waterHeightAtFramePoint = UniMath.MainFrame.GetWaterHeightAtFramePoint(
                FtdEnvironmentManager.Instance.GetCurrentWaveSettings(), transform.position, QueryType.Fast);

            if (motor.GetCapsuleReference(0.6f).y < waterHeightAtFramePoint && !vehicle)
            {
                // While swimming, gravity -10 lifts the avatar when jump is held and 1 lets it
                // sink slowly; on land it is 10.
                if (ClientServerModule.Jump)
                    motor.SetGravity(-10);
                else
                    motor.SetGravity(1);

                motor.SetSwimming(true);
                _swimming = true;
            }
            else
            {
                motor.SetGravity(10);
                _swimming = false;
                motor.SetSwimming(false);
            }
        }

        /// <summary>
        /// When playerInControl is false, inputs are zeroed but physics, ground checks and
        /// animation still run.
        /// </summary>
        public void UpdateControlAnimation(bool playerInControl = true)
        {
            SwimmingEtc();

            // Latched engines are tinted blue; otherwise they get a half-transparent grey.
            if (motor.IsLatchedCurrently())
            {
                if (_usingMaterials)
                {
                    _leftEngineMaterial.SetColor("_TintColor", Color.blue);
                    _rightEngineMaterial.SetColor("_TintColor", Color.blue);
                }
            }
            else
            {
                if (_usingMaterials)
                {
                    _leftEngineMaterial.SetColor("_TintColor", new Color(0.6f, 0.6f, 0.6f, 0.5f));
                    _rightEngineMaterial.SetColor("_TintColor", new Color(0.6f, 0.6f, 0.6f, 0.5f));
                }
            }

            if (playerInControl)
            {
                // Input is rotated by the head's world rotation. For example, DirectionVector
                // (0,0,1) with the head yawed 90° becomes world (1,0,0).
                motor.SetWorldMovementDirection(ClientServerModule.Head.rotation * ClientServerModule.DirectionVector);
                motor.SetJump(ClientServerModule.Jump);
                motor.SetDown(ClientServerModule.Down);
            }
            else
            {
                motor.SetWorldMovementDirection(Vector3.zero);
                motor.SetJump(false);
                motor.SetDown(false);
            }


            // Outside a chair or force the motor runs and the engines emit; otherwise the moving
            // platform is cleared and emission stops.
            if (!IsInChair() && !IsInForce())
            {
                motor.Run();
                if (_usingEngines)
                {
                    var emission = _leftEngine.emission;
                    emission.enabled = true;
                    emission = _rightEngine.emission;
                    emission.enabled = true;
                }
            }
            else
            {
                motor.RemoveMovingPlatform();

                if (_usingEngines)
                {
                    var emission = _leftEngine.emission;
                    emission.enabled = false;
                    emission = _rightEngine.emission;
                    emission.enabled = false;
                }
            }

            if (_animator != null)
            {
                currentBaseState = _animator.GetCurrentAnimatorStateInfo(0);

                //the head turning bit is a bit fiddly and is done by hand
                var getdir = ClientServerModule.Head.localRotation.eulerAngles.y;
                // Wraps the head's local yaw to signed degrees and scales it by 0.02:
                // eulerAngles.y 350 becomes -10, then -0.2.
                if (getdir > 180) getdir -= 360;
                if (getdir < -180) getdir += 360;
                getdir *= 0.02f;

                if (ClientServerModule.Chair == null && ClientServerModule.Force == null)
                    motor.SetRootAndHeadRotation(ClientServerModule.Root, ClientServerModule.Head);

                _animator.SetBool("Sitting", ClientServerModule.Chair != null);
                _animator.SetBool("InForce", ClientServerModule.Force != null);

                var getstrafe = ClientServerModule.DirectionVector.x;
                var getforwards = ClientServerModule.DirectionVector.z;
                var dirAbsForwards = getforwards;

                _animator.SetFloat("Forwards", dirAbsForwards);
                // Direction is damped over directionDampTime, which is 0.25 seconds unless set in
                // the inspector, while Forwards and Strafe are set immediately.
                _animator.SetFloat("Direction", getdir, directionDampTime, Time.deltaTime);
                _animator.SetFloat("Strafe", getstrafe);
                _animator.SetBool("Swimming", _swimming);

                if (currentBaseState.fullPathHash !=
                    hitTheGroundState) //we shouldn't rotate the avatar whilst they are on the floor
                {
                    //prevent scenario where unity switches the head location for a second
                    if (ClientServerModule.Chair == null && ClientServerModule.Force == null)
                    {
                        // Saving and restoring the head's world rotation means only the root
                        // turns. For example, a local yaw of 10 gives getdir 0.2, the root turns
                        // 0.4°, and the head's local yaw drops to about 9.6, so the body gradually
                        // catches up.
                        var oldHeadRotation = ClientServerModule.Head.rotation;

                        ClientServerModule.Root.RotateAround(ClientServerModule.Root.position,
                            ClientServerModule.Root.up, getdir * 2.0f);

                        ClientServerModule.Head.rotation = oldHeadRotation;
                    }
                }


                // Casts straight down from the root for distGround (0.6) against constructs, then
                // terrain and balloons. Whether anything was hit decides isGrounded, and
                // FinishedWithForNow is called after that is read.
                _ourGridCaster.Setup(ClientServerModule.Root.position, -ClientServerModule.Root.up, distGround, 1, true);

                var source = _ourGridCaster.AllConstructs(StaticConstructablesManager.constructables, null);
                TerrainCast.CheckPath(source);
                ObjectCasting.Balloons(source);
                isGrounded = source.HitSomething;
                source.FinishedWithForNow();

                // A jump may start from the ground or while swimming, but the jump sound plays
                // only from the ground.
                if (ClientServerModule.Jump && (isGrounded || _swimming))
                {
                    fall = false;

                    jumpTime = Time.time;
                    _animator.SetBool("Fall", fall);

                    hittheground = false;
                    _animator.SetBool("HitTheGround", hittheground);

                    jumping = true;
                    _animator.SetBool("Jump", jumping);


                    if (isGrounded)
                    {
                        var request = new SoundFinder().GetRequest(ClientServerModule.Root.position, "#jump");
                        // A null request means no sound is found, so nothing plays.
                        if (request != null)
                        {
                            Pooler.GetPool<AdvSoundManager>().PlaySound(request);
                        }
                    }
                }

                // The rising phase ends as soon as vertical velocity turns downward, switching
                // Jump to Fall.
                if (jumping && ClientServerModule.Velocity.y < -0.001f)
                {
                    jumping = false;
                    _animator.SetBool("Jump", jumping);

                    fall = true;
                    _animator.SetBool("Fall", fall);
                }

                // Fallback for a jump that lands without ever descending: 0.5 seconds after the
                // jump, while grounded, it is forced into Fall. Because this branch wins this
                // frame, landing happens at the earliest on the next call.
                if (isGrounded && Time.time - jumpTime > 0.5f && jumping && !fall)
                {
                    jumping = false;
                    _animator.SetBool("Jump", jumping);

                    fall = true;
                    _animator.SetBool("Fall", fall);
                }
                else
                {
                    if (fall && isGrounded)
                    {
                        if (jumping)
                        {
                            jumping = false;
                            _animator.SetBool("Jump", jumping);
                        }

                        // Only descents faster than 5 m/s set HitTheGround. It stays true until
                        // the next jump clears it, and while the animator is in that state the
                        // root is not turned.
                        if (ClientServerModule.Velocity.y < -5)
                        {
                            hittheground = true;
                            _animator.SetBool("HitTheGround", hittheground);
                        }


                        fall = false;
                        _animator.SetBool("Fall", fall);
                    }
                }
            }
        }

        /// <summary>
        /// These flags persist across calls and form the jump, fall and landing state machine.
        /// </summary>
        private bool jumping = false, fall = false, hittheground = false;
        private float distGround = 0.6f;
        private bool isGrounded = false;

        private bool _swimming = false;
    }
}

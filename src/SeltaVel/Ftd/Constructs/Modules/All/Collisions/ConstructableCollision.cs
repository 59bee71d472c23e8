using System;
using System.Collections.Generic;
using SeltaVel.Common.Colliders;
using SeltaVel.Common.Forces;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Help;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Modding;
using SeltaVel.Profiling;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Collisions
{
    [ConstructModule(typeof(ICollisions), typeof(ICollisionsRestricted), false)]
    public class ConstructableCollision : AllConstructModule, ICollisions, ICollisionsRestricted
    {
        // We store it so we don't need to call the heavy getter to have the value
        private Transform _ourConstructRoot;

        /// <summary>
        /// True for five seconds after any construct or terrain hit.
        /// </summary>
        public bool RecentlyHit => _lastHitTime.Since < 5f;
        private GameTime _lastHitTime = new GameTime();

        private CollisionDamageRoutine _ourDamageRoutine = new CollisionDamageRoutine();

        //This is used to only do a GetComponent once when seeing a constructable
        private Dictionary<Transform, AllConstruct> _dictionaryOfKnownTransforms = new Dictionary<Transform, AllConstruct>();


        //This is used to only do a GetComponent once when seeing a transform
        private HashSet<Transform> _toIgnore = new HashSet<Transform>();

        /// <summary>
        /// Shared threshold: construct hits must exceed it, and floods stop below a tenth of it.
        /// </summary>
        public static float _minimumCollisionDamage = 1f;

        private static PassFail GetElementPassFail = new PassFail();
        private static PassFail FindBlockPassFail = new PassFail();

        /// <summary>
        /// One job is shared by every collision module and created lazily by the first one.
        /// </summary>
        private static CollisionCalcJob Job;

        public ConstructableCollision(AllConstruct C) : base(C)
        {
        }

        public override void LinkUpExternallyPriorToBlocksInitialising()
        {
            if (Job == null)
            {
                Job = new CollisionCalcJob(GameEvents.Pool, 2);
            }

            Job.Add(_ourDamageRoutine);

            try
            {
                // Reading the root outside the main thread raises SecurityException; the root then
                // stays null, so internal collisions are not filtered by root.
                GetRoot();
            }
            catch (System.Security.SecurityException) //intentionally ignore it
            {
                //this seems to be one of the only places it actually matters if SecurityExceptions come up.
                //I found no way to get the game object except from the main thread and no way to cache it
            }
        }

        private void GetRoot()
        {
            _ourConstructRoot = _construct.Main.GameObject.myTransform;
            _toIgnore.Add(_ourConstructRoot);
        }

        protected override void CleanUp(CleanUpPhase phase)
        {
            if (phase == CleanUpPhase.Phase2)
            {
                // The routine leaves the shared job only in Phase2; until then it may still run
                // queued damage.
                _ourConstructRoot = null;

                if (Job != null)
                {
                    Job.Remove(_ourDamageRoutine);
                }
            }
        }

        #region Damage

        /// <summary>
        /// So when using OnCollision methods 'isKinematic' HAS to be off.
        /// In addition rigidbody.Sleep() does not result in OnCollisionEnter being called!
        /// Hence we can't send constructables to the Sleep() method.
        /// </summary>
        public void OnCollisionEnter(Collision collision)
        {
            // Unity calls this on the main thread for every new contact.
            if (P.Active) ColliderProfile.Instance.OnCollisionEnterConstruct.Start();

            BodyOfCollision(collision);

            if (P.Active) ColliderProfile.Instance.OnCollisionEnterConstruct.Finish();
        }

        /// <summary>
        /// Here, we check if the collider we hit is a construct and sets a non-null construct reference then if it is
        /// This is slow, so after identifying a construct we hit, we cache it.
        /// </summary>
        private bool AssessConstruct(Transform them, out AllConstruct constructWeHit)
        {
            constructWeHit = null;

            // Known ignore, saves from retrieving the root and other checks
            if (_toIgnore.Contains(them)) return false;

            // If we don't know the transform
            if (!_dictionaryOfKnownTransforms.TryGetValue(them, out constructWeHit))
            {
                // We don't know it and it's not a constructable, so store it and add it to the ignore list for next time
                if (!them.CompareTag("Constructable"))
                {
                    // Caches are never cleared, so a transform that later changes tag keeps its
                    // first result.
                    _toIgnore.Add(them);
                    return false;
                }

                // Gets its root
                Transform r = them.root;

                // If it's the same as us : it's an internal collision
                if (r == _ourConstructRoot)
                {
                    _toIgnore.Add(them);
                    return false;
                }

                // We check if it has the all construct game object
                if (them.GetComponent<AllConstructGameObject>() is AllConstructGameObject aC)
                {
                    constructWeHit = aC.AllConstruct;
                    // Cached both ways so GetComponent runs once per transform.
                    _dictionaryOfKnownTransforms[them] = constructWeHit; // Store it
                    return true;
                }
                // If it doesn't, we store it as an ignore thing for next time
                else
                {
                    _toIgnore.Add(them);
                    return false;
                }
            }

            // We know the transform already
            return true;
        }

        /// <summary>
        /// Body of the collision processing.
        /// </summary>
        private void BodyOfCollision(Collision collision)
        {
            // Gets the collider
            UnityEngine.Transform collisionTransform = collision.transform;

            // We know / assessed the construct?
            if (AssessConstruct(collisionTransform, out AllConstruct constructWeHit))
            {
                // ignore collisions originating or ending near platform spawn

                if (_construct.Main.SpawnTime.Since < 2f
                    || constructWeHit.Main.SpawnTime.Since < 2f)
                {
                    return;
                }

                // Manage it
                if (constructWeHit.Main.DockingRestricted.AmIBeingTractored())
                {
                    return;
                }
                if (_construct.Main.DockingRestricted.AmIBeingTractored())
                {
                    return;
                }

                // Refreshed before filtering on damage, so even a light bump counts as a recent
                // hit.
                _lastHitTime.Now();

                DoConstructCollisionSingleContact(collision, constructWeHit);
            }
            else if (collisionTransform.CompareTag("Terrain"))
            {
                _lastHitTime.Now();

                // Get the damage contact count for normalisation
                int contactCount = collision.contacts.Length;

                // Process it if there's a reasonable count of blocks
                if (_construct.AllBasicsRestricted.GetNumberAliveBlocks() > 8)
                {
                    // Run our terrain damage calculation if wheels aren't on the ground, of course
                    if (!CheckWheelsInContact())
                    {
                        // Kinetic energy 0.5*m*v²; e.g. v=10 with mass 20 gives 1000, and dMod
                        // becomes 20.
                        float damage = ((collision.relativeVelocity.magnitude * collision.relativeVelocity.magnitude) *
                                        (float)_construct.iMain.PartPhysicsRestricted.TotalMassInterface.TotalMass.UnitySimulationMass * 0.5f);

                        float dMod = (damage / 50f);
                        
                        foreach (ContactPoint Contact in collision.contacts)
                        {
                            // The dot product weights each contact by how head-on it is; a
                            // negative value gives negative damage.
                            float stuffDiminishingChance = Vector3.Dot(Contact.normal, collision.relativeVelocity);

                            // Since dMod never changes, this either skips every contact or none.
                            if (dMod <= 0.5f)
                                break;

                            // Damage is split evenly across contacts before weighting.
                            KineticDamageDescription DD = new KineticDamageDescription(_construct.GetGunnerReward(), ((dMod / contactCount) * stuffDiminishingChance));

                            ApplyDamage(DD, Contact.point, Contact.thisCollider);
                        }
                    }


                    // Provide the drive wheels with traction information

                    foreach (ContactPoint Contact in collision.contacts)
                    {
                        ProvideTraction(Contact.thisCollider, Contact.point);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a bit of boilerplate to make BodyOfCollision less dense by moving the individual contact body of code here
        /// Effectively, sets up the values needed, then declines or accepts the collision's
        /// handling based on whether it's possible for it to be handled.
        /// </summary>
        private void DoConstructCollisionSingleContact(Collision collision, AllConstruct constructWeHit)
        {
            //Calculate our collision damage according to the relative velocity of the platforms
            float value1 = collision.relativeVelocity.sqrMagnitude;
            // Uses the other rigidbody's mass, unlike the terrain case, which uses our own mass.
            float rawDamage = (value1 * collision.rigidbody.mass * 0.5f);


            //It doesn't meet the minimum collision, skip it
            float damage = rawDamage / 50f;
            // Only the first contact is damaged, however many there are.
            if (damage > _minimumCollisionDamage)
            {
                //Apply damage for the collision
                DoConstructCollisionContact(collision, constructWeHit, collision.contacts[0], damage);
            }
        }

        /// <summary>
        /// One step in processing collisions between constructs.
        /// </summary>
        private bool DoConstructCollisionContact(Collision collision, AllConstruct constructWeHit, ContactPoint contact, float damage)
        {
            // Get primary collider. Other seems to always be ours
            var otherCollider = contact.otherCollider;
            var thisCollider = contact.thisCollider;

            // Other colliders might be swapped depending on which construct we are
            if (contact.otherCollider.transform.root == _ourConstructRoot)
            {
                otherCollider = contact.thisCollider;
                thisCollider = contact.otherCollider;
            }

            // Get the block we collided with
            Block block = GetOtherBlockThatCollidedWithUs(otherCollider.transform, contact.point);

            // We hit a normal block
            if (!block || block.ShallIApplyCollisionDamage())
            {
                // Apply the damage to the construct we hit from us
                // Note : Some sort of inversion is needed if we want to apply the same damage to our block here
                KineticDamageDescription DD = new KineticDamageDescription(constructWeHit.GetGunnerReward(), damage);
                ApplyDamage(DD, contact.point, thisCollider);
            }
            // Hit a vane or another special block to which special collision handling must be applied
            else if (block && block.IsThereExtraCollisionDamage())
            {
                Vector2 extraDamage = block.ExtraCollisionDamage(_construct.PartPhysicsRestricted.iVelocities.VelocityVector);

                // Apply the damage to the construct we hit from us
                // Note : Some sort of inversion is needed if we want to apply the same damage to our block here
                KineticDamageDescription DD = new KineticDamageDescription(constructWeHit.GetGunnerReward(), extraDamage.x, extraDamage.y, false);
                ApplyDamage(DD, contact.point, thisCollider);

                // Passes back whatever damage potential is left after ApplyDamage.
                block.ReturnExtraCollisionDamage(DD.DamagePotential);
            }

            // Always false; callers ignore the result.
            return false;
        }

        #endregion

        #region Frictions

        private bool CheckWheelsInContact()
        {
            int wheelSpace = 0;
            List<DriveWheel> driveWheelsBlocks = _construct.Main.BlockTypeStorage.DriveWheelStore.Blocks;

            for (int i = 0; i < driveWheelsBlocks.Count; i++)
            {
                if (driveWheelsBlocks[i].Controller.isGrounded)
                    wheelSpace++;
                
                // More than three grounded wheels count as on the ground; the loop stops early on
                // the fourth.
                if (wheelSpace > 3)
                    return true;
            }
            return false;
        }

        private void ProvideTraction(Collider ourCollider, Vector3 point)
        {
            //Get the big collider we collided with

            if (ourCollider.GetComponent<BigCollider>() is BigCollider our)
            {
                //Work out which construct that collider belongs to, if any

                if (our.ColliderClass?.GetAllConstructClass() is object o && o is AllConstruct C && C.IsMain == false)
                {
                    //Work out which element of the array we hit.

                    if (!our.GetElementPointFromPosition(point, out Vector3i pos)) return;

                    if (C.AllBasicsRestricted.ElementStorage.Read(pos) is Block B)
                    {
                        //Work out the velocities
                        var edgeVel = C.GetAngularVelocity(); //angular velocity
                        Vector3 localVelocityAtBlock = Maths.Motion(edgeVel, B.GameWorldPosition - C.MainThreadPosition); //motion
                        // Scaled by frame time times 100, e.g. 0.02 s gives a factor of 2.
                        localVelocityAtBlock *= Time.deltaTime * 100f;

                        //Apply the friction
                        C.Main.ForceAddition.AddForce(new ForceAddition(-localVelocityAtBlock, ((SubConstruct)C).MainThreadPosition, 0.5f, enumForceType.Friction)); 
                    }
                }
            }
        }

        #endregion

        #region Universal Collision Damage Handling

        /// <summary>
        /// Get the block we collided with from its Transform and position.
        /// Annoyingly, the collider may actually be the "other collider", hence the need for a second 'GetComponent' call.
        /// </summary>
        public Block GetOtherBlockThatCollidedWithUs(Transform otherT, Vector3 point)
        {
            //Get the big collider we collided with
            if (otherT.GetComponent<BigCollider>() is BigCollider bigOtherCollider)
            {
                // Get the position we collided outside
                if (bigOtherCollider.GetElementPointFromPosition(point, out Vector3i position))
                {
                    // Null if the collider has no construct or the cell is empty.
                    return (bigOtherCollider.ColliderClass.GetAllConstructClass() as AllConstruct)?.AllBasicsRestricted.ElementStorage.Read(position);
                }
            }

            return null;
        }

        public void ApplyDamage(IDamageDescription DD, Vector3 position, Collider thisCollider)
        {
            if (P.Active) ColliderProfile.Instance.OnCollisionEnterConstructApplyDamage.Start();

            if (thisCollider.GetComponent<BigCollider>() is BigCollider bigCollider)
            {
                if (bigCollider.ColliderClass?.GetAllConstructClass() is object o)
                {
                    // Damage on a collider of another construct is forwarded to that construct's
                    // module.
                    if (o != _construct)
                    {
                        ((o as AllConstruct)?.Collisions as ICollisionsRestricted).ApplyDamage(DD, position, thisCollider);
                    }
                    else
                    {
                        if (bigCollider.GetElementPointFromPosition(position, out Vector3i posI))
                        {
                            // Counters record how often cell and block lookups succeed.
                            GetElementPassFail.Pass++;

                            if (_construct.AllBasicsRestricted.ElementStorage.Read(posI) is Block B)
                            {
                                FindBlockPassFail.Pass++;

                                ApplyDamageBlock(DD, B);
                            }
                            else
                            {
                                FindBlockPassFail.Fail++;
                            }
                        }
                        else
                        {
                            GetElementPassFail.Fail++;
                        }
                    }
                }
            }

            if (P.Active) ColliderProfile.Instance.OnCollisionEnterConstructApplyDamage.Finish();
        }

        public void ApplyDamageBigCollider(IDamageDescription DD, Vector3 position, BigCollider BC)
        {
            if (BC.GetElementPointFromPosition(position, out Vector3i posI))
            {
                if (_construct.AllBasicsRestricted.ElementStorage.Read(posI) is Block B)
                {
                    ApplyDamageBlock(DD, B);
                }
            }
        }

        public void ApplyDamageBlock(IDamageDescription DD, Block B)
        {
            // Damage is queued for the worker job, not applied here, so blocks change later and
            // off the main thread.
            _ourDamageRoutine.AddCollision(new CollisionDamageData(_construct, DD, B));
        }

        #endregion
    }
}

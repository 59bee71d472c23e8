/*
 * Simulates a pooled rigid body that carries a set of Damage objects broken off a construct, until
 * those objects expire. DebrisPool places it with MoveIntoNewPosition, which leaves it Initiating.
 * Once Damage objects are latched, Activate derives mass, centre of mass, drag, inertia and
 * per-block distances from them. On the server it also sends the packed set to clients, where
 * Client_AddAllDamage rebuilds it. Each fixed update applies buoyancy and drag and unlatches
 * expired Damage objects, with BlockLost keeping mass current. When none remain, Deactivate parks
 * the body back at the pool.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.Explosions;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.Widgets;
using SeltaVel.Environments;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
    public class Debris : ThreadedGameObject, IPooled
    {
        /// <summary>
        /// Idle means parked in the pool; Initiating covers the gap between placement and Activate;
        /// Active means the latched Damage set has been measured.
        /// </summary>
        public enum ActiveState
        {
            Idle,
            Initiating,
            Active
        }

        public ActiveState Status = ActiveState.Idle;

        /// <summary>
        /// Base lifetime, scaled per Damage object by LifespanFactor in KillOffDamage; overwritten
        /// on each MoveIntoNewPosition.
        /// </summary>
        public float LifeTime = 10f;

        /// <summary>
        /// Largest distance of any latched Damage object from the centre of mass, never below 1;
        /// reset to 1 on Deactivate and recomputed by AssignLifetimesToDamage.
        /// </summary>
        private float _maxDistance=1f;

        /// <summary>
        /// Running total of latched weight, kept in step with _localCom by CalcMyWeight and
        /// BlockLost.
        /// </summary>
        private float _totalMass;

        private Vector3 _inertiaTensor;

        private Vector3 _localCom;

        /// <summary>
        /// Smoothed average of submerged volume per Damage object, written by BuoyancySlow and read
        /// by SetDrag.
        /// </summary>
        private float _fractionUnderwater;

        public IExplosionRegulator ExplosionRegulator { get; private set; }

        public GenericLatchWithMany<Damage> DamageObjects { get; private set; }

        public IPool Pool { get; set; }

        public int IndexInPool { get; set; }

        public NetworkView DamagedConstructablesNetworkView { get; set; }

        public List<Damage> _damageObjects
        {
            get
            {
                return this.DamageObjects.Them;
            }
        }

        private int _damageCount
        {
            get
            {
                return this.DamageObjects.Them.Count;
            }
        }

        /// <summary>
        /// Initiating also counts, so the pool runs fixed updates on debris that has been placed
        /// but not yet activated.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return this.Status != ActiveState.Idle;
            }
        }

        public override void Awake()
        {
            // Latching a Damage object also latches this debris into the damage's OurDebris, and
            // unlatching undoes it, so both sides stay paired.
            this.DamageObjects = new GenericLatchWithMany<Damage>(delegate(Damage them)
            {
                them.OurDebris.LatchToThis(this);
            }, delegate(Damage them)
            {
                them.OurDebris.Unlatch(this);
            });
            // Each unlatch runs BlockLost, so mass and centre of mass follow the blocks that
            // remain.
            this.DamageObjects.CallbackWhenUnlatched = new Action<Damage>(this.BlockLost);
            base.Awake();
            base.SetFrame(new GlobalPositionFromTransform(PlanetList.MainFrame, base.transform));
            base.Rigidbody = base.GetComponent<Rigidbody>();
            // Pooled instances start hidden; MoveIntoNewPosition shows them again.
            base.gameObject.SetActive(value: false);
            this.ExplosionRegulator = new ExplosionRegulatorWithRigidbody(base.Rigidbody);
            this.gameObject.SetLayer(Layers.Debris);
        }

        public void MoveIntoNewPosition(Vector3 pos, Quaternion rot, NetworkView view, float lifeTime)
        {
            // Releases any previous use of this slot, including its Damage objects, before the new
            // pose is applied.
            this.Deactivate();
            this.DamagedConstructablesNetworkView = view;
            base.Rigidbody.WakeUp();
            base.transform.position = pos;
            base.transform.rotation = rot;
            this.LifeTime = lifeTime;
            base.gameObject.SetActive(value: true);
            // Stays Initiating until Activate runs; if no Damage object is latched by the next
            // fixed update, RunFixedUpdate sends it back to the pool.
            this.Status = ActiveState.Initiating;
        }

        private void UnlatchEverything()
        {
            if (this._damageObjects.Count > 0)
            {
                // The list is copied before UnlatchAll so each Damage object that was latched can
                // still be deactivated afterwards.
                List<Damage> damageCopy = new List<Damage>(this._damageObjects);
                this.DamageObjects.UnlatchAll();
                foreach (Damage item in damageCopy)
                {
                    item.Deactivate();
                }
            }
        }

        public void Deactivate()
        {
            // Calls on Idle debris do nothing, so pool-wide resets and MoveIntoNewPosition can
            // call it repeatedly.
            if (this.Status != ActiveState.Idle)
            {
                _maxDistance = 1f;
                this.Status = ActiveState.Idle;
                this.UnlatchEverything();
                // Velocity is zeroed and the body parked at the pool location before it sleeps and
                // is hidden, so no motion carries into its next use.
                base.Rigidbody.velocity = Vector3.zero;
                base.transform.position = this.Pool.PoolLocation;
                base.Rigidbody.Sleep();
                base.gameObject.SetActive(value: false);
            }
        }

        public void Activate()
        {
            // With nothing latched there is nothing to simulate, so the debris goes straight back
            // to the pool.
            if (this._damageObjects.Count > 0)
            {
                this.Status = ActiveState.Active;
                // Order matters: CalcMyWeight sets _localCom and the rigidbody centre of mass,
                // which CalculateIntertialTensorFast and AssignLifetimesToDamage then read.
                this.CalcMyWeight();
                this.SetDrag();
                this.CalculateIntertialTensorFast();
                this.AssignLifetimesToDamage();
                // Only the server broadcasts; clients reach Activate through Client_AddAllDamage
                // and do not send it on.
                if (Net.IsServer)
                {
                    ((DebrisPool)this.Pool).SpawnMeOnClients(this, this.CreateDamageOnClients());
                }
            }
            else
            {
                this.Deactivate();
            }
        }

        private void AssignLifetimesToDamage()
        {
            _maxDistance = 1f;
            // Distances are measured in local space from the rigidbody centre of mass set by
            // CalcMyWeight. Blocks at 0.5 and 3 units give _maxDistance 3; blocks all within 1
            // unit leave it at 1.
            Vector3 com = base.Rigidbody.centerOfMass;
            foreach (var item in _damageObjects)
            {
                var distance = (item.transform.localPosition - com).magnitude;
                item.DistanceFromCom = distance;
                _maxDistance = Math.Max(_maxDistance,distance);
            }
        }

        private byte[] CreateDamageOnClients()
        {
            int count = this._damageObjects.Count;
            int index = 0;
            // Four ints per Damage object: block local x, y, z and the Damage object's pool index.
            // Three objects give 12 ints, copied into 48 bytes in the machine's byte order.
            int[] packed = new int[count * 4];
            int writeIndex = 0;
            int i = 0;
            for (index = 0; i < count; i++)
            {
                packed[writeIndex++] = this._damageObjects[i].BlockLocalPosition.x;
                packed[writeIndex++] = this._damageObjects[i].BlockLocalPosition.y;
                packed[writeIndex++] = this._damageObjects[i].BlockLocalPosition.z;
                packed[writeIndex++] = this._damageObjects[i].IndexInPool;
            }
            byte[] bytes = new byte[packed.Length * sizeof(int)];
            Buffer.BlockCopy(packed, 0, bytes, 0, bytes.Length);
            return bytes;
        }

        public void Client_AddAllDamage(byte[] bytes)
        {
            DamagePool pool = Pooler.GetPool<DamagePool>();
            // Integer division drops any trailing bytes that do not make a whole int.
            int[] packed = new int[bytes.Length / sizeof(int)];
            Buffer.BlockCopy(bytes, 0, packed, 0, packed.Length * sizeof(int));
            // Finds the construct through the network view sent with the debris; a missing link
            // anywhere in the chain yields null.
            AllConstruct allConstruct = this.DamagedConstructablesNetworkView?.gameObject?.GetComponent<AllConstructGameObject>()?.AllConstruct;
            if (allConstruct != null)
            {
                // Reads groups of four ints and stops before an incomplete trailing group; i is
                // advanced inside the body, so the continue below still moves on to the next
                // group.
                for (int i = 0; i + 3 < packed.Length;)
                {
                    Vector3i localPosition = new Vector3i(packed[i++], packed[i++], packed[i++]);
                    int poolIndex = packed[i++];
                    // The pool index comes from the server and is bounds-checked before use.
                    if (poolIndex < 0 || poolIndex >= pool.PoolArray.Length)
                    {
                        AdvLogger.LogWarning("Damage index for debris was out of range.");
                        continue;
                    }
                    Block blockViaLocalPosition = allConstruct.AllBasicsRestricted.GetBlockViaLocalPosition(localPosition);
                    if (blockViaLocalPosition != null)
                    {
                        // The server-side index picks the same Damage slot on this client, which
                        // is placed at the block's world pose with this debris passed in.
                        var damage = pool.PoolArray[poolIndex];
                        damage.ActivateHere(blockViaLocalPosition.GameWorldPosition, blockViaLocalPosition.GameWorldRotation, blockViaLocalPosition, this);
                    }
                    else
                    {
                         AdvLogger.LogWarning("Could not find block to add as damage.");
                    }
                }
                 AdvLogger.LogInfo($"Added {_damageCount} damage components on the debris.");
                // Activate then measures the rebuilt set, or deactivates the debris if no block
                // was found.
                this.Activate();
            }
            else
            {
                 AdvLogger.LogWarning("Client tried to created debris from a construct but the construct could not be found. Presumably it was recently pulled out of play.");
                this.Deactivate();
            }
        }

        private void BlockLost(Damage d)
        {
            // Takes the lost block's weighted position out of the running sum and re-divides. For
            // _localCom.x 1 and _totalMass 2, losing weight 1 at x 2 gives (1*2 - 2*1)/1 = 0 with
            // mass 1.
            if (_damageCount >= 1)
            {
                if (d.item == null)
                {
                    AdvLogger.LogError("We deactivated the block before unlatching it from the debris- and data necessary for this calculation was wiped");
                }
                else
                {
                    float weight = d.item.Weight;
                    _localCom = _localCom * _totalMass - d.transform.localPosition * weight;
                    _totalMass -= weight;
                    // Divisor and rigidbody mass are floored at 0.0001 so removing the last weight
                    // never divides by zero.
                    _localCom /= Mathf.Max(0.0001f, _totalMass);
                    base.Rigidbody.centerOfMass = _localCom;
                    base.Rigidbody.mass = Mathf.Max(0.0001f, _totalMass);
                    // A non-positive remainder means the running totals drifted, so they are
                    // rebuilt from the remaining Damage objects.
                    if (_totalMass <= 0f)
                    {
                        AdvLogger.LogError($"Need to calculate weight on debris again as weight was {_totalMass}.");
                        this.CalcMyWeight();
                    }
                }
            }
        }

        public void CalculateIntertialTensorFast()
        {
            // Diagonal inertia only: each axis sums weight times squared distance from that axis
            // through _localCom, so _localCom must already be current.
            this._inertiaTensor = Vector3.zero;
            foreach (Damage damageObject in this._damageObjects)
            {
                float weight = damageObject.item.Weight;
                Vector3 localPosition = damageObject.transform.localPosition;
                this._inertiaTensor.x += weight * (Mathf.Pow(localPosition.y - this._localCom.y, 2f) + Mathf.Pow(localPosition.z - this._localCom.z, 2f));
                this._inertiaTensor.y += weight * (Mathf.Pow(localPosition.x - this._localCom.x, 2f) + Mathf.Pow(localPosition.z - this._localCom.z, 2f));
                this._inertiaTensor.z += weight * (Mathf.Pow(localPosition.x - this._localCom.x, 2f) + Mathf.Pow(localPosition.y - this._localCom.y, 2f));
            }
            // Each component is floored at 1 so small or single-block debris still gets a usable
            // inertia.
            this._inertiaTensor.x = Mathf.Max(this._inertiaTensor.x, 1f);
            this._inertiaTensor.y = Mathf.Max(this._inertiaTensor.y, 1f);
            this._inertiaTensor.z = Mathf.Max(this._inertiaTensor.z, 1f);
            // Identity rotation puts the principal axes on the body's local axes.
            base.Rigidbody.inertiaTensorRotation = Quaternion.identity;
            base.Rigidbody.inertiaTensor = this._inertiaTensor;
        }

        public void RunFixedUpdate()
        {
            float waterHeightAtFramePoint = UniMath.MainFrame.GetWaterHeightAtFramePoint(FtdEnvironmentManager.Instance.GetCurrentWaveSettings(), base.transform.position);
            if (_damageCount == 0)
            {
                Deactivate();
            }
            else
            {
                BuoyancySlow(waterHeightAtFramePoint);
                SetDrag();
                // Expiry runs after the forces, and the second count check catches debris that
                // expiry emptied during this step.
                KillOffDamage();
                if (_damageCount == 0)
                {
                    Deactivate();
                }
            }
        }

        private void KillOffDamage()
        {
            // The index advances only for kept entries; the count is re-read each pass and an
            // unlatched entry leaves the list.
            for (var i = 0; i < _damageCount;)
            {
                var damage = _damageObjects[i];
                var damageTime = damage.ActivationTime.Since;
                // Each Damage object's lifetime is LifeTime scaled by its LifespanFactor against
                // _maxDistance.
                var lifeTime = LifeTime * damage.LifespanFactor(_maxDistance);
                if (damageTime > lifeTime ||
                    damage.MaterialWereUsing == null)
                {
                    this.DamageObjects.Unlatch(damage);
                    damage.Deactivate();                
                    continue;
                }
                i++;        
            }
        }

        public void BuoyancySlow(float waterLevel)
        {
            float buoyancyUpForce = StaticPhysics.buoyancyUpForce;
            Vector3 weightedPositionSum = Vector3.zero;
            float lift = 0f;
            float submergedVolume = 0f;
            foreach (Damage damageObject in this._damageObjects)
            {
                Vector3 position = damageObject.transform.position;
                // Submersion is water level minus block centre height plus 0.5, capped at 1. A
                // centre on the water line gives half the volume, 0.5 or more below gives all of
                // it, and 0.5 or more above gives none.
                float depth = waterLevel - position.y + 0.5f;
                if (depth >= 0f)
                {
                    float blockSubmergedVolume = Mathf.Min(depth, 1f) * damageObject.Volume;
                    submergedVolume += blockSubmergedVolume;
                    weightedPositionSum += position * blockSubmergedVolume;
                }
            }
            lift = submergedVolume * buoyancyUpForce;
            if (lift > 0f)
            {
                // Lift acts at the submerged-volume-weighted centre, so unevenly sunk debris also
                // gets a torque. Lift above 0 implies submergedVolume above 0, so the divisor is
                // non-zero.
                base.Rigidbody.AddForceAtPosition(Vector3.up * lift, weightedPositionSum / submergedVolume);
            }
            // A factor of 0.2 per step eases the value toward the new average rather than jumping
            // to it.
            this._fractionUnderwater = Mathf.Lerp(this._fractionUnderwater, submergedVolume / (float)this._damageCount, 0.2f);
        }

        public void CalcMyWeight()
        {
            this._localCom = Vector3.zero;
            // Starting at 0.001 keeps the divisor non-zero when nothing is latched. Two weight-1
            // blocks at x 0 and 2 give mass 2.001 and centre x 2/2.001, about 0.9995.
            this._totalMass = 0.001f;
            foreach (Damage damageObject in this._damageObjects)
            {
                float weight = damageObject.item.Weight;
                this._localCom += damageObject.transform.localPosition * weight;
                this._totalMass += weight;
            }
            this._localCom /= this._totalMass;
            base.Rigidbody.centerOfMass = this._localCom;
            base.Rigidbody.mass = this._totalMass;
        }

        public void SetDrag()
        {
            float angularSpeed = base.Rigidbody.angularVelocity.magnitude;
            float speed = base.Rigidbody.velocity.magnitude;
            // Base drag weighs underwater and above-water block counts, each clamped to 1..20, so
            // it lies between 0.12 and 2.4. Ten blocks half under give 5*0.1 + 5*0.02 = 0.6.
            float baseDrag = Mathf.Clamp((float)this._damageCount * this._fractionUnderwater, 1f, 20f) * 0.1f + Mathf.Clamp((float)this._damageCount * (1f - this._fractionUnderwater), 1f, 20f) * 0.02f;
            // A quadratic speed term scaled by mass takes over when it exceeds the base.
            float targetDrag = Mathf.Max(baseDrag, this._totalMass * StaticPhysics.dragPerKilo * Mathf.Pow(speed, 2f));
            // Drag moves 10% of the way to its target per call, so it changes smoothly.
            base.Rigidbody.drag = Mathf.Lerp(base.Rigidbody.drag, targetDrag, 0.1f);
            float targetAngularDrag = Mathf.Max(baseDrag * 2f, this._totalMass * StaticPhysics.angularDragPerKilo * Mathf.Pow(angularSpeed, 2f));
            base.Rigidbody.angularDrag = Mathf.Lerp(base.Rigidbody.angularDrag, targetAngularDrag, 0.1f);
        }
    }
}

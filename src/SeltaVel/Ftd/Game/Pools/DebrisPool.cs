/*
 * Owns a fixed set of 200 Debris instances, steps the placed ones every fixed update and clears
 * them when battle effects are cleared. On the server, MoveIntoNewPosition picks a slot and
 * SpawnMeOnClients sends that slot's index, pose and packed Damage set by RPC. On clients,
 * Client_CreateNewDebris reuses the same index, so both sides refer to the same pooled object.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
    public class DebrisPool : GenericPool<Debris>
    {
        public override void Awake()
        {
            base.Awake();
            // Handlers registered here are removed in OnDestroy, so the two lists must change
            // together.
            GameEvents.FixedUpdateEvent.RegWithEvent(this.RunFixedUpdate);
            GameEvents.ClearBattleEffects.RegWithEvent(this.DeactivateAll);
            GameObject prefab = R_Pools.Debris.Get();
            this.Spawn(200, prefab);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            GameEvents.FixedUpdateEvent.UnregWithEvent(this.RunFixedUpdate);
            GameEvents.ClearBattleEffects.UnregWithEvent(this.DeactivateAll);
        }

        private void RunFixedUpdate(ITimeStep dt)
        {
            // Only slots that are Initiating or Active are stepped.
            for (int i = 0; i < base.PoolSize; i++)
            {
                if (this.PoolArray[i].IsActive)
                {
                    this.PoolArray[i].RunFixedUpdate();
                }
            }
        }

        private void DeactivateAll()
        {
            for (int i = 0; i < base.PoolSize; i++)
            {
                Debris debris = this.PoolArray[i];
                if (debris.IsActive)
                {
                    debris.Deactivate();
                }
            }
        }

        /// <summary>
        /// Does the same as DeactivateAll.
        /// </summary>
        public override void Reset()
        {
            for (int i = 0; i < PoolSize; i++)
            {
                Debris d = PoolArray[i];
                if (d.IsActive)
                    d.Deactivate();
            }
        }

        public Debris MoveIntoNewPosition(Vector3 position, Quaternion rotation, NetworkView view, float lifeTime)
        {
            int pseudoRandomPosition = 0;
            int indexInPool = 0;
            // Stops at the first idle slot. If CycleInactiveIndex returns false first, the last
            // index it gave is used anyway, and Debris.MoveIntoNewPosition deactivates whatever
            // held it.
            while (Indexor.CycleInactiveIndex(ref pseudoRandomPosition, ref indexInPool))
            {
                if (!this.PoolArray[indexInPool].IsActive)
                {
                    break;
                }
            }
            Debris debris = this.PoolArray[indexInPool];
            debris.MoveIntoNewPosition(position, rotation, view, lifeTime);
            return debris;
        }

        public void SpawnMeOnClients(Debris D, byte[] data)
        {
            // Unity's object truth test also treats a destroyed view as missing; without the view,
            // clients could not find the source construct.
            if (D.DamagedConstructablesNetworkView)
            {
                InstantComs.GetSingleton().SendRpc(new RpcRequest(delegate(NetworkView n)
                {
                    // The pool index sent here is what lets the client pick the same slot.
                    ServerOutgoingRpcs.Debris_Activate(n, D.IndexInPool, D.transform.position, D.transform.rotation,
                        D.DamagedConstructablesNetworkView.viewID, D.LifeTime, data);
                }));
                return;
            }
             AdvLogger.LogError("Cannot spawn debris on client as we don't have a reference to the networkview of the constructable to copy from");
        }

        public void Client_CreateNewDebris(int poolIndex, Vector3 p, Quaternion r, NetworkViewID damagedConstructableNetworkViewId, float lifeTime, byte[] data)
        {
            // The index arrives over the network and is bounds-checked before use.
            if (poolIndex < 0 || poolIndex >= this.PoolArray.Length)
            {
                AdvLogger.LogWarning("Debris pool index was out of range.");
                return;
            }
            Debris debris = this.PoolArray[poolIndex];
            // Releases whatever the client slot held; the Deactivate inside MoveIntoNewPosition
            // then finds it already Idle.
            debris.Deactivate();
            NetworkView view = NetworkView.Find(damagedConstructableNetworkViewId);
            debris.MoveIntoNewPosition(p, r, view, lifeTime);
            // Can leave the debris Idle again if the construct's view or blocks cannot be found.
            debris.Client_AddAllDamage(data);
        }
    }
}

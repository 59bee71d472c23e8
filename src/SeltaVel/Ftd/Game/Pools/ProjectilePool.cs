/*
 * Holds pooled projectiles, spawns them at start-up and steps every active one each time the
 * LastPhase job it registers as is performed. ActivateHere claims a free slot for a local shot.
 * ActivateHereMP also sends an RPC carrying the slot index, and Client_ActivateHere uses that same
 * index, so slots match between server and clients. Reset deactivates every active projectile.
 */
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;
using SeltaVel.Ui.Displayer.Types;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
	public class ProjectilePool : GenericPool<PooledProjectile>, IThreadTask
	{
		/// <summary>
		/// As a thread task, this job does not need finishing by the end of the phase or the frame.
		/// </summary>
		public virtual bool HasToBeFinishedAtTheEndOfThePhase
		{
			get
			{
				return false;
			}
		}

		public virtual bool HasToBeFinishedAtTheEndOfTheFrame
		{
			get
			{
				return false;
			}
		}

		public override void Awake()
		{
			Indexor.MultiplayerPoolCap = 500;
			base.Awake();
			GameEvents.Pool.LastPhase.AddJob(this);
			GameObject prefab = R_Pools.GenericProjectile.Get();
			// Pool size comes from the GenericLimit setting of the gameplay profile module.
			int genericLimit = ProfileManager.Instance.GetModule<MGameplay_Ftd>().GenericLimit;
			base.Spawn(genericLimit, prefab);
		}

		/// <summary>
		/// Gives every pooled projectile the "custom cannon mat" material, but only when Find
		/// reports it as found; otherwise materials are left unchanged.
		/// </summary>
		protected override void PoolBuild()
		{
			bool made;
			MaterialDefinition item = Configured.i.Materials.Find("custom cannon mat", out made);
			if (made)
			{
				for (int n = 0; n < base.PoolSize; n++)
				{
					base.PoolArray[n].SetMaterial(item.Material);
				}
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			GameEvents.Pool.LastPhase.RemoveJob(this);
		}

		public void Perform(ITimeStep dt)
		{
			// While the time scale is zero, no projectile is stepped.
			if (!(GameTimer.Instance.TimeScaleCache == 0f))
			{
				float start = (P.Active ? ProjectileProfiler.Instance.AllFixed.Start() : 0f);
				for (int i = 0; i < base.PoolSize; i++)
				{
					if (base.PoolArray[i].IsActive)
					{
						base.PoolArray[i].Run();
					}
				}
				if (P.Active)
				{
					ProjectileProfiler.Instance.AllFixed.Finish(start);
				}
			}
		}

		public override void Reset()
		{
			for (int i = 0; i < base.PoolSize; i++)
			{
				PooledProjectile pooledProjectile = base.PoolArray[i];
				if (pooledProjectile.IsActive)
				{
					pooledProjectile.Deactivate(serverToClient: true);
				}
			}
		}

		/// <summary>
		/// Claims a slot and fires a projectile locally. In qualification games it is also
		/// registered for damage tracking unless logForQual is false.
		/// </summary>
		public PooledProjectile ActivateHere(Vector3 p, Vector3 v, float kineticDamage, float armourPiercing, float diameter, float trailTime, Vector3 trailColor, float lifeTime, SimpleProjectileType type, int priority = 0, bool logForQual = true)
		{
			int idx = 0;
			int j = 0;
			// Walks slots with the Indexor's inactive-index cycle, stopping at the first inactive
			// one; j is the slot used.
			while (Indexor.CycleInactiveIndex(ref idx, ref j))
			{
				if (!base.PoolArray[j].IsActive)
				{
					break;
				}
			}
			PooledProjectile pooledProjectile = base.PoolArray[j];
			pooledProjectile.ActivateHere(p, v, kineticDamage, armourPiercing, diameter, trailTime, trailColor, lifeTime, type, priority);
			if (GAME_STATE.GetGameType() == enumGameType.qualification & logForQual)
			{
				QualificationMain.i.TestManager.ProjectileManager.NewTrackableDamagingObject(pooledProjectile);
			}
			return pooledProjectile;
		}

		public PooledProjectile ActivateHereMP(Vector3 p, Vector3 v, float kineticDamage, float armourPiercing, float diameter, float trailTime, Vector3 trailColor, float lifeTime, SimpleProjectileType type)
		{
			int idx = 0;
			int j = 0;
			while (Indexor.CycleInactiveIndex(ref idx, ref j))
			{
				if (!base.PoolArray[j].IsActive)
				{
					break;
				}
			}
			PooledProjectile pooledProjectile = base.PoolArray[j];
			// If the search ends on a slot that is still active, it is taken over and deactivated
			// without notifying clients, since the RPC below makes them reuse that slot.
			if (pooledProjectile.IsActive)
			{
				pooledProjectile.Deactivate(serverToClient: false);
			}
			// The RPC carries slot index j so each client activates the same slot through
			// Client_ActivateHere.
			Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
			{
				ServerOutgoingRpcs.FireSimplePool(n, j, p, v, kineticDamage, armourPiercing, diameter, trailTime, trailColor, lifeTime, (int)type);
			}));
			pooledProjectile.ActivateHere(p, v, kineticDamage, armourPiercing, diameter, trailTime, trailColor, lifeTime, type);
			return pooledProjectile;
		}

		/// <summary>
		/// Client side of ActivateHereMP: uses the server's slot index directly instead of
		/// searching, takes the slot over if it is still active, and records the index on the
		/// projectile.
		/// </summary>
		public void Client_ActivateHere(int index, Vector3 p, Vector3 v, float kineticDamage, float armourPiercing, float diameter, float trailTime, Vector3 trailColor, float lifeTime, int iType)
		{
			if (base.PoolArray[index].IsActive)
			{
				AdvLogger.LogInfo("Had to deactivate PooledProjectile index " + index + " before use");
				base.PoolArray[index].Deactivate(serverToClient: true);
			}
			base.PoolArray[index].ActivateHere(p, v, kineticDamage, armourPiercing, diameter, trailTime, trailColor, lifeTime, (SimpleProjectileType)iType);
			base.PoolArray[index].IndexInPool = index;
		}
	}
}

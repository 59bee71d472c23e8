/*
 * Pools custom-cannon shells, sized from the profile's CramLimit. Each last-phase pass runs every
 * active shell and records it in one of two lists that take turns. ActiveShells points at the list
 * filled by the latest pass, so readers keep a stable snapshot while the next pass refills the
 * other list. Local shots use ActivateHere. The server uses ActivateHereMP, which queues an RPC
 * with the chosen slot, and clients replay it through Client_ActivateHere into that same slot.
 */
using System.Collections.Generic;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Profiling;
using UnityEngine;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;

namespace SeltaVel.Ftd.Game.Pools
{
	public class CramProjectilePool : GenericPool<PooledCramProjectile>, IThreadTask
	{
		/// <summary>
		/// Two buffers, so that the list handed out through ActiveShells is not cleared by the very
		/// next pass.
		/// </summary>
		private readonly List<PooledCramProjectile>[] _shellLists = new List<PooledCramProjectile>[]
		{
			new List<PooledCramProjectile>(),
			new List<PooledCramProjectile>()
		};

		/// <summary>
		/// Index, 0 or 1, of the list ActiveShells currently points at.
		/// </summary>
		private int _currentListIndex;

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

		public List<PooledCramProjectile> ActiveShells
		{
			get;
			private set;
		}

		public override void Awake()
		{
			// Set before base.Awake so that ActiveShells points at an empty list before the first
			// pass runs.
			this._currentListIndex = 0;
			this.ActiveShells = this._shellLists[this._currentListIndex];
			Indexor.MultiplayerPoolCap = 500;
			base.Awake();
			GameEvents.Pool.LastPhase.AddJob<CramProjectilePool>(this);
			GameObject tInput = R_Pools.CramProjectile.Get();
			NetworkView networkView = base.gameObject.EnsureComponent<NetworkView>();
			networkView.observed = this;
			int cramLimit = ProfileManager.Instance.GetModule<MGameplay_Ftd>().CramLimit;
			base.Spawn(cramLimit, tInput, false);
		}

		protected override void PoolBuild()
		{
			bool materialFound;
			MaterialDefinition materialDefinition = Configured.i.Materials.Find("custom cannon mat", out materialFound);
			if (materialFound)
			{
				for (int i = 0; i < base.PoolSize; i++)
				{
					MeshRenderer meshRenderer = PoolArray[i].GetComponent<MeshRenderer>();
					meshRenderer.sharedMaterial = materialDefinition.Material;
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
			if (GameTimer.Instance.TimeScaleCache == 0f)
			{
				return;
			}
			float profileStart = (Profiling.P.Active ? AbstractModule<ProjectileProfiler>.Instance.AllFixed.Start() : 0f);
			// Flips to the other buffer. For example, with index 0 this pass clears and fills list
			// 1 and publishes it, and the next pass clears list 0. A list read from ActiveShells
			// therefore stays unchanged until the second pass after it was published.
			this._currentListIndex = 1 - this._currentListIndex;
			List<PooledCramProjectile> liveShells = this._shellLists[this._currentListIndex];
			liveShells.Clear();
			for (int i = 0; i < base.PoolSize; i++)
			{
				PooledCramProjectile pooledCramProjectile = PoolArray[i];
				if (pooledCramProjectile.IsActive)
				{
					pooledCramProjectile.Run();
					liveShells.Add(pooledCramProjectile);
				}
			}
			// Published only after the loop, so ActiveShells never exposes a half-filled list.
			this.ActiveShells = liveShells;
			if (Profiling.P.Active)
			{
				AbstractModule<ProjectileProfiler>.Instance.AllFixed.Finish(profileStart);
			}
		}

		public override void Reset()
		{
			for (int i = 0; i < base.PoolSize; i++)
			{
				PooledCramProjectile pooledCramProjectile = PoolArray[i];
				if (pooledCramProjectile.IsActive)
				{
					pooledCramProjectile.Deactivate(true);
				}
			}
		}

		public PooledCramProjectile ActivateHere(Vector3 p, Vector3 v, float kineticDamage, float armourPiercing, float diameter, float health, bool trackForQual = true)
		{
			int tries = 0;
			int slotIndex = 0;
			// Uses the same slot search as ActivateHereMP. If the indexer gives up, the slot
			// reached is reused without first deactivating its shell.
			while (Indexor.CycleInactiveIndex(ref tries, ref slotIndex) && PoolArray[slotIndex].IsActive)
			{
			}
			PooledCramProjectile pooledCramProjectile = PoolArray[slotIndex];
			pooledCramProjectile.ActivateHere(p, v, kineticDamage, armourPiercing, diameter, health);
			// Uses a non-short-circuit &, so both operands are evaluated. Only shells in a
			// qualification game with trackForQual set are tracked.
			if (GAME_STATE.GetGameType() == enumGameType.qualification & trackForQual)
			{
				QualificationMain.i.TestManager.ProjectileManager.NewTrackableDamagingObject(pooledCramProjectile);
			}
			return pooledCramProjectile;
		}

		public PooledCramProjectile ActivateHereMP(Vector3 p, Vector3 v, float kineticDamage, float armourPiercing, float diameter, float health, float trailTime, Vector3 trailColor, NetworkViewID CNVID)
		{
			int tries = 0;
			int slotIndex = 0;
			while (Indexor.CycleInactiveIndex(ref tries, ref slotIndex) && PoolArray[slotIndex].IsActive)
			{
			}
			PooledCramProjectile pooledCramProjectile = PoolArray[slotIndex];
			// Unlike ActivateHere, a still-active shell in the chosen slot is deactivated (with
			// false) before reuse.
			if (pooledCramProjectile.IsActive)
			{
				pooledCramProjectile.Deactivate(false);
			}
			// The RPC is queued before the local shell starts; clients rebuild it in slot slotIndex
			// with the same values.
			Coms.AddRpc(new RpcRequest(delegate (NetworkView n)
			{
				ServerOutgoingRpcs.FireCramPool(n, slotIndex, p, v, kineticDamage, armourPiercing, diameter, health, trailTime, trailColor, CNVID);
			}));
			pooledCramProjectile.ActivateHere(p, v, kineticDamage, armourPiercing, diameter, health);
			return pooledCramProjectile;
		}

		public void Client_ActivateHere(int index, Vector3 p, Vector3 v, float kineticDamage, float armourPiercing, float diameter, float health, float trailTime, Vector3 trailColor, NetworkViewID CNVID)
		{
			if (index < 0 || index >= base.PoolSize)
			{
				return;
			}
			// A server-chosen slot that is still busy locally is logged to file and cleared before
			// the new shell goes in.
			if (PoolArray[index].IsActive)
			{
				AdvLogger.LogInfo(string.Concat(new object[]
				{
					"Had to deactivate PooledProjectile index ",
					index,
					" before use"
				}), LogOptions.LogToFileOnly);
				PoolArray[index].Deactivate(true);
			}
			PoolArray[index].ActivateHere(p, v, kineticDamage, armourPiercing, diameter, health);
			// IndexInPool is set here to the slot index the server chose.
			PoolArray[index].IndexInPool = index;
			PoolArray[index].Client_CustomCannon(trailTime, trailColor);
			AllConstruct allConstruct = NetworkViewConverter.NVID2C(CNVID);
			if (allConstruct != null)
			{
				PoolArray[index].SetGunner(allConstruct.GetGunnerReward());
			}
		}
	}
}

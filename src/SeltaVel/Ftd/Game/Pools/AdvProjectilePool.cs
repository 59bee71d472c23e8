/*
 * Keeps a fixed-size pool of advanced-cannon projectiles, sized from the player's gameplay
 * profile, and runs every active one on each pass of the pool's last-phase job. The server claims
 * a free slot in ActivateHere and queues an RPC carrying that slot index. Clients call
 * Client_ActivateHere with the same index, so both sides use the same slot for a given shell.
 * Awake must run before any activation, since it registers the job and spawns the slots.
 */
using SeltaVel.Core;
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
using SeltaVel.Core.Id;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;

namespace SeltaVel.Ftd.Game.Pools
{
	public class AdvProjectilePool : GenericPool<AdvPooledProjectile>, IThreadTask
	{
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
			base.Awake();
			Indexor.MultiplayerPoolCap = 500;
			GameEvents.Pool.LastPhase.AddJob<AdvProjectilePool>(this);
			GameObject tInput = R_Pools.AdvProjectile.Get();
			int apsLimit = ProfileManager.Instance.GetModule<MGameplay_Ftd>().ApsLimit;
			// The pool size equals ApsLimit from the profile, and every loop below iterates over
			// that many slots.
			base.Spawn(apsLimit, tInput, false);
		}

		protected override void PoolBuild()
		{
			bool flag;
			MaterialDefinition materialDefinition = Configured.i.Materials.Find("advcannon mat", out flag);
			// If the material is not found, the projectiles keep whatever material their prefab
			// carries.
			if (flag)
			{
				for (int poolIndex = 0; poolIndex < base.PoolSize; poolIndex++)
				{
					MeshRenderer meshRenderer = PoolArray[poolIndex].GetComponent<MeshRenderer>();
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
			// A time scale of exactly zero skips the whole pass, so projectiles do not advance
			// while time is stopped.
			if (GameTimer.Instance.TimeScaleCache == 0f)
			{
				return;
			}
			float profileStart = (Profiling.P.Active ? AbstractModule<ProjectileProfiler>.Instance.AllFixed.Start() : 0f);
			for (int i = 0; i < base.PoolSize; i++)
			{
				if (PoolArray[i].IsActive)
				{
					PoolArray[i].Run();
				}
			}
			if (Profiling.P.Active)
			{
				AbstractModule<ProjectileProfiler>.Instance.AllFixed.Finish(profileStart);
			}
		}

		public override void Reset()
		{
			for (int i = 0; i < base.PoolSize; i++)
			{
				AdvPooledProjectile advPooledProjectile = PoolArray[i];
				if (advPooledProjectile.IsActive)
				{
					advPooledProjectile.Deactivate(true);
				}
			}
		}

		public AdvPooledProjectile ActivateHere(Vector3 p, Vector3 v, ShellModel shellModel, NetworkViewID CNVID)
		{
			// A null shell model returns null without claiming any slot.
			if (shellModel != null)
			{
				int tries = 0;
				int slotIndex = 0;
				// Advances slotIndex until it lands on an inactive slot or the indexer reports no
				// more tries. In the latter case, the last slot reached is reused even if it is
				// still active.
				while (Indexor.CycleInactiveIndex(ref tries, ref slotIndex) && PoolArray[slotIndex].IsActive)
				{
				}
				AdvPooledProjectile advPooledProjectile = PoolArray[slotIndex];
				advPooledProjectile.ActivateHere(p, v, shellModel);
				if (GAME_STATE.GetGameType() == enumGameType.qualification)
				{
					QualificationMain.i.TestManager.ProjectileManager.NewTrackableDamagingObject(advPooledProjectile);
				}
				if (Net.IsServer)
				{
					// The lambda captures slotIndex so that clients activate the same slot.
					Coms.AddRpc(new RpcRequest(delegate (NetworkView n)
					{
						ServerOutgoingRpcs.FireApsPool(n, p, v, shellModel.PartsAndMesh.ModelId.Id, shellModel.Diameter, slotIndex, CNVID);
					}));
				}
				return advPooledProjectile;
			}
			else return null;
		}

		public void Client_ActivateHere(Vector3 p, Vector3 v, int shellModelId, float diameter, int index, NetworkViewID CNVID)
		{
			// Indexes arriving from the network outside 0..PoolSize-1 are dropped silently.
			if (index < 0 || index >= base.PoolSize)
			{
				return;
			}
			ShellModel shellFromModel = ShellModelMasterList.Instance.GetShellFromModel(new SeltaVel.Core.Id.ObjectId(shellModelId), diameter);
			if (shellFromModel != null)
			{
				AdvPooledProjectile advPooledProjectile = PoolArray[index];
				advPooledProjectile.ActivateHere(p, v, shellFromModel);
				AllConstruct allConstruct = NetworkViewConverter.NVID2C(CNVID);
				if (allConstruct != null)
				{
					advPooledProjectile.SetGunner(allConstruct.GetGunnerReward());
				}
			}
		}
	}
}

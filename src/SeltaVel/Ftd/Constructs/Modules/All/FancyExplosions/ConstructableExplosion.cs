/*
 * Runs spreading explosions inside a construct and shows them with particles. NewExplosion either
 * adds its strength to a still-running master that owns the hit cell or starts a new
 * ExplosionNodeMaster. Each fixed update runs every master, drops those that have ended and
 * redraws one particle per expanded node. ENarray maps positions to nodes and is shared by all
 * masters, so they can find and merge into each other.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Common.Scheduling;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Modding;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.FancyExplosions
{
	public class ConstructableExplosion : AllConstructModule, IConstructComplexExplosion, IBlockToConstructComplexExplosion
	{
		public AllConstruct C
		{
			get
			{
				return _construct;
			}
		}



		public List<ExplosionNodeMaster> explosions = new List<ExplosionNodeMaster>();

		/// <summary>
		/// Maps each position to the node that last reached it; later nodes overwrite earlier ones.
		/// </summary>
		public IStorage<ExplosionNode> ENarray = new ThreeDDictionary<ExplosionNode>(128);
		public ParticleSystem PS = null;

		public ConstructableExplosion(AllConstruct C) : base(C)
		{
			// The particle system is created in the constructor, before link-up, and parented to
			// the construct's transform.
			SpawnParticleSystem();
		}

		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			this._construct.Main.Scheduler.RegisterForFixedUpdate(new Action<ITimeStep>(this.RunFixedUpdate));
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.AtBeginning)
			{
				this._construct.Main.Scheduler.UnregisterForFixedUpdate(new Action<ITimeStep>(this.RunFixedUpdate));
			}
		}

		public void NewExplosion(Vector3i AP, float damagePerFrame, int expansionPerFrame, int numberOfFrames, IDamageLogger gunner)
		{
			ExplosionNode EN = ENarray.Read( AP.x, AP.y, AP.z);

			// A node left by a master that has ended does not count, so a new master starts there.
			if (EN != null && !EN.ENM.HasEnded())
			{
				EN.ENM.AddAdditionalExplosion(AP, damagePerFrame, expansionPerFrame, numberOfFrames);
			}

			else
			{
				explosions.Add(new ExplosionNodeMaster(this, AP, damagePerFrame, expansionPerFrame, numberOfFrames, gunner));
			}
		}


		void RunFixedUpdate(ITimeStep dt)
		{
			if (explosions.Count > 0)
			{
				// All masters run before any are removed, so a master marked done by a merge this
				// frame is filtered out by HasEnded here.
				explosions.ForEach(t => t.Run());
				explosions.ForEach(t => t.ApplyDamage());
				explosions = explosions.Where(t => !t.HasEnded()).ToList();

				SpawnDamageParticles();
			}

		}


		void SpawnParticleSystem()
		{
			GameObject PSGO = UnityEngine.Object.Instantiate(Resources.Load("constructable explosion particle system") as GameObject);
			PS = (ParticleSystem)PSGO.GetComponent(typeof(ParticleSystem));

			PSGO.transform.parent = C.GameObject.myTransform;
			PSGO.transform.localPosition = Vector3.zero;
			PSGO.transform.localRotation = Quaternion.identity;

		}

		void SpawnDamageParticles()
		{

			int i = 0;
			int j = 0;
			int k = 0;

			// k counts expanded nodes across all masters, one particle each.
			k = explosions.Sum(t => t._readIndex);

			if (k != 0)
			{
				int M = PS.particleCount;
				// Emits the difference between k and the current particle count.
				PS.Emit(k - M);

				ParticleSystem.Particle[] parts = new ParticleSystem.Particle[k];
				int g = PS.GetParticles(parts);


				int bob = 0;

				// The fixed seed gives every node the same jitter each frame, so the particles
				// keep their positions.
				UnityEngine.Random.InitState(42);

				for (i = 0; i < explosions.Count; i++)
				{
					for (j = 0; j < explosions[i]._readIndex; j++)
					{
						// Each position is offset by up to 0.25 on each axis.
						parts[bob].position = (Vector3)explosions[i].ENvector[j].AP + new Vector3(UnityEngine.Random.Range(-0.25f, 0.25f), UnityEngine.Random.Range(-0.25f, 0.25f), UnityEngine.Random.Range(-0.25f, 0.25f));
						bob++;
					}
				}

				// Only the g particles that GetParticles returned are written back.
				PS.SetParticles(parts, g);
			}
		}
	}
}

/*
 * Base for timed grenades: Start tints a copy of the second material and schedules Explode after
 * the fuse time each subclass supplies. Only non-client instances apply the explosion damage, and
 * a server then tells clients by RPC to show the blast. Clients meanwhile interpolate position and
 * velocity from states the writer sends through OnSerialiseNetworkView.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Networking;
using SeltaVel.Effects.Explosions;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.GridCasts;
using SeltaVel.Modding;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Items
{
	public abstract class LauncherGrenade : Projectile
	{
		protected MovingObjectCaster _caster = new MovingObjectCaster();

		public Color color;
		
		private Material _instancedMaterial;

		protected abstract float TimeBeforeExplode { get; }
		
		public override bool MustUpdateCacheEachFrame
		{
			get
			{
				return true;
			}
		}


		private static float ExplosionDamage
		{
			get
			{
				return 1500f;
			}
		}

		private static float ExplosionRadius
		{
			get
			{
				// Computed from the fixed 1500 damage on every access.
				return PayloadDerivedValues.GetExplosionRadius(LauncherGrenade.ExplosionDamage);
			}
		}

		public void Start()
		{
			_instancedMaterial = gameObject.GetComponent<Renderer>().materials[1];
			_instancedMaterial.color = color;
			// Invoke calls the method by name, so renaming Explode would quietly stop the fuse.
			Invoke("Explode", TimeBeforeExplode);
			GetComponent<NetworkView>().observed = this;
		}

		public void Explode()
		{
			
			// Clients never apply damage; they wait for Client_Explode.
			if (Net.IsClient)
			{
				return;
			}
			// Object.Destroy is deferred to the end of the frame, so transform.position is still
			// valid for the explosion below.
			UnityEngine.Object.Destroy(gameObject);
			ExplosionCreator.Explosion(new ExplosionDamageDescription(this.Gunner, LauncherGrenade.ExplosionDamage, LauncherGrenade.ExplosionRadius, base.transform.position, true, true));
			if (Net.IsServer)
			{
				GetComponent<NetworkView>().RPC("Client_Explode", RPCMode.Others, new object[0]);
			}
		}

		[RPC]
		public void Client_Explode()
		{
			ExplosionVisualiser.Instance.MakeExplosion(2f, transform.position, Configured.i.AudioCollections.GetRandomClipByCollectionName("Explosions"), false);
			UnityEngine.Object.Destroy(gameObject);
			UnityEngine.Object.Destroy(_instancedMaterial);
		}

		public void FixedUpdate()
		{
			RunCaster();
		}

		public virtual void RunCaster()
		{
			// The cast result is only released here; subclasses can override RunCaster to act on
			// it.
			GridCastReturn gridCastReturn = _caster.Update(base.transform.position);
			if (gridCastReturn != null)
			{
				gridCastReturn.FinishedWithForNow();
			}
		}

		public void Update()
		{
			if (Net.IsClient)
			{
				// Without a Rigidbody only position is interpolated, with velocity fed in as zero.
				if (Rigidbody == null)
				{
					State state = NI.CalculateStateNow(new State(new Vector3[]
					{
						transform.position,
						Vector3.zero
					}, Network.time));
					transform.position = state.v[0];
					return;
				}
				State interpolatedState = NI.CalculateStateNow(new State(new Vector3[]
				{
					transform.position,
					Rigidbody.velocity
				}, Network.time));
				transform.position = interpolatedState.v[0];
				Rigidbody.velocity = interpolatedState.v[1];
			}
		}

		public void OnSerialiseNetworkView(BitStream S, NetworkMessageInfo info)
		{
			Vector3 velocity = Vector3.zero;
			Vector3 position = Vector3.zero;
			if (S.isWriting)
			{
				position = base.transform.position;
				velocity = Rigidbody.velocity;
				// The reader below must deserialize position then velocity in this same order.
				S.Serialize(ref position);
				S.Serialize(ref velocity);
				return;
			}
			S.Serialize(ref position);
			S.Serialize(ref velocity);
			// The sender's timestamp lets NI place the state in time for interpolation.
			NI.NewState(new State(new Vector3[]
			{
				position,
				velocity
			}, info.timestamp));
		}
	}
}

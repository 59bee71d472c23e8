using SeltaVel.Core;
using SeltaVel.Ftd.Avatar.Energy;
using SeltaVel.Ftd.DamageModels;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Health
{
	/// <summary>
	/// Server-side owner of the avatar's health: takes the damage its colliders receive, passes
	/// the health on to the client side, and kills the avatar at zero (or when energy runs out).
	/// </summary>
	public class sHealth : MonoBehaviour, I_s_sHealth, I_sEnergy_sHealth, IDamageProcessor
	{
		/// <summary>Full health; the HUD's health bar is drawn against the same 1500.</summary>
		public const float MaxHealth = 1500f;

		public NetworkPlayer NetworkPlayer;

		private float _health = MaxHealth;

		private float _lastSentHealth = -1f;

		private bool _dead;

		private I_sHealth_cHealth i_sHealth_cHealth;

		private I_sHealth_oHealth i_sHealth_oHealth;

		public void Start()
		{
			// Every collider of the avatar passes its damage here.
			foreach (DamageablePlayer damageable in GetComponentsInChildren<DamageablePlayer>())
			{
				damageable.playerHealth = this;
			}
		}

		public void unnetworked_Set_I_sHealth_cHealth(I_sHealth_cHealth instance)
		{
			i_sHealth_cHealth = instance;
		}

		public void unnetworked_Set_I_sHealth_oHealth(I_sHealth_oHealth instance)
		{
			i_sHealth_oHealth = instance;
		}

		/// <summary>
		/// Avatars have armour class 1; the body part's factor scales what the hit does.
		/// </summary>
		public void ApplyDamage(IDamageDescription DD, enumBodyPart bodyPart, float DamageFactor)
		{
			if (_dead)
			{
				return;
			}
			_health -= DD.CalculateDamage(1f, _health, transform.position) * DamageFactor;
			if (_health <= 0f)
			{
				Kill();
			}
		}

		/// <summary>
		/// Sends the health on whenever it changed: directly to parts in this process, otherwise
		/// by RPC to the owning player.
		/// </summary>
		public void RunFixedUpdate()
		{
			if (_health == _lastSentHealth)
			{
				return;
			}
			_lastSentHealth = _health;
			if (i_sHealth_cHealth != null)
			{
				i_sHealth_cHealth.unnetworked_Client_UpdateHealth(_health);
			}
			else if (i_sHealth_oHealth != null)
			{
				i_sHealth_oHealth.unnetworked_Client_UpdateHealth(_health);
			}
			else if (Net.IsServer)
			{
				GetComponent<NetworkView>().RPC("Client_UpdateHealth", NetworkPlayer, _health);
			}
		}

		/// <summary>
		/// Runs once: the owner is told, a ragdoll of the avatar is left behind and the avatar is
		/// removed.
		/// </summary>
		public void Kill()
		{
			if (_dead)
			{
				return;
			}
			_dead = true;
			_health = 0f;
			if (i_sHealth_cHealth != null)
			{
				i_sHealth_cHealth.unnetworked_Client_Dead();
			}
			if (i_sHealth_oHealth != null)
			{
				i_sHealth_oHealth.unnetworked_Client_Dead();
			}
			if (Net.IsServer)
			{
				GetComponent<NetworkView>().RPC("Client_Dead", RPCMode.Others, new object[0]);
			}
			R_Avatars.RagdollAvatar.InstantiateACopy(transform.position, transform.rotation);
			Destroy(gameObject);
		}
	}
}

using SeltaVel.Ftd.Avatar.Respawning;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Health
{
	/// <summary>
	/// The local player's view of the avatar's health: shows it on the HUD and opens the respawn
	/// screen when the avatar dies.
	/// </summary>
	public class cHealth : MonoBehaviour, I_c_cHealth, I_sHealth_cHealth
	{
		private I_cHealth_HUD i_cHealth_HUD;

		private float _health = sHealth.MaxHealth;

		private bool _dead;

		public void Set_I_cHealth_HUD(I_cHealth_HUD instance)
		{
			i_cHealth_HUD = instance;
		}

		public void RunFixedUpdate()
		{
			i_cHealth_HUD?.SetHealth(_health);
		}

		[RPC]
		public void Client_UpdateHealth(float health)
		{
			_health = health;
		}

		public void unnetworked_Client_UpdateHealth(float health)
		{
			_health = health;
		}

		[RPC]
		public void Client_Dead()
		{
			unnetworked_Client_Dead();
		}

		public void unnetworked_Client_Dead()
		{
			if (_dead)
			{
				return;
			}
			_dead = true;
			_health = 0f;
			RespawnManager.RespawnMe(transform);
		}
	}
}

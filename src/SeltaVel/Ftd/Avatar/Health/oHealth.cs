using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Health
{
	/// <summary>
	/// Health of another machine's avatar as seen here, kept from the server's updates.
	/// </summary>
	public class oHealth : MonoBehaviour, I_sHealth_oHealth
	{
		private float _health = sHealth.MaxHealth;

		private bool _dead;

		[RPC]
		public void Client_UpdateHealth(float health)
		{
			unnetworked_Client_UpdateHealth(health);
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
			_health = 0f;
			_dead = true;
		}
	}
}

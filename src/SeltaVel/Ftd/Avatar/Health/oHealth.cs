using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Health
{
	/// <summary>
	/// Health of another machine's avatar as seen here, kept from the server's updates.
	/// </summary>
	public class oHealth : MonoBehaviour, I_sHealth_oHealth
	{
		public float Health { get; private set; } = sHealth.MaxHealth;

		public bool Dead { get; private set; }

		[RPC]
		public void Client_UpdateHealth(float health)
		{
			unnetworked_Client_UpdateHealth(health);
		}

		public void unnetworked_Client_UpdateHealth(float health)
		{
			Health = health;
		}

		[RPC]
		public void Client_Dead()
		{
			unnetworked_Client_Dead();
		}

		public void unnetworked_Client_Dead()
		{
			Health = 0f;
			Dead = true;
		}
	}
}

/*
 * Server-side authority for a player's energy. Each fixed step it charges while the player's force
 * reports heartstones, drains energy, and sends the value and any change in charging status to the
 * client side. It kills the player when energy reaches zero under the standard heartstone rule
 * outside the world editor. Its static equations are also used by cEnergy, so both sides change
 * energy at the same rates. Client updates go to a wired I_sEnergy_cEnergy when one is set;
 * charging status otherwise goes by RPC to the owning NetworkPlayer.
 */
using SeltaVel.Ui.Special.InfoStore;

namespace SeltaVel.Ftd.Avatar.Energy
{
	using UnityEngine;
	using Core.Logger;
	using Planets.Instances;
	using Planets.Instances.Headers;

	public class sEnergy : MonoBehaviour, I_s_sEnergy, I_world_sEnergy
	{
		float _energy = 100;
		public static float MaxEnergy = 100;
		NetworkPlayer _networkPlayer;
		I_sEnergy_sHealth i_sEnergy_sHealth = null;
		I_sEnergy_cEnergy i_sEnergy_cEnergy = null;
		I_sEnergy_sMovement i_sEnergy_sMovement = null;
		int _chargeCounter = 0;
		bool _onCharge = false;
		private static float lossPerSecond = 4;

		[RPC]
		public void Client_SetChargingStatus(bool onCharge)
		{
			AdvLogger.LogError("Should never be called", LogOptions.DebugMessage | LogOptions.LogToScreen);
		}
		void I_s_sEnergy.SetNetworkPlayer(NetworkPlayer NP)
		{
			_networkPlayer = NP;
		}
		void I_s_sEnergy.Set_I_sEnergy_sMovement(I_sEnergy_sMovement instance)
		{
			this.i_sEnergy_sMovement = instance;
		}
		void I_s_sEnergy.Set_I_sEnergy_sHealth(I_sEnergy_sHealth instance)
		{
			this.i_sEnergy_sHealth = instance;
		}
		void I_s_sEnergy.Set_I_sEnergy_cEnergy(I_sEnergy_cEnergy instance)
		{
			this.i_sEnergy_cEnergy = instance;
		}

		/// <summary>
		/// With a 0.02 s fixed step this removes 0.08 per step. It clamps at 0, so the exact == 0
		/// death test can match.
		/// </summary>
		public static float EnergyLossEquation(float energy)
		{
			energy -= lossPerSecond * Time.fixedDeltaTime;
			energy = Mathf.Max(0f, energy);
			return energy;
		}
		/// <summary>
		/// Adds 10 per second, capped at MaxEnergy. Charging steps also drain 4, so the net gain is
		/// 6 per second.
		/// </summary>
		public static float EnergyChargeEquation(float energy)
		{
			energy += 10f * Time.fixedDeltaTime;
			energy = Mathf.Min(energy, MaxEnergy);
			return energy;
		}

		void I_s_sEnergy.RunFixedUpdate()
		{
			Force force = i_sEnergy_sMovement.GetForce();
			if (force != null)
			{
				if (!force.Deleted)
				{
					if ((force.ZENLELIX.HeartStones > 0.0f))
					{
						ChargeUp();
					}
				}
			}

			_energy = EnergyLossEquation(_energy);

			// ChargeUp sets the counter to 2 and each step lowers it by one. A charge in this step
			// leaves it at 1, which keeps the player on charge; the next step without a charge
			// reaches 0 and ends it.
			_chargeCounter--;
			if (_chargeCounter < 0) _chargeCounter = 0;

			if (i_sEnergy_cEnergy != null) i_sEnergy_cEnergy.SetEnergy(_energy);
			// decides wether the player is considered charging
			if (_onCharge && _chargeCounter == 0)
			{
				_onCharge = false;
				//charge status has changed dude
				if (i_sEnergy_cEnergy != null) i_sEnergy_cEnergy.SetChargingStatus(false);
				else GetComponent<NetworkView>().RPC("Client_SetChargingStatus", _networkPlayer, false);
			}
			else if (!_onCharge && _chargeCounter > 0)
			{
				_onCharge = true;
				if (i_sEnergy_cEnergy != null) i_sEnergy_cEnergy.SetChargingStatus(true);
				else GetComponent<NetworkView>().RPC("Client_SetChargingStatus", _networkPlayer, true);
			}
			// check if the player has <= min necessary ernergy to live... note that the further action will be taken in other energy-related scripts
			if (_energy == 0)
			{
				if (InstanceSpecification.i.Header.CommonSettings.HeartStoneRequirement == HeartStoneRequirement.Standard && GAME_STATE.GetGameType() != enumGameType.worldeditor)
				{
					if (i_sEnergy_cEnergy != null) i_sEnergy_cEnergy.Death();
					i_sEnergy_sHealth.Kill();
				}
			}
		}

		public void ChargeUp()
		{
			_energy = EnergyChargeEquation(_energy);
			_chargeCounter = 2;
		}

	}

}

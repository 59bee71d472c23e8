/*
 * Client-side copy of the player's energy that drives the dying screen fade and the HUD energy
 * display. The server side pushes energy and charging status through I_sEnergy_cEnergy or the
 * Client_SetChargingStatus RPC. Between those pushes, RunFixedUpdate applies sEnergy's loss and
 * charge equations itself.
 */
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Energy
{
	public class cEnergy : MonoBehaviour, I_sEnergy_cEnergy, I_c_cEnergy
	{
		public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
		private I_cEnergy_HUD i_cEnergy_HUD = null;
		float _energy = 100f;
		bool _dead = false;
		static cEnergy()
		{
			_locFile = SeltaVel.Localisation.Loc.GetFile("Avatar_Energy");
		}
		void I_sEnergy_cEnergy.SetEnergy(float f)
		{
			_energy = f;
		}
		[RPC]
		public void Client_SetChargingStatus(bool onCharge)
		{
			this.OnCharge = onCharge;
		}
		void I_sEnergy_cEnergy.SetChargingStatus(bool onCharge)
		{
			this.OnCharge = onCharge;
		}
		public bool OnCharge
		{
			get;
			private set;
		}
		void I_c_cEnergy.Set_cEnergy_HUD(I_cEnergy_HUD instance)
		{
			this.i_cEnergy_HUD = instance;
		}
		void I_c_cEnergy.RunFixedUpdate()
		{
			_energy = sEnergy.EnergyLossEquation(_energy);
			if (OnCharge) _energy = sEnergy.EnergyChargeEquation(_energy);
			// Fading applies below 98% of MaxEnergy, under the standard heartstone rule and
			// outside the world editor. Example: energy 49 of 100 gives f = 49 / 98 = 0.5, so the
			// fade is 0.5.
			if (!_dead && _energy < sEnergy.MaxEnergy * 0.98f
				&& InstanceSpecification.i.Header.CommonSettings.HeartStoneRequirement == Planets.Instances.Headers.HeartStoneRequirement.Standard
				&& GAME_STATE.GetGameType() != enumGameType.worldeditor)
			{
				if (!OnCharge)
				{
					InfoStore.Add(_locFile.Get("Info_Dying", "<color=red><b>You're dying! Recharge at a heartstone block!</b></color>"));
				}
				float f = (_energy / (sEnergy.MaxEnergy * 0.98f));
				CameraManager.GetSingleton().CamEffects.SetColorFading(1 - f);
			}
			else
			{
				CameraManager.GetSingleton().CamEffects.SetColorFading(0f);
			}
			// Set_cEnergy_HUD must have been called before the first fixed update.
			this.i_cEnergy_HUD.SetCharging(OnCharge);
			this.i_cEnergy_HUD.SetEnergyFraction(_energy / sEnergy.MaxEnergy);
		}

		public void Death()
		{
			// Once _dead is set, the fading branch above is skipped, so the fade stays at 0.
			this._dead = true;
			CameraManager.GetSingleton().CamEffects.SetColorFading(0f);
		}

	}
}

using System;
using System.Collections.Generic;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Reads the keyboard for vehicle control.
	/// </summary>
	public static class PlayerControls
	{
		private static readonly KeyInputsForVehicles[] AllVehicleInputs = (KeyInputsForVehicles[])Enum.GetValues(typeof(KeyInputsForVehicles));

		/// <summary>
		/// Every vehicle control whose key is held this frame, by the player's vehicle key map.
		/// Modifier keys do not matter.
		/// </summary>
		public static List<KeyInputsForVehicles> HarvestIntensionsFromKeyboard()
		{
			VehicleKeyMap keyMap = ProfileManager.Instance.GetModule<VehicleKeyMap>();
			List<KeyInputsForVehicles> held = new List<KeyInputsForVehicles>();
			foreach (KeyInputsForVehicles input in AllVehicleInputs)
			{
				if (keyMap.IsKey(input, KeyInputEventType.Held, ModifierAllows.Either))
				{
					held.Add(input);
				}
			}
			return held;
		}
	}
}

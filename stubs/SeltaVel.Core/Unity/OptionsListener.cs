// Replacement for the framework's OptionsListener (watches the keyboard for option keys such as shift), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Unity
{
	public class OptionsListener
	{
		public static OptionsListener Instance { get; } = new OptionsListener();

		public static bool AltHeld => Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);

		public static bool ShiftHeld => Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
	}
}

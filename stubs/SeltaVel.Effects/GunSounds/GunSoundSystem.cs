// Replacement for the framework's GunSoundSystem, written from its callers: it plays nothing.
using SeltaVel.Effects.SoundSystem;
using UnityEngine;

namespace SeltaVel.Effects.GunSounds
{
	/// <summary>
	/// The sound of a gun firing, chosen by the shell's diameter. A gun's regulator lets only so
	/// many of its shots be heard at once; nothing is played here, the last shot let through is
	/// kept.
	/// </summary>
	public static class GunSoundSystem
	{
		public static Vector3 LastPosition { get; private set; }

		public static float LastShellDiameter { get; private set; }

		public static bool PlaySound(Vector3 position, float shellDiameter, SoundEventRegulator regulator)
		{
			if (regulator != null && !regulator.TryStart(Time.time))
			{
				return false;
			}
			LastPosition = position;
			LastShellDiameter = shellDiameter;
			return true;
		}
	}
}

// Replacement for the framework's GUISoundManager (user interface sounds), written from its callers. Sound is a stand-in: nothing is heard; the last sound asked for is kept.
using UnityEngine;

namespace SeltaVel.Core.UiSounds
{
	public class GUISoundManager
	{
		static readonly GUISoundManager Singleton = new GUISoundManager();

		public static GUISoundManager GetSingleton()
		{
			return Singleton;
		}

		/// <summary>The name of the last sound asked for.</summary>
		public string LastSound { get; private set; }

		/// <summary>How many sounds have been asked for.</summary>
		public int SoundsPlayed { get; private set; }

		void Play(string name)
		{
			LastSound = name;
			SoundsPlayed++;
		}

		public void PlayBeep(AudioClip clip = null)
		{
			Play(clip != null ? clip.name : "Beep");
		}

		public void PlayFailure() => Play("Failure");
		public void PlaySuccess() => Play("Success");
		public void PlayBuildSound() => Play("Build");
		public void PlayRemoveSound() => Play("Remove");
		public void PlayNoAmmoSound() => Play("NoAmmo");
		public void PlayExplodingTextSound() => Play("ExplodingText");

		public void PlayThis(AudioClip clip, float volume)
		{
			Play(clip != null ? clip.name : "Clip");
		}
	}
}

/*
 * Limits how often one kind of sound effect plays and picks a random clip for it. Callers check
 * CanIPlay, then call PlayClip, and call FinishedPlaying when the clip ends. HalfSecondCall must
 * run every half second to reset the rate count.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
	[Serializable]
	public class SoundType
	{
		public int maxAtOnce = 2;

		public int maxPerHalfSecond = 2;

		public AudioClip[] clips;

		public float minimumSpacing = 0f;

		public AudioRolloffMode RollOff = AudioRolloffMode.Logarithmic;

		public float MinRange = 1f;

		public float MaxRange = 500f;

		private int numberClockedOut;

		private int numberThisHalfSecond;

		private float _lastPlay;

		public int NumberOfSoundEffects => clips.Length;

		public bool CanIPlay()
		{
			if (numberClockedOut >= maxAtOnce)
			{
				return false;
			}
			if (numberThisHalfSecond >= maxPerHalfSecond)
			{
				return false;
			}
			// The check is strictly later: with minimumSpacing 0, a second play at the same
			// Time.time is refused.
			if (!(Time.time > _lastPlay + minimumSpacing))
			{
				return false;
			}
			return true;
		}

		public AudioClip PlayClip()
		{
			_lastPlay = Time.time;
			numberClockedOut++;
			numberThisHalfSecond++;
			int clipIndex = Aux.Rnd.Next(0, NumberOfSoundEffects);
			clipIndex = Mathf.Clamp(clipIndex, 0, NumberOfSoundEffects - 1);
			return clips[clipIndex];
		}

		public void HalfSecondCall()
		{
			numberThisHalfSecond = 0;
		}

		public void FinishedPlaying()
		{
			numberClockedOut--;
			if (numberClockedOut < 0)
			{
				// Reached when FinishedPlaying is called more times than PlayClip.
				AdvLogger.LogError("Sound Effect counter has gone wrong!", LogOptions.AlwaysShow);
			}
		}
	}
}

/*
 * Stores a campaign's chosen difficulty preset with a hash tied to the profile name, four common
 * instance settings and the preset itself. SetDifficultyPreset records a preset and its hash, and
 * EnterCustomDifficulty switches to Custom. After a save loads, PostLoadInitiate recomputes the
 * hash and falls back to Custom when the stored hash no longer matches.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Logger;
using SeltaVel.PlayerProfiles;

namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	[Serializable]
	public class InstanceHeader_Campaign
	{
		public void SetDifficultyPreset(InstanceSpecification state, DifficultySettings difficultyPreset)
		{
			this.Difficulty = difficultyPreset;
			this.Hash = this.GetHash(state);
		}

		/// <summary>
		/// Prefixes a fixed "6" to the MD5 of the space-separated profile name, four settings and
		/// preset name. Changing any of them, or loading under another profile, therefore changes
		/// the result.
		/// </summary>
		private string GetHash(InstanceSpecification state)
		{
			return "6" + md5functions.Md5Sum(string.Format("{0} {1} {2} {3} {4} {5}", new object[]
			{
				ProfileManager.Instance.GetProfileName(),
				state.Header.CommonSettings.EnemyBlockDestroyedResourceDrop,
				state.Header.CommonSettings.FactionHqGrowthFactor,
				state.Header.CommonSettings.DifficultyDamageModifier,
				state.Header.CommonSettings.DesignDifficultyWeighting,
				this.Difficulty.ToString()
			}));
		}

		public void EnterCustomDifficulty()
		{
			this.Difficulty = DifficultySettings.Custom;
			this.Hash = "Unhashed";
		}

		/// <summary>
		/// For a loaded save, a non-Custom preset survives only if the recomputed hash equals the
		/// stored one, and the warning is logged only when not a client. Any other load type resets
		/// the preset to Custom with an empty hash.
		/// </summary>
		public void PostLoadInitiate(InstanceSpecification state, PostLoadInitiateType loadedState)
		{
			if (loadedState == PostLoadInitiateType.LoadedSave)
			{
				if (this.Difficulty != DifficultySettings.Custom)
				{
					if (this.GetHash(state) != this.Hash)
					{
						this.Difficulty = DifficultySettings.Custom;
						if (!Net.IsClient)
						{
							AdvLogger.LogWarning("Difficulty hash has detected tampering and set the difficulty to Custom", LogOptions.AllScreens | LogOptions.NoStackTrace);
							return;
						}
					}
					else
					{
						AdvLogger.LogInfo("Difficulty hash confirmed that difficulty is indeed " + this.Difficulty.ToString(), LogOptions.None);
					}
				}
				return;
			}
			this.Difficulty = DifficultySettings.Custom;
			this.Hash = "";
		}

		public bool HasBeenSetup { get; set; }

		public InstanceHeader_Campaign DeepCopy()
		{
			return new InstanceHeader_Campaign
			{
				HasBeenSetup = this.HasBeenSetup,
				Difficulty = this.Difficulty,
				Hash = this.Hash
			};
		}

		public DifficultySettings Difficulty { get; set; } = DifficultySettings.Custom;

		public string Hash { get; set; } = "";
	}
}

// Replacement for the framework's FeatureRelease (features held back until the game reaches the version they are released in), written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Constants
{
	public static class FeatureRelease
	{
		/// <summary>The version a feature is released in.</summary>
		public class Lock
		{
			public Lock(Version releasedIn)
			{
				ReleasedIn = releasedIn;
			}

			public Version ReleasedIn { get; }
		}

		static readonly Dictionary<string, Lock> Locks = new Dictionary<string, Lock>();

		/// <summary>Gives the name of the game's branch (kept for reporting; a lock is by version only).</summary>
		public static Func<string> GetBranch { get; set; }

		public static void LabelRelease(string feature, Lock featureLock)
		{
			Locks[feature] = featureLock;
		}

		/// <summary>True while the feature has a lock whose version the game has not reached. Features with no lock are released.</summary>
		public static bool IsLocked(string feature)
		{
			Lock featureLock;
			if (feature == null || !Locks.TryGetValue(feature, out featureLock))
			{
				return false;
			}
			return Get.Game.GetAsVersionObject() < featureLock.ReleasedIn;
		}

		/// <summary>Released once the lock's version is reached; before that not released, or work in progress in a development build.</summary>
		public static ReleaseState IsReleased(string feature)
		{
			if (!IsLocked(feature))
			{
				return ReleaseState.Released;
			}
			return Get.IsDebugBuild ? ReleaseState.WorkInProgress : ReleaseState.NotReleased;
		}
	}
}

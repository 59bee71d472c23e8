/*
 * Unlocks Steam achievements by name in two ways. LogAchievement sets one at once and tells the
 * player the outcome with an info message and a success or failure sound. TrySetAchievement is a
 * quiet, repeatable check: it sets an achievement only when Steam reports it as not yet achieved,
 * then stores stats. Names known to be unlocked are cached in a static set so later calls skip
 * Steam, and a second set keeps warnings to one per name. TrySetAchievement needs StatsLogger to
 * have received stats first; until then it only warns.
 */
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.InfoStore;
using Steamworks;
using System;
using System.Collections.Generic;

namespace SeltaVel.Ftd.AchievementsAndStats
{
	static class AchievementLogger
	{
		#region fields
		public static ILocFile _locFile;
		/// <summary>
		/// Names known to be unlocked on Steam, either set here or already achieved when read; they
		/// are never removed.
		/// </summary>
		static HashSet<string> _unlocked;
		/// <summary>
		/// Names that have already produced a warning. Add returns false for a repeat, so a name
		/// that failed once is never warned about again, even for a different reason.
		/// </summary>
		static HashSet<string> _warningGiven;
		#endregion

		#region constructors
		static AchievementLogger()
		{
			_unlocked = new HashSet<string>();
			_warningGiven = new HashSet<string>();
			_locFile = Loc.GetFile("Stats_AchievementLogger");
		}
		#endregion

		#region methods
		internal static void LogAchievement(string name)
		{
			if (SteamWrapper.Initialized)
			{
				if (SteamUserStats.SetAchievement(name))
				{
					InfoStore.Add(_locFile.Get("Info_AchievementUnlocked", "Achievement {0} unlocked", true), name);
					GUISoundManager.GetSingleton().PlaySuccess();
				}
				else
				{
					InfoStore.Add(_locFile.Get("Info_AchievementCouldntBeUnlocked", "Achievement {0} could not be unlocked", true), name);
					GUISoundManager.GetSingleton().PlayFailure();
				}
			}
			else
			{
				// Not on Steam is reported to the player in the same way as a failed set.
				InfoStore.Add(_locFile.Get("Info_AchievementCouldntBeUnlocked", "Achievement {0} could not be unlocked", true), name);
				GUISoundManager.GetSingleton().PlayFailure();
			}
		}

		internal static void TrySetAchievement(string name)
		{
			WarningType warning = WarningType.None;
			if (SteamWrapper.Initialized)
			{
				if (StatsLogger.StatsHaveBeenReceived)
				{
					if (!_unlocked.Contains(name))
					{
						bool achieved;
						if (SteamUserStats.GetAchievement(name, out achieved))
						{
							if (!achieved)
							{
								if (SteamUserStats.SetAchievement(name))
								{
									AdvLogger.LogEvent("An achievement was unlocked");
									_unlocked.Add(name);
									StatsLogger.StoreStats();
								}
								else
								{
									warning = WarningType.SetDidntWork;
								}
							}
							else
							{
								// Already achieved on Steam, so it is cached without calling
								// StoreStats.
								_unlocked.Add(name);
							}
						}
						else
						{
							warning = WarningType.GetDidntWork;
						}
					}
				}
				else
				{
					warning = WarningType.StatsNotReceived;
				}
			}
			else
			{
				warning = WarningType.NotOnSteam;
			}

			if (warning!=WarningType.None)
			{
				// All warning types share this one per-name set.
				if (_warningGiven.Add(name))
				{
					switch (warning)
					{
						case WarningType.NotOnSteam: AdvLogger.LogWarning("Could not unlock achievement as we are not on Steam");
							break;
						case WarningType.StatsNotReceived: AdvLogger.LogWarning("Could not unlock achievement as stats not yet received");
							break;
						case WarningType.GetDidntWork: AdvLogger.LogWarning("Could not unlock achievement " + name + " as we could not 'get' it.",LogOptions.Ding);
							break;
						case WarningType.SetDidntWork: AdvLogger.LogWarning("Could not unlock achievement " + name + " as we could not 'set' it.",LogOptions.Ding);
							break;
						default:
							throw new ArgumentOutOfRangeException();
					}
				}
			}
			
		}
		#endregion

		public enum WarningType
		{
			None,
			NotOnSteam,
			StatsNotReceived,
			GetDidntWork,
			SetDidntWork
		}
	}
}

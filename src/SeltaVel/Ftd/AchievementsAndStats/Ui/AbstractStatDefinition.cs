/*
 * Defines Steam-backed game statistics, their links to achievements, and a static registry of
 * them. A stat definition reads its value through StatsLogger on the first GetCurrentValue and
 * caches it in CurrentValue. The increase-only variants write back only larger values; when a
 * write crosses a level of the linked achievement, ProgressUpdated shows progress on Steam, and
 * reaching the final level stores stats. StatsList builds every stat in its static constructor and
 * hands them out by StatNames, giving fresh in-memory stats during unit tests. StatsSubject loads
 * achievement names, text and icons from Steam once, and refreshes completion and global
 * percentages each time it is constructed.
 */
using System;
using SeltaVel.Core;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Logger;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.InfoStore;
using Steamworks;
using UnityEngine;

namespace SeltaVel.Ftd.AchievementsAndStats.Ui
{

	/// <summary>
	/// Float stat read from StatsLogger by ApiName; subclasses decide how writes and increments
	/// behave.
	/// </summary>
	public abstract class AbstratFloatStatDefinition : AbstratStatDefinition<float>
	{
		#region constructors
		protected AbstratFloatStatDefinition(string apiName, StatNames theEnum, string name, string description) : base(apiName, theEnum, name, description)
		{
		}
		#endregion

		#region methods
		public override bool GetCurrentValue(out float stat)
		{
			// StatsLogger is queried only until a fetch succeeds. After that the cached
			// CurrentValue is returned, so every write has to keep CurrentValue in step.
			if (!Retrieved)
			{
				float val;
				Retrieved = StatsLogger.GetFloatStat(ApiName, out val);
				// A failed fetch leaves Retrieved false, so the next call tries again; this one
				// reports 0 and false.
				if (!Retrieved)
				{
					stat = 0;
					return false;
				}
				CurrentValue = val;
				stat = CurrentValue;
				return true;
			}
			stat = CurrentValue;
			return true;
		}
		#endregion
	}

	/// <summary>
	/// Int counterpart of the float stat, with the same lazy, cached read.
	/// </summary>
	public abstract class AbstratIntStatDefinition : AbstratStatDefinition<int>
	{
		#region constructors
		protected AbstratIntStatDefinition(string apiName, StatNames theEnum, string name, string description) : base(apiName, theEnum, name, description)
		{
		}
		#endregion

		#region methods
		public override bool GetCurrentValue(out int stat)
		{
			if (!Retrieved)
			{
				int val;
				Retrieved = StatsLogger.GetIntStat(ApiName, out val);
				if (!Retrieved)
				{
					stat = 0;
					return false;
				}
				CurrentValue = val;
				stat = CurrentValue;
				return true;
			}
			stat = CurrentValue;
			return true;
		}

		/// <summary>
		/// Adds i to the current value and passes the sum to SetCurrentValue, so the subclass's
		/// rules decide whether it is written; for example, 7 plus 3 asks to set 10. Nothing
		/// happens when the value can't be read.
		/// </summary>
		public override void Increment(int i)
		{
			int cur;
			if (GetCurrentValue(out cur))
			{
				SetCurrentValue(cur + i);
			}
		}
		#endregion
	}

	/// <summary>
	/// Common shape of a stat. Name is a format pattern with {0} for the value, TheEnum is the key
	/// StatsList files it under, and AchievementLink is optional.
	/// </summary>
	public abstract class AbstratStatDefinition<T> : IStatDefinition<T>
	{
		#region properties
		public string ApiName { get; }
		public StatNames TheEnum { get; }
		public string Name { get; }
		public string Description { get; }
		public LinkToAchievement AchievementLink { get; set; } = null;
		/// <summary>
		/// Retrieved marks CurrentValue as loaded from Steam; both are public fields written by
		/// GetCurrentValue.
		/// </summary>
		public bool Retrieved = false;
		public T CurrentValue;
		#endregion

		#region constructors
		protected AbstratStatDefinition(string apiName, StatNames theEnum, string name, string description)
		{
			ApiName = apiName;
			TheEnum = theEnum;
			Name = name;
			Description = description;
			
			
		}
		#endregion

		#region methods
		public abstract bool GetCurrentValue(out T stat);

		public abstract void SetCurrentValue(T value);
		
		public abstract void Increment(T i);
		#endregion
	}

	/// <summary>
	/// In-memory int stat with no Steam access, handed out by StatsList.GetInt during unit testing;
	/// reads always succeed.
	/// </summary>
	public class DummyStatInt : AbstratStatDefinition<int>
	{
		private int _stat = 0;

		public DummyStatInt() : base("", StatNames.float_dummy, "","")
		{
		}

		public override bool GetCurrentValue(out int stat)
		{
			stat = _stat;
			return true;
		}

		public override void SetCurrentValue(int value)
		{
			_stat = value;
		}

		public override void Increment(int i)
		{
			_stat += i;
		}
	}

	/// <summary>
	/// In-memory float stat with no Steam access, handed out by StatsList.GetFloat during unit
	/// testing.
	/// </summary>
	public class DummyStatFloat : AbstratStatDefinition<float>
	{
		private float _stat = 0;

		public DummyStatFloat() : base("", StatNames.int_dummy, "", "")
		{
		}

		public override bool GetCurrentValue(out float stat)
		{
			stat = _stat;
			return true;
		}

		public override void SetCurrentValue(float value)
		{
			_stat = value;
		}

		public override void Increment(float i)
		{
			_stat += i;
		}
	}

	/// <summary>
	/// Ties a stat to a Steam achievement through rising thresholds. The last threshold is the
	/// unlock value.
	/// </summary>
	public class LinkToAchievement
	{
		#region properties
		public string AchievementName { get; }
		public float[] Levels { get; }
		public float AchievementUnlockedAt { get; }
		#endregion

		#region constructors
		public LinkToAchievement(string achievementName, params float[] levels)
		{
			// Bad levels are logged, not rejected. An empty list is logged here, and then Last()
			// throws InvalidOperationException.
			if (levels.Length == 0)
			{
				AdvLogger.LogError("There must be some unlock levels", LogOptions._AlertDevAndCustomerInGame);
			}
			else if (levels.Length > 1)
			{
				// Each adjacent pair is compared, so one error is logged per falling step; 1,5,3,2
				// logs twice.
				for (int i = 1; i < levels.Length; i++)
				{
					if (levels[i - 1] > levels[i])
					{
						AdvLogger.LogError("The achievement levels are not increasing",LogOptions._AlertDevAndCustomerInGame);
					}
				}
			}

			AchievementName = achievementName;
			AchievementUnlockedAt = levels.Last();
			Levels = levels;
		}
		#endregion

		#region methods
		/// <summary>
		/// Returns true only when a threshold was crossed and newValue is at or above the final
		/// level. For example, with levels 1,5,10 a move from 4 to 10 shows progress 10/10 and
		/// returns true, while a move from 4 to 5 returns false.
		/// </summary>
		public bool ProgressUpdated(float oldValue, float newValue)
		{
			bool need = false;
			// A level counts when oldValue is below it and newValue is at or above it. Jumping
			// past several levels still shows progress only once.
			for (int i = 0; i < Levels.Length; i++)
			{
				if (oldValue < Levels[i] && newValue >= Levels[i])
				{
					need = true;
				}
			}

			if (need)
			{
				// Both values are cut to uint for Steam's progress display, so a battle merit of
				// 0.35 shows as 0 of 5.
				SteamUserStats.IndicateAchievementProgress(AchievementName, (uint)newValue, (uint)(this.AchievementUnlockedAt));
				return newValue >= AchievementUnlockedAt;
			}
			return false;
		}
		#endregion
	}

	/// <summary>
	/// Float stat whose value only rises; writes of equal or smaller values are ignored.
	/// </summary>
	public class StatDefinitionFloatIncreaseOnly : AbstratFloatStatDefinition
	{
		#region constructors
		public StatDefinitionFloatIncreaseOnly(string apiName, StatNames theEnum, string name, string description) : base(apiName, theEnum, name, description)
		{
		}
		#endregion

		#region methods
		public override void SetCurrentValue(float value)
		{
			float cur;
			if (GetCurrentValue(out cur))
			{
				// Equal or smaller values are dropped silently; a current 2.5 with value 2.0
				// writes nothing.
				if (value > cur)
				{
					if (StatsLogger.SetFloatStat(ApiName, value))
					{
						// Stats are stored to Steam only when ProgressUpdated reports the final
						// level reached. Smaller increases stay set locally, unsent until some
						// other StoreStats call.
						if (AchievementLink?.ProgressUpdated(cur, value) ?? false)
						{
							StatsLogger.StoreStats();
						}

						// CurrentValue changes only after StatsLogger accepts the write. A failed
						// set leaves the old cached value, and a later Increment starts from it.
						CurrentValue = value;
					}
				}
			}
		}

		/// <summary>
		/// Goes through SetCurrentValue, so a negative or zero f writes nothing.
		/// </summary>
		public override void Increment(float f)
		{
			float cur;
			if (GetCurrentValue(out cur))
			{
				SetCurrentValue(cur + f);
			}
		}
		#endregion
	}

	/// <summary>
	/// Int stat that only rises. Increment comes from AbstratIntStatDefinition and goes through the
	/// same check.
	/// </summary>
	public class StatDefinitionIntIncreaseOnly : AbstratIntStatDefinition
	{
		#region constructors
		public StatDefinitionIntIncreaseOnly(string apiName, StatNames theEnum, string name, string description) : base(apiName, theEnum, name, description)
		{
		}
		#endregion

		#region methods
		public override void SetCurrentValue(int value)
		{
			int cur;
			if (GetCurrentValue(out cur))
			{
				if (value > cur)
				{
					if (StatsLogger.SetIntStat(ApiName, value))
					{
						// Stats are stored only when the final level is reached, as in the float
						// version.
						if (AchievementLink?.ProgressUpdated(cur, value) ?? false)
						{
							StatsLogger.StoreStats();
						}
						CurrentValue = value;
					}
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Static registry of every stat, filled in the static constructor. GetInt and GetFloat look
	/// stats up by StatNames.
	/// </summary>
	public class StatsList
	{
		#region fields
		public static ILocFile _locFile;
		public static List<IStatDefinition<float>> AllFloatStats;
		static Dictionary<StatNames, IStatDefinition<float>> _floats;

		public static List<IStatDefinition<int>> AllIntStats;
		static Dictionary<StatNames,IStatDefinition<int>> _ints;

		/// <summary>
		/// Covers both float and int stats, so an enum value taken by one kind can't be registered
		/// for the other.
		/// </summary>
		static HashSet<StatNames> _used;
		#endregion

		#region constructors
		static StatsList()
		{
			AllFloatStats = new List<IStatDefinition<float>>();
			AllIntStats = new List<IStatDefinition<int>>();

			_ints = new Dictionary<StatNames, IStatDefinition<int>>();
			_floats = new Dictionary<StatNames, IStatDefinition<float>>();
			_used = new HashSet<StatNames>();

			// The name strings are format patterns with {0} for the current value;
			// GetRelationshipToAchievement fills them in.
			_locFile = Loc.GetFile("Stats_List");
			
			// Time in designer has no achievement link, so its writes never call StoreStats.
			AddFloatStat(new StatDefinitionFloatIncreaseOnly("time in designer", StatNames.float_time_in_designer, _locFile.Get("String_TimeInDesigner", "{0} hours spent in designer",true), _locFile.Get("String_TimeInDesigner_Desc", "time spent in designer mode. Measured in hours.", true)));
			// Levels run from 0.1 to 5, so BATTLE_MASTER counts as reached when a value of 5 or
			// more replaces a lower one.
			var stat = new StatDefinitionFloatIncreaseOnly("battle merits", StatNames.float_battle_merits, _locFile.Get("String_BattleMerits", "Maximum campaign battle merits awarded in one fight: {0}", true), _locFile.Get("String_BattleMerits_Desc", "Complete a campaign battle in built in planets on a fixed difficulty setting (easy/medium/hard/godly). The smaller the force (volume) you bring and the less (volume) you lose the higher your merit score will be.", true))
			{
				AchievementLink = new LinkToAchievement("BATTLE_MASTER", 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 1f, 2f, 3f, 4f, 4.5f, 5f)
			};
			AddFloatStat(stat);

			// Going from 9 to 10 planes crosses level 10 and shows 10 of 20 without storing. Going
			// from 19 to 20 reaches the last level and calls StoreStats.
			var intStat = new StatDefinitionIntIncreaseOnly("planes destroyed", StatNames.int_planes_destroyed, _locFile.Get("String_PlanesDestroyed", "{0} planes killed in combat",true), _locFile.Get("String_PlanesDestroyed_Desc", "Number of planes you've destroyed in campaigns, missions and adventure mode in Neter/AOTE/Glao",true))
			{
				AchievementLink = new LinkToAchievement("WING_CLIPPER", 1, 5, 10, 15, 20)
			};
			AddIntStat(intStat);

			intStat = new StatDefinitionIntIncreaseOnly("maximum speed", StatNames.int_maximum_speed, _locFile.Get("String_MaximumSpeed", "Maximum speed in atmosphere is {0} m/s", true), _locFile.Get("String_MaximumSpeed_Desc", "The maximum speed achieved below 500m in designer mode by one of your vehicles... (in Neter/AOTE/Glao with standard game constants)", true))
			{
				AchievementLink = new LinkToAchievement("SPEED_DEMON", 25,50,75,100,125,150)
			};
			AddIntStat(intStat);

			intStat = new StatDefinitionIntIncreaseOnly("explosive damage", StatNames.int_explosive_damage, _locFile.Get("String_ExplosiveDamage", "Explosive damage combo total {0}", true), _locFile.Get("String_ExplosiveDamage_Desc", "The maximum explosive damage combo total achieved campaign/mission/adventure... (in Neter/AOTE/Glao with standard game constants)", true))
			{
				AchievementLink = new LinkToAchievement("EXPLOSIVE_COMBO", 100000, 250000, 500000, 750000,1000000)
			};
			AddIntStat(intStat);

			intStat = new StatDefinitionIntIncreaseOnly("missiles destroyed", StatNames.int_missiles_destroyed, _locFile.Get("String_MissilesDestroyed", "{0} enemy missiles destroyed", true), _locFile.Get("String_MissilesDestroyed_Desc", "Enemy missiles destroyed in campaign/mission/adventure... (in Neter/AOTE/Glao with standard game constants)", true))
			{
				AchievementLink = new LinkToAchievement("MISSILES_DESTROYED", 1, 10, 100, 250, 500, 1000)
			};
			AddIntStat(intStat);


			intStat = new StatDefinitionIntIncreaseOnly("small godlies", StatNames.int_small_godlies, _locFile.Get("String_SmallGodlies", "{0} small godly designs killed",true), _locFile.Get("String_SmallGodlies_Desc", "Kill small (<30k volume) 'godlies' in campaign/mission/adventure... (in Neter/AOTE/Glao with standard game constants)", true))
			{
				AchievementLink = new LinkToAchievement("SMALL_GODLIES", 1, 2, 3, 4, 5)
			};
			AddIntStat(intStat);


			intStat = new StatDefinitionIntIncreaseOnly("large godlies", StatNames.int_large_godlies, _locFile.Get("String_LargeGodlies", "{0} large godly designs killed", true), _locFile.Get("String_LargeGodlies_Desc", "Kill large (>30k volume) 'godlies' in campaign/mission/adventure... (in Neter/AOTE/Glao with standard game constants)", true))
			{
				AchievementLink = new LinkToAchievement("LARGE_GODLIES", 1, 2, 3, 4, 5)
			};
			AddIntStat(intStat);

			intStat = new StatDefinitionIntIncreaseOnly("adventure progression", StatNames.int_adventure_progression, _locFile.Get("String_AdventureProgression", "Highest adventure mode progression is level {0}", true), _locFile.Get("String_AdventureProgression_Desc", "Progress through adventure mode in Neter (using red/blue warp gates to increase progression) with standard game constants", true))
			{
				AchievementLink = new LinkToAchievement("ADVENTURE_PROGRESSION", 5,10,20,30,40,50,60,70,80,90,95,100)
			};
			AddIntStat(intStat);


			intStat = new StatDefinitionIntIncreaseOnly("commodities made", StatNames.int_commodities_made, _locFile.Get("String_CommoditiesMade", "{0} commodities produced", true), _locFile.Get("String_CommoditiesMade_Desc", "Produce commodities in (fixed difficulty) campaigns of a built-in planet (with standard game constants)", true))
			{
				AchievementLink = new LinkToAchievement("COMMODITIES_MADE", 10000, 100000, 500000, 1000000)
			};
			AddIntStat(intStat);


			intStat = new StatDefinitionIntIncreaseOnly("commodities given", StatNames.int_commodities_given, _locFile.Get("String_CommoditiesGiven", "{0} commodities gifted",true), _locFile.Get("String_CommoditiesGiven_Desc", "Gift commodities in (fixed difficulty) campaigns of a built-in planet (with standard game constants)", true))
			{
				AchievementLink = new LinkToAchievement("COMMODITIES_GIVEN", 10000, 100000, 500000, 1000000)
			};
			AddIntStat(intStat);

			intStat = new StatDefinitionIntIncreaseOnly("alpha strike", StatNames.int_alpha_strike, _locFile.Get("String_AlphaStrike", "{0} volume per second destroyed in campaign", true), _locFile.Get("String_AlphaStrike_Desc", "The volume per second destroyed in campaign battles. Measured on completion of the battle. You must destroy >100 volume for the battle to be counted. Measured in fixed difficulty campaigns of a built-in planets (with standard game constants).", true))
			{
				AchievementLink = new LinkToAchievement("ALPHA_STRIKE", 1,50,100,250,500)
			};
			AddIntStat(intStat);


			intStat = new StatDefinitionIntIncreaseOnly("sd kills", StatNames.int_sd_kills, _locFile.Get("String_SDKills", "{0} Scarlet Dawn units destroyed", true), _locFile.Get("String_SDKills_Desc", "Scarlet dawn units killed in (fixed-difficulty) campaigns, missions or adventure mode (Neter and standard game constants only)", true))
			{
				AchievementLink = new LinkToAchievement("SD_KILLS", 1, 5, 10, 20, 30, 40,50)
			};
			AddIntStat(intStat);
		}
		#endregion

		#region methods
		/// <summary>
		/// A duplicate enum is logged and that definition is skipped; the first one registered
		/// stays.
		/// </summary>
		private static void AddFloatStat(IStatDefinition<float> definition)
		{
			if (_used.Add(definition.TheEnum))
			{
				AllFloatStats.Add(definition);
				_floats.Add(definition.TheEnum, definition);
			}
			else
			{
				AdvLogger.LogError(String.Format("{0} already used",definition.TheEnum), LogOptions._AlertDevAndCustomerInGame);
			}
		}

		private static void AddIntStat(IStatDefinition<int> definition)
		{
			if (_used.Add(definition.TheEnum))
			{
				AllIntStats.Add(definition);
				_ints.Add(definition.TheEnum, definition);
			}
			else
			{
				AdvLogger.LogError(String.Format("{0} already used", definition.TheEnum), LogOptions._AlertDevAndCustomerInGame);
			}
		}

		/// <summary>
		/// During unit tests a fresh in-memory stat is returned on every call, so values don't
		/// carry over between calls. Otherwise an unregistered enum makes the dictionary indexer
		/// throw KeyNotFoundException.
		/// </summary>
		public static IStatDefinition<int> GetInt(StatNames enumName)
		{
			if (Constants.Get.IsUnitTesting) return new DummyStatInt();
			return _ints[enumName];
		}

		public static IStatDefinition<float> GetFloat(StatNames enumName)
		{
			if(Constants.Get.IsUnitTesting) return new DummyStatFloat();
			return _floats[enumName];
		}

		/// <summary>
		/// Builds the progress text and fraction for an achievement from the first stat linked to
		/// it, trying float stats before int stats. If no linked stat can be read, it returns false
		/// with empty text and 0.
		/// </summary>
		public static bool GetRelationshipToAchievement(string achievementApiName, out string relationship, out float fraction)
		{
			var matchingFloatStat = AllFloatStats.FirstOrDefault(t => t.AchievementLink!=null && t.AchievementLink.AchievementName == achievementApiName);
			var matchingIntStat = AllIntStats.FirstOrDefault(t => t.AchievementLink != null && t.AchievementLink.AchievementName == achievementApiName);

			if (matchingFloatStat != null)
			{
				float cur;

				if (matchingFloatStat.GetCurrentValue(out cur))
				{
					relationship = String.Format(matchingFloatStat.Name, cur) + _locFile.Format("String_Needed", " [{0} needed]", matchingFloatStat.AchievementLink.AchievementUnlockedAt);
					// A battle merit of 2.5 against 5 gives 0.5. The fraction isn't capped, so
					// values past the unlock level give more than 1.
					fraction = cur / matchingFloatStat.AchievementLink.AchievementUnlockedAt;
					return true;
				}
			}

			if (matchingIntStat != null)
			{
				int cur;

				if (matchingIntStat.GetCurrentValue(out cur))
				{
					relationship = String.Format(matchingIntStat.Name, cur) + _locFile.Format("String_Needed", " [{0} needed]", matchingIntStat.AchievementLink.AchievementUnlockedAt);
					// cur becomes a float because AchievementUnlockedAt is a float, so 7 of 20
					// gives 0.35 rather than integer 0.
					fraction = cur / matchingIntStat.AchievementLink.AchievementUnlockedAt;
					return true;
				}
			}


			relationship = "";
			fraction = 0;
			return false;
		}
		#endregion
	}
	/// <summary>
	/// Steam achievement data for display. The static part loads the list once, and each instance
	/// refreshes its per-player state.
	/// </summary>
	public class StatsSubject
	{
		#region properties
		/// <summary>
		/// Steamworks call result that passes icon-fetched callbacks to OnIconFetched.
		/// </summary>
		public static CallResult<UserAchievementIconFetched_t> IconFetched { get; set; }
		#endregion

		#region fields
		/// <summary>
		/// API names whose icons are read again on the next StatsSubject construction; each is
		/// removed once handled.
		/// </summary>
		public static List<string> Completed;

		public static int NumberOfAchievements;
		public static Achievement[] Achievements;
		#endregion

		#region types
		public class Achievement
		{
			#region methods
			/// <summary>
			/// Loads a Steam RGBA image, 4 bytes per pixel, into Image by image handle. A 64x64
			/// icon is 4096 pixels, or 16384 bytes.
			/// </summary>
			public void GetImageFromSteam(int index)
			{
				uint width;
				uint height;

				// If the size or pixel read fails, Image keeps its old texture (4x4 at first).
				if (SteamUtils.GetImageSize(index, out width, out height))
				{
					var numBytes = (int)(width * height) * 4;
					var bufferSize = (int)(width * height) * 4;

					byte[] _temp = new byte[numBytes];

					if (SteamUtils.GetImageRGBA(index, _temp, bufferSize))
					{
						byte[] _final = new byte[numBytes];
						uint w = width * height;

						// Pixel i goes to slot w-i-1, which reverses the whole pixel order. The
						// rows end up bottom-up, as Unity's raw texture data expects, and each row
						// is also mirrored; for example, pixel 0 of 4096 goes to 4095.
						for (int i = 0; i < w; i++)
						{
							_final[(w-i-1)*4]=_temp[i*4];
							_final[(w-i-1)*4+1] = _temp[i * 4+1];
							_final[(w-i-1)*4+2] = _temp[i * 4+2];
							_final[(w-i-1)*4+3] = _temp[i * 4+3];
						}

						Image = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false, true);
						Image.LoadRawTextureData(_final);
						Image.Apply();
						// Checks that the texture took the size Steam reported, and logs an error
						// if not.
						if (Image.width != width || Image.height != height)
						{
							AdvLogger.LogError($"Failed to make a {width}x{height} image. Made {Image.width}x{Image.height}.",LogOptions._AlertDevAndCustomerInGame);
						}
					}
				}
			}
			#endregion
			#region properties
			public string ApiName { get; set; } = "";
			public string PublicName { get; set; } = "";
			public string PublicDescription { get; set; } = "";
			public bool Completed { get; set; } = false;
			/// <summary>
			/// Default 4x4 texture until a Steam icon is loaded.
			/// </summary>
			public Texture2D Image = new Texture2D(4, 4);
			/// <summary>
			/// Set to -1 when Steam can't supply the global percentage.
			/// </summary>
			public float PercentageWhoHaveCompleted { get; set; }
			#endregion

		}
		#endregion

		#region constructors
		/// <summary>
		/// Runs once, on first use, and queries Steam for the achievement count, names, display
		/// text and icons. Achievements stays sized to that first count.
		/// </summary>
		static StatsSubject()
		{
			Completed=new List<string>();

			IconFetched = new CallResult<UserAchievementIconFetched_t>(OnIconFetched);
			
			NumberOfAchievements = (int)SteamUserStats.GetNumAchievements();

			Achievements = new Achievement[NumberOfAchievements];
			for (int i = 0; i < NumberOfAchievements; i++)
			{
				var achievement = new Achievement();

				achievement.ApiName = SteamUserStats.GetAchievementName((uint) i);

				var iconIndex = SteamUserStats.GetAchievementIcon(achievement.ApiName);
				
				achievement.PublicName = SteamUserStats.GetAchievementDisplayAttribute(achievement.ApiName, "name");
				achievement.PublicDescription = SteamUserStats.GetAchievementDisplayAttribute(achievement.ApiName, "desc");

				// A handle of 0 means Steam has no icon ready, so the default texture stays until
				// OnIconFetched or a later refresh.
				if (iconIndex > 0)
					achievement.GetImageFromSteam(iconIndex); 

				Achievements[i] = achievement;
			}
		}

		/// <summary>
		/// Each construction refreshes completion and global percentages from Steam, and reloads
		/// icons for names queued in Completed.
		/// </summary>
		public StatsSubject()
		{
			

			for (int curAchievement = 0; curAchievement < NumberOfAchievements; curAchievement++)
			{
				var achievement = Achievements[curAchievement];

				bool val;
				// A failed read leaves Completed at its previous value.
				if (SteamUserStats.GetAchievement(achievement.ApiName, out val))
				{
					achievement.Completed = val;
				}

				float percentage;
				if (SteamUserStats.GetAchievementAchievedPercent(achievement.ApiName, out percentage))
				{
					achievement.PercentageWhoHaveCompleted = percentage;
				}
				else
				{
					achievement.PercentageWhoHaveCompleted = -1;
				}

				if (Completed.Contains(achievement.ApiName))
				{
					AdvLogger.LogEvent("Requested a new icon for the achievement we have unlocked");
					var icon = SteamUserStats.GetAchievementIcon(achievement.ApiName);
					if (icon > 0)
					{
						achievement.GetImageFromSteam(icon);
					}
					// Removed even when no icon handle comes back, so each queued name gets only
					// one reload attempt.
					Completed.Remove(achievement.ApiName);
				}
			}
			
		}
		#endregion

		/// <summary>
		/// Finds the achievement named by the callback and reloads its icon when the handle is
		/// non-zero. An unknown name is logged as a warning.
		/// </summary>
		private static void OnIconFetched(UserAchievementIconFetched_t param, bool biofailure)
		{
			var ach = Achievements.FirstOrDefault(t => t.ApiName == param.m_rgchAchievementName);
			if (ach != null)
			{
				if (param.m_nIconHandle != 0)
				{
					ach.GetImageFromSteam(param.m_nIconHandle);
				}
			}
			else
			{
				AdvLogger.LogWarning("No achievement found for the icon ("+param.m_rgchAchievementName+")", LogOptions._AlertDevAndCustomerInGame);
			}
		}
	}
}

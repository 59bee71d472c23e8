/*
 * Holds the difficulty settings for a campaign, either one about to launch or one already running,
 * in a NewGameLaunchOptions object seeded from the instance header. Preset selectors overwrite
 * four tuning values together and tell the custom code module which preset was picked. Describe
 * methods turn each value back into banded text. Before launch, BeginCampaign hands the options to
 * the mode changer; at run time, ApplyOptionsToRunningCampaign pushes the values through
 * SettingsChangeSync, and switching to custom needs confirmation.
 */
using System;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.CustomCode;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Planets;
using SeltaVel.Common.Modes;
using SeltaVel.Core.UiSounds;


using System;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.CustomCode;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;


using System;
using SeltaVel.Common.Modes;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.CustomCode;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Examples.CampaignLaunching
{
	public class CampaignEdit
	{
		public static ILocFile _locFile;

		static CampaignEdit()
		{
			_locFile = SeltaVel.Localisation.Loc.GetFile("Campaign_Launching_CampaignEdit");
		}

		public NewGameLaunchOptions Options { get; }
		/// <summary>
		/// Fixed at construction; decides whether the custom code object is reused, whether easy is
		/// forced, whether ApplyOptionsToRunningCampaign acts, and whether SelectCustom asks first.
		/// </summary>
		public readonly bool IsRunTime;
		
		public CampaignEdit(Ftd.Planets.Planet planet, bool isBuiltIn, InstanceSpecification instance, bool isRunTime)
		{
			IsRunTime = isRunTime;
			// At run time the instance's existing custom code object is reused; before launch a
			// new one is built for this setup.
			var customCode = IsRunTime ? instance.CustomCodeObject : instance.ConstructCustomCodeObject();
			Options = new NewGameLaunchOptions(planet, isBuiltIn)
			{
				Instance = instance,
				ResourceFromEnemyBlocksDestroyed = instance.Header.CommonSettings.EnemyBlockDestroyedResourceDrop,
				EnemyHqGrowth = instance.Header.CommonSettings.FactionHqGrowthFactor,
				DamageDifficulty = instance.Header.CommonSettings.DifficultyDamageModifier,
				EnemyDesignDifficulty = instance.Header.CommonSettings.DesignDifficultyWeighting,
				DifficultyPreset = instance.Header.CampaignHeader.Difficulty,
				BlocksInPlay = instance.Header.CommonSettings.AllowableBattlePoints,
				CustomCodeModule = customCode
			};
			// Before launch, the easy preset then overwrites the preset and the four tuning values
			// just copied from the header, while BlocksInPlay keeps its header value.
			if (!isRunTime)
			{
				this.SelectEasy();
			}
		}

		public virtual void BeginCampaign()
		{
			// Passes Options as built by the constructor and changed by any Select calls since.
			ModeChanger.Instance.InitiateChangeSequence(Options, new BasicOptions());			
		}

		public void ApplyOptionsToRunningCampaign()
		{
			// Only damage, HQ growth, resource drop and design weighting are sent;
			// DifficultyPreset and BlocksInPlay are not pushed from here, and a pre-launch edit
			// does nothing.
			if (Options != null && IsRunTime)
			{
				SettingsChangeSync.ChangeDamageDifficulty(Options.DamageDifficulty);
				SettingsChangeSync.ChangeFactionHqGrowthFactor(Options.EnemyHqGrowth);
				SettingsChangeSync.ChangeEnemyBlockDestroyedResourceDrop(Options.ResourceFromEnemyBlocksDestroyed);
				SettingsChangeSync.ChangeEnemyDesignWeighting(Options.EnemyDesignDifficulty);
			}
		}

		public string GetLaunchingNotes()
		{
			// The preset text fills {0} with the enum value's name, so hard gives "Begin the
			// campaign on hard difficulty".
			if (Options.DifficultyPreset == DifficultySettings.custom)
			{
				return _locFile.Get("Return_BeginWithCustomDifficulty", "Begin the campaign with custom difficulty. You can modify your difficulty at any time, as well as your game configuration settings. <b>No score boards support custom difficulty</b>.");
			}
			else
			{
				return string.Format(_locFile.Get("Return_BeginWithPresetDifficulty", "Begin the campaign on <b>{0}</b> difficulty. If you complete the campaign you may qualify for a scoreboard ranking. Adjustment of the difficulty or game configuration settings during the campaign will permanently shift your campaign into Custom difficulty."), this.Options.DifficultyPreset);
			}
		}

		/// <summary>
		/// Every preset keeps DamageDifficulty at 1; from easy to very hard, HQ growth runs 1, 1.5,
		/// 1.75, 2, resource drop 0.1, 0.05, 0.03, 0.01, and design weighting 0 to 3.
		/// </summary>
		public void SelectEasy()
		{
			Options.DifficultyPreset = DifficultySettings.easy;
			Options.DamageDifficulty = 1f;
			Options.EnemyHqGrowth = 1;
			Options.ResourceFromEnemyBlocksDestroyed = 0.1f;
			Options.EnemyDesignDifficulty = 0;
			// The module is told after the values change, along with whether this is a run-time
			// edit; with no module the call is skipped.
			Options?.CustomCodeModule?.DifficultySelected(Options.DifficultyPreset, IsRunTime);
		}

		public void SelectMedium()
		{
			Options.DifficultyPreset = DifficultySettings.medium;
			Options.DamageDifficulty = 1f;
			Options.EnemyHqGrowth = 1.5f;
			Options.ResourceFromEnemyBlocksDestroyed = 0.05f;
			Options.EnemyDesignDifficulty = 1;
			Options?.CustomCodeModule?.DifficultySelected(Options.DifficultyPreset, IsRunTime);
		}

		public void SelectHard()
		{
			Options.DifficultyPreset = DifficultySettings.hard;
			Options.DamageDifficulty = 1f;
			Options.EnemyHqGrowth = 1.75f;
			Options.ResourceFromEnemyBlocksDestroyed = 0.03f;
			Options.EnemyDesignDifficulty = 2;
			Options?.CustomCodeModule?.DifficultySelected(Options.DifficultyPreset, IsRunTime);
		}

		public void SelectVeryHard()
		{
			Options.DifficultyPreset = DifficultySettings.veryhard;
			Options.DamageDifficulty = 1f;
			Options.EnemyHqGrowth = 2f;
			Options.ResourceFromEnemyBlocksDestroyed = 0.01f;
			Options.EnemyDesignDifficulty = 3;
			Options?.CustomCodeModule?.DifficultySelected(Options.DifficultyPreset, IsRunTime);
		}

		/// <summary>
		/// Already custom means nothing to do, so no popup is raised in that case.
		/// </summary>
		public void SelectCustom()
		{
			if (Options.DifficultyPreset == DifficultySettings.custom)
			{
				return;
			}

			if (IsRunTime)
			{
				// At run time the switch waits for the popup: only Yes plays the beep, sets the
				// preset to custom and records custom difficulty in the campaign header, while No
				// changes nothing. This method returns before the answer arrives.
				GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_AreYouSure", "Are you sure?"), _locFile.Get("Popup_AreYouSure_Tip", "Pressing this button will wipe all possibility of you getting on a scoreboard for easy/medium/hard/veryhard. It cannot be reversed."), new Action<bool>(delegate (bool b)
				{
					if (b)
					{
						GUISoundManager.GetSingleton().PlayBeep();
						this.Options.DifficultyPreset = DifficultySettings.custom;
						Options.Instance.Header.CampaignHeader.EnterCustomDifficulty();
					}
				}), "Yes", "No"));
			}
			else
			{
				// Before launch the preset is simply relabelled custom, and the four tuning values
				// keep whatever they were.
				Options.DifficultyPreset = DifficultySettings.custom;
			}
		}

		/// <summary>
		/// The tooltip texts quote percentages matching the preset values, e.g. 10% salvage for
		/// easy's 0.1 drop and 50% more growth for medium's 1.5.
		/// </summary>
		public ToolTip DefineEasy()
		{
			string text = _locFile.Get("Tip_EasyDifficulty", "Easy difficulty has easy designs and lots of salvage rewards (10%) for destroying enemy vehicles. You start in the south west of the map.  Highly recommended for new players who aren't confident.");
			return new ToolTip(text, 200f);
		}

		public ToolTip DefineMedium()
		{
			string text = _locFile.Get("Tip_MediumDifficulty", "Medium difficulty has slightly increased enemy growth (50% more), medium designs and medium salvage rewards (5%) for destroying enemy vehicles.   You start on the eastern side of map.  This will provide a good challenge.");
			return new ToolTip(text, 200f);
		}

		public ToolTip DefineHard()
		{
			string text = _locFile.Get("Tip_HardDifficulty", "Hard difficulty has increased enemy growth (75% more), hard designs and low salvage rewards (3%) for destroying enemy vehicles. You start at the very north west of the map.  This will provide a very difficult challenge.");
			return new ToolTip(text, 200f);
		}

		public ToolTip DefineVeryHard()
		{
			string text = _locFile.Get("Tip_VeryHardDifficulty", "Very hard difficulty has very high enemy growth (100% more), godly designs and low salvage rewards (1%) for destroying enemy vehicles. You start in the middle of the map.  This will provide an insanely difficult challenge.");
			return new ToolTip(text, 200f);
		}

		public ToolTip DefineCustom()
		{
			return new ToolTip(_locFile.Get("Tip_CustomDifficulty", "Custom difficulty allows you to define how you play, but your scores do not count towards any existing scoreboards"), 200f);
		}

		/// <summary>
		/// The bands are first play below 0.5, regular up to 1, experienced up to 2.5 and expert
		/// above; every preset's 1 lands in regular and shows 100%.
		/// </summary>
		public string DescribeDamageDifficulty()
		{
			float damageDifficulty = Options.DamageDifficulty;
			string text;
			if (damageDifficulty < 0.5f)
			{
				text = _locFile.Format("String_DamageDifficultyFirstTry", "Damage difficulty {0}%. (First play through).", damageDifficulty * 100);
			}
			else if (damageDifficulty <= 1f)
			{
				text = _locFile.Format("String_DamageDifficultyRegular", "Damage difficulty {0}%. (Regular player).", damageDifficulty * 100);
			}
			else if (damageDifficulty <= 2.5f)
			{
				text = _locFile.Format("String_DamageDifficultyExperienced", "Damage difficulty {0}%. (Experienced player).", damageDifficulty * 100);
			}
			else
			{
				text = _locFile.Format("String_DamageDifficultyExpert", "Damage difficulty {0}%. (Expert player)", damageDifficulty * 100);
			}
			return text;
		}

		/// <summary>
		/// The bands are below 0.4, up to 1, up to 1.4 and above, so easy's 1 reads as regular,
		/// while medium 1.5, hard 1.75 and very hard 2 all read as expert.
		/// </summary>
		public string DescribeEnemyGrowth()
		{
			float enemyHqGrowth = Options.EnemyHqGrowth;
			string text;
			if (enemyHqGrowth < 0.4f)
			{
				text = _locFile.Format("String_EnemyGrowthFactorFirstTry", "Enemy growth factor {0}%. (First play through).", enemyHqGrowth * 100);
			}
			else if (enemyHqGrowth <= 1f)
			{
				text = _locFile.Format("String_EnemyGrowthFactorRegular", "Enemy growth factor {0}%. (Regular player).", enemyHqGrowth * 100);
			}
			else if (enemyHqGrowth <= 1.4f)
			{
				text = _locFile.Format("String_EnemyGrowthFactorExperienced", "Enemy growth factor {0}%. (Experienced player).", enemyHqGrowth * 100);
			}
			else
			{
				text = _locFile.Format("String_EnemyGrowthFactorExpert", "Enemy growth factor {0}%. (Expert player).", enemyHqGrowth * 100);
			}

			return text;
		}

		/// <summary>
		/// Higher means easier here: above 0.06, at least 0.04, at least 0.02, else expert. The
		/// presets trace as easy 0.1 first play, medium 0.05 regular, hard 0.03 experienced and
		/// very hard 0.01 expert.
		/// </summary>
		public string DescribeResourceFromEnemyBlocksDestroyed()
		{
			float resourceFromEnemyBlocksDestroyed = Options.ResourceFromEnemyBlocksDestroyed;
			string text;
			if (resourceFromEnemyBlocksDestroyed > 0.06)
			{
				text = _locFile.Format("String_ResourceGivenFirstTry", "Resource given by destroying enemy {0}%. (First play through).", resourceFromEnemyBlocksDestroyed * 100);
			}
			else if (resourceFromEnemyBlocksDestroyed >= 0.04f)
			{
				text = _locFile.Format("String_ResourceGivenRegular", "Resource given by destroying enemy {0}%. (Regular player).", resourceFromEnemyBlocksDestroyed * 100);
			}
			else if (resourceFromEnemyBlocksDestroyed >= 0.02f)
			{
				text = _locFile.Format("String_ResourceGivenExperienced", "Resource given by destroying enemy {0}%. (Experienced player).", resourceFromEnemyBlocksDestroyed * 100);
			}
			else
			{
				text = _locFile.Format("String_ResourceGivenExpert", "Resource given by destroying enemy {0}%. (Expert player).", resourceFromEnemyBlocksDestroyed * 100);
			}

			return text;
		}

		/// <summary>
		/// The halfway cut-offs put each whole-number preset in its own band: easy 0 is less,
		/// medium 1 quite, hard 2 very and very hard 3 supremely challenging.
		/// </summary>
		public string DescribeEnemyDesignDifficulty()
		{
			float enemyDesignDifficulty = Options.EnemyDesignDifficulty;
			string text;
			if (enemyDesignDifficulty < 0.5f)
			{
				text = _locFile.Format("String_CombatLessChallenging", "Combat less challenging {0}.", enemyDesignDifficulty);
			}
			else if (enemyDesignDifficulty < 1.5f)
			{
				text = _locFile.Format("String_CombatQuiteChallenging", "Combat quite challenging {0}.", enemyDesignDifficulty);
			}
			else if (enemyDesignDifficulty < 2.5f)
			{
				text = _locFile.Format("String_CombatVeryChallenging", "Combat very challenging {0}.", enemyDesignDifficulty);
			}
			else
			{
				text = _locFile.Format("String_CombatSupremelyChallenging", "Combat supremely challenging {0}.", enemyDesignDifficulty);
			}
			return text;
		}
	}
}

/*
 * Builds the Rules tab of the custom battle setup window from the CustomBattleSettings it is
 * given. Build lays out segments from top to bottom: the general rules, then a penalty section
 * with the counting mode drop-down and the disqualification threshold bar, then a table of the
 * individual disqualification rules, and finally the despawn rules. Each rule adds its own
 * controls through AddInterpretters, so each table's column count follows how many controls that
 * rule type adds. All controls read and write the shared Rules object directly, so changes reach
 * the settings as they are made.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ui.CustomBattleMode
{
	public class CustomBattleRulesTab : CustomBattleTabAbstract
	{
		public static ILocFile _locFile;

		public override Content Name => new Content(_locFile.Get("Tab_Rules", "Rules", true), new ToolTip(_locFile.Get("Tab_Rules_Tip", "Set the rules for the battle", true)));

		static CustomBattleRulesTab()
		{
			CustomBattleRulesTab._locFile = Loc.GetFile("CustomBattles_Rules_Tab");
		}

		public CustomBattleRulesTab(CustomBattleSetupUi parent, ConsoleWindow window, CustomBattleSettings focus)
			: base(parent, window, focus)
		{
		}

		public override void Build()
		{
			// Two columns match the time limit rule's toggle from Rule and its value bar from
			// FRule.
			ScreenSegmentTable generalRulesTable = base.CreateTableSegment(2, _focus.Rules.DisqualificationRules.Length);
			IRule[] generalRules = _focus.Rules.GeneralRules;
			foreach (IRule generalRule in generalRules)
			{
				generalRule.AddInterpretters(generalRulesTable);
			}
			base.CreateHeader(_locFile.Get("Header_DisqualificationRules", "Disqualification rules", true), new ToolTip(_locFile.Get("Header_DisqualificationRules_Tip", "The settings that apply to all disqualification rules", true)));
			ScreenSegmentStandard penaltySettingsSegment = base.CreateStandardSegment();
			// The first lambda tells the drop-down which item is current by comparing it with
			// PointsCountType; the second lambda stores the chosen mode.
			penaltySettingsSegment.AddInterpretter(new DropDown<CustomBattleRules, CustomBattleRules.PenaltyPointsCountType>(_focus.Rules, CountTypeDdm(), (CustomBattleRules rules, CustomBattleRules.PenaltyPointsCountType x) => rules.PointsCountType == x, delegate(CustomBattleRules rules, CustomBattleRules.PenaltyPointsCountType x)
			{
				rules.PointsCountType = x;
			}));
			// The threshold bar runs from 0 to 1000 in steps of 0.1.
			penaltySettingsSegment.AddInterpretter(SubjectiveFloatClampedWithBar<CustomBattleRules>.Quick(_focus.Rules, 0f, 1000f, 0.1f, M.m((CustomBattleRules rules) => rules.PenaltyPointsBeforeDisqualified), _locFile.Get("Bar_DisqualifiedAfterPoints", "Disqualified after {0} penalty points", true), delegate(CustomBattleRules rules, float f)
			{
				rules.PenaltyPointsBeforeDisqualified = f;
			}, new ToolTip(_locFile.Get("Bar_DisqualifiedAfterPoints_Tip", "After accumulating this many penalty points the force, fleet or team is disqualified", true))));
			base.CreateHeader(_locFile.Get("Header_IndividualRuleSettings", "Individual rule settings", true), new ToolTip(_locFile.Get("Header_IndividualRuleSettings_Tip", "Individual settings for each of the available rules", true)));
			// Three columns match FDRule's toggle, value bar and penalty-rate bar, with one row
			// per rule.
			ScreenSegmentTable disqualificationTable = base.CreateTableSegment(3, _focus.Rules.DisqualificationRules.Length);
			IDisqualificationRule[] disqualificationRules = _focus.Rules.DisqualificationRules;
			foreach (IDisqualificationRule disqualificationRule in disqualificationRules)
			{
				disqualificationRule.AddInterpretters(disqualificationTable);
			}
			base.CreateHeader(_locFile.Get("Header_DespawnRules", "Despawn rules", true), new ToolTip(_locFile.Get("Header_DespawnRules_Tip", "Rules for despawning damaged vehicles", true)));
			IRule[] cleanUpRules = _focus.Rules.CleanUpRules;
			foreach (IRule cleanUpRule in cleanUpRules)
			{
				// Each clean-up rule gets its own two-column table for its toggle and threshold
				// bar.
				ScreenSegmentTable cleanUpTable = base.CreateTableSegment(2, 1);
				cleanUpRule.AddInterpretters(cleanUpTable);
			}
		}

		/// <summary>
		/// Builds the counting mode menu with Per force listed first; each item's ObjectForAction
		/// is the enum value the drop-down passes to the setter in Build.
		/// </summary>
		private DropDownMenuAlt<CustomBattleRules.PenaltyPointsCountType> CountTypeDdm()
		{
			DropDownMenuAlt<CustomBattleRules.PenaltyPointsCountType> dropDownMenuAlt = new DropDownMenuAlt<CustomBattleRules.PenaltyPointsCountType>(TextAnchor.MiddleCenter);
			dropDownMenuAlt.SetItems(new DropDownMenuAltItem<CustomBattleRules.PenaltyPointsCountType>[2]
			{
				new DropDownMenuAltItem<CustomBattleRules.PenaltyPointsCountType>
				{
					ObjectForAction = CustomBattleRules.PenaltyPointsCountType.PerForce,
					Name = _locFile.Get("DropDown_PerForce", "Per force", true),
					ToolTip = _locFile.Get("DropDown_PerForce_Tip", "Each force has its own penalty points counter", true)
				},
				new DropDownMenuAltItem<CustomBattleRules.PenaltyPointsCountType>
				{
					ObjectForAction = CustomBattleRules.PenaltyPointsCountType.PerTeam,
					Name = _locFile.Get("DropDown_PerTeam", "Per team", true),
					ToolTip = _locFile.Get("DropDown_PerTeam_Tip", "The penalty points of all forces on the team are summed", true)
				}
			});
			return dropDownMenuAlt;
		}
	}
}

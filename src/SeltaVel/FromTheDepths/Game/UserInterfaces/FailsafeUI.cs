/*
 * Builds a console editor window for the settings of an AIFailsafe, the focus object. The
 * constructor prepares a two-item dropdown, and BuildInterface lays out two groups: one for
 * obstruction checks against this construct and one for other constructs on the same team. Each
 * group has a toggle, and its detail segment is shown only while that toggle is on. Every control
 * reads the focus's Data fields through a getter lambda and writes them through the field's Us
 * member.
 */
using System;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public class FailsafeUI : ConsoleUi<AIFailsafe>
	{
		/// <summary>
		/// Static, so every FailsafeUI shares one localisation file; each Get or Format call passes
		/// a key and the English fallback text.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("AI_FailsafeUI");

		/// <summary>
		/// Created once per UI in the constructor and reused by the DropDown built in
		/// BuildInterface; its items carry integer values rather than the boolean they stand for.
		/// </summary>
		private readonly DropDownMenuAlt<int> _HoldSwitchMenu;

		public FailsafeUI(AIFailsafe focus) : base(focus)
		{
			_HoldSwitchMenu = new DropDownMenuAlt<int>(TextAnchor.MiddleCenter);
			// Item order and values matter: 0 means hold fire and 1 means switch targets. The
			// DropDown's getter and setter below translate HoldForFriendlies to and from these two
			// integers.
			_HoldSwitchMenu.SetItems(new DropDownMenuAltItem<int>
			{
				Name = _locFile.Get("DropDown_HoldFire", "Hold fire"),
				ObjectForAction = 0,
				ToolTip = _locFile.Get("DropDown_HoldFire_Tip", "Hold fire if we think we will hit a friendly vehicle.")
			}, new DropDownMenuAltItem<int>
			{
				Name = _locFile.Get("DropDown_SwitchTargets", "Switch targets"),
				ObjectForAction = 1,
				ToolTip = _locFile.Get("DropDown_SwitchTargets_Tip", "Aim at a different target if we would hit a friendly when firing at our preferred target.")
			});
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow result = NewWindow(0, _locFile.Get("WindowTitle", "Failsafe editor"), WindowSizing.GetSizeCentral(0.65f, 0.5f));
			result.DisplayTextPrompt = false;

			result.Screen.CreateHeader(_locFile.Get("Header_ThisConstructSettings", "This construct settings"), new ToolTip(_locFile.Get("Header_ThisConstructSettings_Tip", "Configure how the failsafe should prevent the weapon from hitting this construct.")));
			result.Screen.CreateStandardSegment().AddInterpretter(SubjectiveToggle<AIFailsafe>.Quick(_focus, _locFile.Get("Toggle_CheckThisConstruct", "Check this construct"), new ToolTip(_locFile.Get("Toggle_CheckThisConstruct_Tip", "Toggle whether the failsafe should check for blocks on this vehicle that obstruct the weapon.")), (AIFailsafe I, bool b) => I.Data.CheckSelf.Us = b, (AIFailsafe I) => I.Data.CheckSelf));

			ScreenSegmentStandard selfSegment = result.Screen.CreateStandardSegment();
			// The lambda reads _focus each time the condition is evaluated, so the range, radius
			// and explanation controls appear or disappear when the toggle above changes
			// CheckSelf.
			selfSegment.SetConditionalDisplay(() => _focus.Data.CheckSelf);
			// Range is limited to 5 to 100 metres in steps of 1; the getter casts the stored value
			// to float for the bar.
			selfSegment.AddInterpretter(SubjectiveFloatClampedWithBar<AIFailsafe>.Quick(_focus, 5f, 100f, 1f, M.m((AIFailsafe I) => (float)I.Data.Range), _locFile.Get("Bar_Range", "Range [m] {0}"), (AIFailsafe I, float f) => I.Data.Range.Us = f, new ToolTip(_locFile.Get("Bar_Range_Tip", "Adjust to how far infront of the weapon it will look for obstructions."))));
			// Radius is limited to 0 to 5 metres in steps of 0.1. A radius of exactly 0 switches
			// the explanation below to the single-ray text.
			selfSegment.AddInterpretter(SubjectiveFloatClampedWithBar<AIFailsafe>.Quick(_focus, 0f, 5f, 0.1f, M.m((AIFailsafe I) => (float)I.Data.Radius), _locFile.Get("Bar_Radius", "Radius [m] {0}"), (AIFailsafe I, float f) => I.Data.Radius.Us = f, new ToolTip(_locFile.Get("Bar_Radius_Tip", "Set to 0 to make the calculation take 66% less processing power. Lasers do not need a radius greater than 0."))));
			// The text is rebuilt from the current values. For example, with range 20 and radius
			// 0.5 it describes three rays of length 20 spaced 0.5 apart. With radius 0 it
			// describes one ray of length 20.
			selfSegment.AddInterpretter(new SubjectiveDisplay<AIFailsafe>(_focus, M.m((AIFailsafe I) => ((float)I.Data.Radius > 0f) ? _locFile.Format("String_HorizontalLine", "Checks 3 rays of length {0} metres which are {1} metres apart in a horizontal line (left,center,right) to make sure it won't damage it's own vehicle when firing. Set radius to 0 to check only one ray (faster computation).", I.Data.Range.ToString(), ((object)I.Data.Radius).ToString()) : _locFile.Format("String_OwnVehicle", "Checks a ray of length {0} metres to make sure it won't damage it's own vehicle when firing. Adequate for lasers but cannons should use a non zero radius.", ((object)I.Data.Range).ToString())), M.m(new ToolTip(_locFile.Get("Tip_FailSafeChecks", "An explanation of how the fail safe checks whether the weapon is obstructed.")))){ Justify = TextAnchor.UpperLeft });

			result.Screen.CreateHeader(_locFile.Get("Header_ConstructsSettings", "Other constructs settings"), new ToolTip(_locFile.Get("Header_ConstructsSettings_Tip", "Configure how the failsafe should prevent the weapon from hitting other constructs belonging to this team.")));
			result.Screen.CreateStandardSegment().AddInterpretter(SubjectiveToggle<AIFailsafe>.Quick(_focus, _locFile.Get("Toggle_OwnedConstructs", "Check other owned constructs"), new ToolTip(_locFile.Get("Toggle_OwnedConstructs_Tip", "Toggle whether the failsafe should check for other vehicles on this team. This check only considers the main constructs of other vehicles, not any possible sub constructs (turrets, spinners etc).")), (AIFailsafe I, bool b) => I.Data.CheckFriendlies.Us = b, (AIFailsafe I) => I.Data.CheckFriendlies));

			ScreenSegmentStandard friendlySegment = result.Screen.CreateStandardSegment();
			friendlySegment.SetConditionalDisplay(() => _focus.Data.CheckFriendlies);
			// The getter marks item i as selected when it matches HoldForFriendlies: true gives 0,
			// so "Hold fire" is selected, and false gives 1. The setter stores true only for index
			// 0, so any other index means switch targets.
			friendlySegment.AddInterpretter(new DropDown<AIFailsafe, int>(_focus, _HoldSwitchMenu, (AIFailsafe I, int i) => (I.Data.HoldForFriendlies.Us ? 0 : 1) == i, delegate(AIFailsafe I, int i)
			{
				I.Data.HoldForFriendlies.Us = i == 0;
			}));
			// Margin runs from 0 to 50 metres in steps of 0.1. It is shown only while
			// CheckFriendlies is on, together with the dropdown above.
			friendlySegment.AddInterpretter(SubjectiveFloatClampedWithBar<AIFailsafe>.Quick(_focus, 0f, 50f, 0.1f, M.m((AIFailsafe I) => (float)I.Data.Margin), _locFile.Get("Bar_Margin", "Margin [m] {0}"), (AIFailsafe I, float f) => I.Data.Margin.Us = f, new ToolTip(_locFile.Get("Bar_Margin_Tip", "Adjust how close to friendly vehicles it is allowed to shoot. Setting this to larger values gives the failsafe some room for error and weapon inaccuracy."))));

			return result;
		}
	}
}

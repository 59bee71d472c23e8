/*
 * Adds a per-second penalty rate to a number rule and supplies the shared disqualification check.
 * Subclasses add PenaltyPointsPerSecond times the step length to each offender, then call
 * TryDisqualify on whichever vehicle or team was charged.
 */
using SeltaVel.Core;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Modes.CustomBattleMode;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using Newtonsoft.Json;

namespace SeltaVel.Ui.CustomBattleMode
{
	public abstract class FDRule : FRule, IDisqualificationRule, IRule
	{
		public static ILocFile _locFile;

		public float PenaltyPointsPerSecond { get; set; } = 1f;


		static FDRule()
		{
			_locFile = Loc.GetFile("CustomBattles_Rules_FDRule");
		}

		public override void AddInterpretters(ScreenSegmentTable table)
		{
			base.AddInterpretters(table);
			// This bar follows the toggle and value bar from FRule, giving three controls per
			// rule; the rate runs from 0 to 10 in steps of 0.1.
			table.AddInterpretter(SubjectiveFloatClampedWithBar<FDRule>.Quick(this, 0f, 10f, 0.1f, M.m((FDRule r) => PenaltyPointsPerSecond), _locFile.Get("Bar_PenaltyPointsPerSecond", "{0} penalty points per second", true), delegate(FDRule r, float f)
			{
				PenaltyPointsPerSecond = f;
			}, (IToolTip)new ToolTip(_locFile.Get("Bar_PenaltyPointsPerSecond_Tip", "The amount of penalty points gained per second if the rule is broken", true))));
		}

		/// <summary>
		/// Disqualifies only when the points strictly exceed the threshold: at exactly 30 nothing
		/// happens, while at 30.02 Disqualify is called and true is returned.
		/// </summary>
		public static bool TryDisqualify(IDisqualifiable d, CustomBattleModeState state)
		{
			if (d.PenaltyPoints > state.Settings.Rules.PenaltyPointsBeforeDisqualified)
			{
				d.Disqualify(state);
				return true;
			}
			return false;
		}

	}
}

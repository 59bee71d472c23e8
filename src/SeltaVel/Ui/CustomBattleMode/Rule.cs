/*
 * Base for every battle rule, holding a typed value, an enable flag and a per-step hook. Run calls
 * RunInternal only while Enabled is set, and Enabled starts false. The default RunInternal does
 * nothing, so rules that only hold settings need not override it.
 */
using System;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Modes.CustomBattleMode;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using Newtonsoft.Json;

namespace SeltaVel.Ui.CustomBattleMode
{
	public abstract class Rule<T> : IRule
	{
		public static ILocFile _locFile;

		public T Value { get; set; }

		public virtual T Initial => default(T);

		public bool Enabled { get; set; } = false;


		public abstract string Name { get; }

		static Rule()
		{
			Rule<T>._locFile = Loc.GetFile("CustomBattles_Rules_Rule");
		}

		public Rule()
		{
			// This reads the virtual Initial before any subclass constructor body runs, so an
			// override must not depend on state set there.
			Value = Initial;
		}

		public virtual void AddInterpretters(ScreenSegmentTable table)
		{
			// The toggle label lowercases the rule name, for example 'Use time limit'.
			table.AddInterpretter(SubjectiveToggle<Rule<T>>.Quick(this, _locFile.Format("Toggle_UseName", "Use {0}", Name.ToLower()), new ToolTip(_locFile.Get("Toggle_UseName_Tip", "Enable or disable this rule", true)), delegate(Rule<T> rules, bool b)
			{
				Enabled = b;
			}, (Rule<T> rules) => Enabled));
		}

		public void Run(ITimeStep dt, CustomBattleModeState state)
		{
			if (Enabled)
			{
				RunInternal(dt, state);
			}
		}

		protected virtual void RunInternal(ITimeStep dt, CustomBattleModeState state)
		{
		}
	}
}

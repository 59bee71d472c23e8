/*
 * Base for rules whose value is a float kept within a range, adding a clamped slider beneath the
 * enable toggle.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.CustomBattleMode
{
	public abstract class FRule : Rule<float>
	{
		public static ILocFile _locFile;

		public abstract float Min { get; }

		public abstract float Max { get; }

		public virtual float Increment => 0.1f;

		public virtual string Unit => "";

		static FRule()
		{
			_locFile = Loc.GetFile("CustomBattles_Rules_FRule");
		}

		public override void AddInterpretters(ScreenSegmentTable table)
		{
			base.AddInterpretters(table);
			// The label is Name, then ': {0}', then Unit, so the time limit shows as 'Time limit:
			// {0}s' with the value filled in; the slider is clamped to Min and Max and moves in
			// Increment steps.
			table.AddInterpretter(SubjectiveFloatClampedWithBar<FRule>.Quick(this, Min, Max, Increment, M.m((FRule r) => r.Value), Name + ": {0}" + Unit, delegate(FRule r, float f)
			{
				r.Value = f;
			}, new ToolTip(_locFile.Format("Bar_SetValue_Tip", "Set the {0}", Name))));
		}
	}
}

/*
 * Builds the console window for an FtdAerial routine, with two slider bars bound to it. Each bar
 * reads its value through a lambda and writes it back through a delegate, so the routine holds the
 * only copy. Titles, labels and tips come from the localisation file, with English fallbacks.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ai.Modules.Behaviour.Examples.Ftd
{
	/// <summary>
	/// The settings window of the aerial attack run: how high it passes over the target, and how
	/// far it flies away before it begins the next run.
	/// </summary>
	public class FtdAerialUi : BaseRoutineUi<FtdAerial>
	{
		public static ILocFile _locFile = Loc.GetFile("AI_Modules_Behaviour_FtdAerialUI");

		public FtdAerialUi(FtdAerial focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.BuildInterface(_locFile.Get("WindowTitle", "Aerial UI editor", true));
			ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment();
			// Flyover height is bounded by 0 and 500, and is read and written through
			// FlyoverHeight.Us.
			screenSegmentStandard.AddInterpretter(SubjectiveFloatClampedWithBar<FtdAerial>.Quick(_focus, 0f, 500f, 1f, M.m((FtdAerial I) => I.FlyoverHeight.Us), _locFile.Get("Bar_FlyoverHeight", "Flyover height {0}m", true), delegate(FtdAerial I, float f)
			{
				I.FlyoverHeight.Us = f;
			}, new ToolTip(_locFile.Get("Bar_FlyoverHeight_Tip", "The least height above the target when passing over it.", true), 200f)));
			// Only the Upper end of BombingRunRangeBracket is exposed, bounded by 100 and 3000;
			// its lower end is not touched here.
			screenSegmentStandard.AddInterpretter(SubjectiveFloatClampedWithBar<FtdAerial>.Quick(_focus, 100f, 3000f, 10f, M.m((FtdAerial I) => I.BombingRunRangeBracket.Upper), _locFile.Get("Bar_BeginAttackRun", "Begin attack run when beyond {0}m", true), delegate(FtdAerial I, float f)
			{
				I.BombingRunRangeBracket.Upper = f;
			}, new ToolTip(_locFile.Get("Bar_BeginAttackRun_Tip", "Having passed the target, the vehicle flies this far away before it turns back for another run.", true), 200f)));
			return consoleWindow;
		}
	}
}

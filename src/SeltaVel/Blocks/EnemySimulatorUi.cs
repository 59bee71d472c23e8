/*
 * Builds the console window for an enemy simulator: one standard segment holding a slider bound to
 * the focus's "Duration" data, plus Activate and Deactivate buttons that are added only when
 * Net.NotClient is true. The two buttons use opposite display conditions on CachedTeam, so one of
 * them shows at a time.
 */
using SeltaVel.Core;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Id;

namespace SeltaVel.Blocks
{
	public class EnemySimulatorUi : ConsoleUi<EnemySimulator>
	{
		//Localisation

		public static ILocFile _locFile;

		//Constructors

		static EnemySimulatorUi()
		{
			_locFile = Loc.GetFile("AI_EnemySimulatorUI");
		}

		public EnemySimulatorUi(EnemySimulator focus) : base(focus) { }

		//Builds UI

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			var Base = NewWindow(0, _locFile.Get("WindowTitle", "Enemy Simulator"), new CentralRectangle(0.4f, 0.2f));

			Base.DisplayTextPrompt = false;

			ScreenSegmentStandard Optional = Base.Screen.CreateStandardSegment();
			Optional.SpaceAbove = 30;
			// The slider is bound to the "Duration" member of _focus.Data by name, and the
			// Activate handler reads this same Duration value.
			Optional.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(Quick.Slider(_focus.Data, (EnemySimData t) => "Duration"));



			if (Net.NotClient) //If our team is not set, we have the option to turn this on
			{
				var ActivateButton = Button.Quick(_locFile.Get("Button_Activate", "Activate!"), new ToolTip("Begin simulating an enemy"), delegate
				{
					// Durations below 600 are passed through as floats and anything at 600 or
					// above becomes -1; for example, 300 is passed as 300f and 600 is passed as
					// -1.
					_focus.ChangeTeam(_focus.Data.Duration < 600 ? (float)_focus.Data.Duration : -1);

				});
				// This is shown only while CachedTeam equals ObjectId.NoLinkage, which is the
				// exact opposite of the Deactivate button's condition.
				ActivateButton.SetConditionalDisplayFunction(() => _focus.CachedTeam == ObjectId.NoLinkage);
				Optional.AddInterpretter(ActivateButton);
			}

			if (Net.NotClient)
			{
				var DeactivateButton = Button.Quick(_locFile.Get("Button_Deactivate", "Deactivate!"), new ToolTip("End the simulation of an enemy"), delegate
				{
					_focus.DoTheRevertNow();
				});
				DeactivateButton.SetConditionalDisplayFunction(() => _focus.CachedTeam != ObjectId.NoLinkage);
				Optional.AddInterpretter(DeactivateButton);
			}
			return Base;
		}
	}
}

using System;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Game.Retrofit
{
	/// <summary>
	/// Retrofit dialog for one force: shows its current design, a tree of saved designs to pick
	/// from, and a button naming the outcome of the pick, which applies it.
	/// </summary>
	public class RetrofitUi : ConsoleUi<RetrofitOptions>
	{
		public static ILocFile _locFile = Loc.GetFile("Game_Retrofit_RetrofitUi");

		public RetrofitUi(RetrofitOptions focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, _locFile.Get("WindowTitle", "Retrofit"), new StandardFractional(0.05f, 0.05f, 0.35f, 0.9f));
			window.DisplayTextPrompt = false;
			window.DisplayStoreForLaterButton = false;

			ScreenSegmentStandard current = window.Screen.CreateStandardSegment();
			current.AddInterpretter(SubjectiveDisplay<RetrofitOptions>.Quick(_focus, M.m<RetrofitOptions>(I => _locFile.Format("Label_CurrentDesign", "Current design: {0} <color=cyan>v{1}</color>", I.ForceBlueprintName, I.ForceBlueprintVersion))));

			ScreenSegmentTreeViewPopUp treeView = window.Screen.AddSegment<ScreenSegmentTreeViewPopUp>(new ScreenSegmentTreeViewPopUp(window.Screen, (SeltaVel.Ui.TreeSelection.ITreeSelectorGuiElement)_focus.TreeSelector));
			treeView.SpaceAbove = 20f;
			treeView.SpaceBelow = 20f;

			ScreenSegmentStandardHorizontal buttons = window.Screen.CreateStandardHorizontalSegment();
			buttons.SpaceBelow = 40f;
			// The label is the outcome of the current pick; the dialog closes only when the
			// outcome was applied.
			buttons.AddInterpretter<SubjectiveButton<RetrofitOptions>>(new SubjectiveButton<RetrofitOptions>(_focus, M.m<RetrofitOptions>((Func<RetrofitOptions, string>)(I =>
			{
				RetrofitOutcome outcome;
				return I.GetOutcome(out outcome);
			})), M.m<RetrofitOptions>(new ToolTip(_locFile.Get("Button_Apply_Tip", "Apply the outcome shown to the force"), 200f)), (IVS<string, RetrofitOptions>)null, I =>
			{
				if (I.ApplyOutcome())
				{
					DeactivateGui();
				}
			}));

			return window;
		}
	}
}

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
	/// Retrofit screen for one force: shows its current design, a tree of saved designs to pick
	/// from, and a button naming the outcome of the pick, which applies it. Used as a tab of the
	/// construct info window and as the whole of the retrofit window.
	/// </summary>
	public class RetrofitTab : SuperScreen<RetrofitOptions>
	{
		public static ILocFile _locFile = Loc.GetFile("Game_Retrofit_RetrofitTab");

		/// <summary>
		/// Called after the outcome was applied; null when nothing more is to be done.
		/// </summary>
		private readonly Action _onApplied;

		public RetrofitTab(ConsoleWindow window, RetrofitOptions focus, Action onApplied = null) : base(window, focus)
		{
			_onApplied = onApplied;
			Name = new Content(_locFile.Get("TabTitle", "Retrofit"), new ToolTip(_locFile.Get("TabTitle_Tip", "Change this force into another saved design"), 200f));
		}

		public override void Build()
		{
			ScreenSegmentStandard current = CreateStandardSegment();
			current.AddInterpretter(SubjectiveDisplay<RetrofitOptions>.Quick(_focus, M.m<RetrofitOptions>(I => _locFile.Format("Label_CurrentDesign", "Current design: {0} <color=cyan>v{1}</color>", I.ForceBlueprintName, I.ForceBlueprintVersion))));

			ScreenSegmentTreeViewPopUp treeView = AddSegment<ScreenSegmentTreeViewPopUp>(new ScreenSegmentTreeViewPopUp(this, (SeltaVel.Ui.TreeSelection.ITreeSelectorGuiElement)_focus.TreeSelector));
			treeView.SpaceAbove = 20f;
			treeView.SpaceBelow = 20f;

			ScreenSegmentStandardHorizontal buttons = CreateStandardHorizontalSegment();
			buttons.SpaceBelow = 40f;
			// The label is the outcome of the current pick.
			buttons.AddInterpretter<SubjectiveButton<RetrofitOptions>>(new SubjectiveButton<RetrofitOptions>(_focus, M.m<RetrofitOptions>((Func<RetrofitOptions, string>)(I =>
			{
				RetrofitOutcome outcome;
				return I.GetOutcome(out outcome);
			})), M.m<RetrofitOptions>(new ToolTip(_locFile.Get("Button_Apply_Tip", "Apply the outcome shown to the force"), 200f)), (IVS<string, RetrofitOptions>)null, I =>
			{
				if (I.ApplyOutcome() && _onApplied != null)
				{
					_onApplied();
				}
			}));
		}
	}
}

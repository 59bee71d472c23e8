/*
 * Builds the New tab of the planet window. It shows a prompt, then a tree-view popup over the
 * subject's planet browser, then a confirm button. The button label comes from
 * PlanetChoiceSubject.GetLoadResult, so it names the selected planet. Clicking it opens the upload
 * window through SelectionConfirmed.
 */
using System;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.Root
{
	public class PlanetChoiceTab : SuperScreen<PlanetChoiceSubject>
	{
		public static ILocFile _locFile = Loc.GetFile("Modding_Create_PlanetChoiceTab");

		public PlanetChoiceTab(ConsoleWindow window, PlanetChoiceSubject focus) : base(window, focus)
		{
			// The caption and tooltip are set in the constructor, not in Build.
			Name = new Content(PlanetChoiceTab._locFile.Get("Section_New", "New", true), new ToolTip(PlanetChoiceTab._locFile.Get("Section_New_Tip", "Pick a planet to upload to the Steam workshop", true), 200f));
		}

		public override void Build()
		{
			base.Build();
			base.CreateStandardSegment(0).AddInterpretter<StringDisplay>(StringDisplay.Quick(PlanetChoiceTab._locFile.Get("Display_HaventMadeAPlanet", "Select the planet you want to upload. If you haven't made a planet there is nothing to do here...", true)));
			// The popup is bound to the subject's TreeSelector, so a pick made here is what
			// SelectionConfirmed later uploads.
			ScreenSegmentTreeViewPopUp screenSegmentTreeViewPopUp = base.AddSegment<ScreenSegmentTreeViewPopUp>(new ScreenSegmentTreeViewPopUp(this, this._focus.TreeSelector), 0);
			screenSegmentTreeViewPopUp.SpaceAbove = 20f;
			screenSegmentTreeViewPopUp.SpaceBelow = 20f;
			base.CreateSpace(0);
			ScreenSegmentStandard screenSegmentStandard = base.CreateStandardSegment(0);
			screenSegmentStandard.AddInterpretter<SubjectiveButton<PlanetChoiceSubject>>(new SubjectiveButton<PlanetChoiceSubject>(this._focus, M.m<PlanetChoiceSubject>((PlanetChoiceSubject I) => I.GetLoadResult()), M.m<PlanetChoiceSubject>(new ToolTip(PlanetChoiceTab._locFile.Get("Button_GetLoadResult_Tip", "Click here to configure and submit the planet you've selected", true), 200f)), null, delegate(PlanetChoiceSubject I)
			{
				I.SelectionConfirmed();
			}, Array.Empty<string>()))
				.FadeOut = M.m<PlanetChoiceSubject>((PlanetChoiceSubject I) => !I.TreeSelector.HasSelection);
			screenSegmentStandard.SpaceBelow = 30f;
		}
	}
}

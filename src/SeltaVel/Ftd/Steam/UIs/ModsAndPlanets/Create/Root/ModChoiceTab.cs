/*
 * Builds the New tab of the mod window: a prompt, a tree-view popup bound to the subject's
 * TreeSelector, and a confirm button. The button takes its label from GetLoadResult, calls
 * SelectionConfirmed when clicked, and fades while TreeSelector has no selection.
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
	public class ModChoiceTab : SuperScreen<ModChoiceSubject>
	{
		public static ILocFile _locFile = Loc.GetFile("Modding_Create_ModChoiceTab");

		public ModChoiceTab(ConsoleWindow window, ModChoiceSubject focus) : base(window, focus)
		{
			// The tab's caption and tooltip are set here in the constructor rather than in Build.
			Name = new Content(ModChoiceTab._locFile.Get("Section_New", "New", true), new ToolTip(ModChoiceTab._locFile.Get("Section_New_Tip", "Upload a new mod to the Steam workshop", true), 200f));
		}

		public override void Build()
		{
			// The base content comes first, followed by the prompt, the file picker and the
			// button, in the order they are added.
			base.Build();
			base.CreateStandardSegment(0).AddInterpretter<StringDisplay>(StringDisplay.Quick(ModChoiceTab._locFile.Get("Display_HaventMadeAMod", "Select the header file of the mod you want to upload. If you haven't made a mod there is nothing to do here...", true)));
			ScreenSegmentTreeViewPopUp screenSegmentTreeViewPopUp = base.AddSegment<ScreenSegmentTreeViewPopUp>(new ScreenSegmentTreeViewPopUp(this, this._focus.TreeSelector), 0);
			screenSegmentTreeViewPopUp.SpaceAbove = 20f;
			screenSegmentTreeViewPopUp.SpaceBelow = 20f;
			base.CreateSpace(0);
			ScreenSegmentStandard screenSegmentStandard = base.CreateStandardSegment(0);
			screenSegmentStandard.AddInterpretter<SubjectiveButton<ModChoiceSubject>>(new SubjectiveButton<ModChoiceSubject>(this._focus, M.m<ModChoiceSubject>((ModChoiceSubject I) => I.GetLoadResult()), M.m<ModChoiceSubject>(new ToolTip(ModChoiceTab._locFile.Get("Button_GetLoadResult_Tip", "Click here to load the planet when once is selected", true), 200f)), null, delegate(ModChoiceSubject I)
			{
				I.SelectionConfirmed();
			}, Array.Empty<string>()))
				.FadeOut = M.m<ModChoiceSubject>((ModChoiceSubject I) => !I.TreeSelector.HasSelection);
			screenSegmentStandard.SpaceBelow = 30f;
		}
	}
}

/*
 * Fills a console screen with the Workshop terms-of-service step: a header, a link-styled button
 * that opens Steam's Workshop legal agreement page, and a toggle bound to an ITermsOfService. The
 * toggle reads and writes terms.TermsOfService. Writes are ignored while PublishingLocked is true,
 * and the toggle fades out in that state, so the agreement cannot be changed while locked.
 */
using SeltaVel.Core.UnityCallbacks;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Steam.UIs;

public static class TermsOfServiceUiLayout
{
	public static ILocFile _locFile;

	static TermsOfServiceUiLayout()
	{
		_locFile = Loc.GetFile("Modding_TermsOfServiceUILayout");
	}

	public static void Display(ConsoleUiScreen screen, ITermsOfService terms)
	{
		screen.CreateHeader(_locFile.Get("Header_TermsOfService", "Terms of service"));
		ScreenSegmentStandard segment = screen.CreateStandardSegment(InsertPosition.LeftExpand);
		Button button = segment.AddInterpretter<Button>(Button.Quick(_locFile.Get("Button_WorkshopTermsOfService", "You need to actually go and accept the workshop terms of service, click here to do so."), new ToolTip(_locFile.Get("Button_WorkshopTermsOfService_Tip", "Click here to view and accept Workshop terms of service"), 200f), delegate
		{
			OpenUrl.Open("http://steamcommunity.com/sharedfiles/workshoplegalagreement");
		}));
		// Hotlink style, text wrapping and left alignment let the long sentence fit the segment
		// and look like a link.
		button.Style = M.m(ConsoleStyles.Instance.Styles.Display.Hotlink);
		button.WrapText = true;
		button.Justify = TextAnchor.MiddleLeft;
		SubjectiveToggle<ITermsOfService> subjectiveToggle = segment.AddInterpretter(SubjectiveToggle<ITermsOfService>.Quick(terms, _locFile.Get("Toggle_TermsOfService", "I have agreed to the terms of service"), new ToolTip(_locFile.Get("Toggle_TermsOfService_Tip", "Only tick this once you've followed the link above and accepted"), 200f), delegate(ITermsOfService I, bool b)
		{
			// The guard sits in the setter, so a click while locked changes nothing even though
			// the toggle is still drawn.
			if (!I.PublishingLocked)
			{
				I.TermsOfService = b;
			}
		}, (ITermsOfService I) => I.TermsOfService));
		subjectiveToggle.FadeOut = M.m((ITermsOfService I) => I.PublishingLocked);
	}
}

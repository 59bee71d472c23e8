/*
 * Shows the window for leaving a tutorial early: a sad-face icon, a message, one card for each
 * segment in the focus's NextOptions, and a "maybe later" button. Picking a card reports that
 * segment to the ProgressionOptions focus and then closes the window, while the maybe-later button
 * only closes it. The static constructor prepares the icon loader and the localization file that
 * all instances share.
 */
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Screens;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
	public class TutorialQuitUi : ConsoleUi<ProgressionOptions>
	{
		public TutorialQuitUi(ProgressionOptions focus) : base(focus)
		{
		}

		static TutorialQuitUi()
		{
			TutorialQuitUi._wellDone = new TexLoader("R_Icons/TutorialExit");
			TutorialQuitUi._locFile = Loc.GetFile("KnowledgeBase_QuitUI");
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, TutorialQuitUi._locFile.Get("WindowTitle", "Leaving so soon :(", true), new CentralRectangle(0.4f, 0.6f));
			consoleWindow.DisplayTextPrompt = false;
			consoleWindow.DisplayStoreForLaterButton = false;
			consoleWindow.DisplayCloseButton = true;
			ScreenSegmentStandardHorizontal iconSegment = consoleWindow.Screen.CreateStandardHorizontalSegment();
			// The icon edge is a quarter of the screen height, truncated to an int: 1080 px gives
			// 270, and 900 px gives 225.
			int iconSize = (int)((float)UnityEngine.Screen.height*0.25f);
			iconSegment.AddInterpretter<TextureDisplay>(new TextureDisplay(M.m(TutorialQuitUi._wellDone.Get()), iconSize, iconSize, M.m(new ToolTip(TutorialQuitUi._locFile.Get("Display_SadFace", "Sad face", true), 200f))));
			iconSegment.SqueezeSides = true;
			ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(0);
			screenSegmentStandard.AddInterpretter<StringDisplay>(StringDisplay.Quick(TutorialQuitUi._locFile.Get("Display_LeftEarly", "You left the tutorial early. Do the tutorial again and finish it to progress. I've got some other tutorial suggestions for you below...", true)));
			ScreenSegmentStandardHorizontal cardSegment = consoleWindow.Screen.CreateStandardHorizontalSegment();
			cardSegment.SqueezeSides = true;
			// If NextOptions is empty, this row gets no cards, but the window is still built.
			foreach (KnowledgeSegment seg in base._focus.NextOptions)
			{
				cardSegment.AddInterpretter<KnowledgeCard>(new KnowledgeCard(seg, delegate(KnowledgeSegment k)
				{
					// Confirmed is called with the card's segment before the window is
					// deactivated.
					base._focus.Confirmed(k);
					this.DeactivateGui(0);
				}, true));
			}
			ScreenSegmentStandardHorizontal returnSegment = consoleWindow.Screen.CreateStandardHorizontalSegment();
			returnSegment.AddInterpretter<Blank>(new Blank(0f));
			// Closes the window without calling Confirmed, so no next segment is chosen.
			Button button = returnSegment.AddInterpretter<Button>(Button.Quick(TutorialQuitUi._locFile.Get("Button_MaybeLater", "...maybe later", true), new ToolTip(TutorialQuitUi._locFile.Get("Button_MaybeLater_Tip", "Cancel tutorial content and return to game", true), 200f), delegate
			{
				this.DeactivateGui(0);
			}));
			// Replaces the button's style with the display-text style.
			button.Style = M.m(ConsoleStyles.Instance.Styles.Display.DisplayText);
			return consoleWindow;
		}

		public static ILocFile _locFile;

		public static TexLoader _wellDone;
	}
}

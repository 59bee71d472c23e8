/*
 * Builds the right-hand console window for one subscribed Workshop planet, where the player sees
 * where Steam put the download, whether a matching or older copy is already installed, and can
 * install it. Sections are added top to bottom: explanation, then planet details or a waiting
 * message, then description with image, then buttons. Subscription.ContentDownloaded is read three
 * times while building, so which sections appear is fixed when the window is built. The buttons
 * only forward to OpenBrowser, Unsubscribe and Install on the focus subject.
 */
using System.Text;
using SeltaVel.Core.Constants;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Planets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using Steamworks;
using UnityEngine;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Consume.Selection.Specific
{
	public class SpecificPlanetConsumeUi : ConsoleUi<SpecificPlanetConsumeSubject>
	{
		/// <summary>
		/// Shared by every instance and loaded once in the static constructor; each Get and Format
		/// call passes a key along with its English text.
		/// </summary>
		public static ILocFile _locFile;

		static SpecificPlanetConsumeUi()
		{
			_locFile = Loc.GetFile("Modding_Consume_SpecificPlanetConsumeUI");
		}

		public SpecificPlanetConsumeUi(SpecificPlanetConsumeSubject focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			// A null TitleAndAuthor falls back to an empty title.
			ConsoleWindow item = this.NewWindow(0, (this._focus.Subscription.TitleAndAuthor ?? ""), WindowSizing.GetRhs());
			item.DisplayTextPrompt = false;
			item.DisplayStoreForLaterButton = false;
			item.Screen.CreateHeader(SpecificPlanetConsumeUi._locFile.Get("Header_Explanation", "Explanation", true), null, InsertPosition.OnCursor);
			ScreenSegmentStandard size = item.Screen.CreateStandardSegment(InsertPosition.OnCursor);
			size.AddInterpretter<StringDisplay>(StringDisplay.Quick(SpecificPlanetConsumeUi._locFile.Get("Display_AlreadyInstalledThisPlanet", "This tab lets you install the planet and any associated blueprints. The GUI will prompt you if you have already installed this planet at the current version, or if you have an old version (or no version) installed.", true)));
			// Everything in this branch reads Subscription.Incoming, so it is built only when
			// content is downloaded; otherwise a single message asks the player to wait for Steam.
			if (this._focus.Subscription.ContentDownloaded)
			{
				item.Screen.CreateHeader(SpecificPlanetConsumeUi._locFile.Get("Header_PlanetDetails", "Planet details", true), null, InsertPosition.OnCursor);
				ScreenSegmentStandard detailsSegment = item.Screen.CreateStandardSegment(InsertPosition.OnCursor);
				// The second argument is the tooltip, which explains that the download folder is
				// not where the game uses planets from.
				detailsSegment.AddInterpretter<StringDisplay>(StringDisplay.Quick(SpecificPlanetConsumeUi._locFile.Format("Display_Downloaded", "Downloaded to {0}", new object[] { this._focus.Subscription.Incoming.FolderPath }), SpecificPlanetConsumeUi._locFile.Get("Display_Downloaded_Tip", "The location steam has automatically downloaded this content to. FTD will not use it in this location, it must be installed, which is what this UI is for", true)));
				// These displays take a getter rather than a string, so their text comes from the
				// subscription when the display evaluates it, not when the window is built.
				detailsSegment.AddInterpretter<SubjectiveDisplay<WorkshopPlanetUpload>>(SubjectiveDisplay<WorkshopPlanetUpload>.Quick(this._focus.Subscription, M.m<WorkshopPlanetUpload>((WorkshopPlanetUpload I) => {
					PlanetHeader header = I.Incoming.PlanetAndHeader.File.Header;
					return SpecificPlanetConsumeUi._locFile.Format("Display_PlanetGuid", "Planet GUID {0}, version GUID {1}", new object[] { header.PlanetIdentifier, header.VersionIdentifier });
				})));
				detailsSegment.AddInterpretter<SubjectiveDisplay<WorkshopPlanetUpload>>(SubjectiveDisplay<WorkshopPlanetUpload>.Quick(this._focus.Subscription, M.m<WorkshopPlanetUpload>((WorkshopPlanetUpload I) => PlanetCommonUiThings.DispFileStatus(I.Incoming)), (string)null));
				// The matching and out-of-date lines can both appear; the not-installed line
				// appears only when both are null. For example, with only an older copy installed,
				// the text is a single blue line naming that copy's path.
				detailsSegment.AddInterpretter<SubjectiveDisplay<WorkshopPlanetUpload>>(SubjectiveDisplay<WorkshopPlanetUpload>.Quick(this._focus.Subscription, M.m<WorkshopPlanetUpload>((WorkshopPlanetUpload I) => {
					StringBuilder stringBuilder = new StringBuilder();
					if (I.Incoming.MatchingPlanetFile != null)
					{
						stringBuilder.AppendLine(SpecificPlanetConsumeUi._locFile.Format("String_AlreadyInstalled", "<color=cyan>Already installed at {0}</color>", new object[] { I.Incoming.MatchingPlanetFile.TempGetFilePath() }));
					}
					if (I.Incoming.OutOfDatePlanetFile != null)
					{
						stringBuilder.AppendLine(SpecificPlanetConsumeUi._locFile.Format("String_PreviousVersionOfPlanetInstalled", "<color=blue>Previous version of planet installed at {0}</color>", new object[] { I.Incoming.OutOfDatePlanetFile.TempGetFilePath() }));
					}
					if (I.Incoming.MatchingPlanetFile == null && I.Incoming.OutOfDatePlanetFile == null)
					{
						stringBuilder.AppendLine(SpecificPlanetConsumeUi._locFile.Get("String_NotInstalledYetSave", "Not installed yet- save it into the directory structure to install it using the menus below", true));
					}
					return stringBuilder.ToString();
				})));
			}
			else
			{
				item.Screen.CreateStandardSegment(InsertPosition.OnCursor).AddInterpretter<StringDisplay>(StringDisplay.Quick(SpecificPlanetConsumeUi._locFile.Get("Display_NotYetDownloaded", "Not yet downloaded- please wait for Steam to automatically download the planet, and then you can return to this UI to install it.", true)));
			}
			item.Screen.CreateHeader(SpecificPlanetConsumeUi._locFile.Get("Header_PlanetDescription", "Planet description", true), null, InsertPosition.OnCursor);
			// The preview image is added only for downloaded content, at half width with sides
			// squeezed; the description below is shown either way.
			if (this._focus.Subscription.ContentDownloaded)
			{
				ScreenSegmentStandardHorizontal screenSegmentStandardHorizontal = item.Screen.CreateStandardHorizontalSegment();
				screenSegmentStandardHorizontal.SqueezeSides = true;
				screenSegmentStandardHorizontal.AddInterpretter<TextureDisplayScaled>(new TextureDisplayScaled(M.m<Texture2D>(() => this._focus.Subscription.Incoming.GetImage()), null)
				{
					WidthFactor = 0.5f
				});
			}
			ScreenSegmentStandard descriptionSegment = item.Screen.CreateStandardSegment(InsertPosition.OnCursor);
			StringDisplay stringDisplay = descriptionSegment.AddInterpretter<StringDisplay>(StringDisplay.Quick(this._focus.Subscription.Description));
			stringDisplay.Justify = new TextAnchor?(TextAnchor.UpperLeft);
			item.Screen.CreateSpace(0);
			ScreenSegmentStandardHorizontal buttonsSegment = item.Screen.CreateStandardHorizontalSegment();
			// View in browser and Unsubscribe are shown whether or not the content has downloaded,
			// and each only calls the matching method on the focus subject.
			buttonsSegment.AddInterpretter<SubjectiveButton<SpecificPlanetConsumeSubject>>(SubjectiveButton<SpecificPlanetConsumeSubject>.Quick(this._focus, SpecificPlanetConsumeUi._locFile.Get("Button_ViewInBrowser", "View in browser", true), new ToolTip(SpecificPlanetConsumeUi._locFile.Get("Button_ViewInBrowser_Tip", "Open the a web browser to view the item on the Steam Workshop", true), 200f), (SpecificPlanetConsumeSubject I) => I.OpenBrowser()));
			buttonsSegment.AddInterpretter<SubjectiveButton<SpecificPlanetConsumeSubject>>(SubjectiveButton<SpecificPlanetConsumeSubject>.Quick(this._focus, SpecificPlanetConsumeUi._locFile.Get("Button_Unsubscribe", "Unsubscribe", true), null, (SpecificPlanetConsumeSubject I) => I.Unsubscribe()));
			// Like the details, the install button is added only when ContentDownloaded is true;
			// it sits last, with 30 units of space below it.
			if (this._focus.Subscription.ContentDownloaded)
			{
				item.Screen.CreateSpace(0);
				ScreenSegmentStandardHorizontal installSegment = item.Screen.CreateStandardHorizontalSegment();
				installSegment.SpaceBelow = 30f;
				installSegment.AddInterpretter<SubjectiveButton<SpecificPlanetConsumeSubject>>(SubjectiveButton<SpecificPlanetConsumeSubject>.Quick(this._focus, SpecificPlanetConsumeUi._locFile.Get("Button_InstallPlanet", "Install planet", true), new ToolTip(SpecificPlanetConsumeUi._locFile.Get("Button_InstallPlanet_Tip", "A browser will pop up so you can chose where to install your planet", true), 200f), (SpecificPlanetConsumeSubject I) => I.Install()));
			}
			return item;
		}
	}
}

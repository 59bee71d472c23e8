/*
 * Builds a right-hand console window for one subscribed workshop mod, showing an explanation, then
 * either the download location, header details and install status or a wait-for-download message,
 * then the description, optional image and browser and unsubscribe buttons. When the content is
 * downloaded it also adds a save-folder input and an install button bound to the focus subject.
 * Most text and visibility rules are lambdas over the subscription or the subject, so they read
 * current state rather than values fixed at build time. Installing goes only through the subject's
 * ReadyToSave check and InstallMod call.
 */
using System;
using System.IO;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.UnityCallbacks;
using SeltaVel.Core.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Consume.Selection.Specific
{
    public class SpecificModConsumeUi : ConsoleUi<SpecificModConsumeSubject>
    {
        public SpecificModConsumeUi(SpecificModConsumeSubject focus)
          : base(focus)
        {
        }

        /// <summary>
        /// The ContentDownloaded test is made three times while the window is built, so the layout
        /// follows the state at build time: a window built before the download finishes shows the
        /// wait message and no save controls. The suggestedName argument is not used; the title
        /// always comes from the subscription's TitleAndAuthor.
        /// </summary>
        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            ConsoleWindow window = this.NewWindow(0, this._focus.Subscription.TitleAndAuthor, WindowSizing.GetRhs());
            // The text prompt and store-for-later button are turned off, so the window holds only
            // the segments added below.
            window.DisplayTextPrompt = false;
            window.DisplayStoreForLaterButton = false;
            window.Screen.CreateHeader(SpecificModConsumeUi._locFile.Get("Header_Explanation", "Explanation", true), (ToolTip)null, InsertPosition.OnCursor);
            
            ScreenSegmentStandard explanationSegment = window.Screen.CreateStandardSegment(InsertPosition.OnCursor);
            explanationSegment.AddInterpretter<StringDisplay>(StringDisplay.Quick(SpecificModConsumeUi._locFile.Get("Display_AlreadyInstalledThisMod", "This tab lets you install the mod. The GUI will prompt you if you have already installed this mod at the current version, or if you have an old version (or no version) installed.", true)));
            
            if (this._focus.Subscription.ContentDownloaded)
            {
                window.Screen.CreateHeader(SpecificModConsumeUi._locFile.Get("Header_ModDetails", "Mod details", true), (ToolTip)null, InsertPosition.OnCursor);
                
                ScreenSegmentStandard segment = window.Screen.CreateStandardSegment(InsertPosition.OnCursor);
                // In the downloaded branch this download-location line has no display condition,
                // unlike the two lines after it.
                segment.AddInterpretter<SubjectiveDisplay<WorkshopModUpload>>(SubjectiveDisplay<WorkshopModUpload>.Quick(this._focus.Subscription, M.m<WorkshopModUpload>((Func<WorkshopModUpload, string>)(I => SpecificModConsumeUi._locFile.Format("Display_Downloaded", "Downloaded to <i>{0}</i>", new object[1]
                {
                    I.Incoming.FolderPath
                })))));
                
                // This details text is formatted directly rather than through the loc file, with
                // {0} to {3} filled in order from the header's name, GUID, authors and version.
                SubjectiveDisplay<WorkshopModUpload> detailsLine = segment.AddInterpretter<SubjectiveDisplay<WorkshopModUpload>>(SubjectiveDisplay<WorkshopModUpload>.Quick(this._focus.Subscription, M.m<WorkshopModUpload>((Func<WorkshopModUpload, string>)(I => string.Format("Mod's name is {0}, it's unique GUID is {1} and author(s) are \"{2}\". The version is uniquely identified by {3}.", new object[] { I.Incoming.ModFile.Header.ComponentId.Name, I.Incoming.ModFile.Header.ComponentId.Guid, I.Incoming.ModFile.Header.Authors, I.Incoming.ModFile.Header.Version })))));
                // The condition reads this._focus.Subscription at display time, so the line
                // appears once a mod file is present without rebuilding the window.
                detailsLine.SetConditionalDisplayFunction((Func<bool>) (() => this._focus.Subscription.Incoming.ModFile != null));

                // This line is shown only while the header file is missing. The line above it
                // reads the header's name, GUID, authors and version only when the mod file is present.
                SubjectiveDisplay<WorkshopModUpload> headerMissingLine = segment.AddInterpretter<SubjectiveDisplay<WorkshopModUpload>>(SubjectiveDisplay<WorkshopModUpload>.Quick(this._focus.Subscription, M.m<WorkshopModUpload>(SpecificModConsumeUi._locFile.Get("Display_HeaderNotPresent", "<color=red>Header not present</color>", true))));
                headerMissingLine.SetConditionalDisplayFunction((Func<bool>) (() => !this._focus.Subscription.Incoming.HeaderFileExists));
                
                // The checks run in priority order: an exact version match wins over an
                // out-of-date copy, which wins over nothing installed. For example, if both
                // MatchingFile and OutOfDateFile are set, only the cyan "Already installed" path
                // is shown.
                SubjectiveDisplay<WorkshopModUpload> installStatusLine = segment.AddInterpretter<SubjectiveDisplay<WorkshopModUpload>>(SubjectiveDisplay<WorkshopModUpload>.Quick(this._focus.Subscription, M.m<WorkshopModUpload>((Func<WorkshopModUpload, string>)(I =>
                {
                    if (I.Incoming.MatchingFile != null)
                        return SpecificModConsumeUi._locFile.Format("Display_AlreadyInstalled", "<color=cyan>Already installed at {0}</color>", new object[1]
                        {
                          I.Incoming.MatchingFile.TempGetFilePath()
                        });
                    if (I.Incoming.OutOfDateFile != null)
                        return SpecificModConsumeUi._locFile.Format("Display_PreviousVersionOfModInstalled", "<color=blue>Previous version of mod installed at {0}</color>", new object[1]
                        {
                          I.Incoming.OutOfDateFile.TempGetFilePath()
                        });
                    return SpecificModConsumeUi._locFile.Get("Display_NotInstalledYetSave", "Not installed yet- save it into the directory structure to install it using the menus below", true);
                }))));
            }
            else
            {
                // Without downloaded content there are no mod details or save controls, only this
                // notice.
                window.Screen.CreateStandardSegment(InsertPosition.OnCursor).AddInterpretter<StringDisplay>(StringDisplay.Quick(SpecificModConsumeUi._locFile.Get("Display_WaitForDownload", "This mod has not yet downloaded. You need to wait for Steam to download your mods to the /steamapps/workshop/content folder/. It does this automatically after you subscribe to a mod (or planet).", true)));
            }
            window.Screen.CreateHeader(SpecificModConsumeUi._locFile.Get("Header_ModDescription", "Mod description", true), (ToolTip)null, InsertPosition.OnCursor);
            
            if (this._focus.Subscription.ContentDownloaded)
            {
                // The image goes in a squeezed horizontal segment, and WidthFactor 0.5 gives it
                // half the width. GetImage is called through a lambda rather than once here.
                ScreenSegmentStandardHorizontal segment = window.Screen.CreateStandardHorizontalSegment();
                segment.SqueezeSides = true;
                segment.AddInterpretter<TextureDisplayScaled>(new TextureDisplayScaled(M.m<Texture2D>((Func<Texture2D>)(() => this._focus.Subscription.Incoming.GetImage())), (IV<IToolTip>)null)
                {
                    WidthFactor = 0.5f
                });
            }
            
            ScreenSegmentStandard descriptionSegment = window.Screen.CreateStandardSegment(InsertPosition.OnCursor);
            // The description is passed as a plain string, so it is read once when the window is
            // built.
            descriptionSegment.AddInterpretter<StringDisplay>(StringDisplay.Quick(this._focus.Subscription.Description));
            window.Screen.CreateSpace(0);
            ScreenSegmentStandardHorizontal linkButtonSegment = window.Screen.CreateStandardHorizontalSegment();
            // The workshop page URL is built from the published file id, the same form that
            // SpecificPlanetConsumeSubject.OpenBrowser uses.
            linkButtonSegment.AddInterpretter<SubjectiveButton<WorkshopModUpload>>(SubjectiveButton<WorkshopModUpload>.Quick(this._focus.Subscription, SpecificModConsumeUi._locFile.Get("Button_ViewInBrowser", "View in browser", true), new ToolTip(SpecificModConsumeUi._locFile.Get("Button_ViewInBrowser_Tip", "Open a web browser and navigates to the content on the steam workshop.", true), 200f), (Action<WorkshopModUpload>)(I => OpenUrl.Open("http://steamcommunity.com/sharedfiles/filedetails/?id=" + I._pushlishedFileId.m_PublishedFileId, false))));
            // The subject unsubscribes first and the window is then closed with a standard
            // deactivation.
            linkButtonSegment.AddInterpretter<SubjectiveButton<SpecificModConsumeSubject>>(SubjectiveButton<SpecificModConsumeSubject>.Quick(this._focus, SpecificModConsumeUi._locFile.Get("Button_Unsubscribe", "Unsubscribe", true), new ToolTip(SpecificModConsumeUi._locFile.Get("Button_Unsubscribe_Tip", "Unsubscribe from this item and close the UI", true), 200f), (Action<SpecificModConsumeSubject>)(I =>
            {
                I.Unsubscribe();
                this.DeactivateGui(GuiDeactivateType.Standard);
            })));
            if (this._focus.Subscription.ContentDownloaded)
            {
                window.Screen.CreateSpace(0);
                ScreenSegmentStandardHorizontal saveSegment = window.Screen.CreateStandardHorizontalSegment();
                saveSegment.SpaceBelow = 30f;
                // The getter reads back the stored name, so the field shows the text as the setter
                // left it: passed through CleanStringLettersNumbersOnly, then shortened to at most
                // 32 characters.
                saveSegment.AddInterpretter<TextInput<SpecificModConsumeSubject>>(TextInput<SpecificModConsumeSubject>.Quick(this._focus, M.m<SpecificModConsumeSubject>((Func<SpecificModConsumeSubject, string>)(I => I._subscriptionModSaveName)), SpecificModConsumeUi._locFile.Get("Input_SaveFolder", "Save folder:", true), new ToolTip(SpecificModConsumeUi._locFile.Format("Input_SaveFolder_Tip", "Your mod will be saved into a subfolder in {0}. Chose the name of that sub folder here.", new object[1]
                {
                    Get.PermanentPaths.RootModDir()
                }), 200f), (Action<SpecificModConsumeSubject, string>)((I, s) => I._subscriptionModSaveName = Strings.ShortenString(Strings.CleanStringLettersNumbersOnly(s), 32, ""))));
                // The button label is picked in order: an empty name asks for one, an existing
                // directory at ChosenSavePath warns about overwriting, and otherwise it names the
                // new folder. An empty name gives the prompt whatever the path holds.
                SubjectiveButton<SpecificModConsumeSubject> saveButton = saveSegment.AddInterpretter<SubjectiveButton<SpecificModConsumeSubject>>(new SubjectiveButton<SpecificModConsumeSubject>(this._focus, M.m<SpecificModConsumeSubject>((Func<SpecificModConsumeSubject, string>)(I =>
                {
                    if (string.IsNullOrEmpty(I._subscriptionModSaveName))
                        return SpecificModConsumeUi._locFile.Get("Button_SaveMod_ProvideAName", "Provide a name for the folder the mod will install into", true);
                    if (Directory.Exists(I.ChosenSavePath))
                        return SpecificModConsumeUi._locFile.Format("Button_SaveMod_AlreadyExistsOverwrite", "{0} already exists- overwrite", new object[1]
                        {
                          I.ChosenSavePath
                        });
                    return SpecificModConsumeUi._locFile.Format("Button_SaveMod_SaveInNewFolder", "Save mod in (new) folder {0}", new object[1]
                    {
                      I._subscriptionModSaveName
                    });
                })), M.m<SpecificModConsumeSubject>((Func<SpecificModConsumeSubject, IToolTip>)(I => new ToolTip(SpecificModConsumeUi._locFile.Format("Button_SaveMod_Tip", "Install the mod by copying from\n\t{0}\nto\n\t{1}", new object[2]
                {
                    I.Subscription.Incoming.FolderPath,
                    I.ChosenSavePath
                }), 600f))), (IVS<string, SpecificModConsumeSubject>)null, (Action<SpecificModConsumeSubject>)(I =>
                {
                    // The click handler checks ReadyToSave again, so a click while the button is
                    // faded installs nothing.
                    if (!I.ReadyToSave)
                      return;
                    I.InstallMod();
                }), Array.Empty<string>()));
                // The fade uses the same ReadyToSave test as the click handler, so the button
                // looks disabled exactly when a click would do nothing.
                saveButton.FadeOut = M.m<SpecificModConsumeSubject>((Func<SpecificModConsumeSubject, bool>)(I => !I.ReadyToSave));
            }
            return window;
        }
        /// <summary>
        /// Each Get or Format call passes a key and an English default text. The static file is
        /// shared by all instances of this UI.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Modding_Consume_SpecificModConsumeUI");
    }
}

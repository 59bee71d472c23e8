/*
 * Builds the single tab of the manage-planet window: an explanation, file info with a replacement
 * chooser and status text, workshop title, description and tags, change notes, and then upload,
 * view-on-workshop and delete buttons. Elements are bound to ManagePlanetSubject through
 * delegates, so their text and fade state follow the subject's Upload each time they are
 * evaluated. Compared with the mod tab, the file info shows image and file status only once a
 * replacement folder exists. The upload button also fades whenever GetStateBool(false) is false.
 */
using System.Text;
using SeltaVel.Core.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.SpecificManage
{
    public class ManagePlanetTab : SuperScreen<ManagePlanetSubject>
    {
        public static ILocFile _locFile = Loc.GetFile("Modding_Create_ManagePlanetTab");

        public ManagePlanetTab(ConsoleWindow window, ManagePlanetSubject focus) : base(window, focus)
        {
        }

        public override void Build()
        {
            CreateHeader(_locFile.Get("Header_Explanation", "Explanation", true));
            var explanationSegment = CreateStandardSegment();
            explanationSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_MoreInformationOnThis", "You now have the opportunity to edit your planet. You can select a planet file to upload (to replace the existing one). This will also reupload any blueprints the planet uses (see the New upload UI for more information on this). You can also use this tab to simply change the title, description or tags.", true)));
            CreateHeader(_locFile.Get("Header_FileInfo", "File info", true));
            var fileInfoSegment = CreateStandardSegment();
            fileInfoSegment.AddInterpretter(SubjectiveButton<ManagePlanetSubject>.Quick(_focus,
                _locFile.Get("Button_ChooseAPlanet", "Choose a planet to upload as a replacement", true), new ToolTip(_locFile.Get("Button_ChooseAPlanet_Tip", "Replace the content of your workshop planet", true)),
                delegate(ManagePlanetSubject I) { I.BrowseForReplacement(); }));
            fileInfoSegment.AddInterpretter(SubjectiveDisplay<ManagePlanetSubject>.Quick(_focus, M.m(delegate(ManagePlanetSubject I)
                {
                    var stringBuilder = new StringBuilder();
                    // Without a replacement folder, only the red notice is shown, saying that the
                    // workshop files will not be modified.
                    if (I.Upload.Outgoing.FolderExists)
                    {
                        CommonUiThings.GetFileInfoReplacement(stringBuilder, I.Upload.Outgoing.FolderExists,
                            I.Upload.Outgoing.ImageExists,
                            I.Upload.Outgoing.PlanetAndHeader?.File.TempGetFilePath() ?? "", I.Upload.Outgoing.ImagePath);
                        // The image line is appended after the shared file info; in the missing
                        // case, {0} is filled with ImagePath so the user sees where to place the
                        // preview.
                        if (I.Upload.Outgoing.ImageExists)
                            stringBuilder.Append(_locFile.Get("String_ImageExists", " <color=cyan>Image exists and will be uploaded</color>", true));
                        else
                            stringBuilder.Append(_locFile.Format("String_IsTooLarge1MbMaximum", " <color=red>Optional preview image does not exist or is too large (1mb maximum). Place preview image here: {0}.</color>", new object[] {I.Upload.Outgoing.ImagePath}));
                        stringBuilder.AppendLine();
                        // The planet file status goes on its own line after the image message.
                        PlanetCommonUiThings.DispFileStatus(I.Upload.Outgoing, stringBuilder);
                    }
                    else
                    {
                        stringBuilder.Append(_locFile.Get("String_NoReplacementPlanetSetFiles", "<color=red>No replacement planet set- files will not be modified.</color>", true));
                    }
                    return stringBuilder.ToString();
                })));
            CreateHeader(_locFile.Get("Header_WorkshopSettings", "Workshop settings", true));
            var workshopSettingsSegment = CreateStandardSegment();
            TagsPickerUi.TitleAndDescription(workshopSettingsSegment, _focus, _focus.Upload);
            TagsPickerUi.PickTags(this, _focus, WorkshopTags.AvailablePlanetTags, _focus.Upload.Tags);
            var textInput = workshopSettingsSegment.AddInterpretter(TextInput<ManagePlanetSubject>.Quick(_focus,
                M.m(delegate(ManagePlanetSubject I) { return I.Upload.ChangeNotes; }),
                _locFile.Get("Input_DescriptionOfThisChange", "Description of this change:", true), null, delegate(ManagePlanetSubject I, string s)
                {
                    // Edits are dropped while publishing is locked, matching the FadeOut condition
                    // set below.
                    if (!I.PublishingLocked) I.Upload.ChangeNotes = s;
                }));
            textInput.UseTextArea = true;
            textInput.FadeOut = M.m(delegate(ManagePlanetSubject I) { return I.PublishingLocked; });
            CreateSpace();
            var screenSegmentStandardHorizontal = CreateStandardHorizontalSegment();
            screenSegmentStandardHorizontal.SpaceBelow = 30f;
            var subjectiveButton = screenSegmentStandardHorizontal.AddInterpretter(new SubjectiveButton<ManagePlanetSubject>(_focus,
                M.m(delegate(ManagePlanetSubject I)
                {
                    bool uploadAllowed;
                    // Only the label text is used; the uploadAllowed out value is discarded.
                    return I.Upload.GetStateInfo(false, out uploadAllowed);
                }), M.m(new ToolTip(_locFile.Get("Button_Upload_Tip", "The upload button", true))), null,
                delegate(ManagePlanetSubject I) { I.DoUpload(); }, new string[0]));
            // The fade uses the same GetStateBool(false) check that DoUpload applies, so a faded
            // button is one whose click would submit nothing.
            subjectiveButton.FadeOut = M.m(delegate(ManagePlanetSubject I)
            {
                return !I.Upload.GetStateBool(false);
            });
            screenSegmentStandardHorizontal.AddInterpretter(SubjectiveButton<ManagePlanetSubject>.Quick(_focus,
                _locFile.Get("Button_ViewOnWorkshop", "View on workshop", true), new ToolTip(_locFile.Get("Button_ViewOnWorkshop_Tip", "View your item on the workshop", true)),
                delegate(ManagePlanetSubject I) { I.OpenBrowser(); }));
            // The delegate handed to the deletor's button closes this window whenever the deletor
            // invokes it.
            screenSegmentStandardHorizontal.AddInterpretter(_focus.Deletor.GetButton(delegate { Window.CloseWindow(); }));
        }
    }
}

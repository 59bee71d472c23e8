/*
 * Lays out the single tab of the manage-mod window from top to bottom: an explanation, file info
 * with a replacement picker, workshop title, description and tags, change notes, and then a row of
 * upload, view and delete buttons. Every interactive element is bound to the ManageModSubject
 * focus through delegates. Labels, displayed text and fade states are therefore recomputed from
 * the subject each time they are evaluated, rather than captured once when Build runs. Change-note
 * edits are dropped while the subject reports publishing locked.
 */
using System.Text;
using SeltaVel.Core.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.Helper;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.SpecificManage
{
    public class ManageModTab : SuperScreen<ManageModSubject>
    {
        public static ILocFile _locFile = Loc.GetFile("Modding_Create_ManageModTab");

        public ManageModTab(ConsoleWindow window, ManageModSubject focus) : base(window, focus)
        {
        }

        public override void Build()
        {
            CreateHeader(_locFile.Get("Header_Explanation", "Explanation", true));
            CreateStandardSegment().AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_UseThisTab", "You now have the opportunity to edit your mod. You can select a mod to upload (to replace the existing one). You can also use this tab to simply change the title, description or tags.", true)));
            CreateHeader(_locFile.Get("Header_FileInfo", "File info", true));
            var uploadInfoSegment = CreateStandardSegment();
            uploadInfoSegment.AddInterpretter(SubjectiveButton<ManageModSubject>.Quick(_focus,
                _locFile.Get("Button_PickAModFolder", "Pick a mod folder to upload as an update/replacement", true), new ToolTip(_locFile.Get("Button_PickAModFolder_Tip", "You can replace the entire mod on the steam workshop by selecting a replacement here and then using 'Upload changes' button", true)),
                delegate(ManageModSubject I) { I.PickAReplacement(); }));
            // The display delegate rereads Upload.Outgoing on each evaluation, so a replacement
            // chosen through the button above shows up here without rebuilding the tab.
            uploadInfoSegment.AddInterpretter(SubjectiveDisplay<ManageModSubject>.Quick(_focus, M.m(delegate(ManageModSubject I)
                {
                    var stringBuilder = new StringBuilder();
                    CommonUiThings.GetFileInfoReplacement(stringBuilder, I.Upload.Outgoing.FolderExists,
                        I.Upload.Outgoing.ImageExists, I.Upload.Outgoing.FolderPath, I.Upload.Outgoing.ImagePath);
                    return stringBuilder.ToString();
                })));
            CreateHeader(_locFile.Get("Header_WorkshopSettings", "Workshop settings", true));
            var workshopSegment = CreateStandardSegment();
            TagsPickerUi.TitleAndDescription(workshopSegment, _focus, _focus.Upload);
            // Mods draw their tag choices from AvailableModTags; the planet tab passes the planet
            // tag list to the same helper.
            TagsPickerUi.PickTags(this, _focus, WorkshopTags.AvailableModTags, _focus.Upload.Tags);
            var textInput = workshopSegment.AddInterpretter(TextInput<ManageModSubject>.Quick(_focus,
                M.m(delegate(ManageModSubject I) { return I.Upload.ChangeNotes; }),
                _locFile.Get("Input_DescriptionOfThisChange", "Description of this change:", true), null, delegate(ManageModSubject I, string s)
                {
                    // Input is ignored while publishing is locked, and the FadeOut set below uses
                    // the same condition, so a faded box is one whose edits are not kept.
                    if (!I.PublishingLocked) I.Upload.ChangeNotes = s;
                }));
            textInput.UseTextArea = true;
            textInput.FadeOut = M.m(delegate(ManageModSubject I) { return I.PublishingLocked; });
            CreateSpace();
            var screenSegmentStandardHorizontal = CreateStandardHorizontalSegment();
            screenSegmentStandardHorizontal.SpaceBelow = 30f;
            // The button label comes from GetStateInfo, and its out flag is discarded here. A
            // click goes through UploadChanges, which runs its own GetStateBool check before
            // submitting. Unlike the planet tab, this button sets no FadeOut.
            screenSegmentStandardHorizontal.AddInterpretter(new SubjectiveButton<ManageModSubject>(_focus,
                M.m(delegate(ManageModSubject I)
                {
                    bool uploadAllowed;
                    return I.Upload.GetStateInfo(false, out uploadAllowed);
                }), M.m(new ToolTip(_locFile.Get("Button_UploadChanges_Tip", "The button for uploading your changes", true))), null,
                delegate(ManageModSubject I) { I.UploadChanges(); }, new string[0]));
            screenSegmentStandardHorizontal.AddInterpretter(SubjectiveButton<ManageModSubject>.Quick(_focus,
                _locFile.Get("Button_ViewOnWorkshop", "View on workshop", true), new ToolTip(_locFile.Get("Button_ViewOnWorkshop_Tip", "View your item on the workshop", true)),
                delegate(ManageModSubject I) { I.OpenBrowser(); }));
            // The delegate handed to the deletor's button closes this window whenever the deletor
            // invokes it.
            screenSegmentStandardHorizontal.AddInterpretter(_focus.Deletor.GetButton(delegate { Window.CloseWindow(); }));
        }
    }
}

/*
 * Drives the dialog for publishing a planet to the Steam workshop, following the same flow as the
 * mod upload. UploadPlanetSubject loads the planet with its header, seeds a WorkshopPlanetUpload
 * with the header's name, summary and the planet tag, and gates submission on the upload's own
 * state check. UploadPlanetUi opens a window with one UploadPlanetTab, whose controls all read or
 * edit that subject. Unlike the mod tab, the file info text also includes the planet file status,
 * and the title inputs get a segment of their own.
 */
using Assets.Scripts.Persistence;
using SeltaVel.Core.UserInterfaces;
using SeltaVel.Ftd.Planets;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.SpecificNew
{
    public class UploadPlanetSubject : UploadSubjectBase
    {
        public WorkshopPlanetUpload Upload { get; }


        public UploadPlanetSubject(PlanetFile toUpload)
        {
            // The planet is loaded here because its header supplies the default title and summary,
            // and the loaded file sets the outgoing folder.
            var planet = toUpload.LoadPlanetWithHeader();

            Upload = new WorkshopPlanetUpload()
            {
                Title = planet.File.Header.Name.ScrapableEnglish,
                Description = planet.File.Header.Summary.ScrapableEnglish
            };

            Upload.Outgoing.SetFolderPath(planet.File);
            Upload.SetTags(WorkshopTags.PlanetTag);
        }

        //  ------------------------------

        public void DoUpload()
        {
            // Submit runs only after GetStateBool(true) passes, which is the same test that fades
            // the upload button.
            if (Upload.GetStateBool(true))
            {
                Upload.Submit();
            }
        }

        //  ------------------------------

        public override bool PublishingLocked => Upload.LockedForPublishing(true);
    }

    //  ------------------------------

    public class UploadPlanetTab : SuperScreen<UploadPlanetSubject>
    {
        public static ILocFile _locFile;


        static UploadPlanetTab()
        {
            _locFile = Loc.GetFile("Modding_Create_UploadPlanetTab");
        }


        public UploadPlanetTab(ConsoleWindow window, UploadPlanetSubject focus) : base(window, focus) { }

        public override void Build()
        {
            CreateHeader(_locFile.Get("Header_Explanation", "Explanation", true));
            var s = CreateStandardSegment();
            s.AddInterpretter(StringDisplay.Quick(
                _locFile.Get("Display_SteamWorkshopPreviewImage", "The entire planet and preview image will be copied into a temporary location for the upload to the workshop. If you put an image in the folder called [planetname].jpg it will be used as the steam workshop preview image. Give the asset a title, description and tags and press <i>Create item</i>. All blueprints in the planet that have the source set to <i>Player Constructable Folder</i> will be automatically uploaded with the planet. You will see a pop up for each one telling you that they have been locally copied on your computer into the folder where the planet expects to find them (Constructables/[Planet GUID]/), and that the planet file will be updated to use the source of <i>Transfered With Planet</i>.", true)));

            CreateHeader(_locFile.Get("Header_FileInfo", "File Info", true));
            var ss = CreateStandardSegment();
            // Unlike the mod tab, this display is bound to the subject rather than the upload. It
            // is built by a getter, so it follows the current image and file state.
            ss.AddInterpretter(SubjectiveDisplay<UploadPlanetSubject>.Quick(_focus, M.m<UploadPlanetSubject>(I =>
            {
                var sb = new System.Text.StringBuilder();
                // A planet always has a file to send, so true is passed for replacementExists, and
                // the path comes from the planet file itself.
                CommonUiThings.GetFileInfoNew(sb, true, I.Upload.Outgoing.ImageExists,
                    I.Upload.Outgoing.PlanetAndHeader.File.TempGetFilePath(), I.Upload.Outgoing.ImagePath);
                // The line break keeps the file status from PlanetCommonUiThings on its own line
                // after the content and image messages.
                sb.AppendLine();
                PlanetCommonUiThings.DispFileStatus(I.Upload.Outgoing, sb);

                return sb.ToString();
            })));

            CreateHeader(_locFile.Get("Header_WorkshopSettings", "Workshop settings", true));
            // A separate segment keeps the title inputs apart from the file info display.
            var titleSegment = CreateStandardSegment();


            TagsPickerUi.TitleAndDescription(titleSegment, _focus, _focus.Upload);

            // The toggles edit Upload.Tags in place, alongside the planet tag set in the
            // constructor.
            TagsPickerUi.PickTags(this, _focus, WorkshopTags.AvailablePlanetTags, _focus.Upload.Tags);

            CreateSpace();

            TermsOfServiceUiLayout.Display(this, _focus);

            CreateSpace();

            var uploadSegment = CreateStandardSegment();
            uploadSegment.SpaceBelow = 30;
            // The button fades whenever GetStateBool(true) fails, and DoUpload repeats that check,
            // so an early press does nothing.
            uploadSegment.AddInterpretter(new SubjectiveButton<UploadPlanetSubject>(_focus, M.m<UploadPlanetSubject>(I => I.Upload.GetStateInfo(true, out _)), M.m<UploadPlanetSubject>(new ToolTip(_locFile.Get("Button_Upload_Tip", "The upload button", true), 200f)), null, I => I.DoUpload()))
                .FadeOut = M.m<UploadPlanetSubject>(I => !I.Upload.GetStateBool(true));
        }
    }

    //  ------------------------------
    
    public class UploadPlanetUi : ConsoleUi<UploadPlanetSubject>
    {
        public static ILocFile _locFile;


        static UploadPlanetUi()
        {
            _locFile = Loc.GetFile("Modding_Create_UploadPlanetUI");
        }

        public UploadPlanetUi(UploadPlanetSubject focus) : base(focus) { }


        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            var window = NewWindow(0, _locFile.Get("WindowTitle", "Planet upload", true), WindowSizing.GetLhs());

            // Only the upload tab is shown, because the text prompt and store-for-later button are
            // switched off.
            window.DisplayTextPrompt = false;
            window.DisplayStoreForLaterButton = false;

            window.SetMultipleTabs(new UploadPlanetTab(window, _focus));

            return window;
        }
    }
}
